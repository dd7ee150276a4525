/*
 * Renders a settings dialog as a hand-built render tree inside BaseModalComponent, binding every
 * input directly to the shared SettingsHelper.Settings object so each change is written into it as
 * soon as the input raises its change event. BuildBody lays out the groups by calling small
 * helpers (labels, selects, radio groups, checkboxes, steppers, color drop-downs), each wrapped in
 * its own render region so it can number its frames from zero. OnInitialized must run first: it
 * fills the font list and loads settings if none exist yet, and BuildBody renders an empty body
 * while settings are null. The Save button persists the settings, applies the chosen language,
 * calls the Reload callback and closes the dialog through JavaScript.
 */
using Al_Bratanor_Nashr.Components.Layout;
using Al_Bratanor_Nashr.Data.Constants;
using Al_Bratanor_Nashr.Data.Enums;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Al_Bratanor_Nashr.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Al_Bratanor_Nashr.Resources.Languages;
using System.Globalization;

namespace Al_Bratanor_Nashr.Components.Modals
{
    public class SettingsModal : ComponentBase
    {

        [Parameter]
        public Action<string> GoToPageAction { get; set; }

        [Inject]
        private IFontHelper FontHelper { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }
        string CurrentLanguage { get; set; }

        private List<string> ArabicFonts { get; set; }

        [Parameter]
        public Action Reload { get; set; }

        /// <summary>
        /// Body and Footer are passed as method-group render fragments, so they are re-run on every
        /// render of the modal and always read the current settings; the Id "Settings" is the
        /// element that SaveSettings later hides with the "#Settings" selector.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BaseModalComponent>(0);
            builder.AddComponentParameter(1, "Title", Locale["Settings"].Value);
            builder.AddComponentParameter(2, "Id", "Settings");
            builder.AddComponentParameter(3, "Body", (RenderFragment)BuildBody);
            builder.AddComponentParameter(4, "Footer", (RenderFragment)BuildFooter);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the body from SettingsHelper.Settings; the local copy is used for initial values,
        /// while the setter and expression lambdas read SettingsHelper.Settings again when they
        /// run.
        /// </summary>
        private void BuildBody(RenderTreeBuilder builder)
        {
            var settings = SettingsHelper.Settings;
            // If settings could not be loaded, the modal shows a title and footer with an empty
            // body rather than throwing on null access.
            if (settings == null)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "settings-container");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "setting-group container-fluid");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row");
            AddLabel(builder, 6, "title form-label col-4", "DisplayLanguage", false);
            AddSelect(builder, 7, "form-select col-8", settings.Language,
                value => SettingsHelper.Settings.Language = value,
                () => SettingsHelper.Settings.Language,
                BuildLanguageOptions);
            builder.CloseElement();
            builder.CloseElement();

            // CurrentLanguage is the culture name captured at initialization, so picking a
            // different language shows the restart warning; for example, a culture of "ar" with
            // "en" selected shows it, and selecting "ar" again hides it on the next render.
            if (settings.Language != CurrentLanguage)
            {
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "alert alert-warning");
                builder.AddContent(10, Locale["MustRestartLanguage"].Value);
                builder.CloseElement();
            }

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "setting-group container-fluid");
            AddLabel(builder, 13, "h6 pt-2 title col-12 form-label", "QuranicTextCopyOptions", false);
            // MainClass defaults to "windows", so the copy-application and copy-type choices are
            // shown on that platform; the block keeps its own fixed sequence numbers so the diff
            // stays stable when it is left out.
            if (MainClass == "windows")
            {
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "d-flex align-items-baseline justify-content-between mb-3");
                AddLabel(builder, 16, "form-label", "CopyApplicationType", true);
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "control-container w-100 d-flex justify-content-around");
                AddRadioGroup(builder, 19, "CopyApplicationType", settings.CopyApplicationType,
                    value => SettingsHelper.Settings.CopyApplicationType = value,
                    () => SettingsHelper.Settings.CopyApplicationType,
                    BuildCopyApplicationTypeOptions);
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "d-flex align-items-baseline justify-content-between mb-3");
                AddLabel(builder, 22, "form-label", "CopyType", true);
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", "control-container w-100 d-flex justify-content-around");
                AddRadioGroup(builder, 25, "CopyType", settings.CopyType,
                    value => SettingsHelper.Settings.CopyType = value,
                    () => SettingsHelper.Settings.CopyType,
                    BuildCopyTypeOptions);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "d-flex align-items-baseline justify-content-between mb-3");
            AddLabel(builder, 28, "form-label", "FontSize", true);
            // The getter and setter are lambdas rather than a value so the stepper buttons read
            // the current size at click time, not the size seen when the tree was built.
            AddFontSizeStepper(builder, 29, "fontSize",
                () => SettingsHelper.Settings.FontSize,
                value => SettingsHelper.Settings.FontSize = value);
            AddLabel(builder, 30, "form-label", "FontType", true);
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "control-container w-auto");
            AddRadioGroup(builder, 33, "FontType", settings.FontType,
                value => SettingsHelper.Settings.FontType = value,
                () => SettingsHelper.Settings.FontType,
                BuildFontTypeOptions);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "d-flex align-items-baseline justify-content-between");
            // Font and star colors share one flex row, while the sajda color below gets its own
            // row with a start-aligned layout.
            AddColorSetting(builder, 36, "d-flex align-items-baseline justify-content-between mb-2", "form-label", "FontColor",
                settings.FontColor, value => SettingsHelper.Settings.FontColor = value);
            AddColorSetting(builder, 37, "d-flex align-items-baseline justify-content-between mb-2", "form-label", "StarColor",
                settings.StarColor, value => SettingsHelper.Settings.StarColor = value);
            builder.CloseElement();

            AddColorSetting(builder, 38, "d-flex align-items-baseline justify-content-start mb-2", "ms-3", "SajdaColor",
                settings.SajdaColor, value => SettingsHelper.Settings.SajdaColor = value);

            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "d-flex align-items-baseline justify-content-start mb-2");
            AddLabel(builder, 41, "form-label", "HasBrackets", true);
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "d-flex align-items-baseline justify-content-start flex-wrap");
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "control-container w-100 d-flex justify-content-around mb-3");
            AddRadioGroup(builder, 46, "HasBrackets", settings.HasBrackets,
                value => SettingsHelper.Settings.HasBrackets = value,
                () => SettingsHelper.Settings.HasBrackets,
                BuildHasBracketsOptions);
            builder.CloseElement();
            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "w-100 d-flex justify-content-around");
            // Brackets is a select of predefined bracket pairs and sits beside its own color
            // drop-down, so both the style and the color of the brackets are chosen in one row.
            AddSelect(builder, 49, "form-select unifiedtext  ms-3", settings.Brackets,
                value => SettingsHelper.Settings.Brackets = value,
                () => SettingsHelper.Settings.Brackets,
                BuildBracketOptions);
            AddColorDropDown(builder, 50, settings.BracketsColor, value => SettingsHelper.Settings.BracketsColor = value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "setting-group container-fluid");
            AddLabel(builder, 53, "h6 pt-2 title col-12 form-label", "AttributionOptions", false);
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "d-flex align-items-baseline justify-content-start mb-2");
            AddLabel(builder, 56, "form-label", "AttributionType", true);
            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "control-container w-100 d-flex justify-content-around");
            AddRadioGroup(builder, 59, "AttributionType", settings.AttributionType,
                value => SettingsHelper.Settings.AttributionType = value,
                () => SettingsHelper.Settings.AttributionType,
                BuildAttributionTypeOptions);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "d-flex align-items-baseline justify-content-start mb-2");
            AddLabel(builder, 62, "form-label", "AttributionFont", true);
            // The current font name is also passed as the title so the full name appears on hover,
            // since the select is narrowed to 15% of the viewport width.
            AddSelect(builder, 63, "form-select ms-3", settings.AttributionFont,
                value => SettingsHelper.Settings.AttributionFont = value,
                () => SettingsHelper.Settings.AttributionFont,
                BuildFontOptions,
                settings.AttributionFont,
                "max-width:15vw;");
            AddLabel(builder, 64, "form-label", "AttributionFontSize", true);
            AddFontSizeStepper(builder, 65, "AttributionFontSize",
                () => SettingsHelper.Settings.AttributionFontSize,
                value => SettingsHelper.Settings.AttributionFontSize = value);
            builder.CloseElement();

            AddColorSetting(builder, 66, "d-flex align-items-baseline justify-content-start mb-2", "form-label", "AttributionColor",
                settings.AttributionColor, value => SettingsHelper.Settings.AttributionColor = value);
            builder.CloseElement();

            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "setting-group container-fluid");
            AddLabel(builder, 69, "h6 pt-2 title col-12 form-label", "Additions", false);
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "control-container mb-2 d-flex justify-content-around");
            // Each checkbox id doubles as its localization key, so these ids must match resource
            // entries.
            AddCheckBox(builder, 72, "HasBasmala", settings.HasBasmala,
                value => SettingsHelper.Settings.HasBasmala = value,
                () => SettingsHelper.Settings.HasBasmala);
            AddCheckBox(builder, 73, "HasIsteaza", settings.HasIsteaza,
                value => SettingsHelper.Settings.HasIsteaza = value,
                () => SettingsHelper.Settings.HasIsteaza);
            AddCheckBox(builder, 74, "HasQal", settings.HasQal,
                value => SettingsHelper.Settings.HasQal = value,
                () => SettingsHelper.Settings.HasQal);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Save runs SaveSettings through an event callback; Cancel runs no component code and
        /// closes only through the Bootstrap data-bs-dismiss attribute, so values already written
        /// into SettingsHelper.Settings by the inputs stay in that object.
        /// </summary>
        private void BuildFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", "btn btn-primary");
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveSettings));
            builder.AddContent(4, Locale["Save"].Value);
            builder.CloseElement();

            builder.OpenElement(5, "button");
            builder.AddAttribute(6, "type", "button");
            builder.AddAttribute(7, "class", "btn btn-secondary");
            builder.AddAttribute(8, "data-bs-dismiss", "modal");
            builder.AddContent(9, Locale["Cancel"].Value);
            builder.CloseElement();
        }

        /// <summary>
        /// Each option value is the raw language code and its text comes from the "Language_"
        /// resource key; for example, "en" is shown as Locale["Language_en"].
        /// </summary>
        private void BuildLanguageOptions(RenderTreeBuilder builder)
        {
            if (ViewConstants.Languages == null)
            {
                return;
            }
            foreach (string language in ViewConstants.Languages)
            {
                builder.OpenElement(0, "option");
                builder.AddAttribute(1, "value", language);
                builder.AddContent(2, Locale["Language_" + language].Value);
                builder.CloseElement();
            }
        }

        private void BuildCopyApplicationTypeOptions(RenderTreeBuilder builder)
        {
            // The radio id uses the enum name but the resource key uses its numeric value, so a
            // member with value 0 reads the text Locale["CopyApplicationType_0"].
            foreach (CopyApplicationType type in Enum.GetValues(typeof(CopyApplicationType)))
            {
                AddRadioOption(builder, 0, "CopyApplicationType" + type, type,
                    Locale["CopyApplicationType_" + ((int)type).ToString()].Value);
            }
        }

        private void BuildCopyTypeOptions(RenderTreeBuilder builder)
        {
            // Same pattern as the application type: ids use the enum name after "copytype", texts
            // use the numeric value after "CopyType_".
            foreach (CopyType type in Enum.GetValues(typeof(CopyType)))
            {
                AddRadioOption(builder, 0, "copytype" + type, type,
                    Locale["CopyType_" + ((int)type).ToString()].Value);
            }
        }

        private void BuildFontTypeOptions(RenderTreeBuilder builder)
        {
            // The resource key is "FontType" joined directly to the font type string, with no
            // underscore, unlike the other option builders.
            foreach (string fontType in ViewConstants.FontTypes)
            {
                AddRadioOption(builder, 0, "fonttype" + fontType, fontType, Locale["FontType" + fontType].Value);
            }
        }

        private void BuildHasBracketsOptions(RenderTreeBuilder builder)
        {
            // The false option is listed first and gets an extra start margin through its label
            // class; each call has its own sequence because they are not in a loop.
            AddRadioOption(builder, 0, "HasBrackets_FALSE", false, Locale["HasBrackets_false"].Value, "form-check-label ms-3");
            AddRadioOption(builder, 1, "HasBrackets_TRUE", true, Locale["HasBrackets_true"].Value);
        }

        private void BuildBracketOptions(RenderTreeBuilder builder)
        {
            if (ViewConstants.Brackets == null)
            {
                return;
            }
            // Display is wrapped in MarkupString, so it is inserted as HTML markup instead of
            // escaped text, which lets bracket glyphs defined as markup show as written.
            foreach (SelectListItem item in ViewConstants.Brackets)
            {
                builder.OpenElement(0, "option");
                builder.AddAttribute(1, "value", item.Value);
                builder.AddContent(2, new MarkupString(item.Display));
                builder.CloseElement();
            }
        }

        private void BuildAttributionTypeOptions(RenderTreeBuilder builder)
        {
            foreach (string attributionType in ViewConstants.AttributionTypes)
            {
                AddRadioOption(builder, 0, "attributiontype" + attributionType, attributionType,
                    Locale["AttributionType_" + attributionType].Value);
            }
        }

        /// <summary>
        /// Lists the font names gathered in OnInitialized; if none were returned the select has no
        /// options.
        /// </summary>
        private void BuildFontOptions(RenderTreeBuilder builder)
        {
            if (ArabicFonts == null)
            {
                return;
            }
            foreach (string font in ArabicFonts)
            {
                builder.OpenElement(0, "option");
                builder.AddAttribute(1, "value", font);
                builder.AddContent(2, font);
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Every helper opens a region at the caller's sequence number, so its inner frames can
        /// restart at 0 without colliding with the caller's numbering; this is also what makes it
        /// safe to call helpers inside loops with a fixed sequence.
        /// </summary>
        private void AddLabel(RenderTreeBuilder builder, int sequence, string cssClass, string key, bool withColon)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", cssClass);
            builder.AddContent(2, Locale[key].Value);
            if (withColon)
            {
                // The colon is added as a separate text frame after the localized label, only when
                // the caller asks for it.
                builder.AddContent(3, ":");
            }
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps an InputSelect bound through Value, ValueChanged and ValueExpression; title and
        /// style are optional and are left out entirely when null instead of being rendered empty.
        /// </summary>
        private void AddSelect(RenderTreeBuilder builder, int sequence, string cssClass, string value, Action<string> setValue,
            Expression<Func<string>> valueExpression, RenderFragment options, string title = null, string style = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<InputSelect<string>>(0);
            if (title != null)
            {
                builder.AddComponentParameter(1, "title", title);
            }
            builder.AddComponentParameter(2, "class", cssClass);
            if (style != null)
            {
                builder.AddComponentParameter(3, "style", style);
            }
            builder.AddComponentParameter(4, "Value", value);
            // Creating the callback with this component as receiver makes the component re-render
            // after each change, which is how the language warning appears as soon as a new
            // language is picked.
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            // InputBase components build their field identifier from ValueExpression, so it must
            // point at the same settings property that setValue writes.
            builder.AddComponentParameter(6, "ValueExpression", valueExpression);
            builder.AddComponentParameter(7, "ChildContent", options);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// InputRadioGroup supplies the bound value to the InputRadio children rendered by the
        /// options fragment, and Name groups those radios in the browser.
        /// </summary>
        private void AddRadioGroup<TValue>(RenderTreeBuilder builder, int sequence, string name, TValue value, Action<TValue> setValue,
            Expression<Func<TValue>> valueExpression, RenderFragment options)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<InputRadioGroup<TValue>>(0);
            builder.AddComponentParameter(1, "Name", name);
            builder.AddComponentParameter(2, "Value", value);
            builder.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create<TValue>(this, setValue));
            builder.AddComponentParameter(4, "ValueExpression", valueExpression);
            builder.AddComponentParameter(5, "ChildContent", options);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The radio sits inside its label, with a space before the text, so clicking the text also
        /// selects it; the "for" attribute repeats the same id for the same purpose.
        /// </summary>
        private void AddRadioOption<TValue>(RenderTreeBuilder builder, int sequence, string id, TValue value, string text,
            string labelClass = "form-check-label")
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", labelClass);
            builder.AddAttribute(2, "for", id);
            builder.OpenComponent<InputRadio<TValue>>(3);
            builder.AddComponentParameter(4, "id", id);
            builder.AddComponentParameter(5, "Value", value);
            builder.AddComponentParameter(6, "class", "form-check-input");
            builder.CloseComponent();
            builder.AddContent(7, " ");
            builder.AddContent(8, text);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds a labelled InputCheckbox whose id is also used as the resource key for its text,
        /// with the same binding trio as the other inputs.
        /// </summary>
        private void AddCheckBox(RenderTreeBuilder builder, int sequence, string id, bool value, Action<bool> setValue,
            Expression<Func<bool>> valueExpression)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", "form-check-label");
            builder.AddAttribute(2, "for", id);
            builder.OpenComponent<InputCheckbox>(3);
            builder.AddComponentParameter(4, "id", id);
            builder.AddComponentParameter(5, "class", "form-check-input");
            builder.AddComponentParameter(6, "Value", value);
            builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
            builder.AddComponentParameter(8, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.AddContent(9, " ");
            builder.AddContent(10, Locale[id].Value);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders a plus button, a two-character text input and a minus button; the buttons call
        /// setValue with the current value plus or minus one, so 24 becomes 25 or 23, and a null
        /// size stays null because lifted arithmetic on null yields null. The buttons apply no
        /// bound, while maxlength caps only typed text at two characters.
        /// </summary>
        private void AddFontSizeStepper(RenderTreeBuilder builder, int sequence, string inputId, Func<long?> getValue, Action<long?> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "control-container d-flex justify-content-start w-auto");

            builder.OpenElement(2, "a");
            builder.AddAttribute(3, "class", "btn circlebutton");
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => setValue(getValue() + 1)));
            builder.AddContent(5, "+");
            builder.CloseElement();

            builder.OpenElement(6, "input");
            builder.AddAttribute(7, "class", "form-control frameless_input p-0");
            builder.AddAttribute(8, "style", "width:70px;");
            builder.AddAttribute(9, "maxlength", "2");
            builder.AddAttribute(10, "autocomplete", "off");
            builder.AddAttribute(11, "type", "text");
            builder.AddAttribute(12, "id", inputId);
            // The text shows the formatted current value, and the change binder parses the typed
            // text back into a nullable long before calling setValue.
            builder.AddAttribute(13, "value", BindConverter.FormatValue(getValue()));
            builder.AddAttribute(14, "onchange", EventCallback.Factory.CreateBinder(this, setValue, getValue()));
            // Marks "value" as the attribute updated by onchange, so the renderer keeps the
            // browser's edited text and the bound value in step.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();

            builder.OpenElement(15, "a");
            builder.AddAttribute(16, "class", "btn circlebutton");
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => setValue(getValue() - 1)));
            builder.AddContent(18, "-");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Groups a label with a color drop-down inside one div so each color row can use its own
        /// layout classes.
        /// </summary>
        private void AddColorSetting(RenderTreeBuilder builder, int sequence, string cssClass, string labelClass, string key,
            string value, Action<string> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", cssClass);
            AddLabel(builder, 2, labelClass, key, false);
            AddColorDropDown(builder, 3, value, setValue);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Every color choice, including the bracket color, offers the same
        /// ViewConstants.FontColors list.
        /// </summary>
        private void AddColorDropDown(RenderTreeBuilder builder, int sequence, string value, Action<string> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<CustomDropDownComponent>(0);
            builder.AddComponentParameter(1, "DisplayOptionsItems", ViewConstants.FontColors);
            builder.AddComponentParameter(2, "Value", value);
            builder.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Fonts are listed and settings loaded here, before the first render, so BuildBody and
        /// BuildFontOptions have data when they run; settings are loaded only if no other code has
        /// loaded them yet.
        /// </summary>
        protected override void OnInitialized()
        {
            ArabicFonts = FontHelper.ListFonts();
            if (SettingsHelper.Settings == null)
            {
                SettingsHelper.LoadSettings();
            }
            // Captures the culture in effect when the dialog opens; this value is compared with
            // the selected language to decide whether the restart warning is shown.
            CurrentLanguage = CultureInfo.CurrentCulture.Name;
            StateHasChanged();
        }
        /// <summary>
        /// Returns true for any font face given.
        /// </summary>
        private bool SupportsArabic(string fontFace)
        {
            return true;
        }
        /// <summary>
        /// Order matters: the Mac Catalyst copy type is forced before saving so it is persisted,
        /// the language is applied after saving, and the dialog is hidden last. Reload is called
        /// even when settings are null.
        /// </summary>
        private async Task SaveSettings()
        {
            if (SettingsHelper.Settings != null)
            {
                if (MainClass == "maccatalyst")
                {
                    SettingsHelper.Settings.CopyType = CopyType.Unicode;
                }
                SettingsHelper.SaveSettings();
                LanguageHelper.SetCurrentLanguage(SettingsHelper.Settings.Language);
            }
            if (Reload != null)
            {
                Reload();
            }
            // Hides the modal through a JavaScript function by element selector, matching the Id
            // given in BuildRenderTree.
            await JS.InvokeVoidAsync("hideBootStrapModal", "#Settings");
        }

        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private IStringLocalizer<NasherResources> Locale { get; set; }

        /// <summary>
        /// Chooses which platform-specific options appear; it defaults to "windows", which shows
        /// the copy options and skips the Mac Catalyst override on save.
        /// </summary>
        string MainClass { get; set; } = "windows";
    }
}
