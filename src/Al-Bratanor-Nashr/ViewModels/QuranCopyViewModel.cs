/*
 * Carries a chosen verse range for copying (sura numbers and names, aya bounds and copy text),
 * with numbers starting at zero and strings empty rather than null.
 */
namespace Al_Bratanor_Nashr.ViewModels
{
    public class QuranCopyViewModel
    {
        public long? MinSuraNum { get; set; } = 0;
        public long? MaxSuraNum { get; set; } = 0;
        public string MinSuraName { get; set; } = "";
        public long? MinSuraMinAyanum { get; set; } = 0;
        public long? MinSuraMaxAyanum { get; set; } = 0;
        public string MaxSuraName { get; set; } = "";
        public long? MaxSuraMaxAyanum { get; set; } = 0;
        public string Copy { get; set; } = "";
    }
}
