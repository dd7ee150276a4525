/*
 * Renders the app's main reading page. Until fonts load it shows a splash with a progress bar;
 * after that it shows one Quran page read from NasherContext, a toolbar, and a set of modals. The
 * page input, the modals, the nav buttons and the static JavaScript-invokable methods all navigate
 * by calling LoadPage. The current page number is kept in PageNumberCalculator rather than in this
 * component. The static _home field lets the JSInvokable methods reach the most recently
 * constructed instance. The render tree is built by hand with fixed sequence numbers, shared
 * across BuildRenderTree, BuildSplash and AddNavButton.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Al_Bratanor_Nashr.Components.Modals;
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Data.Constants;
using Al_Bratanor_Nashr.Data.Models;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Al_Bratanor_Nashr.Resources.Languages;
using Al_Bratanor_Nashr.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace Al_Bratanor_Nashr.Components.Pages
{
    /// <summary>
    /// Served at the root path, so this component is the page shown when the app starts.
    /// </summary>
    [Route("/")]
    public class Home : ComponentBase
    {

        [Inject]
        IJSRuntime JS { get; set; }

        /// <summary>
        /// LoadPage checks this for null and does nothing if it is missing, so no page text is ever
        /// set without it.
        /// </summary>
        [Inject]
        NasherContext Context { get; set; }

        [Inject]
        IStringLocalizer<NasherResources> Locale { get; set; }

        [Inject]
        IFontHelper FontHelper { get; set; }

        [Inject]
        IAdminHelper AdminHelper { get; set; }

        [Inject]
        IQuranCopyHelper QuranCopyHelper { get; set; }

        /// <summary>
        /// Falls back to a new SettingsViewModel when SettingsHelper.Settings is null, so rendering
        /// settings.CopyApplicationType never dereferences null.
        /// </summary>
        SettingsViewModel settings => SettingsHelper.Settings ?? new SettingsViewModel();

        /// <summary>
        /// Chooses the stylesheets and becomes the outer div's class. "windows" selects fonts.css
        /// and quranpage.css; any other value selects the _MAC variants.
        /// </summary>
        private string MainClass { get; set; } = "windows";

        /// <summary>
        /// Static because the JSInvokable methods are static and need an instance to call LoadPage
        /// on. Each new Home overwrites it, so those calls reach the last instance created.
        /// </summary>
        private static Home _home;

        public Home()
        {
            _home = this;
        }

        /// <summary>
        /// The splash is rendered only while both this and FontsInstalled are false;
        /// OnAfterRenderAsync sets both to true together.
        /// </summary>
        private bool FontsLoaded { get; set; }

        private bool FontsInstalled { get; set; }

        /// <summary>
        /// Used in the splash as both the progress-bar width percentage and its visible text.
        /// </summary>
        private double Progress { get; set; }

        private string JuzText { get; set; }

        private string SuraText { get; set; }

        private string QuranPageText { get; set; }

        /// <summary>
        /// Stored in PageNumberCalculator so the static navigation methods and this instance read
        /// and write the same value.
        /// </summary>
        private string CurrentPage { get => PageNumberCalculator.CurrentPage; set => PageNumberCalculator.CurrentPage = value; }

        /// <summary>
        /// Set by LoadPage from the page's SuraId. It stays null until a page is found, and
        /// SelectCopyRangeModal then receives a null SuraId.
        /// </summary>
        private Sura? CurrentSura { get; set; }

        async Task MenuButtonClicked(MouseEventArgs args)
        {
            // Calls a page-side JavaScript function, passing a CSS selector for the modal element
            // to show.
            await JS.InvokeVoidAsync("showBootStrapModal", "#ContextMenu");
        }

        async Task OpenSettings(MouseEventArgs args)
        {
            await JS.InvokeVoidAsync("showBootStrapModal", "#Settings");
        }

        async Task CopyButtonClicked(MouseEventArgs args)
        {
            // Settings are reloaded immediately before copying, so the copy uses whatever is
            // stored at click time rather than the values from initialization.
            SettingsHelper.LoadSettings();
            await QuranCopyHelper.HTMLToClipboard(JS, CurrentPage);
        }

        void CurrentPageChanged(string page)
        {
            // Fires when the page text box value changes; the typed string goes straight to
            // LoadPage, which normalizes it.
            LoadPage(page);
        }

        protected override void OnInitialized()
        {
            // Loads the stored page number before the first render, so the initial render can
            // already contain page text if the lookup succeeds.
            LoadPage(CurrentPage);
            SettingsHelper.LoadSettings();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Waits half a second after the first render before calling the page's loadFonts
                // function.
                await Task.Delay(500);
                await JS.InvokeVoidAsync("loadFonts");
                // Both flags are set together after loadFonts returns. StateHasChanged is needed
                // because this runs after rendering; it replaces the splash with the reading view.
                FontsLoaded = true;
                FontsInstalled = true;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Any culture name starting with "ar" gives "rtl". For example, "ar-SA" gives "rtl" and
        /// "en-US" gives "ltr".
        /// </summary>
        string Direction => System.Globalization.CultureInfo.CurrentCulture.Name.StartsWith("ar") ? "rtl" : "ltr";
        /// <summary>
        /// Returns the localized string for key "ar" or "En" depending on the culture. The empty
        /// setter discards writes, so the read-only InputText binding below can never change it.
        /// </summary>
        string CurrentCulture { get => Locale[System.Globalization.CultureInfo.CurrentCulture.Name.StartsWith("ar") ? "ar" : "En"].Value; set { } }

        /// <summary>
        /// Central navigation routine. It normalizes the requested page, stores it, loads that
        /// page's text and headers, can optionally highlight one aya, and then re-renders.
        /// </summary>
        void LoadPage(string newPageNumber, string suraToHighLight = null, string ayaToHighLight = null)
        {
            if (Context is not null)
            {
                // CurrentPage is overwritten with the normalized number even when the lookup below
                // finds no page, in which case the previously displayed text stays.
                var currentPageNumber = PageNumberCalculator.CalculatePageNumber(newPageNumber);
                CurrentPage = currentPageNumber.ToString();
                var quranPage = Context.QuranPages.FindOne(c => c.Id == currentPageNumber);
                if (quranPage != null)
                {
                    var sura = Context.Suras.FindOne(c => c.Id == quranPage.SuraId);
                    QuranPageText = quranPage.Text;
                    // Highlighting runs only when an aya is given, and it relies on the stored
                    // HTML containing an exact `<a id="a{sura}_{aya}">` tag. For sura 2, aya 255,
                    // `<a id="a2_255">` becomes `<a id="a2_255" class="aya_highlighted">`; if the
                    // tag text differs, nothing changes.
                    if (ayaToHighLight != null)
                    {
                        QuranPageText = QuranPageText.Replace($"<a id=\"a{suraToHighLight}_{ayaToHighLight}\">", $"<a id=\"a{suraToHighLight}_{ayaToHighLight}\" class=\"aya_highlighted\">");

                    }
                    // Pages 1 and 2 get blank juz and sura headers; only pages from 3 on show
                    // them.
                    JuzText = currentPageNumber > 2 ? quranPage.JuzUnicode : "";
                    SuraText = currentPageNumber > 2 ? quranPage.SuraUnicode : "";
                    CurrentSura = sura;
                    // Needed because LoadPage is also called from JavaScript and modal callbacks,
                    // outside Blazor's own event handling.
                    StateHasChanged();
                }
            }
        }

        /// <summary>
        /// Sequence numbers are fixed literals that Blazor uses to diff renders. Ranges 12–35 and
        /// the blocks of six starting at 113, 120, 138 and 145 are reserved for BuildSplash and
        /// AddNavButton, so any added frame needs an unused number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Whitespace placed between toolbar items, matching the spacing the markup would have
            // produced.
            const string gap = "\r\n                            ";

            if (MainClass == "windows")
            {
                builder.AddMarkupContent(0, "<link rel=\"stylesheet\" href=\"/css/fonts.css?2.0.0\">\r\n    <link rel=\"stylesheet\" href=\"/css/quranpage.css?2.0.0\">");
            }
            else
            {
                builder.AddMarkupContent(1, "<link rel=\"stylesheet\" href=\"/css/fonts_MAC.css?2.0.0\">\r\n    <link rel=\"stylesheet\" href=\"/css/quranpage_MAC.css?2.0.0\">");
            }

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "dir", Direction);
            builder.AddAttribute(4, "class", MainClass);

            builder.OpenComponent<MessageModal>(5);
            builder.AddComponentParameter(6, "Title", Locale["SuccessfulOperation"].Value);
            builder.AddComponentParameter(7, "Text", Locale["CopySuccess"].Value);
            builder.AddComponentParameter(8, "ModalId", "CopySuccess");
            builder.CloseComponent();
            builder.AddMarkupContent(9, "\r\n    ");

            builder.OpenComponent<InstallFontsModal>(10);
            builder.AddComponentParameter(11, "InstallFontsAction", (Action)(async () => await FontHelper.InstallFontAsync("")));
            builder.CloseComponent();

            // The reading view, with its modals and page, is rendered only once at least one font
            // flag is true.
            if (!FontsLoaded && !FontsInstalled)
            {
                BuildSplash(builder);
            }
            else
            {
                builder.OpenComponent<ContextMenuModal>(36);
                builder.CloseComponent();
                builder.AddMarkupContent(37, "\r\n        ");

                builder.OpenComponent<SearchModal>(38);
                // Search results arrive as page, sura and aya numbers. They are turned into
                // strings so LoadPage can both navigate and highlight the aya.
                builder.AddComponentParameter(39, "GoToPageAction", (Action<long, long, long>)((page, sura, aya) => LoadPage(page.ToString(), sura.ToString(), aya.ToString())));
                builder.CloseComponent();
                builder.AddMarkupContent(40, "\r\n        ");

                builder.OpenComponent<GoToPageModal>(41);
                builder.AddComponentParameter(42, "CurrentPage", CurrentPage);
                // CurrentPage is passed in on every render, so the modal sees the latest page
                // after each navigation.
                builder.AddComponentParameter(43, "GoToPageAction", (Action<string>)(page => LoadPage(page)));
                builder.CloseComponent();
                builder.AddMarkupContent(44, "\r\n        ");

                builder.OpenComponent<SuraListModal>(45);
                builder.AddComponentParameter(46, "GoToPageAction", (Action<string>)(page => LoadPage(page)));
                builder.CloseComponent();
                builder.AddMarkupContent(47, "\r\n        ");

                builder.OpenComponent<SelectCopyRangeModal>(48);
                builder.AddComponentParameter(49, "SuraId", CurrentSura?.Id);
                builder.CloseComponent();
                builder.AddMarkupContent(50, "\r\n        ");

                builder.OpenComponent<SelectThomnCopyRangeModal>(51);
                builder.AddComponentParameter(52, "CurrentPage", CurrentPage);
                builder.CloseComponent();
                builder.AddMarkupContent(53, "\r\n        ");

                builder.OpenComponent<AboutModal>(54);
                builder.CloseComponent();
                builder.AddMarkupContent(55, "\r\n        ");

                builder.OpenComponent<SettingsModal>(56);
                // Lets the settings modal trigger a re-render, so values read from settings, such
                // as the application-type icon, refresh.
                builder.AddComponentParameter(57, "Reload", (Action)(() => StateHasChanged()));
                builder.CloseComponent();

                // Shows a localized loading message until LoadPage has set any page text.
                if (string.IsNullOrEmpty(QuranPageText))
                {
                    builder.OpenElement(58, "p");
                    builder.OpenElement(59, "em");
                    builder.AddContent(60, Locale["Loading"].Value);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(61, "div");
                    builder.AddAttribute(62, "id", "page_container");
                    builder.OpenElement(63, "div");
                    builder.AddAttribute(64, "id", "image_boundry");
                    builder.OpenElement(65, "div");
                    // Pages "1" and "2" use page_border1 and all other pages use page_border2;
                    // this matches the header rule in LoadPage.
                    var borderClass = CurrentPage == "1" || CurrentPage == "2" ? "page_border1" : "page_border2";
                    builder.AddAttribute(66, "class", "page_border " + borderClass);

                    builder.OpenElement(67, "div");
                    builder.AddAttribute(68, "id", "page_wrapper");
                    builder.OpenElement(69, "div");
                    builder.AddAttribute(70, "class", "quran");
                    builder.OpenElement(71, "div");
                    builder.AddAttribute(72, "id", "header_wrapper");
                    builder.OpenElement(73, "div");
                    builder.AddAttribute(74, "id", "sura");
                    builder.AddContent(75, SuraText);
                    builder.CloseElement();
                    builder.AddMarkupContent(76, "\r\n                                    ");
                    builder.OpenElement(77, "div");
                    builder.AddAttribute(78, "id", "part");
                    builder.AddContent(79, JuzText);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(80, "\r\n                                ");
                    builder.OpenElement(81, "span");
                    // Adds a per-page font class, for example quran_font_15 for page 15.
                    builder.AddAttribute(82, "class", "quran_font quran_font_" + CurrentPage);
                    // MarkupString inserts the stored page HTML unescaped, so its anchor tags and
                    // the aya_highlighted class reach the DOM as markup.
                    builder.AddContent(83, new MarkupString(QuranPageText));
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(84, "\r\n                        ");

                    builder.OpenElement(85, "div");
                    builder.AddAttribute(86, "class", "pagination-container");

                    builder.OpenElement(87, "div");
                    builder.AddAttribute(88, "class", "page-item");
                    builder.AddAttribute(89, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenSettings));
                    builder.OpenElement(90, "img");
                    // Casts the enum to int to build the file name; Word gives
                    // applicationtype_0.png and InDesign gives applicationtype_1.png.
                    builder.AddAttribute(91, "src", $"/css/images/applicationtype_{(int)settings.CopyApplicationType}.png");
                    builder.AddAttribute(92, "style", "height:80%;");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(93, gap);

                    // A read-only text box that shows CurrentCulture and opens settings when
                    // clicked.
                    builder.OpenComponent<InputText>(94);
                    builder.AddComponentParameter(95, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenSettings));
                    builder.AddComponentParameter(96, "type", "text");
                    builder.AddComponentParameter(97, "class", "pagination-text");
                    builder.AddComponentParameter(98, "readonly", "true");
                    builder.AddComponentParameter(99, "Value", CurrentCulture);
                    builder.AddComponentParameter(100, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CurrentCulture = value));
                    builder.AddComponentParameter(101, "ValueExpression", (Expression<Func<string>>)(() => CurrentCulture));
                    builder.CloseComponent();
                    builder.AddMarkupContent(102, gap);

                    builder.OpenElement(103, "div");
                    builder.AddAttribute(104, "class", "page-item");
                    builder.AddAttribute(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CopyButtonClicked));
                    builder.AddMarkupContent(106, "<img src=\"/css/images/copy.svg\" style=\"height:80%;\">");
                    builder.CloseElement();
                    builder.AddMarkupContent(107, gap);

                    builder.OpenElement(108, "div");
                    builder.AddAttribute(109, "class", "page-item");
                    builder.AddAttribute(110, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, MenuButtonClicked));
                    builder.AddMarkupContent(111, "<img src=\"/css/images/list-icon.svg\" style=\"height:80%;\">");
                    builder.CloseElement();
                    builder.AddMarkupContent(112, gap);

                    // Each AddNavButton call uses six sequence numbers, which is why the next
                    // literal is 119.
                    AddNavButton(builder, 113, "FirstPage", LoadFirstPage, "GoFirst");
                    builder.AddMarkupContent(119, gap);
                    AddNavButton(builder, 120, "Previous", LoadPrevPage, "GoPrev");
                    builder.AddMarkupContent(126, gap);

                    builder.OpenComponent<InputText>(127);
                    builder.AddComponentParameter(128, "autocomplete", "off");
                    // Limits typing to three characters. Values out of range still reach LoadPage,
                    // which normalizes them.
                    builder.AddComponentParameter(129, "MaxLength", "3");
                    builder.AddComponentParameter(130, "min", ViewConstants.FIRST_QURAN_PAGE);
                    builder.AddComponentParameter(131, "max", ViewConstants.LAST_QURAN_PAGE);
                    builder.AddComponentParameter(132, "type", "text");
                    builder.AddComponentParameter(133, "class", "pagination-text");
                    builder.AddComponentParameter(134, "Value", CurrentPage);
                    // Typing a page number navigates right away through CurrentPageChanged.
                    builder.AddComponentParameter(135, "ValueChanged", EventCallback.Factory.Create<string>(this, CurrentPageChanged));
                    builder.AddComponentParameter(136, "ValueExpression", (Expression<Func<string>>)(() => CurrentPage));
                    builder.CloseComponent();
                    builder.AddMarkupContent(137, gap);

                    AddNavButton(builder, 138, "Next", LoadNextPage, "GoNext");
                    builder.AddMarkupContent(144, gap);
                    AddNavButton(builder, 145, "Last", LoadLastPage, "GoLast");

                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }

            // Closes the outer div opened before both branches, so the splash and the reading view
            // share the same wrapper.
            builder.CloseElement();
        }

        /// <summary>
        /// Renders the splash image and a font status message with a progress bar, using sequence
        /// numbers 12–35.
        /// </summary>
        void BuildSplash(RenderTreeBuilder builder)
        {
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "appsplashcontainer");
            builder.OpenElement(14, "img");
            builder.AddAttribute(15, "class", "appsplash");
            builder.AddAttribute(16, "src", "/css/images/splash.png");
            builder.AddAttribute(17, "alt", Locale["Loading"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(18, "\r\n            ");

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "alert font-over");
            // While FontsLoaded is false the bar is static markup at 0%; otherwise its width and
            // text are taken from Progress.
            if (!FontsLoaded)
            {
                builder.AddContent(21, Locale["LoadingFonts"].Value);
                builder.AddMarkupContent(22, "<div class=\"progress\"><div class=\"progress-bar\" id=\"fontloadercounter\" role=\"progressbar\" style=\"width: 0%;\" aria-valuenow=\"0\" aria-valuemin=\"0\" aria-valuemax=\"100\">\r\n                            0%\r\n                        </div></div>");
            }
            else
            {
                builder.AddContent(23, Locale["InstallingMissingFonts"].Value);
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "progress");
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "progress-bar");
                builder.AddAttribute(28, "id", "fontloadercounter");
                builder.AddAttribute(29, "role", "progressbar");
                // Progress is formatted into the width, so a value of 42.5 gives "width: 42.5%;".
                builder.AddAttribute(30, "style", "width: " + Progress.ToString() + "%;");
                builder.AddAttribute(31, "aria-valuenow", "0");
                builder.AddAttribute(32, "aria-valuemin", "0");
                builder.AddAttribute(33, "aria-valuemax", "100");
                builder.AddContent(34, Progress);
                builder.AddMarkupContent(35, "%\r\n                        ");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Adds a clickable toolbar item using sequence through sequence+5. The title and the icon
        /// path both come from the localizer, so each language can supply its own text and image.
        /// </summary>
        void AddNavButton(RenderTreeBuilder builder, int sequence, string titleKey, Action onClick, string iconKey)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "page-item");
            builder.AddAttribute(sequence + 2, "title", Locale[titleKey].Value);
            builder.AddAttribute(sequence + 3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.OpenElement(sequence + 4, "img");
            builder.AddAttribute(sequence + 5, "src", Locale[iconKey].Value);
            builder.CloseElement();
            builder.CloseElement();
        }

        #region JavascriptMethods
        /// <summary>
        /// Callable from JavaScript. Like the other static methods below, it acts on the instance
        /// stored in _home.
        /// </summary>
        [JSInvokable]
        public static void LoadFirstPage()
        {
            _home.LoadPage(ViewConstants.FIRST_QURAN_PAGE.ToString());
        }


        [JSInvokable]
        public static void LoadLastPage()
        {
            _home.LoadPage(ViewConstants.LAST_QURAN_PAGE.ToString());
        }

        /// <summary>
        /// Recomputes the number from the stored page and asks for one more. LoadPage normalizes
        /// the result again, so the value passed may lie outside the page range.
        /// </summary>
        [JSInvokable]
        public static void LoadNextPage()
        {
            var currentPageNumber = PageNumberCalculator.CalculatePageNumber(PageNumberCalculator.CurrentPage);
            _home.LoadPage((currentPageNumber + 1).ToString());
        }

        [JSInvokable]
        public static void LoadPrevPage()
        {
            // Same as LoadNextPage but asks for the page before the stored one.
            var currentPageNumber = PageNumberCalculator.CalculatePageNumber(PageNumberCalculator.CurrentPage);
            _home.LoadPage((currentPageNumber - 1).ToString());
        }

        /// <summary>
        /// Reloads settings and returns the fresh object to the JavaScript caller. It can return
        /// null if SettingsHelper.Settings is null, since this path skips the fallback used by the
        /// settings property.
        /// </summary>
        [JSInvokable]
        public static SettingsViewModel LoadSettings()
        {
            SettingsHelper.LoadSettings();
            return SettingsHelper.Settings;
        }

        /// <summary>
        /// Lets JavaScript navigate to any page string; the string is normalized in LoadPage.
        /// </summary>
        [JSInvokable]
        public static void GoToPage(string page)
        {
            _home.LoadPage(page);
        }
        #endregion
    }
}
