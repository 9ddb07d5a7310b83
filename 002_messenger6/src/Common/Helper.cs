using messenger_6.Model;
using messenger_6.ViewModel;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

namespace messenger_6.Common
{
    /// <summary>
    /// Shared functions of the client: localized strings (from the string resources that App
    /// loads), the settings file, enum display names, fax number formatting, the cover page list,
    /// the shared address book (CSV) and the protection of signature files.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Values put into a cover page in place of its macros when a fax is sent.
        /// </summary>
        public static Dictionary<string, string> CoverPageReplacements { get; } = new Dictionary<string, string>
        {
            { "$COVER_SENDER_EMAIL", string.Empty },
            { "$COVER_SENDER_NAME", string.Empty },
            { "$COVER_RECIPIENT_NAME", string.Empty },
            { "$COVER_RECIPIENT_COMPANY", string.Empty },
            { "$COVER_SUBJECT", string.Empty },
            { "$COVER_MESSAGE", string.Empty },
            { "$COVER_DATE", string.Empty },
            { "$COVER_PAGES", string.Empty }
        };

        /// <summary>
        /// The string of the current language for the key; the key itself when there is none, so
        /// text that is already localized passes through.
        /// </summary>
        public static string GetLocalizeString(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }
            return Application.Current?.TryFindResource(key) as string ?? key;
        }

        public static string GetLocalizeStringWithParameter(string key, params string[] parameters)
        {
            return string.Format(GetLocalizeString(key), parameters);
        }

        /// <summary>
        /// The localized Display name of an enum value (its name when it has none).
        /// </summary>
        public static object GetDisplayName(this Enum value)
        {
            DisplayAttribute display = value.GetType().GetField(value.ToString())?.GetCustomAttribute<DisplayAttribute>();
            return GetLocalizeString(display?.Name ?? value.ToString());
        }

        /// <summary>
        /// The enum value whose display name (or name) is the given text; the default value when
        /// no text is given (as in a settings file that lacks it).
        /// </summary>
        public static T GetValueFromName<T>(string name) where T : struct, Enum
        {
            if (name == null)
            {
                return default;
            }
            foreach (T value in Enum.GetValues<T>())
            {
                if ((string)GetDisplayName(value) == name || value.ToString() == name)
                {
                    return value;
                }
            }
            throw new ArgumentException(name, nameof(name));
        }

        public static string GetEntApiURL()
        {
            Setting settings = GetSettings();
            return string.IsNullOrEmpty(settings?.EntApi) ? Constants.EntAPIURl : settings.EntApi;
        }

        /// <summary>
        /// A North American number of 10 or 11 digits as "+1 (555) 010-0199"; any other number as
        /// it is.
        /// </summary>
        public static string GetFormattedFaxNumber(string faxNumber)
        {
            if (string.IsNullOrEmpty(faxNumber))
            {
                return faxNumber;
            }
            string digits = new string(faxNumber.Where(char.IsDigit).ToArray());
            if (digits.Length == 11 && digits[0] == '1')
            {
                digits = digits.Substring(1);
            }
            if (digits.Length == 10)
            {
                return $"+1 ({digits.Substring(0, 3)}) {digits.Substring(3, 3)}-{digits.Substring(6)}";
            }
            return faxNumber;
        }

        public static List<Country> GetCountryCodeList()
        {
            return new List<Country>
            {
                new Country { Key = 0, Code = null, Name = GetLocalizeString("SelectCountryCode"), CountryCodeNumber = string.Empty },
                new Country { Key = 1, Code = "US", Name = "United States (+1)", CountryCodeNumber = "+1" },
                new Country { Key = 2, Code = "CA", Name = "Canada (+1)", CountryCodeNumber = "+1" },
                new Country { Key = 3, Code = "GB", Name = "United Kingdom (+44)", CountryCodeNumber = "+44" },
                new Country { Key = 4, Code = "IE", Name = "Ireland (+353)", CountryCodeNumber = "+353" },
                new Country { Key = 5, Code = "DE", Name = "Germany (+49)", CountryCodeNumber = "+49" },
                new Country { Key = 6, Code = "FR", Name = "France (+33)", CountryCodeNumber = "+33" },
                new Country { Key = 7, Code = "ES", Name = "Spain (+34)", CountryCodeNumber = "+34" },
                new Country { Key = 8, Code = "IT", Name = "Italy (+39)", CountryCodeNumber = "+39" },
                new Country { Key = 9, Code = "NL", Name = "Netherlands (+31)", CountryCodeNumber = "+31" },
                new Country { Key = 10, Code = "AU", Name = "Australia (+61)", CountryCodeNumber = "+61" },
                new Country { Key = 11, Code = "NZ", Name = "New Zealand (+64)", CountryCodeNumber = "+64" },
                new Country { Key = 12, Code = "IN", Name = "India (+91)", CountryCodeNumber = "+91" },
                new Country { Key = 13, Code = "JP", Name = "Japan (+81)", CountryCodeNumber = "+81" },
                new Country { Key = 14, Code = "MX", Name = "Mexico (+52)", CountryCodeNumber = "+52" }
            };
        }

        /// <summary>
        /// The cover page files (.rtf) of the cover page folder, by file name.
        /// </summary>
        public static List<string> GetCoverPages()
        {
            string folder = GetSettings()?.CoverPageDirectory ?? Constants.CoverPageFolderPath;
            if (!Directory.Exists(folder))
            {
                return new List<string>();
            }
            return Directory.GetFiles(folder, "*.rtf").Select(Path.GetFileName).OrderBy(name => name).ToList();
        }

        public static Setting GetSettings()
        {
            if (!File.Exists(Constants.SettingsFilePath))
            {
                return new Setting();
            }
            return JsonConvert.DeserializeObject<Setting>(File.ReadAllText(Constants.SettingsFilePath)) ?? new Setting();
        }

        public static void SaveSettings(Setting settings)
        {
            WriteObjectToFileAsJson(settings, Constants.SettingsFilePath);
        }

        /// <summary>
        /// { true: stored page size } when the settings hold an address book page size, else
        /// { false: "" }.
        /// </summary>
        public static Dictionary<bool, string> GetContactBookPerPageContactsCount()
        {
            string count = GetSettings()?.contactsDisplay;
            return new Dictionary<bool, string> { { !string.IsNullOrEmpty(count), count ?? string.Empty } };
        }

        public static void UpdateContactDisplayCountToSettingsFile(int count)
        {
            Setting settings = GetSettings();
            settings.contactsDisplay = count.ToString();
            SaveSettings(settings);
        }

        public static void WriteObjectToFileAsJson(object value, string filePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllText(filePath, JsonConvert.SerializeObject(value, Formatting.Indented));
        }

        public static string StringContentFromFile(string filePath)
        {
            return File.ReadAllText(filePath);
        }

        /// <summary>
        /// Reads a shared address book: a CSV file whose first line names the columns (the
        /// CSVFileHeaders names or their display texts). Quoted fields may hold commas and doubled
        /// quotes. Returns null when the file has no header line.
        /// </summary>
        public static List<ContactViewModel> ReadAndParseCSVFile(string path)
        {
            string[] lines = File.ReadAllLines(path);
            if (lines.Length == 0)
            {
                return null;
            }
            List<string> headers = SplitCsvLine(lines[0]);
            Dictionary<int, PropertyInfo> columns = new Dictionary<int, PropertyInfo>();
            for (int i = 0; i < headers.Count; i++)
            {
                foreach (CSVFileHeaders header in Enum.GetValues<CSVFileHeaders>())
                {
                    string name = headers[i].Trim();
                    if (string.Equals(name, header.ToString(), StringComparison.OrdinalIgnoreCase) || string.Equals(name, (string)GetDisplayName(header), StringComparison.OrdinalIgnoreCase))
                    {
                        columns[i] = typeof(ContactViewModel).GetProperty(header.ToString());
                    }
                }
            }
            List<ContactViewModel> contacts = new List<ContactViewModel>();
            foreach (string line in lines.Skip(1).Where(line => !string.IsNullOrWhiteSpace(line)))
            {
                List<string> fields = SplitCsvLine(line);
                ContactViewModel contact = new ContactViewModel { ContactId = Guid.NewGuid().ToString() };
                foreach (KeyValuePair<int, PropertyInfo> column in columns.Where(column => column.Key < fields.Count))
                {
                    column.Value.SetValue(contact, fields[column.Key].Trim());
                }
                contacts.Add(contact);
            }
            return contacts;
        }

        private static List<string> SplitCsvLine(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields;
        }

        /// <summary>
        /// Writes the file protected for the current Windows user (signature images are kept so).
        /// </summary>
        public static void EncryptFile(byte[] content, string targetPath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
            File.WriteAllBytes(targetPath, ProtectedData.Protect(content, null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// Writes the plain content of a file that EncryptFile protected.
        /// </summary>
        public static void DecryptFile(string sourcePath, string targetPath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
            File.WriteAllBytes(targetPath, ProtectedData.Unprotect(File.ReadAllBytes(sourcePath), null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// The latest version of the client as the update address (application setting
        /// UpdateVersionUrl) tells it; empty when no address is set or it cannot be read.
        /// </summary>
        public static async Task<string> GetLatestVersionOftheApp()
        {
            string url = ConfigurationManager.AppSettings["UpdateVersionUrl"];
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            try
            {
                using HttpClient client = new HttpClient();
                return (await client.GetStringAsync(url)).Trim();
            }
            catch (HttpRequestException)
            {
                return string.Empty;
            }
        }
    }
}
