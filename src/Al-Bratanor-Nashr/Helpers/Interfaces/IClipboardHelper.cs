/*
 * Contract that puts a body and a text body on the clipboard in a chosen format.
 */
using Al_Bratanor_Nashr.Data.Enums;

namespace Al_Bratanor_Nashr.Helpers.Interfaces
{
    public interface IClipboardHelper
    {
        void Copy(string body, string textbody, ClipBoardCopyTypes clipBoardCopyType);
    }
}
