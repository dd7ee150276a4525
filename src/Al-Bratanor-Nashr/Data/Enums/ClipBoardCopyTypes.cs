/*
 * Clipboard formats a copy can use: HTML, RTF or plain text.
 */
namespace Al_Bratanor_Nashr.Data.Enums
{
    public enum ClipBoardCopyTypes
    {
        HTML,
        RTF,
        TEXT
    }
}
