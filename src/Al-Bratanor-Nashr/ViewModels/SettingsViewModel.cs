/*
 * Holds the display and copy settings, each with a default. The three opening-phrase flags
 * HasBasmala, HasIsteaza and HasQal are linked through their setters. Turning HasQal on clears the
 * other two, and turning either of the others on clears HasQal, so HasQal is never true alongside
 * them. HasBasmala and HasIsteaza can both be true.
 */
using Al_Bratanor_Nashr.Data.Constants;
using Al_Bratanor_Nashr.Data.Enums;
using Microsoft.Maui.Graphics;

namespace Al_Bratanor_Nashr.ViewModels
{
    public class SettingsViewModel
    {
        public CopyApplicationType CopyApplicationType { get; set; }
        public CopyType CopyType { get; set; }
        private bool? _hasBasmala;
        public bool HasBasmala
        {
            get => _hasBasmala == true;
            // Setting false changes only this flag; HasQal is cleared only when this flag is
            // turned on.
            set
            {
                if (value)
                {
                    _hasQal = false;
                }
                _hasBasmala = value;
            }
        }
        private bool? _hasIsteaza;
        public bool HasIsteaza
        {
            get => _hasIsteaza == true;
            set
            {
                if (value)
                {
                    _hasQal = false;
                }
                _hasIsteaza = value;
            }
        }
        private bool? _hasQal;
        public bool HasQal
        {
            get => _hasQal == true;
            set
            {
                // For example, with Basmala and Isteaza both true, setting HasQal true leaves only
                // Qal true.
                if (value)
                {
                    _hasBasmala = false;
                    _hasIsteaza = false;
                }
                _hasQal = value;
            }
        }
        public string OS { get; set; } = "WINDOWS";
        public string FontSuffix { get; set; } = "";
        public string Language { get; set; } = ViewConstants.DEFAULT_LANGUAGE;
        /// <summary>
        /// Both font sizes are nullable, so null is accepted in place of the default 18.
        /// </summary>
        public long? FontSize { get; set; } = 18;
        public string FontType { get; set; } = "normal";
        public string FontColor { get; set; } = "Black";
        public string StarColor { get; set; } = "Black";
        public string SajdaColor { get; set; } = "Black";
        public bool? HasBrackets { get; set; } = true;
        public string Brackets { get; set; } = "64871";
        public string BracketsColor { get; set; } = "Black";
        public string AttributionType { get; set; } = "none";
        public string AttributionFont { get; set; } = "Arial";
        public string AttributionColor { get; set; } = "Green";
        public long? AttributionFontSize { get; set; } = 18;
    }
}
