/*
 * Drives the home page through bUnit to check the copy commands and the settings dialog. Each test
 * stores settings, renders the page, acts on its elements, then reads the clipboard as HTML or
 * RTF, or reads back what was saved to preferences. Expected aya text comes from the
 * NasherContext's Ayas, not from literals, so the checks always follow the stored Othmani text.
 */
using System.Globalization;
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Data.Enums;
using Al_Bratanor_Nashr.Components.Layout;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.ViewModels;
using Bunit;
using Microsoft.Maui.Storage;
using Windows.ApplicationModel.DataTransfer;
using Clipboard = Windows.ApplicationModel.DataTransfer.Clipboard;
using Xunit;

namespace Tests;

public class CopyTests : ProgramTest
{
    /// <summary>
    /// Reads the HTML format of whatever the last copy put on the clipboard, so it must be awaited
    /// after the click that copies.
    /// </summary>
    static Task<string> ClipboardHtml() => Clipboard.GetContent().GetHtmlFormatAsync();

    /// <summary>
    /// Looks up one aya by sura and aya number and returns its Othmani text, so expected strings
    /// match the stored text word for word.
    /// </summary>
    static string Aya(long sura, long aya) =>
        ((NasherContext)ProgramServices.GetService(typeof(NasherContext))!).Ayas.FindOne(a => a.SuraId == sura && a.AyaNumber == aya).OthmaniText;

    [Fact]
    public async Task CopySelection_PutsHtmlForWordAndRtfForInDesignAndShowsSuccess()
    {
        SaveSettings(settings =>
        {
            settings.HasBasmala = true;
            settings.AttributionType = "inline";
            settings.FontSize = 20;
            settings.FontColor = "Blue";
            settings.BracketsColor = "Red";
        });
        var words = Aya(1, 2).Split(' ');
        // The page's SelectedHTMLToString call is answered with markup for the first four words of
        // aya 1:2 and its number span, as if the user had selected them. This needs that aya's
        // text to split into at least four words.
        JSInterop.Setup<string>("SelectedHTMLToString").SetResult(
            $"<a id=\"a1_2\"><span id=\"w5\">{words[0]}</span> <span id=\"w6\">{words[1]}</span> <span id=\"w7\">{words[2]}</span> <span id=\"w8\">{words[3]}</span> <span class=\"ayanum\">٢</span></a>");
        var home = RenderHome();

        await home.FindAll(".page-item")[1].ClickAsync(new());

        var html = await ClipboardHtml();
        Assert.Contains("StartFragment:", html);
        Assert.Contains("color:Blue\">بِسْ", html);
        // FontSize 20 and FontColor Blue from the saved settings appear in the aya's span. The
        // inline attribution puts the aya number right after the text.
        Assert.Contains($"<span style=\"font-family:Bratanor_EM;font-size:20pt;color:Blue;\">{Aya(1, 2)} 2</span>", html);
        Assert.Contains("color:Red\">&#64871;</span>", html);
        Assert.Contains("[الفاتحة: </span>", html);
        Assert.Contains(">2 – </span>", html);
        Assert.True(JSCalled("showBootStrapModal", "#CopySuccess"));

        SaveSettings(settings =>
        {
            settings.CopyApplicationType = CopyApplicationType.InDesign;
            settings.CopyType = CopyType.Fontface;
        });
        await home.Find("#ContextMenu .list-group-item:nth-child(4)").ClickAsync(new());

        Assert.False(Clipboard.GetContent().Contains(StandardDataFormats.Html));
        var rtf = await Clipboard.GetContent().GetRtfAsync();
        Assert.StartsWith(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Times New Roman;}{\f1 Bratanor_EM;}{\f2 Arial;}{\f3 LQF_P001_QN;}}", rtf);
        // \fs40 is the 20 pt size doubled, since RTF font sizes count half points.
        Assert.Contains(@"{\f1 \fs40 \cf3 \u-665?}{\f3 \fs40 \cf2 \u1649?", rtf);

        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // Under de-DE, whose decimal separator is a comma, 10.5 pt must still come out as \fs21.
        // The braces and the backslash in the text must come out escaped as \{, \} and \\.
        Assert.Contains(@"\pard\rtlpar\qr {\fs21 \cf2 a \{b\} \\c} e \par",
            HtmlToRtfConverter.HtmlToRtf("<p dir=\"rtl\"><span style=\"font-size:10.5pt;color:Red\">a {b} \\c</span> e</p>"));
        // Puts back the culture captured above so that later code runs under the usual culture.
        CultureInfo.CurrentCulture = culture;
    }

    [Fact]
    public async Task CopySuraRange_CopiesTheChosenAyasWithTheirAttribution()
    {
        SaveSettings(settings => settings.AttributionType = "innewline");
        var home = RenderHome();
        var selects = home.FindAll("#SelectCopyRange select");

        // Choosing sura 112 sets the end-aya select to 4, the sura's last aya. The range is then
        // narrowed to ayas 2 through 3, and the selects are queried again after each change so
        // that each action works on the latest render.
        await selects[0].ChangeAsync("112");
        Assert.Equal("4", home.FindAll("#SelectCopyRange select")[2].GetAttribute("value"));
        await home.FindAll("#SelectCopyRange select")[1].ChangeAsync("2");
        await home.FindAll("#SelectCopyRange select")[2].ChangeAsync("3");
        await home.Find("#SelectCopyRange .btn-primary").ClickAsync(new());

        var html = await ClipboardHtml();
        Assert.Contains($"color:Black;\">{Aya(112, 2)} {Aya(112, 3)} </span>", html);
        // The innewline attribution starts on its own line, hence the <br> before the bracketed
        // sura name.
        Assert.Contains("<br><span lang=\"AR-SA\" dir=\"RTL\" style=\"font-family:'Arial';font-size:18pt;color:Green;\">[الإخلاص: </span>", html);
        Assert.Contains(">2 – </span>", html);
        Assert.Contains(">3</span>", html);
        Assert.True(JSCalled("hideBootStrapModal", "#SelectCopyRange"));
    }

    [Fact]
    public async Task CopyThomn_PreselectsTheCurrentPagesThomnAndCopiesItsAyas()
    {
        SaveSettings(settings => settings.AttributionType = "inline");
        // Set before rendering so the thomn select preselects from it. The expected value is 480:
        // juz 30, hizb 2, quarter 4, thomn 8 is the last thomn of the 60th hizb, and 60 × 8 = 480.
        PageNumberCalculator.CurrentPage = "612";
        var home = RenderHome();
        var thomn = home.Find("#SelectThomnCopyRange select");

        Assert.Equal("480", thomn.GetAttribute("value"));
        Assert.Equal("الجزء ٣٠ الحزب ٢ الربع ٤ الثمن ٨", thomn.GetAttribute("title"));
        await home.Find("#SelectThomnCopyRange .btn-primary").ClickAsync(new());

        var html = await ClipboardHtml();
        Assert.Contains($"color:Black;\">{Aya(106, 3)} ", html);
        // The copied thomn runs from 106:3 to 114:6. A <br> separates each new sura, and the
        // attribution names the first and last suras.
        Assert.Contains($"{Aya(106, 4)} <br>{Aya(107, 1)} ", html);
        Assert.Contains($"{Aya(114, 6)} </span>", html);
        Assert.Contains("[قريش: </span>", html);
        Assert.Contains(">3 – </span>", html);
        Assert.Contains(">الناس:  </span>", html);
        Assert.Contains(">6</span>", html);
    }

    [Fact]
    public async Task Settings_SavePersistsEveryOptionAndTheLanguageAndCancelKeepsTheStoredOnes()
    {
        var home = RenderHome();
        var fonts = home.FindAll("#Settings select[style] option").Select(option => option.TextContent).ToList();
        Assert.Contains("DejaVu Sans", fonts);
        Assert.DoesNotContain("DejaVu Serif", fonts);

        await home.Find("#Settings select").ChangeAsync("en-US");
        Assert.Equal(Locale["MustRestartLanguage"].Value, home.Find("#Settings .alert-warning").TextContent);
        await home.Find("#CopyApplicationTypeInDesign").ChangeAsync("InDesign");
        await home.Find("#copytypeFontface").ChangeAsync("Fontface");
        await home.Find("#Settings a.circlebutton").ClickAsync(new());
        await home.Find("#fonttypebold").ChangeAsync("bold");
        await home.Find("#HasBrackets_FALSE").ChangeAsync("False");
        await home.Find("#attributiontypeinnewline").ChangeAsync("innewline");
        await home.Find("#HasQal").ChangeAsync(true);
        await home.FindAll("#Settings .dropdown")[0].QuerySelectorAll("a")[1].ClickAsync(new());
        await home.Find("#Settings .btn-primary").ClickAsync(new());

        // Dropping the cached settings and reloading makes the asserted values come from
        // preferences rather than from memory.
        SettingsHelper.Settings = null;
        SettingsHelper.LoadSettings();
        var saved = SettingsHelper.Settings!;
        Assert.Equal((CopyApplicationType.InDesign, CopyType.Fontface, 19L, "bold", false, "innewline", true, "Aquamarine", "en-US"),
            (saved.CopyApplicationType, saved.CopyType, saved.FontSize, saved.FontType, saved.HasBrackets, saved.AttributionType, saved.HasQal, saved.FontColor, saved.Language));
        // Saving the language also changes the default UI culture for new threads, not only the
        // stored setting.
        Assert.Equal("en-US", CultureInfo.DefaultThreadCurrentUICulture!.Name);
        Assert.True(JSCalled("hideBootStrapModal", "#Settings"));

        await home.Find("#Settings a.circlebutton").ClickAsync(new());
        // The in-memory size and the stored JSON are checked separately: memory reads 20 while
        // preferences still hold 19.
        Assert.Equal(20, SettingsHelper.Settings!.FontSize);
        Assert.Contains("\"FontSize\":19", Preferences.Get("Settings", ""));

        // The drop-down is rendered alone. It must show the Display of the item whose Value
        // matches the current value and paint its colour box with that value.
        var dropDown = Render<CustomDropDownComponent>(parameters => parameters
            .Add(p => p.DisplayOptionsItems, [new SelectListItem { Display = "Sky", Value = "#87CEEB" }])
            .Add(p => p.Value, "#87CEEB"));
        Assert.Equal("Sky", dropDown.Find("button").TextContent.Trim());
        Assert.Equal("background-color:#87CEEB", dropDown.Find("button .colorbox").GetAttribute("style"));
    }
}
