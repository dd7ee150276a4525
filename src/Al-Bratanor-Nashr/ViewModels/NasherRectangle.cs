/*
 * A rectangle on the screen or the page: position and size.
 */
namespace Al_Bratanor_Nashr.ViewModels
{
    public class NasherRectangle
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
