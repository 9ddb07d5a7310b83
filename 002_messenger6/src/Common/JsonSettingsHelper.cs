/*
 * Keeps two JSON files in step with the app: a flat settings file mirrored onto the shared
 * UserSetting object by reflection, and a list of CostRecoveryHistory records. Reading the
 * settings copies each stored key/value onto the property of the same name. Writing dumps every
 * public UserSetting property back as text, so the pair round-trips through strings. Both settings
 * methods first create a default file from a new UserSetting when none exists. The history methods
 * load the whole list, change it in memory and rewrite the whole file on each call. Failures
 * inside each method are logged rather than thrown.
 */
using messenger_6.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace messenger_6.Common
{
    public class JsonSettingsHelper
    {
        /// <summary>
        /// Supplies both file paths and the settings file's exists, read and write helpers. The
        /// history methods read and write through File directly, except GetCostReCoveryData, which
        /// reads through this.
        /// </summary>
        private readonly FileUtility fileUtility;
        private readonly UserSetting userSetting;
        messenger_6_logging.LogHelper _logHelper;

        /// <summary>
        /// Reads App.Current's service provider and log helper at once, so both must be set up
        /// before this object is built.
        /// </summary>
        public JsonSettingsHelper()
        {
            fileUtility = (FileUtility)App.Current.Locator.ServiceProvider.GetService(typeof(FileUtility));
            userSetting = (UserSetting)App.Current.Locator.ServiceProvider.GetService(typeof(UserSetting));
            _logHelper = App.Current.LogHelper;
        }

        public void ReadCostRecoverySettingsFile()
        {
            _logHelper.WriteDebug("Called to read cost recovery settings json file.");
            string path = fileUtility.ZenbeRexCostRecoverySettingsFilePath;
            try
            {
                // A missing file is first replaced by the defaults of a new UserSetting, so the
                // read below has content to parse.
                if (!fileUtility.FileExists(path))
                {
                    _logHelper.WriteDebug("Cost recovery settings json file not exist.");
                    CreateDefaultCostReCoveryJsonFile(path);
                    _logHelper.WriteDebug("Default Cost recovery settings json file created.");
                }

                string fileContentString = fileUtility.StringContentFromFile(path);
                
                // Entries are applied by name one at a time, so unknown keys are ignored and
                // properties absent from the file keep their current values.
                var dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(fileContentString);
                foreach (var item in dict)
                {
                    SetValue(item.Key, item.Value);
                }
                _logHelper.WriteDebug("Execution completed to read cost recovery settings json file.");

            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex); 
            }

        }

        public void WriteCostRecoverySettingsFile()
        {
            if(_logHelper != null)
            {
                _logHelper.WriteDebug("Called to write cost recovery settings json file.");
            }
            string path = fileUtility.ZenbeRexCostRecoverySettingsFilePath;
            try
            {
                if (!fileUtility.FileExists(path))
                {
                    _logHelper.WriteDebug("Cost recovery settings json file not exist.");
                    CreateDefaultCostReCoveryJsonFile(path);
                    _logHelper.WriteDebug("Default Cost recovery settings json file created.");
                }

                Dictionary<string, string> data = new Dictionary<string, string>();
                // One entry per public UserSetting property, keyed by property name so the read
                // path can map it back; a property whose read throws is stored with a null value.
                foreach (var prop in typeof(UserSetting).GetProperties())
                {
                    string value = GetValue(prop.Name);
                    data.Add(prop.Name, value);
                }
                fileUtility.WriteObjectToFileAsJson(data, path);
                _logHelper.WriteDebug("Execution completed to write cost recovery settings json file.");

            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex);
            }

        }

        /// <summary>
        /// Converts the stored text to the property's own type with Convert.ChangeType; for
        /// example, "True" for a bool property becomes true and "42" for an int becomes 42. A key
        /// with no matching property is skipped. A failed conversion is logged here, so the
        /// caller's loop still applies the remaining keys.
        /// </summary>
        private void SetValue(string key, string value)
        {
            try
            {
                var prop = typeof(UserSetting).GetProperty(key);
                if (prop != null)
                {
                    prop.SetValue(userSetting, Convert.ChangeType(value, prop.PropertyType));
                }
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Returns "" both for a missing property and for a null value, since Convert.ToString
        /// turns a null object into an empty string; null comes back only when reading the property
        /// throws.
        /// </summary>
        private string? GetValue(string key)
        {
            try
            {
                Type t = typeof(UserSetting);
                string result = "";

                var prop = t.GetProperty(key);
                if (prop != null)
                {
                    result = Convert.ToString(prop.GetValue(userSetting));
                }
                return result;
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex); 
                return null;
            }
        }

        /// <summary>
        /// Writes the System.Text.Json form of a default UserSetting with File.WriteAllText; a
        /// failure is only logged and the caller carries on.
        /// </summary>
        private void CreateDefaultCostReCoveryJsonFile(string filepath)
        {
            try
            {
                string defaultJson = System.Text.Json.JsonSerializer.Serialize(new UserSetting());
                File.WriteAllText(filepath, defaultJson);
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex); 
            }

        }

        #region CostReCoveryData

        /// <summary>
        /// Appends one record unless a matching one is already stored, comparing AccountId, Client
        /// and Matter case-insensitively via ToLower. With no file yet, no check is made and the
        /// file is created holding just this record.
        /// </summary>
        public void AddSingleCostRecoveryData(CostRecoveryHistory costRecoveryHistory)
        {
            try
            {
                _logHelper.WriteDebug("Called to add new single cost recovery data.");
                var filePath = fileUtility.ZenbeRexCostRecoveryDataFilePath;

                CostRecoveryHistory exitItem = null;
                List<CostRecoveryHistory> collectionOfHistory = new List<CostRecoveryHistory>();
                if (File.Exists(filePath))
                {
                    collectionOfHistory = JsonConvert.DeserializeObject<List<CostRecoveryHistory>>(File.ReadAllText(filePath))
                    ?? new List<CostRecoveryHistory>();

                    // A null Description matches only stored records with a null or empty
                    // Description. A non-null one needs a stored non-empty Description equal
                    // ignoring case, so an incoming empty string never matches. Example: a stored
                    // A1/C/M record with no description and an incoming a1/c/m record with a null
                    // Description count as one record, and nothing is written.
                    if (costRecoveryHistory.Description == null)
                    {
                        // A null AccountId, Client or Matter on either side throws here; the catch
                        // logs it and the record is not added.
                        exitItem = collectionOfHistory.Where(x => x.AccountId.ToLower() == costRecoveryHistory.AccountId!.ToLower()
                                                            && x.Client.ToLower() == costRecoveryHistory.Client!.ToLower()
                                                            && x.Matter.ToLower() == costRecoveryHistory.Matter!.ToLower()
                                                            && (String.IsNullOrEmpty(x.Description))).FirstOrDefault();
                    }
                    else
                    {
                        exitItem = collectionOfHistory.Where(x => x.AccountId.ToLower() == costRecoveryHistory.AccountId!.ToLower()
                                                                && x.Client.ToLower() == costRecoveryHistory.Client!.ToLower()
                                                                && x.Matter.ToLower() == costRecoveryHistory.Matter!.ToLower()
                                                                && (!String.IsNullOrEmpty(x.Description))
                                                                && x.Description!.ToLower() == costRecoveryHistory.Description!.ToLower()).FirstOrDefault();
                    }
                }

                if (exitItem != null)
                {
                    _logHelper.WriteDebug("Duplicate cost recovery data instance found and handled.");
                    return;
                }
                // Any Id the caller set is replaced by a fresh GUID string, the key
                // DeleteCostRecoveryData matches on.
                costRecoveryHistory.Id = Guid.NewGuid().ToString();
                collectionOfHistory.Add(costRecoveryHistory);

                var serializeData = System.Text.Json.JsonSerializer.Serialize(collectionOfHistory);
                File.WriteAllText(filePath, serializeData);
                _logHelper.WriteDebug("Execution completed to add new single cost recovery data.");

            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex); 
            }
        }

        /// <summary>
        /// Each record goes through AddSingleCostRecoveryData, so the file is read and rewritten
        /// once per record. A repeat within the list is caught against the copy written earlier,
        /// and one record's failure is logged there without stopping the rest.
        /// </summary>
        public void AddBulkCostRecoveryData(List<CostRecoveryHistory> costRecoveryHistoriesList)
        {
            try
            {
                _logHelper.WriteDebug("Called to add bulk cost recovery data.");
                foreach (CostRecoveryHistory costRecoveryHistory in costRecoveryHistoriesList)
                {
                    AddSingleCostRecoveryData(costRecoveryHistory);
                }
                _logHelper.WriteDebug("Execution completed to add bulk cost recovery data.");
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex); 
            }
        }

        /// <summary>
        /// Removes only the first record whose Id equals id exactly, case included. An existing
        /// file is rewritten even when nothing matched, and a missing one is only logged.
        /// </summary>
        public void DeleteCostRecoveryData(string id)
        {
            try
            {
                _logHelper.WriteDebug("Called to delete cost recovery data instance.");
                var filePath = fileUtility.ZenbeRexCostRecoveryDataFilePath;

                List<CostRecoveryHistory> collectionOfHistory = new List<CostRecoveryHistory>();
                if (File.Exists(filePath))
                {
                    collectionOfHistory = JsonConvert.DeserializeObject<List<CostRecoveryHistory>>(File.ReadAllText(filePath))
                    ?? new List<CostRecoveryHistory>();

                    if (collectionOfHistory.Any())
                    {
                        var toRemove = collectionOfHistory.Where(x => x.Id == id).FirstOrDefault();
                        if (toRemove != null)
                        {
                            collectionOfHistory.RemoveAt(collectionOfHistory.IndexOf(toRemove));
                        }
                    }

                    var serializeData = System.Text.Json.JsonSerializer.Serialize(collectionOfHistory);
                    File.WriteAllText(filePath, serializeData);

                    _logHelper.WriteDebug("Execution completed to delete cost recovery data instance.");

                }
                else
                {
                    _logHelper.WriteDebug("Cost recovery data json file not exist.");
                }
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex); 
            }
        }

        /// <summary>
        /// Returns null for a missing file and for any read or parse failure, otherwise the parsed
        /// list; it reads through fileUtility, unlike the add and delete methods.
        /// </summary>
        public List<CostRecoveryHistory>? GetCostReCoveryData()
        {
            _logHelper.WriteDebug("called to get cost recovery data.");
            try
            {
                List<CostRecoveryHistory> costRecoveryHistory = new List<CostRecoveryHistory>();
                var filePath = fileUtility.ZenbeRexCostRecoveryDataFilePath;

                if (!File.Exists(filePath))
                {
                    _logHelper.WriteDebug("Cost recovery data json file not exist.");
                    return null;
                }

                var data = JsonConvert.DeserializeObject<List<CostRecoveryHistory>>(fileUtility.StringContentFromFile(filePath));
                _logHelper.WriteDebug("Execution completed to collect cost recovery data.");

                return data;
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex);
                return null;
            }

        }


        #endregion CostReCoveryData
    }
}
