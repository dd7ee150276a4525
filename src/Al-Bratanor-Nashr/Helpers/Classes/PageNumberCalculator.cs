/*
 * Clamps a requested page number into the valid page range, accepting either an integer or text
 * typed by the user.
 */
using Al_Bratanor_Nashr.Data.Constants;

namespace Al_Bratanor_Nashr.Helpers.Classes
{
    internal class PageNumberCalculator
    {
        public static string CurrentPage { get; set; } = "1";
        public static int CalculatePageNumber(int pageNumber)
        {
            if (pageNumber < ViewConstants.FIRST_QURAN_PAGE)
            {
                return ViewConstants.FIRST_QURAN_PAGE;
            }

            if (pageNumber > ViewConstants.LAST_QURAN_PAGE)
            {
                return ViewConstants.LAST_QURAN_PAGE;
            }
            return pageNumber;
        }

        public static int CalculatePageNumber(string pageNumber)
        {
            // Empty or non-numeric text, such as "abc", falls back to the first page instead of
            // failing. Numeric text like "-5" is parsed and then clamped by the integer overload.
            if (string.IsNullOrEmpty(pageNumber) || !int.TryParse(pageNumber, out int parsedPageNumber))
            {
                return ViewConstants.FIRST_QURAN_PAGE;
            }
            return CalculatePageNumber(parsedPageNumber);
        }
    }
}
