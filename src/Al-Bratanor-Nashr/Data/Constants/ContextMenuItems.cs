/*
 * Holds the fixed list of context menu entries, each pairing an action string with a display name;
 * an action is either a bare command such as "copy" or a verb and target joined by '#'.
 */
using System.Collections.Generic;
using Al_Bratanor_Nashr.ViewModels;

namespace Al_Bratanor_Nashr.Data.Constants;

public class ContextMenuItems
{
    /// <summary>
    /// Built once and shared by all callers; entries keep this declaration order, and since it is a
    /// mutable List, a change made through it is seen everywhere.
    /// </summary>
    public static readonly List<ContextMenuItem> Items = new()
    {
        new ContextMenuItem { Action = "Show#SuraList", Name = "Index" },
        new ContextMenuItem { Action = "Show#Search", Name = "Search" },
        new ContextMenuItem { Action = "Show#GoToPage", Name = "GoToPage" },
        new ContextMenuItem { Action = "copy", Name = "Copy" },
        new ContextMenuItem { Action = "Show#SelectCopyRange", Name = "SelectCopyRange" },
        new ContextMenuItem { Action = "Show#SelectThomnCopyRange", Name = "SelectThomnCopyRange" },
        new ContextMenuItem { Action = "Show#Settings", Name = "Settings" },
        new ContextMenuItem { Action = "Open#help.pdf", Name = "Help" },
        new ContextMenuItem { Action = "GoToWebSite", Name = "WebSite" },
        new ContextMenuItem { Action = "Show#About", Name = "About" }
    };
}
