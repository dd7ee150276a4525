/*
 * Shows a Blazor modal that lets the user pick one thomn from a dropdown and copy it to the
 * clipboard. Each time parameters are set, CurrentPage is parsed and looked up in
 * NasherContext.QuranPages to preselect that page's thomn, falling back to 1. The dropdown is
 * bound to SelectedThomn, and each option is labelled by TranslateThomn. Submitting the form or
 * pressing Copy runs SelectThomnCopyRange, which hands the selection to
 * QuranCopyHelper.ThomnToClipboard and then closes the modal through JavaScript.
 */
using System.Linq.Expressions;
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Data.Models;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Al_Bratanor_Nashr.Resources.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace Al_Bratanor_Nashr.Components.Modals;

public class SelectThomnCopyRangeModal : ComponentBase
{
    [Parameter]
    public string CurrentPage { get; set; }

    /// <summary>
    /// Stays null until a value is set; while null, SelectThomnCopyRange copies nothing and only
    /// closes the modal.
    /// </summary>
    private long? SelectedThomn { get; set; }
    private IEnumerable<int> Thomns { get; set; }

    [Inject] private IJSRuntime JS { get; set; } = null!;
    [Inject] private IStringLocalizer<NasherResources> Locale { get; set; } = null!;
    [Inject] private NasherContext NasherContext { get; set; }
    [Inject] private IQuranCopyHelper QuranCopyHelper { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseModalComponent>(0);
        builder.AddComponentParameter(1, "Title", (string)Locale["SelectThomnCopyRange"]);
        // This Id must match the "#SelectThomnCopyRange" selector passed to hideBootStrapModal, or
        // the modal will not close after copying.
        builder.AddComponentParameter(2, "Id", "SelectThomnCopyRange");
        builder.AddAttribute(3, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(4, "form");
            // Both the form submit and the footer Copy button go to SelectThomnCopyRange, so
            // pressing Enter and clicking Copy behave the same.
            body.AddAttribute(5, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, SelectThomnCopyRange));
            body.OpenElement(6, "div");
            body.AddAttribute(7, "class", "row");
            body.OpenElement(8, "label");
            body.AddAttribute(9, "class", "col-3");
            body.AddContent(10, (string)Locale["ThomnName"]);
            body.CloseElement();
            body.OpenComponent<InputSelect<long?>>(12);
            // The tooltip shows the current selection's full name, or thomn 1 while nothing is
            // selected.
            body.AddAttribute(13, "title", TranslateThomn(SelectedThomn ?? 1));
            body.AddAttribute(14, "class", "form-select col-9");
            body.AddAttribute(15, "aria-label", (string)Locale["ChooseThomn"]);
            body.AddAttribute(16, "Value", SelectedThomn);
            // Value, ValueChanged and ValueExpression together give the InputSelect a two-way
            // binding to SelectedThomn.
            body.AddAttribute(17, "ValueChanged", EventCallback.Factory.Create<long?>(this, value => SelectedThomn = value));
            body.AddAttribute(18, "ValueExpression", (Expression<Func<long?>>)(() => SelectedThomn));
            body.AddAttribute(19, "ChildContent", (RenderFragment)(options =>
            {
                if (Thomns != null)
                {
                    foreach (int thomn in Thomns)
                    {
                        string name = TranslateThomn(thomn);
                        options.OpenElement(20, "option");
                        options.AddAttribute(21, "value", thomn);
                        options.AddAttribute(22, "title", name);
                        options.AddContent(23, name);
                        options.CloseElement();
                    }
                }
            }));
            body.CloseComponent();
            body.CloseElement();
            body.CloseElement();
        }));
        builder.AddAttribute(24, "Footer", (RenderFragment)(footer =>
        {
            footer.OpenElement(25, "button");
            footer.AddAttribute(26, "type", "button");
            footer.AddAttribute(27, "class", "btn btn-primary");
            footer.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectThomnCopyRange));
            footer.AddContent(29, (string)Locale["Copy"]);
            footer.CloseElement();
            footer.OpenElement(31, "button");
            footer.AddAttribute(32, "type", "button");
            footer.AddAttribute(33, "class", "btn btn-secondary");
            footer.AddAttribute(34, "data-bs-dismiss", "modal");
            footer.AddContent(35, (string)Locale["Cancel"]);
            footer.CloseElement();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // Produces 480 thomns numbered 1 to 480. With 16 per juz in TranslateThomn, that is 30
        // juz.
        Thomns = Enumerable.Range(1, 60 * 8);
    }

    protected override void OnParametersSet()
    {
        if (long.TryParse(CurrentPage, out long pageNumber))
        {
            // If no page has this Id, page is null and the selection falls back to thomn 1.
            QuranPage page = NasherContext.QuranPages.FindOne(c => c.Id == pageNumber);
            SelectedThomn = page?.ThomnNumber ?? 1;
        }
        else
        {
            SelectedThomn = 1;
        }
        StateHasChanged();
    }

    private void CurrentThomnChanged(long id)
    {
        SelectedThomn = id;
        StateHasChanged();
    }
    private async Task SelectThomnCopyRange()
    {
        if (SelectedThomn != null)
        {
            SettingsHelper.LoadSettings();
            await QuranCopyHelper.ThomnToClipboard(JS, SelectedThomn.Value);
        }
        // Runs even when no thomn was selected, so the modal always closes.
        await JS.InvokeVoidAsync("hideBootStrapModal", "#SelectThomnCopyRange");
    }
    private string TranslateThomn(long ThomnNumber)
    {
        // Converts to a zero-based index. For example, thomn 21 becomes index 20, which gives juz
        // 20/16+1=2, ThomnInHezb 20%8+1=5, RobNumber (5+1)/2=3, and Hezb 1 because 20%16=4 is
        // below 8.
        ThomnNumber--;
        long Juz = (ThomnNumber / 16) + 1;
        long ThomnInHezb = (ThomnNumber % 8) + 1;
        // Pairs thomns into robs: thomns 1–2 give rob 1, and thomns 7–8 give rob 4.
        long RobNumber = (ThomnInHezb + 1) / 2;
        long Hezb = (ThomnNumber % 16) < 8 ? 1 : 2;
        // Each number is localized through the key "Number_" plus its value, then placed into the
        // matching localized name format.
        return $"{Locale["JuzNumberName", Locale["Number_" + Juz]]} " +
             $"{Locale["HezbNumberName", Locale["Number_" + Hezb]]} " +
             $"{Locale["RobNumberName", Locale["Number_" + RobNumber]]} " +
             $"{Locale["ThomnNumberName", Locale["Number_" + ThomnInHezb]]}";
    }
}
