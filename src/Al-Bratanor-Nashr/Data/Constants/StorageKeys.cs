/*
 * Preference key names, each constant equal to its own identifier through nameof.
 */
namespace Al_Bratanor_Nashr.Data.Constants;

public class StorageKeys
{
    public const string Language = nameof(Language);
    public const string Settings = nameof(Settings);
}
