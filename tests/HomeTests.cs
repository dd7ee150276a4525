/*
 * Drives the program's own startup and its Home page through bUnit, using the shared program
 * services and reset state from ProgramTest. The first test builds the main window from the
 * registered application and checks its size, position and web view. The other tests render Home
 * after its fonts load and work its pagination, page box, dialogs, search, context menu and font
 * installer. JavaScript calls are checked through the recorded JSInterop invocations, and desktop
 * opens through the shared recording launcher.
 */
using Al_Bratanor_Nashr;
using Al_Bratanor_Nashr.Components;
using Al_Bratanor_Nashr.Components.Pages;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Bunit;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Platform;
using Xunit;

namespace Tests;

public class HomeTests : ProgramTest
{
    [Fact]
    public async Task Start_OpensTheCentredTitledWindowWithTheWebViewAndShowsTheSplashThenPageOne()
    {
        // The window comes from the application's CreateWindow with a MauiContext over the program
        // services, just as the platform would ask for it.
        var window = (Window)ProgramServices.GetRequiredService<IApplication>().CreateWindow(new ActivationState(new MauiContext(ProgramServices)));

        var screen = DeviceDisplay.Current.MainDisplayInfo;
        Assert.Equal(Locale["ApplicationTitle"].Value, window.Title);
        // Height is 90% of the screen height and width keeps a 612:900 ratio to it; on a
        // 1000-pixel-high screen that is 900 high and 612 wide, compared to three decimal places.
        Assert.Equal(900 * screen.Height * 0.9 / 900, window.Height, 3);
        Assert.Equal(612 * screen.Height * 0.9 / 900, window.Width, 3);
        // X and Y are each half the spare screen space, which centres the window.
        Assert.Equal((screen.Width - window.Width) / 2, window.X, 3);
        Assert.Equal((screen.Height - window.Height) / 2, window.Y, 3);
        var webView = (BlazorWebView)((ContentPage)window.Page!).Content;
        Assert.Equal("wwwroot/index.html", webView.HostPage);
        Assert.Equal(("#app", typeof(Routes)), (webView.RootComponents[0].Selector, webView.RootComponents[0].ComponentType));

        // Rendered directly rather than through RenderHome, so the splash can be checked before
        // the page container appears.
        var home = Render<Home>();
        Assert.NotEmpty(home.FindAll(".appsplash"));
        home.WaitForElement("#page_container", TimeSpan.FromSeconds(5));
        // The first aya element id on page 1, together with a single loadFonts call, shows the
        // page content was drawn once the fonts had loaded.
        Assert.Contains("id=\"a1_7\"", home.Find(".quran_font").InnerHtml);
        Assert.True(JSInterop.Invocations["loadFonts"].Count == 1);
    }

    [Fact]
    public async Task Navigation_ButtonsKeysAndPageBoxKeepThePageInRange()
    {
        var home = RenderHome();
        // The page box is the only input with a max attribute, and its value attribute is the
        // current page as a string.
        string Page() => home.Find("input[max]").GetAttribute("value")!;
        // Pagination buttons are found by their localized title, so the lookup follows the current
        // language.
        Task Click(string title) => home.Find($".page-item[title='{Locale[title].Value}']").ClickAsync(new());

        await Click("Next");
        Assert.Equal("2", Page());
        await Click("Last");
        Assert.Equal("612", Page());
        Assert.Contains("id=\"a114_6\"", home.Find(".quran_font").InnerHtml);
        await Click("Previous");
        Assert.Equal("611", Page());
        await Click("FirstPage");
        Assert.Equal("1", Page());
        // Previous on page 1 stays on 1, so the lower bound holds.
        await Click("Previous");
        Assert.Equal("1", Page());

        // The static page loaders are run through the renderer's dispatcher, as a key handler
        // would run them.
        await home.InvokeAsync(Home.LoadNextPage);
        Assert.Equal("2", Page());
        await home.InvokeAsync(Home.LoadLastPage);
        Assert.Equal("612", Page());

        await home.Find("input[max]").ChangeAsync("3");
        Assert.Contains("id=\"a2_16\"", home.Find(".quran_font").InnerHtml);
        // A non-numeric entry falls back to page 1, and 700 is clamped to the last page, 612.
        await home.Find("input[max]").ChangeAsync("abc");
        Assert.Equal("1", Page());
        await home.Find("input[max]").ChangeAsync("700");
        Assert.Equal("612", Page());
    }

    [Fact]
    public async Task PageHeader_ShowsSuraAndJuzFromPageThreeInBothLanguages()
    {
        var home = RenderHome();
        // On page 1 the sura and juz header fields are empty.
        Assert.Equal(("", ""), (home.Find("#sura").TextContent, home.Find("#part").TextContent));
        Assert.Equal("rtl", home.Find("div[dir]").GetAttribute("dir"));
        Assert.Equal("العربية", home.FindAll("input.pagination-text")[0].GetAttribute("value"));

        // The language is switched before the second render, so the new component is built in
        // English.
        LanguageHelper.SetCurrentLanguage("en-US");
        var english = RenderHome();
        await english.Find("input[max]").ChangeAsync("3");
        // Sura and juz names stay in Arabic even when the layout is English and left-to-right.
        Assert.Equal(("سورة البقرة", "الجزء الأول"), (english.Find("#sura").TextContent, english.Find("#part").TextContent));
        Assert.Equal("ltr", english.Find("div[dir]").GetAttribute("dir"));
        Assert.Equal("English", english.FindAll("input.pagination-text")[0].GetAttribute("value"));
    }

    [Fact]
    public async Task GoToPage_GoesToTheEnteredPageAndAnEmptyBoxToTheFirst()
    {
        var home = RenderHome();
        var box = home.Find("#GoToPage input");
        Assert.Equal("1", box.GetAttribute("value"));

        await box.ChangeAsync("612");
        await home.Find("#GoToPage .btn-primary").ClickAsync(new());
        Assert.Equal("612", home.Find("input[max]").GetAttribute("value"));
        Assert.True(JSCalled("hideBootStrapModal", "#GoToPage"));

        // An empty Go To Page box sends the reader to page 1.
        await home.Find("#GoToPage input").ChangeAsync("");
        await home.Find("#GoToPage .btn-primary").ClickAsync(new());
        Assert.Equal("1", home.Find("input[max]").GetAttribute("value"));
    }

    [Fact]
    public async Task SuraIndex_TogglesGridAndListAndGoesToTheSurasPage()
    {
        var home = RenderHome();
        Assert.Equal(114, home.FindAll("#SuraList .suraGridItem").Count);

        // The enabled toggle button is the one that switches away from the current view, here from
        // grid to list.
        await home.Find($"#SuraList button:not([disabled])").ClickAsync(new());
        var rows = home.FindAll("#SuraList .suraListItem");
        // The fourth cell of each list row holds the localized sura type; the first two rows
        // expect different types.
        Assert.Equal(Locale["SuraType_True"].Value, rows[1].Children[3].TextContent);
        Assert.Equal(Locale["SuraType_False"].Value, rows[0].Children[3].TextContent);

        // Row 113 is the 114th and last sura, which opens on page 612.
        await rows[113].ClickAsync(new());
        Assert.Equal("612", home.Find("input[max]").GetAttribute("value"));
        Assert.True(JSCalled("hideBootStrapModal", "#SuraList"));
        await home.Find($"#SuraList button:not([disabled])").ClickAsync(new());
        Assert.NotEmpty(home.FindAll("#SuraList .suraGridItem"));
    }

    [Fact]
    public async Task Search_ListsMatchingAyasWithCountsAndARowGoesToTheHighlightedAya()
    {
        var home = RenderHome();
        // Joins the count spans with "|" so both counts compare as one string.
        string Counts() => string.Join("|", home.FindAll("#Search .mt-2 span").Select(span => span.TextContent));

        await home.Find("#Search input").InputAsync("الله");
        Assert.Equal($"{Locale["AyaCount"].Value}: 1746|{Locale["SuraCount"].Value}: 85", Counts());
        // The two-letter query is expected to list no rows and report zero counts.
        await home.Find("#Search input").InputAsync("ال");
        Assert.Empty(home.FindAll("#Search tbody tr"));
        Assert.Equal($"{Locale["AyaCount"].Value}: 0|{Locale["SuraCount"].Value}: 0", Counts());

        await home.Find("#Search input").InputAsync("ريب");
        // The first row for this query leads to page 2 with aya a2_2 highlighted.
        await home.Find("#Search tbody tr").ClickAsync(new());
        Assert.Equal("2", home.Find("input[max]").GetAttribute("value"));
        Assert.Equal("a2_2", home.Find(".aya_highlighted").Id);
        Assert.True(JSCalled("hideBootStrapModal", "#Search"));
    }

    [Fact]
    public async Task Menu_OpensEachDialogAndTheAboutDialogShowsTheTitle()
    {
        var home = RenderHome();
        // The tenth menu item closes the menu and opens About.
        await home.Find("#ContextMenu .list-group-item:nth-child(10)").ClickAsync(new());
        Assert.True(JSCalled("hideBootStrapModal", "#ContextMenu"));
        Assert.True(JSCalled("showBootStrapModal", "#About"));
        Assert.Equal(Locale["ApplicationTitle"].Value, home.Find("#About .modal-body").TextContent);

        // Each pair is a menu item position and the dialog it should show.
        foreach (var (item, dialog) in new[] { (1, "#SuraList"), (2, "#Search"), (3, "#GoToPage"), (5, "#SelectCopyRange"), (6, "#SelectThomnCopyRange"), (7, "#Settings") })
        {
            await home.Find($"#ContextMenu .list-group-item:nth-child({item})").ClickAsync(new());
            Assert.True(JSCalled("showBootStrapModal", dialog));
            Assert.NotEmpty(home.FindAll(dialog));
        }
    }

    [Fact]
    public async Task HelpAndWebsite_OpenTheHelpFileFromTheCacheAndTheSite()
    {
        var home = RenderHome();
        await home.Find("#ContextMenu .list-group-item:nth-child(8)").ClickAsync(new());
        // Help is expected to be copied byte for byte from the build folder into the cache and
        // then opened from there.
        var help = Path.Combine(Microsoft.Maui.Storage.FileSystem.CacheDirectory, "help.pdf");
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "help.pdf")), File.ReadAllBytes(help));
        Assert.Equal(help, Opened.Targets[^1]);

        await home.Find("#ContextMenu .list-group-item:nth-child(9)").ClickAsync(new());
        Assert.Equal(Al_Bratanor_Nashr.Data.Constants.ViewConstants.WEBSITE, Opened.Targets[^1]);
    }

    [Fact]
    public async Task InstallFonts_GoInstallsTheFontAndQuits()
    {
        // Registered in the bUnit services, this helper is used instead of the one that falls back
        // to the program services.
        var fonts = new RecordingFontHelper();
        Services.AddSingleton<IFontHelper>(fonts);
        var quit = false;
        ((Microsoft.Maui.Controls.Element)ProgramServices.GetRequiredService<IApplication>()).Handler = new TerminateHandler(() => quit = true);

        var home = RenderHome();
        await home.Find("#InstallFonts .btn-primary").ClickAsync(new());

        // Exactly one install is expected, with an empty font name.
        Assert.Equal([""], fonts.Installed);
        Assert.True(JSCalled("hideBootStrapModal", "#InstallFonts"));
        Assert.True(quit);
    }

    /// <summary>
    /// Reports every font as present and records each install request instead of installing.
    /// </summary>
    sealed class RecordingFontHelper : IFontHelper
    {
        public List<string> Installed { get; } = [];
        public bool CheckAllFonts() => true;
        public List<string> ListFonts() => [];
        public Task InstallFontAsync(string fontName)
        {
            Installed.Add(fontName);
            return Task.CompletedTask;
        }
    }
}
