/*
 * Puts exactly one clipboard format, chosen by the enum, onto the Windows clipboard. HTML comes
 * from body wrapped by HtmlFormatHelper, RTF is body passed unchanged, and plain text comes from
 * textbody.
 */
using Windows.ApplicationModel.DataTransfer;
using Al_Bratanor_Nashr.Data.Enums;
using Al_Bratanor_Nashr.Helpers.Interfaces;

namespace Al_Bratanor_Nashr.Helpers
{
    public class ClipboardHelper : IClipboardHelper
    {
        public void Copy(string body, string textbody, ClipBoardCopyTypes clipBoardCopyType)
        {
            DataPackage dataPackage = new DataPackage();

            switch (clipBoardCopyType)
            {
                case ClipBoardCopyTypes.HTML:
                    string htmlFormat = HtmlFormatHelper.CreateHtmlFormat(body);
                    dataPackage.SetHtmlFormat(htmlFormat);
                    break;
                case ClipBoardCopyTypes.RTF:
                    dataPackage.SetRtf(body);
                    break;
                case ClipBoardCopyTypes.TEXT:
                    dataPackage.SetText(textbody);
                    break;
            }


            Clipboard.SetContent(dataPackage);
            // Flush keeps the copied content available on the clipboard after the app closes.
            Clipboard.Flush();
        }
    }
}
