/*
 * Turns the main display's pixel size into density-independent units, then uses it to scale
 * content, center a window and keep a window on screen. Every measure passes through
 * DensityCompensation, which divides by the current display density.
 */
using Al_Bratanor_Nashr.Data.Constants;
using Al_Bratanor_Nashr.ViewModels;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace Al_Bratanor_Nashr.Helpers.Classes
{
    using Microsoft.Maui.Controls;

    class ScaleHelper
    {
        public static double CalculateScale(double height)
        {
            // The negated test also returns 1.0 for NaN, and it avoids dividing by zero.
            // Otherwise, a 2000-pixel screen at density 2 is 1000 units, so a height of 500 gives
            // twice the scale constant.
            if (!(height > 0))
                return 1.0;

            return GetScreenHeight() * ViewConstants.APP_ORIGINAL_SCALE / height;
        }

        /// <summary>
        /// Gives the offset that centers a box of the given size: on a 1000-unit-wide screen, a
        /// width of 400 gives x = 300. The result is negative when the box is larger than the
        /// screen.
        /// </summary>
        public static Point GetScreenCenterOffset(double width, double height)
        {
            return new Point(
                (GetScreenWidth() - width) / 2,
                (GetScreenHeight() - height) / 2);
        }

        /// <summary>
        /// Compares its inputs with the display size in raw pixels, so they must be pixels; only
        /// the result is converted to units.
        /// </summary>
        public static NasherRectangle KeepInScreen(double windowX, double windowY, double windowHeight, double windowWidth)
        {
            var screenWidth = DeviceDisplay.Current.MainDisplayInfo.Width;
            var screenHeight = DeviceDisplay.Current.MainDisplayInfo.Height;

            var x = windowX;
            var y = windowY;
            if (windowX < 0)
                x = 0;
            if (windowY < 0)
                y = 0;

            // The right and bottom checks run after the zero clamps, so a window wider or taller
            // than the screen ends at a negative coordinate.
            if (windowX + windowWidth > screenWidth)
                x = screenWidth - windowWidth;

            if (windowY + windowHeight > screenHeight)
                y = screenHeight - windowHeight;


            return new NasherRectangle
            {
                Width = DensityCompensation(windowWidth),
                Height = DensityCompensation(windowHeight),
                Y = DensityCompensation(y),
                X = DensityCompensation(x),
            };
        }

        public static double GetScreenHeight() => GetScreenDimension(DeviceDisplay.Current.MainDisplayInfo.Height);

        public static double GetScreenWidth() => GetScreenDimension(DeviceDisplay.Current.MainDisplayInfo.Width);

        public static double GetScreenDimension(double input) => DensityCompensation(input);

        public static double DensityCompensation(double value) => value /
                                                                  DeviceDisplay.Current.MainDisplayInfo.Density;
    }
}
