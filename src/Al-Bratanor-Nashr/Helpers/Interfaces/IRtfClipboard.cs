/*
 * Copies text to the clipboard as RTF, with the font defaulting to Bratanor_EM.
 */
namespace Al_Bratanor_Nashr.Helpers.Interfaces
{
    interface IRtfClipboard
    {
        void CopyRtfWithFont(string text, string fontName = "Bratanor_EM");
    }
}
