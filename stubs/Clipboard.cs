/*
 * Stand-in for the Windows clipboard (Windows.ApplicationModel.DataTransfer). A DataPackage holds
 * HTML (in the CF_HTML format that HtmlFormatHelper builds), RTF and text. Clipboard.SetContent
 * keeps the package, readable back through GetContent; Flush hands it to the X clipboard through
 * xclip (text/html, text/rtf or UTF8_STRING, the richest one held) where a display is present.
 */
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace Windows.ApplicationModel.DataTransfer
{
    public static class StandardDataFormats
    {
        public const string Html = "HTML Format";
        public const string Rtf = "Rich Text Format";
        public const string Text = "Text";
    }

    public class DataPackage
    {
        internal readonly Dictionary<string, string> Formats = [];

        public void SetHtmlFormat(string value) => Formats[StandardDataFormats.Html] = value;

        public void SetRtf(string value) => Formats[StandardDataFormats.Rtf] = value;

        public void SetText(string value) => Formats[StandardDataFormats.Text] = value;

        public DataPackageView GetView() => new(new Dictionary<string, string>(Formats));
    }

    public class DataPackageView
    {
        readonly Dictionary<string, string> _formats;

        internal DataPackageView(Dictionary<string, string> formats) => _formats = formats;

        public bool Contains(string formatId) => _formats.ContainsKey(formatId);

        public Task<string> GetHtmlFormatAsync() => Get(StandardDataFormats.Html);

        public Task<string> GetRtfAsync() => Get(StandardDataFormats.Rtf);

        public Task<string> GetTextAsync() => Get(StandardDataFormats.Text);

        Task<string> Get(string format) => _formats.TryGetValue(format, out var value)
            ? Task.FromResult(value)
            : Task.FromException<string>(new InvalidOperationException(format + " is not on the clipboard."));
    }

    public static class Clipboard
    {
        static DataPackage _content = new();

        /// <summary>
        /// Only keeps the package in memory, unlike Windows, where SetContent puts it on the system
        /// clipboard at once; here nothing leaves the process until Flush.
        /// </summary>
        public static void SetContent(DataPackage? content) => _content = content ?? new DataPackage();

        /// <summary>
        /// Returns a copy of the package last given to SetContent in this process, unlike Windows,
        /// whose GetContent reads the system clipboard, including content other programs put there.
        /// </summary>
        public static DataPackageView GetContent() => _content.GetView();

        public static void Flush()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                return;
            var formats = _content.Formats;
            var (target, data) =
                formats.TryGetValue(StandardDataFormats.Html, out var html) ? ("text/html", HtmlFormatHelper.GetHtml(html)) :
                formats.TryGetValue(StandardDataFormats.Rtf, out var rtf) ? ("text/rtf", rtf) :
                formats.TryGetValue(StandardDataFormats.Text, out var text) ? ("UTF8_STRING", text) :
                (null, null);
            if (target == null)
                return;
            var start = new ProcessStartInfo("xclip") { RedirectStandardInput = true, UseShellExecute = false };
            foreach (var argument in new[] { "-selection", "clipboard", "-t", target, "-i" })
                start.ArgumentList.Add(argument);
            using var xclip = Process.Start(start)!;
            xclip.StandardInput.Write(data);
            xclip.StandardInput.Close();
            xclip.WaitForExit();
        }
    }

    public static class HtmlFormatHelper
    {
        const string Header = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
        const string Start = "<html><body>\r\n<!--StartFragment-->";
        const string End = "<!--EndFragment-->\r\n</body></html>";

        /// <summary>Wraps an HTML fragment in the CF_HTML format: a header of UTF-8 byte offsets, then the document.</summary>
        public static string CreateHtmlFormat(string htmlFragment)
        {
            var headerLength = Encoding.UTF8.GetByteCount(string.Format(Header, 0, 0, 0, 0));
            var startFragment = headerLength + Encoding.UTF8.GetByteCount(Start);
            var endFragment = startFragment + Encoding.UTF8.GetByteCount(htmlFragment);
            var endHtml = endFragment + Encoding.UTF8.GetByteCount(End);
            return string.Format(Header, headerLength, endHtml, startFragment, endFragment) + Start + htmlFragment + End;
        }

        /// <summary>The document part of a CF_HTML string, from StartHTML to EndHTML.</summary>
        internal static string GetHtml(string htmlFormat)
        {
            var bytes = Encoding.UTF8.GetBytes(htmlFormat);
            int Offset(string name) => int.Parse(Regex.Match(htmlFormat, name + @":(\d+)").Groups[1].Value);
            var start = Offset("StartHTML");
            return Encoding.UTF8.GetString(bytes, start, Offset("EndHTML") - start);
        }
    }
}
