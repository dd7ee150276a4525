/*
 * Target application for copied text; Word is 0, InDesign is 1.
 */
namespace Al_Bratanor_Nashr.Data.Enums
{
    public enum CopyApplicationType
    {
        Word,
        InDesign
    }
}
