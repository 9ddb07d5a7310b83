/*
 * Reads the app's brand from the Brand key in the application's appSettings configuration. The
 * value is resolved once, on first access of the Brand property, and then cached in a static
 * field.
 */
using System.Configuration;

namespace messenger_6.Common;

public static class AppSettingsService {
    private static Brand? brand;
    public static Brand? Brand {
        get {
            // The lookup runs only while the cache is null, so later reads return the first result
            // even if the config file changes.
            if (brand == null) {
                brand = GetBrandName();
            }
            return brand;
        }
    }
    /// <summary>
    /// ConfigurationManager.AppSettings returns null for a missing key, and GetBrandName then falls
    /// back to its default.
    /// </summary>
    public static string GetAppSettings(AppSettingsKey appKey) =>
        ConfigurationManager.AppSettings[appKey.ToString()];

    /// <summary>
    /// Matching is exact and case-sensitive. A missing, unknown or wrongly cased value falls back
    /// to zenberex.
    /// </summary>
    public static Brand GetBrandName() {
        var appSettignsValue = GetAppSettings(AppSettingsKey.Brand);
        if (appSettignsValue == messenger_6.Common.Brand.zenberex.ToString()) {
            return messenger_6.Common.Brand.zenberex;
        } else if (appSettignsValue == messenger_6.Common.Brand.ecfax.ToString()) {
            return messenger_6.Common.Brand.ecfax;
        }

        return messenger_6.Common.Brand.zenberex;
    }
}
