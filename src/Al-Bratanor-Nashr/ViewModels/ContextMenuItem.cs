/*
 * Holds one context menu entry: its name, action string and optional CSS class.
 */
using System;

namespace Al_Bratanor_Nashr.ViewModels
{
    public class ContextMenuItem
    {
        public required string Name { get; set; }
        public required string Action { get; set; }
        public string? CssClass { get; set; }
    }
}
