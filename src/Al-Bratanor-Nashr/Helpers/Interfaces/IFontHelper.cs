/*
 * Checks, lists and installs fonts; Home's install-fonts modal calls InstallFontAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Al_Bratanor_Nashr.Helpers.Interfaces
{
    interface IFontHelper
    {
        bool CheckAllFonts();
        List<string> ListFonts();
        Task InstallFontAsync(string fontName);
    }
}
