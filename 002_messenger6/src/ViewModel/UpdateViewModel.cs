/*
 * Decides whether to prompt the user to update by comparing the running assembly's version with a
 * fetched latest version, and can launch an external updater. The constructor fills the interval
 * choices and restores persisted state from a JSON settings file into the bindable properties.
 * IsUpdateAvailable reads that state, throttles checks by the chosen reminder interval and writes
 * state back through Save. Save depends on LoadedUpdateSetting, which LoadUpdateProperties must
 * have set first. Update starts the updater process independently of the check.
 */
using CommunityToolkit.Mvvm.Input;
using messenger_6.Common;
using messenger_6.View;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;

namespace messenger_6.ViewModel
{
    public class UpdateViewModel : Common.BaseViewModel
    {
        #region Variables

        private DateTime lastUpdateCheckDateTime;
        /// <summary>
        /// Day is the reminder interval in use until persisted settings replace it.
        /// </summary>
        private string selectedIntervalsOfReminder = (string)Constants.Interval.Day.GetDisplayName();
        private List<string> intervalsOfReminder;
        private bool majorUpdateAvailable;
        private List<string> intervals;
        private ICommand saveCommand;
        private ICommand updateCommand;

        #endregion Variables

        public UpdateViewModel()
        {
            SaveCommand = new RelayCommand(Save);

            GetIntervals();
            // Creates LoadedUpdateSetting, the object Save writes from; if it is null, Save fails
            // inside its try and only logs.
            LoadUpdateProperties();
        }

        #region Property

        public Model.Update LoadedUpdateSetting { get; set; }

        public DateTime LastUpdateCheckDateTime
        {
            get { return lastUpdateCheckDateTime; }
            set { SetProperty(ref lastUpdateCheckDateTime, value); }
        }

        public List<string> IntervalsOfReminder
        {
            get { return intervalsOfReminder; }
            set { SetProperty(ref intervalsOfReminder, value); }
        }

        public string SelectedIntervalsOfReminder
        {
            get { return selectedIntervalsOfReminder; }
            set { SetProperty(ref selectedIntervalsOfReminder, value); }
        }

        public bool MajorUpdateAvailable
        {
            get { return majorUpdateAvailable; }
            set { SetProperty(ref majorUpdateAvailable, value); }
        }

        public List<string> Intervals
        {
            get { return intervals; }
            set { SetProperty(ref intervals, value); }
        }

        /// <summary>
        /// Persisted and restored with the other settings; nothing in this class changes it.
        /// </summary>
        public int CountDownForMajorUpdate { get; set; }

        public ICommand SaveCommand
        {
            get { return saveCommand; }
            set { saveCommand = value; }
        }

        public ICommand UpdateCommand
        {
            get { return updateCommand; }
            set { updateCommand = value; }
        }

        #endregion Property

        #region Methods

        /// <summary>
        /// Returns true only when a dialog was shown; every early exit, empty fetch result or
        /// exception yields false.
        /// </summary>
        public async Task<bool> IsUpdateAvailable()
        {
            try
            {
                // A file at this path switches the whole check off.
                if (File.Exists(Constants.DisabledForceUpdateFilePath))
                {
                    return false;
                }

                // Notify the user if it is major update
                if (MajorUpdateAvailable && LastUpdateCheckDateTime == DateTime.Today)
                {
                    // A major update found earlier today is shown again without refetching, and
                    // the dialog is bound to this view model.
                    new MajorUpdateView() { DataContext = this }.ShowDialog();
                    return true;
                }
                else
                {
                    // Off disables reminders entirely, even when a check would be due.
                    if (SelectedIntervalsOfReminder != null && SelectedIntervalsOfReminder == (string)Constants.Interval.Off.GetDisplayName())
                    {
                        return false;
                    }
                    if (LastUpdateCheckDateTime != DateTime.Today)
                    {
                        // Whole days since the last recorded check; e.g. a check three days ago
                        // gives 3, which is due for Day and AlternativeDay but not for Week.
                        TimeSpan timeSpan = DateTime.Today - LastUpdateCheckDateTime;
                        int days = timeSpan.Days;

                        if (SelectedIntervalsOfReminder == (string)Constants.Interval.Day.GetDisplayName() && days >= 1
                            || (SelectedIntervalsOfReminder == (string)Constants.Interval.AlternativeDay.GetDisplayName() && days >= 2
                            || SelectedIntervalsOfReminder == (string)Constants.Interval.Week.GetDisplayName() && days >= 7))
                        {
                            // Stamping and saving before the fetch means a failed or empty fetch
                            // still waits a full interval before the next attempt.
                            LastUpdateCheckDateTime = DateTime.Today;
                            Save();

                            string appCurrentVersionStr = Convert.ToString(Assembly.GetExecutingAssembly().GetName().Version);
                            string latestVersionStr = await Helper.GetLatestVersionOftheApp();

                            if (string.IsNullOrEmpty(latestVersionStr))
                            {
                                return false;
                            }

                            Model.Version appLatestVersion = new Model.Version(latestVersionStr);
                            Model.Version appCurrentVersion = new Model.Version(appCurrentVersionStr);

                            // A newer major release whose minor is 3 or more is not offered; e.g.
                            // current 6.9 with latest 7.3 returns false, while latest 7.1 goes on
                            // to the major dialog below.
                            if (appLatestVersion.Major > appCurrentVersion.Major && appLatestVersion.Minor >= 3)
                            {
                                return false;
                            }

                            if (appCurrentVersion != appLatestVersion)
                            {
                                if (appLatestVersion.Major > appCurrentVersion.Major)
                                {
                                    // The flag is saved so that a restart on the same day shows
                                    // the major dialog again through the branch above.
                                    MajorUpdateAvailable = true;
                                    Save();

                                    new MajorUpdateView().ShowDialog();
                                    return true;
                                }
                                else
                                {
                                    if (appCurrentVersion.Major > appLatestVersion.Major)
                                    {
                                        return false;
                                    }

                                    // With equal majors, the minor lead picks the prompt: 4 or
                                    // more is treated as major, 2 or 3 gets the notify dialog, and
                                    // 1 shows nothing; e.g. 6.2 to 6.5 is a lead of 3 and
                                    // notifies.
                                    if (appLatestVersion.Minor > appCurrentVersion.Minor)
                                    {
                                        if ((appLatestVersion.Minor - appCurrentVersion.Minor) >= 4)
                                        {
                                            MajorUpdateAvailable = true;
                                            Save();

                                            new MajorUpdateView().ShowDialog();
                                            return true;
                                        }
                                        else if ((appLatestVersion.Minor - appCurrentVersion.Minor) >= 2)
                                        {
                                            new NotifyUpdateView() { DataContext = this }.ShowDialog();
                                            return true;
                                        }
                                    }
                                    else
                                    {
                                        // This branch is reached when the minors are equal or the
                                        // current minor is newer; only equal minors go on to
                                        // compare patches.
                                        if (appCurrentVersion.Minor > appLatestVersion.Minor)
                                        {
                                            return false;
                                        }

                                        if (appLatestVersion.Patch > appCurrentVersion.Patch)
                                        {
                                            // Patch lead thresholds: 10 or more is treated as
                                            // major, 5 to 9 notifies, and under 5 shows nothing;
                                            // e.g. 6.4.3 to 6.4.9 is a lead of 6 and notifies.
                                            if ((appLatestVersion.Patch - appCurrentVersion.Patch) >= 10)
                                            {
                                                MajorUpdateAvailable = true;
                                                Save();

                                                new MajorUpdateView().ShowDialog();
                                                return true;
                                            }
                                            else if ((appLatestVersion.Patch - appCurrentVersion.Patch) >= 5)
                                            {
                                                new NotifyUpdateView() { DataContext = this }.ShowDialog();
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return false;
                }
            }
            catch (Exception)
            {
                // Any failure, including a fetch or parse error, is swallowed and reported as no
                // update.
                return false;
            }
        }

        public void GetIntervals()
        {
            try
            {
                // Offers Day, Week and Off, in that order.
                Intervals = new List<string>()
                {
                     (string)Constants.Interval.Day.GetDisplayName(),
                     (string)Constants.Interval.Week.GetDisplayName(),
                     (string)Constants.Interval.Off.GetDisplayName(),
                };
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void Save()
        {
            try
            {
                // Copies the bindable state into the loaded settings object and overwrites the
                // whole file with its JSON.
                LoadedUpdateSetting.MajorUpdateAvailable = MajorUpdateAvailable;
                LoadedUpdateSetting.CountDownForMajorUpdate = CountDownForMajorUpdate;
                // The saved check date is always today, not LastUpdateCheckDateTime, so any save,
                // including one from SaveCommand, counts as a check when settings are next loaded.
                LoadedUpdateSetting.LastUpdateCheckDateTime = DateTime.Today;
                // The chosen display name is mapped back through the Interval enum and stored as
                // an integer, the form LoadUpdateProperties reads back.
                LoadedUpdateSetting.IntervalsForReminder = (int)Helper.GetValueFromName<Constants.Interval>(SelectedIntervalsOfReminder);

                string result = JsonConvert.SerializeObject(LoadedUpdateSetting);
                File.WriteAllText(Constants.UpdateSettingsFilePath, result);
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
            }
        }

        public void LoadUpdateProperties()
        {
            try
            {
                string updateSettingsFilePath = Constants.UpdateSettingsFilePath;
                LoadedUpdateSetting = new Model.Update();

                // A missing file is created holding default settings, and the properties keep
                // their initial values, such as the Day interval.
                if (!File.Exists(updateSettingsFilePath))
                {
                    if (!Directory.Exists(Constants.SettingsFolderPath))
                    {
                        Directory.CreateDirectory(Constants.SettingsFolderPath);
                    }

                    // Creating the file and disposing it at once releases the handle, so
                    // WriteAllText can open the file.
                    using (File.Create(updateSettingsFilePath)) ;

                    string serializedString = JsonConvert.SerializeObject(LoadedUpdateSetting);
                    File.WriteAllText(updateSettingsFilePath, serializedString);
                }
                else
                {
                    string result = File.ReadAllText(updateSettingsFilePath);
                    // If the file deserializes to null, for example when it is empty,
                    // LoadedUpdateSetting becomes null and the properties keep their defaults.
                    LoadedUpdateSetting = JsonConvert.DeserializeObject<Model.Update>(result);

                    if (LoadedUpdateSetting != null)
                    {
                        // The stored integer is cast back to Interval to recover the display name
                        // that the interval comparisons use.
                        SelectedIntervalsOfReminder = (string)((Constants.Interval)Convert.ToInt32(LoadedUpdateSetting.IntervalsForReminder)).GetDisplayName();
                        MajorUpdateAvailable = LoadedUpdateSetting.MajorUpdateAvailable;
                        CountDownForMajorUpdate = LoadedUpdateSetting.CountDownForMajorUpdate;
                        LastUpdateCheckDateTime = LoadedUpdateSetting.LastUpdateCheckDateTime;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Lists all four reminder choices with Off first, including AlternativeDay.
        /// </summary>
        private void LoadIntervalsForReminder()
        {
            try
            {
                IntervalsOfReminder = new List<string>()
                {
                     (string)Constants.Interval.Off.GetDisplayName(),
                     (string)Constants.Interval.Day.GetDisplayName(),
                     (string)Constants.Interval.Week.GetDisplayName(),
                     (string)Constants.Interval.AlternativeDay.GetDisplayName(),
                };
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        public bool Update()
        {
            try
            {
                // GetProcessesByName matches the process name without its extension; if an updater
                // is already running, no second one is started.
                int updaterProc = Process.GetProcessesByName("zenbeRex Messenger 6 Updater").ToList().Count();

                if (updaterProc == 0)
                {
                    // The updater is looked for in the same folder as the executing assembly.
                    string updaterExePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "zenbeRex Messenger 6 Updater.exe");

                    LogHelper.Write($"Updater exe path is : {updaterExePath}");

                    if (File.Exists(updaterExePath))
                    {
                        ProcessStartInfo processInfo = new ProcessStartInfo();

                        LogHelper.Write($"Start update process");

                        // Runs the updater hidden with the silent argument; its output is
                        // redirected, but nothing in this method reads it.
                        processInfo.RedirectStandardOutput = true;
                        processInfo.RedirectStandardError = true;
                        processInfo.UseShellExecute = false;
                        processInfo.Arguments = "/silentall";
                        processInfo.CreateNoWindow = true;
                        processInfo.FileName = updaterExePath;

                        Process process = new Process();
                        process.StartInfo = processInfo;
                        process.EnableRaisingEvents = true;

                        try
                        {
                            process.Start();
                            // Returns true only once the process has started; a missing executable
                            // or an updater that is already running falls through to false.
                            return true;
                        }
                        catch (Exception ex)
                        {
                            App.Current.LogHelper.WriteException(ex);
                            return false;
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                App.Current.LogHelper.WriteException(ex);
                return false;
            }
        }

        #endregion Methods
    }
}
