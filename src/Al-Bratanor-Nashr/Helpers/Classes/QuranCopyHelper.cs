/*
 * Copies Quran text to the clipboard in the format chosen in the settings, taken either from the
 * user's selection on the page or from a sura range or thomn read from the data store. Each path
 * reloads settings and builds a fragment, and the builder's Clean strips layout markup from it.
 * The text is then wrapped in a styled span, and Build adds openings and attribution. The
 * clipboard helper receives the result as RTF for InDesign or as HTML otherwise, with the plain
 * text alongside.
 */
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Data.Enums;
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Al_Bratanor_Nashr.ViewModels;
using HtmlAgilityPack;
using Microsoft.JSInterop;

namespace Al_Bratanor_Nashr.Helpers.Classes
{
    public class QuranCopyHelper : IQuranCopyHelper
    {
        private IHtmlHelper _HtmlHelper;
        private IQuranHtmlBuilder _QuranHtmlBuilder;
        private IClipboardHelper _ClipboardHelper;

        public QuranCopyHelper(IHtmlHelper HtmlHelper, IQuranHtmlBuilder QuranHtmlBuilder,
              IClipboardHelper ClipboardHelper)
        {
            _HtmlHelper = HtmlHelper;
            _QuranHtmlBuilder = QuranHtmlBuilder;
            _ClipboardHelper = ClipboardHelper;
        }

        #region Properties

        /// <summary>
        /// Holds the result of the latest parse; each copy method replaces it before reading it, so
        /// no value carries over between copies.
        /// </summary>
        QuranCopyViewModel QuranCopyViewModel { get; set; }

        #endregion
        public async Task<bool> HTMLToClipboard(IJSRuntime JS, string pageNumber)
        {

            SettingsHelper.LoadSettings();
            var settings = SettingsHelper.Settings ?? new SettingsViewModel();
            string htmlString = await _HtmlHelper.SelectedHTMLToStringAsync(JS);
            var htmlDocument = new HtmlDocument();
            // Wrapping the selection in a div gives one root element. The XPath //div finds the
            // first div in document order, which is this wrapper, so Clean and InnerHtml act on
            // the whole selection.
            htmlDocument.LoadHtml("<div>" + htmlString + "</div>");
            var html = htmlDocument.DocumentNode.SelectSingleNode("//div");
            _QuranHtmlBuilder.Clean(html, settings);
            // The word ids left in the cleaned selection drive ParseByWord, which supplies the
            // sura names and aya bounds used for the attribution.
            var quranIds = _HtmlHelper.GetQuranSpanIds(html);

            QuranCopyViewModel = _QuranHtmlBuilder.ParseByWord(quranIds);
            // In page-font mode the selected markup itself is kept, stripped of tags, and set in
            // the font of the given page: page "7" becomes LQF_P007_QN plus the font suffix. Other
            // modes use the Othmani text rebuilt from the database, set in the Bratanor_EM font.
            if (settings.CopyType == CopyType.Fontface)
            {
                QuranCopyViewModel.Copy = $"<span style=\"font-family:LQF_P{pageNumber.PadLeft(3, '0')}_QN{settings.FontSuffix};font-size:{settings.FontSize}pt;color:{settings.FontColor};\">{_HtmlHelper.RemoveHtmlTags(html.InnerHtml)}</span>";

            }
            else
            {
                QuranCopyViewModel.Copy = $"<span style=\"font-family:Bratanor_EM;font-size:{settings.FontSize}pt;color:{settings.FontColor};\">{QuranCopyViewModel.Copy}</span>";

            }
            html.InnerHtml = _QuranHtmlBuilder.Build(QuranCopyViewModel, settings);

            // InDesign gets RTF converted from the final HTML, and other targets get the HTML
            // itself. In both cases InnerText is passed as the plain-text form.
            if (settings.CopyApplicationType == CopyApplicationType.InDesign)
            {
                string rtfString = HtmlToRtfConverter.HtmlToRtf(html.InnerHtml);
                _ClipboardHelper.Copy(rtfString, html.InnerText, ClipBoardCopyTypes.RTF);
            }
            else
            {
                _ClipboardHelper.Copy(html.InnerHtml, html.InnerText, ClipBoardCopyTypes.HTML);
            }
            await JS.InvokeVoidAsync("showBootStrapModal", "#CopySuccess");
            return true;
        }

        public async Task<bool> SuraToClipboard(IJSRuntime JS, long SuraId, long StartAya, long EndAya)
        {
            QuranCopyViewModel = _QuranHtmlBuilder.GetSuraRange(SuraId, StartAya, EndAya);
            return await QuranToClipboard(JS, QuranCopyViewModel);
        }

        public async Task<bool> ThomnToClipboard(IJSRuntime JS, long ThomnNumber)
        {
            QuranCopyViewModel = _QuranHtmlBuilder.GetThomn(ThomnNumber);
            return await QuranToClipboard(JS, QuranCopyViewModel);
        }

        public async Task<bool> QuranToClipboard(IJSRuntime JS, QuranCopyViewModel QuranCopyViewModel)
        {

            SettingsHelper.LoadSettings();
            var settings = SettingsHelper.Settings ?? new SettingsViewModel();

            var htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml("<div>" + QuranCopyViewModel.Copy + "</div>");
            var html = htmlDocument.DocumentNode.SelectSingleNode("//div");
            _QuranHtmlBuilder.Clean(html, settings);
            // In page-font mode no font is set on the outer span, because ParseByAya has already
            // wrapped each page's ayas in that page's own font span.
            string font = settings.CopyType == CopyType.Fontface ? string.Empty : "font-family:Bratanor_EM;";
            QuranCopyViewModel.Copy = $"<span style=\"{font}font-size:{settings.FontSize}pt;color:{settings.FontColor};\">{html.InnerHtml}</span>";
            html.InnerHtml = _QuranHtmlBuilder.Build(QuranCopyViewModel, settings);

            if (settings.CopyApplicationType == CopyApplicationType.InDesign)
            {
                string rtfString = HtmlToRtfConverter.HtmlToRtf(html.InnerHtml);
                _ClipboardHelper.Copy(rtfString, html.InnerText, ClipBoardCopyTypes.RTF);
            }
            else
            {
                _ClipboardHelper.Copy(html.InnerHtml, html.InnerText, ClipBoardCopyTypes.HTML);
            }
            await JS.InvokeVoidAsync("showBootStrapModal", "#CopySuccess");
            return true;

        }



      

    }

}
