using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.IO;

namespace messenger_6.Common
{
    /// <summary>
    /// Where the client keeps its files (all beneath the user's local application data folder)
    /// and the service address of the FedRAMP web API, which comes from the application settings
    /// (App.config, key EntApiUrl).
    /// </summary>
    public static class Constants
    {
        public static string DocumentData { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "zenbeRex Messenger");
        public static string SettingsFolderPath { get; } = Path.Combine(DocumentData, "Settings");
        public static string SettingsFilePath { get; } = Path.Combine(SettingsFolderPath, "settings.json");
        public static string UpdateSettingsFilePath { get; } = Path.Combine(SettingsFolderPath, "updateSettings.json");
        public static string DisabledForceUpdateFilePath { get; } = Path.Combine(SettingsFolderPath, "disableForceUpdate");
        public static string CoverPageFolderPath { get; } = Path.Combine(DocumentData, "CoverPages");
        public static string StampsFolderName { get; } = Path.Combine(DocumentData, "Stamps");
        public static string SignatureFolderName { get; } = Path.Combine(DocumentData, "Signatures");
        public static string DownloadFaxFolderName { get; } = Path.Combine(DocumentData, "Faxes");
        public static string TempFolderName { get; } = Path.Combine(Path.GetTempPath(), "zenbeRex Messenger");
        public static string LocalTempFolderName { get; } = Path.Combine(TempFolderName, "Local");
        public static string DocumentTempFolderName { get; } = Path.Combine(TempFolderName, "Documents");

        /// <summary>
        /// Base address of the FedRAMP web API (with a trailing slash), from the application
        /// settings.
        /// </summary>
        public static string EntAPIURl => ConfigurationManager.AppSettings["EntApiUrl"];

        /// <summary>
        /// How often the update reminder comes back; the value is the number of days.
        /// </summary>
        public enum Interval
        {
            [Display(Name = "Interval_Off")]
            Off = 0,
            [Display(Name = "Interval_Day")]
            Day = 1,
            [Display(Name = "Interval_AlternativeDay")]
            AlternativeDay = 2,
            [Display(Name = "Interval_Week")]
            Week = 7
        }
    }
}
