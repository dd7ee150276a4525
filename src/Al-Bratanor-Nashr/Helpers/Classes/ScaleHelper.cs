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
            if (!(height > 0))
                return 1.0;

            return GetScreenHeight() * 0.90 / height;
        }

        public static Point GetScreenCenterOffset(double width, double height)
        {
            return new Point(
                (GetScreenWidth() - width) / 2,
                (GetScreenHeight() - height) / 2);
        }

        public static NasherRectangle KeepInScreen(double windowX, double windowY, double windowHeight, double windowWidth)
        {
            var scrHeight = DeviceDisplay.Current.MainDisplayInfo.Width;
            var scrWidth = DeviceDisplay.Current.MainDisplayInfo.Height;

            var X = windowX;
            var Y = windowY;
            if (windowX < 0)
                X = 0;
            if (windowY < 0)
                Y = 0;

            if (windowX + windowWidth > scrHeight)
                X = scrHeight - windowWidth;

            if (windowY + windowHeight > scrWidth)
                Y = scrWidth - windowHeight;


            return new NasherRectangle
            {
                Width = DenistyCompansation(windowWidth),
                Height = DenistyCompansation(windowHeight),
                Y = DenistyCompansation(Y),
                X = DenistyCompansation(X),
            };
        }

        public static double GetScreenHeight() => GetScreenDimension(DeviceDisplay.Current.MainDisplayInfo.Height);

        public static double GetScreenWidth() => GetScreenDimension(DeviceDisplay.Current.MainDisplayInfo.Width);

        public static double GetScreenDimension(double input) => DenistyCompansation(input);

        public static double DenistyCompansation(double value) => value /
                                                                  DeviceDisplay.Current.MainDisplayInfo.Density;
    }
}
