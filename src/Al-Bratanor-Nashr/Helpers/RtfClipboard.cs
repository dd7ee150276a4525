/*
 * Copies text to the clipboard as single-font, right-to-left RTF, with the same text added as
 * plain-text fallback. The text is escaped first and then wrapped in an RTF header whose only font
 * is fontName, set to Arabic language and right alignment.
 */
using System.Text;
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Windows.ApplicationModel.DataTransfer;

namespace Al_Bratanor_Nashr.Helpers;

public class RtfClipboard : IRtfClipboard
{
    #region Public Methods

    public void CopyRtfWithFont(string text, string fontName = "Bratanor_EM")
    {
        var rtfEscaped = ToRtfUnicode(text);

        // rtf بسيط بخط واحد مع ترميز يونيكود
        string rtf =
    $@"{{\rtf1\ansi\deff0{{\fonttbl{{\f0\fnil {fontName};}}}}\viewkind4\uc1\pard\rtlpar\qr\lang1025\f0 {rtfEscaped}}}";

        var dataPackage = new DataPackage();
        dataPackage.SetRtf(rtf);


        // fallback نص عادي
        dataPackage.SetText(text);
        Clipboard.SetContent(dataPackage);
        Clipboard.Flush();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Convert the text to RTF unicode.
    /// </summary>
    /// <param name="text">The text.</param>
    private string ToRtfUnicode(string text)
    {
        var sb = new StringBuilder();
        foreach (var ch in text)
        {
            switch (ch)
            {
                // Dropping \r means a \r\n pair yields only the one \par written for \n.
                case '\r': continue; // نستبدل بـ \par
                case '\\': sb.Append(@"\\"); continue;
                case '{': sb.Append("\\{"); continue;
                case '}': sb.Append("\\}"); continue;
                case '\n': sb.Append(@"\par "); continue;
            }

            if (ch <= 127)
                sb.Append(ch);
            else
            {
                short code = (short)ch;
                sb.Append(@"\u");
                sb.Append(code.ToString(System.Globalization.CultureInfo.InvariantCulture));
                sb.Append('?');
            }
        }
        return sb.ToString();
    }
    #endregion
}
