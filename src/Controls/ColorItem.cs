/*
 * Holds a SkiaSharp colour together with the integer X and Y it belongs to.
 */
namespace MobileControls.Controls
{
    using SkiaSharp;

    public class ColorItem
    {
        public int X { get; set; }
        public int Y { get; set; }
        public SKColor Color { get; set; }
    }
}
