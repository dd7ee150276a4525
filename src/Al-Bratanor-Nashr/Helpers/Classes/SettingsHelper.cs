/*
 * Stores values as JSON strings in MAUI Preferences. It also keeps one shared settings object,
 * which LoadSettings fills and SaveSettings writes under the Settings key.
 */
using Al_Bratanor_Nashr.Data.Constants;
using Al_Bratanor_Nashr.ViewModels;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace Al_Bratanor_Nashr.Helpers.Classes;

public static class SettingsHelper
{
    /// <summary>
    /// Null until LoadSettings runs; calling SaveSettings before then stores the JSON text "null".
    /// </summary>
    public static SettingsViewModel? Settings { get; set; }
    public static void LoadSettings()
    {
        Settings = GetSetting(StorageKeys.Settings, new SettingsViewModel());
    }

    public static void SaveSettings()
    {
        SetSetting(StorageKeys.Settings, Settings);
    }

    public static string? GetSetting(string name, string defaultValue)
    {
        return GetSetting<string>(name, defaultValue) ?? defaultValue;
    }

    public static void SetSetting(string name, string value)
    {
        SetSetting<string>(name, value);
    }

    public static T? GetSetting<T>(string name, T? defaultValue = default)
    {
        try
        {
            // A missing key gives an empty string, which Json.NET deserializes to null, so the
            // default is returned. Malformed JSON throws, is caught, and also yields the default.
            var str = Preferences.Get(name, "");
            var val = JsonConvert.DeserializeObject<T>(str);
            return val ?? defaultValue;
        }
        catch (Exception)
        {
            return defaultValue;
        }
    }

    public static void SetSetting<T>(string name, T value)
    {
        Preferences.Set(name, JsonConvert.SerializeObject(value));
    }
}
