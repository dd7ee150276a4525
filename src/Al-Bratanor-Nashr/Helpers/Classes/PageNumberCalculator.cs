namespace Al_Bratanor_Nashr.Helpers.Classes
{
    internal class PageNumberCalculator
    {
        public static string CurrentPage { get; set; } = "1";
        public static int CalculatePageNumber(int pageNumber)
        {
            if (pageNumber < 1)
            {
                return 1;
            }

            if (pageNumber > 612)
            {
                return 612;
            }
            return pageNumber;
        }

        public static int CalculatePageNumber(string pageNumber)
        {
            if (string.IsNullOrEmpty(pageNumber) || !int.TryParse(pageNumber, out int nPageNumber))
            {
                return 1;
            }
            return CalculatePageNumber(nPageNumber);
        }
    }
}
