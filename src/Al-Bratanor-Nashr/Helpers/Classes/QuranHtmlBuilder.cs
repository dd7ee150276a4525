/*
 * Turns Quran data from the LiteDB store into HTML fragments for the clipboard, and cleans
 * fragments taken from the page. GetSuraRange and GetThomn query ayas and pass them to ParseByAya,
 * while ParseByWord works from word ids taken from a selection. Both parse methods fill a
 * QuranCopyViewModel with the text in Copy plus the first and last sura names and aya numbers.
 * Sura boundaries are marked with besm spans or br tags, which Clean turns into line breaks, and
 * Build then wraps Copy with the optional openings, brackets and attribution.
 */
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Data.Constants;
using Al_Bratanor_Nashr.Data.Enums;
using Al_Bratanor_Nashr.Data.Models;
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Al_Bratanor_Nashr.ViewModels;
using HtmlAgilityPack;
using LiteDB;
using System.Text;

namespace Al_Bratanor_Nashr.Helpers.Classes
{
    public class QuranHtmlBuilder:IQuranHtmlBuilder
    {
        private IHtmlHelper _HtmlHelper;
        private NasherContext QuranContext;

        public QuranHtmlBuilder(IHtmlHelper HtmlHelper,NasherContext Context)
        {
            _HtmlHelper = HtmlHelper;
            QuranContext = Context;
        }

        /// <summary>
        /// Everything goes into one RTL paragraph in this order: openings, the qal phrase, opening
        /// bracket, Copy, closing bracket, a space, then the attribution.
        /// </summary>
        public string Build(QuranCopyViewModel quranCopyViewModel, SettingsViewModel settings)
        {
           
            var openingBracket = string.Empty;
            var closingBracket = string.Empty;
            var openings = string.Empty;
            var attribution = string.Empty;
          var qal= settings.HasQal? $"<span style=\"font-family:Bratanor_EM;font-size:{settings.FontSize}pt;color:{settings.FontColor}\">قَالَ تَعَالَى</span>: ":"";
            // AttributionType "innewline" puts the attribution on its own line, "none" omits it,
            // and any other value keeps it on the same line after a space.
            var attributionLineBreak = settings.AttributionType == "innewline" ?"<br/>" : string.Empty;
            // Brackets holds a numeric character code, and the closing glyph is the code just
            // below it. For example, Brackets "500" gives &#500; to open and &#499; to close.
            // Non-numeric text leaves both brackets empty.
            if (settings.HasBrackets == true && int.TryParse(settings.Brackets, out var bracketFrom))
            {
                openingBracket = $"<span style=\"font-family:Bratanor_EM;font-size:{settings.FontSize}pt;color:{settings.BracketsColor}\">&#{bracketFrom};</span>";
                closingBracket = $"<span style=\"font-family:Bratanor_EM;font-size:{settings.FontSize}pt;color:{settings.BracketsColor}\">&#{bracketFrom - 1};</span>";
            }
            if (settings.HasIsteaza == true)
            {
                openings += $"<span lang=\"AR-SA\" dir=\"RTL\" style=\"font-family:Bratanor_EM;font-size:{settings.FontSize}pt;color:{settings.FontColor}\">أَعُوذُ بِاللَّهِ مِنَ اَ۬لشَّيْطَٰنِ اِ۬لرَّجِيمِ</span><br/>";
            }
            if (settings.HasBasmala == true)
            {
                openings += $"<span lang=\"AR-SA\" dir=\"RTL\" style=\"font-family:Bratanor_EM;font-size:{settings.FontSize}pt;color:{settings.FontColor}\">بِسْ‍مِ اِ۬للَّهِ اِ۬لرَّحْمَٰنِ اِ۬لرَّحِي‍مِ</span><br/>";
            }
            // With one sura the label reads [MinSuraName: MinSuraMinAyanum – MinSuraMaxAyanum].
            // When MaxSuraName is set, the end shows MaxSuraName: MaxSuraMaxAyanum instead, so a
            // copy from sura 2 aya 285 to sura 3 aya 2 ends with the later sura's name and 2.
            if (settings.AttributionType != "none")
            {
                attribution = $"{attributionLineBreak}" +
                    $"<span lang=\"AR-SA\" dir=\"RTL\" style=\"font-family:'{settings.AttributionFont}';font-size:{settings.AttributionFontSize}pt;color:{settings.AttributionColor};\">[{quranCopyViewModel.MinSuraName}: </span>" +
                    $"<span lang=\"EN-US\" dir=\"LTR\" style=\"font-family:'{settings.AttributionFont}';font-size:{settings.AttributionFontSize}pt;color:{settings.AttributionColor};\">{quranCopyViewModel.MinSuraMinAyanum} – </span>" +
                              (string.IsNullOrEmpty(quranCopyViewModel.MaxSuraName) ?
                    $"<span lang=\"EN-US\" dir=\"LTR\" style=\"font-family:'{settings.AttributionFont}';font-size:{settings.AttributionFontSize}pt;color:{settings.AttributionColor};\">{quranCopyViewModel.MinSuraMaxAyanum}</span>"
                         : $"<span lang=\"AR-SA\" dir=\"RTL\" style=\"font-family:'{settings.AttributionFont}';font-size:{settings.AttributionFontSize}pt;color:{settings.AttributionColor};\">{quranCopyViewModel.MaxSuraName}:  </span>" +
                    $"<span lang=\"EN-US\" dir=\"LTR\" style=\"font-family:'{settings.AttributionFont}';font-size:{settings.AttributionFontSize}pt;color:{settings.AttributionColor};\">{quranCopyViewModel.MaxSuraMaxAyanum}</span>") +
                    $"<span lang=\"AR-SA\" dir=\"RTL\" style=\"font-family:'{settings.AttributionFont}';font-size:{settings.AttributionFontSize}pt;color:{settings.AttributionColor};\">]</span>";
            }
            return $"<p lang=\"AR-SA\" dir=\"RTL\">{openings}{qal}{openingBracket}{quranCopyViewModel.Copy}{closingBracket} {attribution}</p>";

        }

        /// <summary>
        /// Existing br tags are removed before besm markers become &lt;br /&gt;, so the sura
        /// separators added here survive while stray breaks from the page do not.
        /// </summary>
        public void Clean(HtmlNode html, SettingsViewModel settings)
        {
            _HtmlHelper.RemoveElementBySelector(html, ".//br");
            _HtmlHelper.RemoveElementBySelector(html, ".//*[@class='thomnImage']");
            _HtmlHelper.RemoveElementBySelector(html, ".//*[@class='suratitle']");
            _HtmlHelper.ReplaceElementBySelector(html, ".//*[@class='besm']", "<br />");
            // Sajda and star colors are applied only for the Word target. SetAttributeValue
            // replaces any style already on those elements.
            if (settings.CopyApplicationType == CopyApplicationType.Word)
            {
                _HtmlHelper.UpdateElementBySelector(html, ".//*[@class='sajda']", node => node.SetAttributeValue("style", "color:" + settings.SajdaColor));
                _HtmlHelper.UpdateElementBySelector(html, ".//*[@class='star']", node => node.SetAttributeValue("style", "color:" + settings.StarColor));
            }
            // A leading break, for example from text that starts at a sura opening, would give an
            // empty first line, so it is dropped.
            if (html.ChildNodes.Count > 0)
            {
                if (html.ChildNodes[0].OriginalName == "br")
                {
                    html.ChildNodes[0].Remove();
                }
            }
        }

        public QuranCopyViewModel GetSuraRange(long SuraId, long StartAya, long EndAya)
        {
            var ayas = QuranContext.Ayas.Find(c => c.SuraId == SuraId && c.AyaNumber >= StartAya && c.AyaNumber <= EndAya).OrderBy(c => c.AyaNumber).ToList();
            return ParseByAya(ayas);
        }

        public QuranCopyViewModel GetThomn(long ThomnNumber)
        {
            // Ordering by Id rather than AyaNumber matters when the result holds more than one
            // sura, because aya numbers restart at 1 in each sura.
            var ayas = QuranContext.Ayas.Find(c => c.ThomnNumber == ThomnNumber).OrderBy(c => c.Id).ToList();
            return ParseByAya(ayas);
        }

        public QuranCopyViewModel ParseByAya(List<Aya> ayas)
        {
            SettingsHelper.LoadSettings();
            var settings = SettingsHelper.Settings ?? new SettingsViewModel();

            StringBuilder entityString = new StringBuilder();
            long pageNumber = 0;
            var quranCopyViewModel = new QuranCopyViewModel
            {
                MinSuraNum = ayas?.Min(c => c.SuraId),
                MaxSuraNum = ayas?.Max(c => c.SuraId)
            };
            var minSura = QuranContext.Suras.FindOne(c => c.Id == quranCopyViewModel.MinSuraNum);
            quranCopyViewModel.MinSuraName = minSura?.Name;
            quranCopyViewModel.MinSuraMinAyanum = ayas?.Where(c => c.SuraId == quranCopyViewModel.MinSuraNum).Min(c => c.AyaNumber);
            Sura? maxSura = null;
            // Only a multi-sura range sets MaxSuraName and MaxSuraMaxAyanum, while a single-sura
            // range sets MinSuraMaxAyanum. Build tests MaxSuraName to choose its attribution form.
            if (quranCopyViewModel.MaxSuraNum != quranCopyViewModel.MinSuraNum)
            {
                maxSura = QuranContext.Suras.FindOne(c => c.Id == quranCopyViewModel.MaxSuraNum);
                quranCopyViewModel.MaxSuraMaxAyanum = ayas?.Where(c => c.SuraId == quranCopyViewModel.MaxSuraNum)?.Max(c => c.AyaNumber);
                quranCopyViewModel.MaxSuraName = maxSura?.Name;
            }
            else
            {
                quranCopyViewModel.MinSuraMaxAyanum = ayas?.Where(c => c.SuraId == quranCopyViewModel.MinSuraNum).Max(c => c.AyaNumber);
            }
            // lastSura tracks the sura already written, so a besm marker goes only between suras.
            // For ayas 2:285, 2:286, 3:1, lastSura is set to 2 at the first aya, and 3:1 then adds
            // a marker. A list that starts at 3:1 adds none, because lastSura is still 0.
            long? lastSura = 0;
            foreach (var ayaitem in ayas)
            {

                if (ayaitem.AyaNumber > 1 && lastSura == 0)
                {
                    lastSura = ayaitem.SuraId;
                }
                // Page-font output groups consecutive ayas of one page in a span with that page's
                // font, closing the previous span when the page number rises. For example, page 49
                // gives LQF_P049_QN plus the suffix.
                if (settings?.CopyType == CopyType.Fontface)
                {
                    if (ayaitem.PageNumber > pageNumber)
                    {
                        if (pageNumber > 0)
                        {
                            entityString.Append("</span>");
                        }
                        pageNumber = ayaitem.PageNumber;
                        entityString.Append($"<span style=\"font-family:LQF_P{pageNumber.ToString().PadLeft(3, '0')}_QN{settings?.FontSuffix};\">");
                    }
                    if (ayaitem.AyaNumber == 1 && ayaitem.SuraId != lastSura)
                    {
                        if (lastSura > 0)
                        {
                            entityString.Append("<span class=\"besm\"></span>");
                        }
                        lastSura = ayaitem.SuraId;
                    }
                    entityString.Append(ayaitem.Text + " ");
                }
                else
                {
                    if (ayaitem.AyaNumber == 1 && ayaitem.SuraId != lastSura)
                    {
                        if (lastSura > 0)
                        {
                            entityString.Append("<span class=\"besm\"></span>");
                        }
                        lastSura = ayaitem.SuraId;
                    }
                    // Other copy types use the Othmani text field, which the caller later sets in
                    // the Bratanor_EM font.
                    entityString.Append(ayaitem.OthmaniText + " ");
                }
            }
            // Closes the span left open for the last page.
            if (settings?.CopyType == CopyType.Fontface)
            {
                entityString.Append("</span>");
            }
            quranCopyViewModel.Copy = entityString.ToString();
            return quranCopyViewModel;
        }

        public QuranCopyViewModel ParseByWord(List<long> quranWordIds)
        {
            SettingsHelper.LoadSettings();
            var settings = SettingsHelper.Settings ?? new SettingsViewModel();
            // Only words whose WordID is in the list are loaded. No sorting is applied, so the
            // output follows the order that Find returns.
            var words = QuranContext.Words.Find(c => quranWordIds.Contains(c.WordID)).ToList();
            var quranCopyViewModel = new QuranCopyViewModel();
            // An empty result leaves every name and aya field null, and Copy becomes an empty
            // string.
            if (words.Count > 0)
            {
                quranCopyViewModel.MinSuraNum = words.Min(c => c.SuraNum);
                quranCopyViewModel.MaxSuraNum = words.Max(c => c.SuraNum);
                var minSura = QuranContext.Suras.FindOne(c => c.Id == quranCopyViewModel.MinSuraNum);
                quranCopyViewModel.MinSuraName = minSura?.Name;
                quranCopyViewModel.MinSuraMinAyanum = words.Where(c => c.SuraNum == quranCopyViewModel.MinSuraNum).Min(c => c.AyaNum_MD1);
                Sura? maxSura = null;
                if (quranCopyViewModel.MaxSuraNum != quranCopyViewModel.MinSuraNum)
                {
                    maxSura = QuranContext.Suras.FindOne(c => c.Id == quranCopyViewModel.MaxSuraNum);
                    quranCopyViewModel.MaxSuraMaxAyanum = words.Where(c => c.SuraNum == quranCopyViewModel.MaxSuraNum)?.Max(c => c.AyaNum_MD1);
                    quranCopyViewModel.MaxSuraName = maxSura?.Name;
                }
                else
                {
                    quranCopyViewModel.MinSuraMaxAyanum = words.Where(c => c.SuraNum == quranCopyViewModel.MinSuraNum).Max(c => c.AyaNum_MD1);
                }
            }

            var listString = new List<string>();
            foreach (var wordItem in words)
            {
                if (!string.IsNullOrEmpty(wordItem.WordOthmani))
                {
                    // A sura start adds a line break before its first word. A word marked as an
                    // aya end is followed by its aya number as a separate token.
                    if (wordItem.SuraStart == 1)
                    {
                        listString.Add("<br/>");
                    }
                    // Sajda and star words are colored here only for the Word target, matching
                    // what Clean does for page selections.
                    if (wordItem.WordNoDic == "سجدة" && settings != null && settings.CopyApplicationType == CopyApplicationType.Word)
                    {
                        listString.Add($"<span style=\"color:{settings?.SajdaColor}\">{wordItem.WordOthmani}</span>");
                    }
                    else if (wordItem.WordNoDic == "*" && settings != null && settings.CopyApplicationType == CopyApplicationType.Word)
                    {
                        listString.Add($"<span style=\"color:{settings?.StarColor}\">{wordItem.WordOthmani}</span>");
                    }
                    else
                    {
                        listString.Add(wordItem.WordOthmani);
                    }

                    if (wordItem.AyaEnd == 1)
                    {
                        listString.Add(wordItem.AyaNum_MD1.ToString());
                    }
                }
            }

            // A break at the very start, from a selection that begins at a sura's first word, is
            // dropped so the copy does not open with an empty line.
            if(listString.Count > 0)
            {
                if(listString[0]== "<br/>")
				{
                    listString.RemoveAt(0);
                }
            }
            // Tokens are joined with single spaces, so word, word, 5, word gives "word word 5
            // word", and aya numbers and breaks are spaced too.
            quranCopyViewModel.Copy = string.Join(" ", listString);
            return quranCopyViewModel;
        }
    }
}
