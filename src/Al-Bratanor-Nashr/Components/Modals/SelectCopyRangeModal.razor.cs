/*
 * Shows a modal for choosing a sura and a range of its ayas, then copies that range to the
 * clipboard through IQuranCopyHelper. All suras load once at initialization. SelectedSuraId drives
 * CurrentSura, which in turn supplies the aya options for both range lists. Setting the SuraId
 * parameter or picking another sura resets the range to the whole sura, from 1 to its aya count.
 * Both the form's submit and the Copy button run SelectCopyRange, which copies only when the sura
 * is known and both bounds are positive, and hides the modal either way.
 */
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
using System.Linq.Expressions;

namespace Al_Bratanor_Nashr.Components.Modals
{
    public class SelectCopyRangeModal : ComponentBase
    {
        [Inject]
        private IJSRuntime JS { get; set; } = null!;
        [Inject]
        private NasherContext context { get; set; } = null!;
        [Inject]
        private IQuranCopyHelper QuranCopyHelper { get; set; } = null!;
        [Inject]
        private IHtmlHelper HtmlHelper { get; set; } = null!;
        [Inject]
        private IStringLocalizer<NasherResources> Locale { get; set; } = null!;

        /// <summary>
        /// The sura preselected by the parent; null falls back to sura id 1, both on initialization
        /// and on every parameter update.
        /// </summary>
        [Parameter]
        public long? SuraId { get; set; }
        /// <summary>
        /// Looked up in Suras on every read, so it is null while Suras is null or when no sura has
        /// SelectedSuraId; setting it to null selects id 1.
        /// </summary>
        public Sura? CurrentSura
        {
            get => Suras?.FirstOrDefault(c => c.Id == SelectedSuraId);
            set => SelectedSuraId = value?.Id ?? 1;
        }
        /// <summary>
        /// Bound to the sura dropdown, whose options use sura.Id as their value, so this holds an
        /// Id rather than a list position.
        /// </summary>
        private long SelectedSuraId { get; set; }

        private List<Sura>? Suras { get; set; }

        /// <summary>
        /// Both bounds start at 1 and are replaced by 1 and the sura's aya count once a sura is
        /// resolved; they are nullable to match the InputSelect&lt;long?&gt; lists they bind to.
        /// </summary>
        public long? StartAya { get; set; } = 1;
        public long? EndAya { get; set; } = 1;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BaseModalComponent>(0);
            builder.AddComponentParameter(1, "Title", Locale["SelectCopyRange"].Value);
            builder.AddComponentParameter(2, "Id", "SelectCopyRange");
            builder.AddAttribute(3, "Body", (RenderFragment)(body =>
            {
                body.OpenElement(4, "form");
                body.AddAttribute(5, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, SelectCopyRange));

                body.OpenElement(6, "div");
                body.AddAttribute(7, "class", "row");
                body.OpenElement(8, "label");
                body.AddAttribute(9, "class", "col-3");
                body.AddContent(10, Locale["SuraName"].Value);
                body.CloseElement();
                body.AddMarkupContent(11, "\r\n                ");
                // Selecting an option calls CurrentSuraChanged rather than only assigning the id,
                // so the aya range is reset to the new sura.
                body.OpenComponent<InputSelect<long>>(12);
                body.AddComponentParameter(13, "Value", SelectedSuraId);
                body.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<long>(this, (long id) => CurrentSuraChanged(id)));
                // InputSelect requires ValueExpression to identify the bound field; here it points
                // at SelectedSuraId.
                body.AddComponentParameter(15, "ValueExpression", (Expression<Func<long>>)(() => SelectedSuraId));
                body.AddComponentParameter(16, "class", "form-select col-9");
                body.AddComponentParameter(17, "aria-label", Locale["ChooseSura"]);
                body.AddComponentParameter(18, "ChildContent", (RenderFragment)(options =>
                {
                    if (Suras != null)
                    {
                        foreach (var sura in Suras)
                        {
                            options.OpenElement(19, "option");
                            options.AddAttribute(20, "value", sura.Id);
                            options.AddContent(21, sura.Name);
                            options.CloseElement();
                        }
                    }
                }));
                body.CloseComponent();
                body.CloseElement();

                body.AddMarkupContent(22, "\r\n            ");
                body.OpenElement(23, "div");
                body.AddAttribute(24, "class", "row");
                body.OpenElement(25, "label");
                body.AddAttribute(26, "class", "col-3");
                body.AddContent(27, Locale["FromAyaNumber"].Value);
                body.CloseElement();
                body.AddMarkupContent(28, "\r\n                ");
                body.OpenComponent<InputSelect<long?>>(29);
                body.AddComponentParameter(30, "class", "form-select col-9");
                body.AddComponentParameter(31, "aria-label", Locale["ChooseAya"]);
                body.AddComponentParameter(32, "Value", StartAya);
                body.AddComponentParameter(33, "ValueChanged", EventCallback.Factory.Create<long?>(this, (long? value) => StartAya = value));
                body.AddComponentParameter(34, "ValueExpression", (Expression<Func<long?>>)(() => StartAya));
                body.AddComponentParameter(35, "ChildContent", (RenderFragment)(options =>
                {
                    // For a sura of 7 ayas this emits options 1 through 7; with no resolved sura,
                    // or a sura with zero ayas, the list stays empty.
                    if (CurrentSura != null && CurrentSura.AyaCount > 0)
                    {
                        for (long aya = 1; aya <= CurrentSura.AyaCount; aya++)
                        {
                            options.OpenElement(36, "option");
                            options.AddAttribute(37, "value", aya);
                            options.AddContent(38, aya);
                            options.CloseElement();
                        }
                    }
                }));
                body.CloseComponent();
                body.CloseElement();

                body.AddMarkupContent(39, "\r\n            ");
                body.OpenElement(40, "div");
                body.AddAttribute(41, "class", "row");
                body.OpenElement(42, "label");
                body.AddAttribute(43, "class", "col-3");
                body.AddContent(44, Locale["ToAyaNumber"].Value);
                body.CloseElement();
                body.AddMarkupContent(45, "\r\n                ");
                body.OpenComponent<InputSelect<long?>>(46);
                body.AddComponentParameter(47, "class", "form-select col-9");
                body.AddComponentParameter(48, "aria-label", Locale["ChooseAya"]);
                body.AddComponentParameter(49, "Value", EndAya);
                body.AddComponentParameter(50, "ValueChanged", EventCallback.Factory.Create<long?>(this, (long? value) => EndAya = value));
                body.AddComponentParameter(51, "ValueExpression", (Expression<Func<long?>>)(() => EndAya));
                body.AddComponentParameter(52, "ChildContent", (RenderFragment)(options =>
                {
                    // Built the same way as the start list, so both lists offer the same aya
                    // numbers and neither depends on the other's choice.
                    if (CurrentSura != null && CurrentSura.AyaCount > 0)
                    {
                        for (long aya = 1; aya <= CurrentSura.AyaCount; aya++)
                        {
                            options.OpenElement(53, "option");
                            options.AddAttribute(54, "value", aya);
                            options.AddContent(55, aya);
                            options.CloseElement();
                        }
                    }
                }));
                body.CloseComponent();
                body.CloseElement();

                body.CloseElement();
            }));
            builder.AddAttribute(56, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(57, "button");
                footer.AddAttribute(58, "type", "button");
                footer.AddAttribute(59, "class", "btn btn-primary");
                footer.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectCopyRange));
                footer.AddContent(61, Locale["Copy"].Value);
                footer.CloseElement();
                footer.AddMarkupContent(62, "\r\n        ");
                footer.OpenElement(63, "button");
                footer.AddAttribute(64, "type", "button");
                footer.AddAttribute(65, "class", "btn btn-secondary");
                footer.AddAttribute(66, "data-bs-dismiss", "modal");
                footer.AddContent(67, Locale["Cancel"].Value);
                footer.CloseElement();
            }));
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // Loads every sura once; Suras is not refreshed later, so every CurrentSura lookup
            // relies on this list.
            Suras = context.Suras.FindAll().ToList();
            SelectedSuraId = SuraId ?? 1;
        }

        /// <summary>
        /// Runs after OnInitialized and on each later parameter update, so any selection the user
        /// made is replaced by SuraId (or 1) and the full range of that sura; for example, a sura
        /// of 5 ayas gives StartAya 1 and EndAya 5.
        /// </summary>
        protected override void OnParametersSet()
        {
            SelectedSuraId = SuraId ?? 1;
            if (CurrentSura is not null)
            {
                StartAya = 1;
                EndAya = CurrentSura.AyaCount;
            }
            StateHasChanged();
        }

        /// <summary>
        /// Handles a dropdown pick: it stores the id, resets the range to the whole new sura when
        /// that sura is found, and requests a rerender so the aya lists rebuild.
        /// </summary>
        private void CurrentSuraChanged(long id)
        {
            SelectedSuraId = id;
            if (CurrentSura is not null)
            {
                StartAya = 1;
                EndAya = CurrentSura.AyaCount;
            }
            StateHasChanged();
        }

        private async Task SelectCopyRange()
        {
            // Null bounds make the lifted comparisons false, so a missing sura or bound skips the
            // copy, but the modal is still hidden.
            if (CurrentSura is not null)
                if (StartAya > 0 && EndAya > 0)
                {
                    SettingsHelper.LoadSettings();

                    // The sura id and both bounds are passed as chosen, along with this
                    // component's JS runtime.
                    await QuranCopyHelper.SuraToClipboard(JS, CurrentSura.Id, StartAya.Value, EndAya.Value);
                }
            // Reached in every case, including when nothing was copied, and uses the
            // "#SelectCopyRange" selector, which matches the modal Id.
            await JS.InvokeVoidAsync("hideBootStrapModal", "#SelectCopyRange");
        }
    }
}
