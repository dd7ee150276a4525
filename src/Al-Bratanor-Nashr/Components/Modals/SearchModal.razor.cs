/*
 * Provides a search modal over the aya records. Typing in the input runs Search on every
 * keystroke, which fills SearchResults and the aya and sura counts that the next render shows.
 * Results render as a numbered table whose rows, when clicked, pass page, sura and aya numbers to
 * the parent's GoToPageAction and then hide the modal through JavaScript. All search state lives
 * in this component's private members.
 */
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Data.Models;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Linq.Expressions;

namespace Al_Bratanor_Nashr.Components.Modals
{
    public class SearchModal : ComponentBase
    {
        [Inject]
        private IJSRuntime JS { get; set; } = null!;
        [Inject]
        private IStringLocalizer<NasherResources> Locale { get; set; } = null!;
        [Inject]
        private NasherContext NasherContext { get; set; } = null!;
        /// <summary>
        /// Receives the page number, sura id and aya number, in that order, for the clicked row.
        /// </summary>
        [Parameter]
        public Action<long, long, long>? GoToPageAction { get; set; }

        /// <summary>
        /// Null means no search is active, for example after fewer than three characters; the table
        /// renders only when this holds at least one aya.
        /// </summary>
        private List<Aya>? SearchResults { get; set; } = null;
        /// <summary>
        /// Reset to 1 at the start of each table render and incremented once per row, so numbering
        /// always restarts at 1.
        /// </summary>
        private long rowNumber = 1;
        private string? SearchWord { get; set; }
        private long AyaCount { get; set; } = 0;
        private long SuraCount { get; set; } = 0;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BaseModalComponent>(0);
            builder.AddComponentParameter(1, "Title", Locale["Search"].Value);
            // This Id must match the "#Search" selector that GoToPage uses to hide the modal.
            builder.AddComponentParameter(2, "Id", "Search");
            builder.AddComponentParameter(3, "NoPadding", true);
            builder.AddAttribute(4, "Body", (RenderFragment)(body =>
            {
                body.OpenElement(5, "div");
                body.AddAttribute(6, "style", "min-height:90vh;");

                body.OpenElement(7, "div");
                body.AddAttribute(8, "style", "background-color:#ece7e1;padding:10px 20px;");

                body.OpenElement(9, "div");
                body.AddAttribute(10, "class", "d-flex justify-content-between align-items-baseline");
                body.OpenElement(11, "label");
                body.AddAttribute(12, "class", "form-label");
                body.AddContent(13, Locale["SearchWord"].Value);
                body.CloseElement();
                body.AddMarkupContent(14, "\r\n                    ");
                body.OpenComponent<InputText>(15);
                body.AddComponentParameter(16, "autocomplete", "off");
                // oninput is not an InputText parameter, so it is forwarded to the input element
                // and Search runs on each keystroke with the raw typed value; SearchWord itself is
                // only updated through ValueChanged on change.
                body.AddComponentParameter(17, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnSearchInput));
                body.AddComponentParameter(18, "class", "form-control");
                body.AddComponentParameter(19, "placeholder", Locale["EnterSearchWord"]);
                body.AddComponentParameter(20, "aria-label", Locale["EnterSearchWord"]);
                body.AddComponentParameter(21, "Value", SearchWord);
                body.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<string?>(this, value => SearchWord = value));
                // InputBase requires ValueExpression; it identifies SearchWord as the bound field.
                body.AddComponentParameter(23, "ValueExpression", (Expression<Func<string?>>)(() => SearchWord));
                body.CloseComponent();
                body.CloseElement();

                body.AddMarkupContent(24, "\r\n                ");
                body.OpenElement(25, "div");
                body.AddAttribute(26, "class", "mt-2");
                body.OpenElement(27, "span");
                body.AddAttribute(28, "style", "color:#8d733a;");
                body.AddAttribute(29, "class", "ms-3");
                body.AddContent(30, Locale["AyaCount"].Value);
                body.AddContent(31, ": ");
                body.AddContent(32, AyaCount);
                body.CloseElement();
                body.AddMarkupContent(33, "\r\n                    ");
                body.OpenElement(34, "span");
                body.AddAttribute(35, "style", "color:#8d733a;");
                body.AddContent(36, Locale["SuraCount"].Value);
                body.AddContent(37, ": ");
                body.AddContent(38, SuraCount);
                body.CloseElement();
                body.CloseElement();

                body.CloseElement();

                // A search with zero matches leaves an empty list, so the counts read 0 and
                // neither the header nor the table is rendered.
                if (SearchResults != null && SearchResults.Count > 0)
                {
                    rowNumber = 1;
                    body.OpenElement(39, "table");
                    body.AddAttribute(40, "class", "table table-responsive table-bordered searchtable");
                    body.AddAttribute(41, "style", "border-color:#CFC3B4;");

                    body.OpenElement(42, "thead");
                    body.OpenElement(43, "tr");
                    body.AddMarkupContent(44, "<th></th>\r\n                                ");
                    body.OpenElement(45, "th");
                    body.AddContent(46, Locale["SuraName"].Value);
                    body.CloseElement();
                    body.AddMarkupContent(47, "\r\n                                ");
                    body.OpenElement(48, "th");
                    body.AddContent(49, Locale["AyaText"].Value);
                    body.CloseElement();
                    body.AddMarkupContent(50, "\r\n                                ");
                    body.OpenElement(51, "th");
                    body.AddContent(52, Locale["PageNumber"].Value);
                    body.CloseElement();
                    body.CloseElement();
                    body.CloseElement();

                    body.AddMarkupContent(53, "\r\n                        ");
                    body.OpenElement(54, "tbody");
                    foreach (var aya in SearchResults)
                    {
                        body.OpenElement(55, "tr");
                        // Each iteration captures its own aya, so every row navigates to the page,
                        // sura and aya of its own result.
                        body.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToPage(aya.PageNumber, aya.SuraId, aya.AyaNumber)));

                        body.OpenElement(57, "td");
                        body.AddContent(58, rowNumber++);
                        body.CloseElement();
                        body.AddMarkupContent(59, "\r\n                                    ");

                        body.OpenElement(60, "td");
                        // Sura names use the base font name plus the settings' FontSuffix; when
                        // Settings is null the suffix is empty and the bare name is used.
                        body.AddAttribute(61, "style", "font-family: LQF_JOZA_SURA_QN" + SettingsHelper.Settings?.FontSuffix);
                        body.AddContent(62, aya.SuraName);
                        body.CloseElement();
                        body.AddMarkupContent(63, "\r\n                                    ");

                        body.OpenElement(64, "td");
                        body.AddAttribute(65, "style", "font-family: Bratanor_EM;");
                        // OthmaniText is emitted as raw markup, so any tags it contains render
                        // instead of being shown as text.
                        body.AddContent(66, new MarkupString(aya.OthmaniText));
                        body.CloseElement();
                        body.AddMarkupContent(67, "\r\n                                    ");

                        body.OpenElement(68, "td");
                        body.AddContent(69, aya.PageNumber);
                        body.CloseElement();

                        body.CloseElement();
                    }
                    body.CloseElement();

                    body.CloseElement();
                }

                body.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Only words longer than two characters are searched. Typing "ab" clears the results and
        /// sets both counts to 0, while "abc" queries every aya whose SearchText contains "abc" as
        /// an ordinal, case-sensitive substring.
        /// </summary>
        private void Search(string searchWord)
        {
            if (!string.IsNullOrEmpty(searchWord) && searchWord.Length > 2)
            {
                SearchResults = NasherContext.Ayas.Find(c => c.SearchText.Contains(searchWord)).ToList();

                AyaCount = SearchResults.Count;

                // Counts the distinct suras among the matches: results in suras 2, 2 and 18 give
                // AyaCount 3 and SuraCount 2.
                SuraCount = SearchResults.Select(c => c.SuraId).Distinct().Count();
            }
            else
            {
                SearchResults = null;
                AyaCount = 0;
                SuraCount = 0;
            }
        }
        private void OnSearchInput(ChangeEventArgs e)
        {
            // A null event value becomes an empty string, which Search treats as clearing the
            // results.
            Search(e.Value?.ToString() ?? string.Empty);
        }

        /// <summary>
        /// The parent's action runs first, then the modal with Id "Search" is hidden through the
        /// hideBootStrapModal JavaScript function.
        /// </summary>
        private async Task GoToPage(long pageNumber, long suraNumber, long ayaNumber)
        {
            GoToPageAction?.Invoke(pageNumber, suraNumber, ayaNumber);
            await JS.InvokeVoidAsync("hideBootStrapModal", "#Search");
        }
    }
}
