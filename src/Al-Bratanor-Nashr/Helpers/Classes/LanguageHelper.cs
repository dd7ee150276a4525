/*
 * Reads the UI language from the shared settings, loading them on first use, and switches the
 * process culture to a supported language. Both setters ignore null, empty or unlisted names, so
 * an unknown value leaves the current culture as it was.
 */
using Al_Bratanor_Nashr.Data.Constants;
using Al_Bratanor_Nashr.ViewModels;
using System.Globalization;

namespace Al_Bratanor_Nashr.Helpers.Classes
{
    internal class LanguageHelper

    {

      

        public static string GetCurrentLanguage()
        {
            // Settings are loaded lazily, so the first call triggers the load.
            if (SettingsHelper.Settings == null)
            {
                SettingsHelper.LoadSettings();
            }
            return SettingsHelper.Settings.Language;
        }

        public static void SetCurrentLanguage(string languageName)
        {
            if (!string.IsNullOrEmpty(languageName) && ViewConstants.Languages.Contains(languageName))
            {
               
                SetCurrentCulture(languageName);
               
            }
        }

        public static void SetCurrentCulture(string languageName)
        {
            // Check the Language is supported or not
            if (!string.IsNullOrEmpty(languageName) && ViewConstants.Languages.Contains(languageName))
            {
                CultureInfo cultureInfo = new CultureInfo(languageName);

                Thread.CurrentThread.CurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
                // The two default-thread values let threads that have not set their own culture
                // pick up this one; the two lines above change only the calling thread.
                CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
                CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
            }
        }
    }
}
