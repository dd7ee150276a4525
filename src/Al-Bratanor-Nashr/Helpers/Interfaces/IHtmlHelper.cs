/*
 * Contract for HTML utilities used around copying. It reads the selected HTML through a JavaScript
 * runtime, tests whether a click falls inside an element rectangle, strips tags, edits
 * HtmlAgilityPack nodes found by an XPath selector, and collects Quran span ids from a wrapper
 * node.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using HtmlAgilityPack;
using Microsoft.JSInterop;
using Al_Bratanor_Nashr.ViewModels;

namespace Al_Bratanor_Nashr.Helpers.Interfaces
{
    public interface IHtmlHelper
    {
        Task<string> SelectedHTMLToStringAsync(IJSRuntime JS);
        bool IsClickInsideHtmlElement(NasherRectangle element, double clickX, double clickY);
        string RemoveHtmlTags(string input);
        string StripHtml(string html);
        void RemoveElementBySelector(HtmlNode parent, string xPathSelector);
        void ReplaceElementBySelector(HtmlNode parent, string xPathSelector, string replacementHtml);
        void UpdateElementBySelector(HtmlNode parent, string xPathSelector, Action<HtmlNode> callback);
        List<long> GetQuranSpanIds(HtmlNode wrapper);
    }
}
