/*
 * Pairs a stored value with the text shown for it in a list.
 */
namespace Al_Bratanor_Nashr.ViewModels
{
    public class SelectListItem
    {
        public required string Value { get; set; }
        public required string Display { get; set; }
    }
}
