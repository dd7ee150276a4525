/*
 * Two ways copied text can be encoded: Unicode or font face.
 */
namespace Al_Bratanor_Nashr.Data.Enums
{
    public enum CopyType
    {
        Unicode,
        Fontface
    }
}
