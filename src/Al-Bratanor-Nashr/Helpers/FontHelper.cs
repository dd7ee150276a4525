/*
 * Installs bundled font files, checks that every required family is present, and lists installed
 * fonts that can show Arabic. Installation copies a font from the app's wwwroot fonts folder into
 * the Windows Fonts folder. It then registers the font with GDI through AddFontResourceW and
 * records it under the machine-wide Fonts registry key, which needs administrator rights. Checking
 * and listing both read the system font set through Win2D and compare English (en-us) family
 * names.
 */
using System.Runtime.InteropServices;
using Al_Bratanor_Nashr.Data.Constants;
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Microsoft.Graphics.Canvas.Text;
using Microsoft.Win32;

namespace Al_Bratanor_Nashr.Helpers;

internal class FontHelper : IFontHelper
{
    #region Internal Methods

    /// <summary>
    /// Install on app startup.
    /// </summary>
    public async Task InstallFontAsync(string fontName)
    {
        var sourceFilePath = Path.Combine(AppContext.BaseDirectory, "wwwroot\\css\\fonts\\", fontName);
        var targetPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), fontName);
        // The copy runs only when the source exists and the target does not, so an installed font
        // is never overwritten and repeat calls do nothing.
        if (File.Exists(sourceFilePath) && !File.Exists(targetPath))
        {
            using (var sourceStream = File.OpenRead(sourceFilePath))
            using (var targetStream = File.Create(targetPath))
            {
                await sourceStream.CopyToAsync(targetStream);
            }
            // Once the copy is closed, AddFontResource makes the font usable in the current
            // session, and the registry value lets Windows load it again at later sign-ins.
            AddFontResource(targetPath);

            Registry.SetValue(
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts",
                fontName,
                targetPath);
        }
    }
    public bool CheckAllFonts()
    {
        try
        {
            // The font set holds one entry per face, so a family with regular and bold faces
            // counts once after Distinct. A count equal to TTFFonts.Length means every listed
            // family is installed, provided the array has no duplicate names.
            var installedFamilies = CanvasFontSet.GetSystemFontSet().Fonts
            .Where(c => ViewConstants.TTFFonts.Contains(c.FamilyNames.GetValueOrDefault("en-us")))
            .Select(fontFamily => fontFamily.FamilyNames["en-us"])
            .Distinct()
            .Count();

            return installedFamilies == ViewConstants.TTFFonts.Length;

        }
        catch (InvalidOperationException ex)
        {
            // FailFast ends the process at once, so the return after it is never reached.
            Environment.FailFast("Terminating process due to a critical error.", ex);
            return false;
        }
    }

    /// <summary>
    /// Lists the fonts.
    /// </summary>
    /// <returns>List</returns>
    public List<string> ListFonts()
    {
        try
        {
            // A face is kept if it maps at least one of the sample Arabic letters, has a non-empty
            // English family name, and that name does not start with LQF. Distinct then merges
            // faces of the same family.
            return CanvasFontSet.GetSystemFontSet().Fonts
                .Where(c => SupportsArabic(c) &&
                            !string.IsNullOrEmpty(c.FamilyNames.GetValueOrDefault("en-us")) &&
                            !c.FamilyNames.GetValueOrDefault("en-us").StartsWith("LQF"))
                .Select(fontFamily => fontFamily.FamilyNames["en-us"])
                .Distinct()
                .ToList();
        }
        catch (InvalidOperationException ex)
        {
            Environment.FailFast("Terminating process due to a critical error.", ex);
            return new List<string>();
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Adds the font resource.
    /// </summary>
    /// <param name="lpFileName">The lp file name.</param>
    [DllImport("gdi32.dll", EntryPoint = "AddFontResourceW")]
    public static extern int AddFontResource([In][MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

    /// <summary>
    /// Check if the font supports Arabic 
    /// </summary>
    /// <param name="fontFace">The font face.</param>
    private static bool SupportsArabic(CanvasFontFace fontFace)
    {
        // Glyph index 0 is a font's missing-glyph entry, so any non-zero index means the face
        // draws at least one of these letters.
        int[] glyphIndices = fontFace.GetGlyphIndices(new uint[] { 'ا', 'م', 'ر', 'ح', 'ب', 'ا' });

        return glyphIndices.Any(g => g != 0);
    }
    #endregion
}
