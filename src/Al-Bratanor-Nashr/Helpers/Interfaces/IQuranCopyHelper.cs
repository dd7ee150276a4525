/*
 * Asynchronous operations that put Quran text on the clipboard through a JavaScript runtime, by
 * page, sura aya range, thomn number or prepared model; each reports a bool.
 */
using Microsoft.JSInterop;
using System.Threading.Tasks;
using Al_Bratanor_Nashr.ViewModels;


namespace Al_Bratanor_Nashr.Helpers.Interfaces
{
    public interface IQuranCopyHelper
    {
        Task<bool> HTMLToClipboard(IJSRuntime JS, string pageNumber);
        Task<bool> SuraToClipboard(IJSRuntime JS, long SuraId, long StartAya, long EndAya);
        Task<bool> ThomnToClipboard(IJSRuntime JS, long ThomnNumber);
        Task<bool> QuranToClipboard(IJSRuntime JS, QuranCopyViewModel QuranCopyViewModel);

    }
}
