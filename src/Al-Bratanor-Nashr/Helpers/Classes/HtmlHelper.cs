/*
 * Turns a Blazor WebView selection into cleaned text and edits HtmlAgilityPack trees. The selected
 * HTML comes from the JavaScript function SelectedHTMLToString. Tags are stripped either with
 * regexes on a and span tags that carry an id, or by parsing the HTML and taking its text. The
 * selector methods run an XPath query below a parent node and remove, replace or update each
 * match. GetQuranSpanIds reads numeric span ids and puts a space after each span.
 */
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Microsoft.JSInterop;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using Al_Bratanor_Nashr.ViewModels;

namespace Al_Bratanor_Nashr.Helpers.Classes;

internal class HtmlHelper : IHtmlHelper
{
    #region Public Methods

    public async Task<string> SelectedHTMLToStringAsync(IJSRuntime JS)
    {
        return await JS.InvokeAsync<string>("SelectedHTMLToString");
    }

    /// <summary>
    /// Edges count as inside, so with X 10 and Width 5 any clickX from 10 through 15 matches. A
    /// null rectangle is never hit.
    /// </summary>
    public bool IsClickInsideHtmlElement(NasherRectangle element, double clickX, double clickY)
    {
        return element != null &&
               clickX >= element.X &&
               clickX <= element.X + element.Width &&
               clickY >= element.Y &&
               clickY <= element.Y + element.Height;
    }

    public string RemoveHtmlTags(string input)
    {
        if (string.IsNullOrEmpty(input))
            return input;

        // استبدال <a id="...">text</a> بـ "text "
        input = Regex.Replace(input, @"<a id=""[^""]+""[^>]*>(.*?)</a>", "$1 ");

        // استبدال <span id="...">text</span> بـ "text "
        input = Regex.Replace(input, @"<span id=""[^""]+""[^>]*>(.*?)</span>", "$1 ");

        // تنظيف المسافات الزائدة
        input = Regex.Replace(input, @"\s+", " ");

        return input.Trim();
    }

    public string StripHtml(string html)
    {
        if (string.IsNullOrWhiteSpace(html))
            return null;

        var doc = new HtmlDocument();
        doc.LoadHtml(html);

        // InnerText keeps entities such as &amp; as written, so DeEntitize turns them into
        // characters.
        return HtmlEntity.DeEntitize(doc.DocumentNode.InnerText);
    }

    /// <summary>
    /// Remove HtmlNode by HtmlSelector.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="xPathSelector">The html selector.</param>
    public void RemoveElementBySelector(HtmlNode parent, string xPathSelector)
    {
        var nodes = parent.SelectNodes(xPathSelector);
        // SelectNodes returns null rather than an empty collection when nothing matches, hence the
        // early return.
        if (nodes == null)
            return;

        // ToList takes a snapshot of the matches, so removing nodes cannot disturb the loop.
        foreach (var node in nodes.ToList())
            node.Remove();
    }

    /// <summary>
    /// Replaces the element by selector.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="xPathSelector">The html selector.</param>
    /// <param name="replacementHtml">The replacement HTML.</param>
    public void ReplaceElementBySelector(HtmlNode parent, string xPathSelector, string replacementHtml)
    {
        var nodes = parent.SelectNodes(xPathSelector);
        if (nodes == null)
            return;

        foreach (var node in nodes.ToList())
        {
            // A fresh node is parsed for each match, because a single node cannot be inserted at
            // several places in the tree.
            var newNode = HtmlNode.CreateNode(replacementHtml);
            node.ParentNode.ReplaceChild(newNode, node);
        }
    }

    /// <summary>
    /// Invokes the callback for each node matching the selector.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="xPathSelector">The html selector</param>
    public void UpdateElementBySelector(HtmlNode parent, string xPathSelector, Action<HtmlNode> callback)
    {
        var nodes = parent.SelectNodes(xPathSelector);
        if (nodes == null)
            return;

        // Matches stay in the tree, and the caller's callback changes them in place.
        foreach (var node in nodes)
        {
            callback.Invoke(node);
        }
    }

    /// <summary>
    /// Returns list of spans Ids.
    /// </summary>
    public List<long> GetQuranSpanIds(HtmlNode wrapper)
    {
        // .//span matches spans at any depth below the wrapper, not only direct children.
        var spans = wrapper.SelectNodes(".//span");
        var spanIds = new List<long>();

        if (spans == null) return spanIds;

        foreach (var span in spans)
        {
            // Add space after the span
            var textNode = span.OwnerDocument.CreateTextNode(" ");
            // The wrapper is changed as a side effect: a space text node follows each span, so
            // text taken from it later keeps the words apart.
            span.ParentNode.InsertAfter(textNode, span);

            // Ids look like w123: every w is removed and the rest is parsed, so "w123" gives 123.
            // A missing or non-numeric id gives 0, which keeps the list aligned with the spans.
            var id = span.GetAttributeValue("id", "").Replace("w", "");
            spanIds.Add(long.TryParse(id, out long result) ? result : 0);
        }

        return spanIds;
    }

    #endregion
}
