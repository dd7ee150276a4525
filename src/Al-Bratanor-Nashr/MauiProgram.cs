/*
 * Builds the MAUI app by registering the main window, the Blazor web view and the helper
 * interfaces as singletons, plus localization. The bundled database copy is awaited and the
 * settings are loaded before Build, so the stored language is applied before any service is
 * resolved.
 */
using Al_Bratanor_Nashr.Data;
using Al_Bratanor_Nashr.Helpers;
using Al_Bratanor_Nashr.Helpers.Classes;
using Al_Bratanor_Nashr.Helpers.Interfaces;
using Al_Bratanor_Nashr.Resources.Languages;
using LiteDB;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.Localization;

namespace Al_Bratanor_Nashr
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            // Registers one font file under the alias "SST Arabic Light", which is the name other
            // code must use to refer to it.
            builder.UseMauiApp<App>().ConfigureFonts(fonts =>
{
    // فقط خط SST Arabic
    fonts.AddFont("arfonts-sst-arabic-light.ttf", "SST Arabic Light");
            });
            builder.Services.AddSingleton<NasherMainWindow>();
            builder.Services.AddMauiBlazorWebView();
            builder.Services.AddSingleton<IAdminHelper, AdminHelper>();
            builder.Services.AddSingleton<IFontHelper, FontHelper>();
            builder.Services.AddSingleton<IHtmlHelper, HtmlHelper>();
            builder.Services.AddSingleton<IClipboardHelper, ClipboardHelper>();
            builder.Services.AddSingleton<IRtfClipboard, RtfClipboard>();
            builder.Services.AddSingleton<IQuranCopyHelper, QuranCopyHelper>();
            builder.Services.AddSingleton<IQuranHtmlBuilder, QuranHtmlBuilder>();


            // إضافة خدمة الترجمة وتحديثها بناء على اللغة الحالية
            builder.Services.AddLocalization();

           
            // Wait blocks startup until the copy ends, and any failure surfaces here wrapped in an
            // AggregateException, which stops app creation.
            DatabaseHelper.CopyDatabaseAsync().Wait();
            builder.Services.AddSingleton<NasherContext>();

            // تحميل الإعدادات أولاً
            SettingsHelper.LoadSettings();
            
            // تحديث اللغة قبل إنشاء خدمات الترجمة
            if (SettingsHelper.Settings != null)
            {
                // Only runs when settings were loaded, so a null result leaves the current
                // language untouched instead of throwing.
                LanguageHelper.SetCurrentLanguage(SettingsHelper.Settings.Language);
            }

            // Registrations must precede Build, because the service collection cannot change
            // afterwards.
            var app = builder.Build();

            return app;
        }
    }
}
