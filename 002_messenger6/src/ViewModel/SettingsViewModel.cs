/*
 * Backs the settings screen: it loads the saved Setting from the JSON settings file into bindable
 * properties, compares edits against that loaded copy, and writes them back when Save runs. The
 * constructor builds the commands and then calls Initialize, which fills the language, log level,
 * cover page and country lists before GetSettings copies stored values into the selections. Each
 * setter whose value VerifyAllSettings compares calls SaveCommand.NotifyCanExecuteChanged, so the
 * Save button is enabled only while something differs from loadedSettings. The cost-recovery flags
 * skip that cycle and write through to the shared UserSetting object at once. The view model also
 * imports and deletes cover page files, picks and checks a shared address book CSV, and imports or
 * exports cost-recovery records as CSV or DBF through JsonSettingsHelper, reporting results
 * through ErrorMessage, which a 20-second DispatcherTimer clears.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Win32;
using Newtonsoft.Json;
using messenger_6.Common;
using messenger_6.Model;
using messenger_6.View;
using messenger_6.ViewModel.Common;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using DbfDataReader;

namespace messenger_6.ViewModel
{
    /// <summary>
    /// One instance reads the settings file once, during construction; from then on loadedSettings
    /// is both the baseline that VerifyAllSettings compares against and the object that Save
    /// updates and rewrites.
    /// </summary>
    public class SettingsViewModel : BaseViewModel
    {
        #region Private Variables

        /// <summary>
        /// Last loaded or saved Setting. It is null until GetSettings assigns it. VerifyAllSettings
        /// and LoadCoverPageList test for null first, while IsAllowAutoUpdate,
        /// CustomCoverPageEnabled, DeleteCoverpageEnable and DeleteCoverPageView_Closed read it
        /// directly.
        /// </summary>
        private Setting loadedSettings;
        /// <summary>
        /// Shared UserSetting taken from the service provider. The three cost-recovery properties
        /// get and set its fields directly and keep no state of their own.
        /// </summary>
        private UserSetting userSettings;

        // Timer for notification message timeout
        private DispatcherTimer timer;

        // To keep track select cover pages to be imported
        private string existingCoverPages;

        // Declare Private variables
        private Language selectedLanguage;
        /// <summary>
        /// Holds a display name from LoggingLevels, not the numeric level. VerifyAllSettings and
        /// Save turn it back into a LoggingLevel with Helper.GetValueFromName before comparing or
        /// storing it.
        /// </summary>
        private string selectedLogLevel;
        private bool _isAutoLoginEnable;
        private bool _isAutoUpdateEnable;

        // Import Coverpage
        private CommunityToolkit.Mvvm.Input.RelayCommand _importCoverPageCommand;

        // Delete Coverpage
        private CommunityToolkit.Mvvm.Input.RelayCommand _deleteCoverPageCommand;

        //Save settings
        private CommunityToolkit.Mvvm.Input.RelayCommand _saveCommand;

        // Shared address book command
        private ICommand selectSharedAddressBookCommand;

        // Location of Shared Address Book
        private string sharedAddressBookLocaltionValue;

        // to enable shared address book
        private bool sharedAddressBookEnable;

        // to enable allow user to change shared address book location
        private bool allowUpdateSharedAddressBookLocation;

        /// <summary>
        /// Text of the notification banner. It also carries success messages, not only errors.
        /// </summary>
        private string _errorMessage;
        /// <summary>
        /// The cost-recovery setters assign these after writing userSettings, but the matching
        /// getters read userSettings, not these fields.
        /// </summary>
        private bool _isCostRecoveryEnable;
        private bool _isRequiredCostRecoveryToSendFax;
        private bool _customCoverPageEnabled;
        private bool _isAllowCostRecoveryNewEntries;
        private List<Country> countryCodeList;
        private Country selectedCountryCode;
        /// <summary>
        /// Cover page names for the picker. When cover pages are not enforced and the list is not
        /// empty, it starts with a "None" entry, which DeleteCoverpageEnable allows for in its
        /// count.
        /// </summary>
        private ObservableCollection<string> coverPageList;
        private string selectedCoverPage;

        #endregion Private Variables

        #region Constructor

        /// <summary>
        /// Constructur for SettingsViewModel
        /// </summary>
        public SettingsViewModel()
        {
            // Disable all the appbar until user cancel or save settings
            WeakReferenceMessenger.Default.Send<ComposeFaxUpdateUiMessage>(new ComposeFaxUpdateUiMessage(new Dictionary<bool, string> { { false, string.Empty } }));

            // The timer is created before any ErrorMessage assignment below because that setter
            // starts or stops it. Each tick clears the message, and clearing it stops the timer
            // again.
            timer = new DispatcherTimer();
            timer.Tick += OnDispatcherTimerTick;
            // 0 hours, 0 minutes, 20 seconds: a message stays visible for about 20 seconds after
            // it is set.
            timer.Interval = new TimeSpan(0, 0, 20);

            // The cost-recovery properties read and write this UserSetting instance directly, so
            // changes to them take effect (and are written to their file) at once, not on Save.
            userSettings = (UserSetting)App.Current.Locator.ServiceProvider.GetService(typeof(UserSetting));

            // Set before ErrorMessage because the ErrorMessage setter raises the change
            // notification for this auto-property.
            IsNotificationMessageDisplay = false;
            ErrorMessage = string.Empty;

            // Commands are created before Initialize runs because setters used while loading call
            // SaveCommand.NotifyCanExecuteChanged and would find _saveCommand null otherwise.
            // OnExecuteSaveCommand is the CanExecute predicate, so Save is enabled only while
            // VerifyAllSettings reports a difference.
            _saveCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(Save, OnExecuteSaveCommand);
            CancelCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(Cancel);
            SelectSharedAddressBookCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(OnSelectedSharedAddressBook);
            ImportCostRecoveryCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(OnImportCostRecoveryData);
            ExportCostRecoveryCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(OnExportCostRecoveryData);
            SettingsChangePasswordCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(SettingsChangePassword);
            ImportCoverPageCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(ImportCoverPage);
            DeleteCoverPageCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(DeleteCoverPage);

            // Initialize and GetSettings catch and log their own exceptions, so construction
            // finishes even when the settings file cannot be read. The view model then keeps
            // whatever was loaded before the failure.
            Initialize();
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Method to display notification message.
        /// </summary>
        /// <param name="value">string value. </param>
        private void OnDisplaySettingsUiMessage(object value)
        {
            // A null payload is ignored and the current message stays. Otherwise the flag is set
            // first, so the ErrorMessage setter's notification brings it to the view together with
            // the text.
            if (value != null)
            {
                IsNotificationMessageDisplay = true;
                ErrorMessage = (string)value;
            }
        }

        /// <summary>
        /// method to hide notification message.
        /// </summary>
        /// <param name="sender">sender. </param>
        /// <param name="e">EventArgs. </param>
        private void OnDispatcherTimerTick(object sender, EventArgs e)
        {
            // Setting null goes through the ErrorMessage setter, which stops this timer because
            // the text is now empty, so the timer does not keep ticking after the banner is
            // cleared.
            ErrorMessage = null;
        }

        /// <summary>
        /// method to verify if anything is chnaged in settings
        /// </summary>
        /// <returns>returns true or false. </returns>
        private bool OnExecuteSaveCommand()
        {
            // This is SaveCommand's CanExecute. It is evaluated again each time a setter calls
            // NotifyCanExecuteChanged.
            return VerifyAllSettings();
        }

        /// <summary>
        /// Method to verify anything changed in settings
        /// </summary>
        /// <returns>returns true or false. </returns>
        private bool VerifyAllSettings()
        {
            // Before GetSettings has run there is nothing to compare against, so Save stays
            // disabled.
            if (loadedSettings == null)
            {
                return false;
            }

            // Checks return at the first difference found. Their order affects only how many
            // comparisons run, not the result.
            if (loadedSettings.AutoLoginEnable != IsAutoLoginEnable)
            {
                return true;
            }

            // The selected display name is converted to a LoggingLevel and then to an int so it
            // can be compared with the stored integer. For example, a stored 2 and a selection
            // whose enum value is 2 count as unchanged.
            if (loadedSettings.Loglevel != (int)Helper.GetValueFromName<LoggingLevel>(SelectedLogLevel))
            {
                return true;
            }

            // Language is stored as the enum's integer written as a string. For example, a
            // Language whose value is 1 is compared as "1".
            if (loadedSettings.Language != Convert.ToString((int)SelectedLanguage))
            {
                return true;
            }

            if (loadedSettings.AutoUpdateEnable != IsAutoUpdateEnable)
            {
                return true;
            }

            // A null selection, which GetSettings leaves when no country in the list matches the
            // stored code, is not counted as a change.
            if (SelectedCountryCode != null && loadedSettings.CountryCode != SelectedCountryCode.Code)
            {
                return true;
            }

            // Plain string comparison, so a null path and an empty path count as different.
            if (loadedSettings.SharedAddressBookPath != SharedAddressBookLocaltionValue)
            {
                return true;
            }

            // Exact comparison with the picker entry, including "None" when that entry is
            // selected.
            if (loadedSettings.DefaultCoverPage != SelectedCoverPage)
            {
                return true;
            }

            if (loadedSettings.IsSharedAddressBookEnable != SharedAddressBookEnable)
            {
                return true;
            }

            // The cost-recovery options are not compared here: their setters write them at once.
            return false;
        }

        /// <summary>
        /// Subscribes to SettingsViewUiMessage only while ShowChangePassword is running, so
        /// messages sent during that call appear in this view's banner. The registration is removed
        /// once the call returns.
        /// </summary>
        private void SettingsChangePassword()
        {
            // WeakReferenceMessenger.Register throws if this recipient is already registered for
            // the message type, so the Unregister below must run before the next call.
            WeakReferenceMessenger.Default.Register<SettingsViewUiMessage>(this, (r, m) =>
            {
                this.OnDisplaySettingsUiMessage(m.Value);
            });

            MessageBoxService.ShowChangePassword(true);

            WeakReferenceMessenger.Default.Unregister<SettingsViewUiMessage>(this);
        }
        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// True for users who did not sign in through SSO. The value is read from User each time
        /// the getter runs.
        /// </summary>
        public bool IsNormalLogin
        {
            get
            {
                return !User.IsSSOLogin;
            }
        }

        /// <summary>
        /// Property to get Available Language
        /// </summary>
        public List<Language> Languages { get; set; }

        /// <summary>
        /// Property to get Logging Levels
        /// </summary>
        public List<string> LoggingLevels { get; set; }

        /// <summary>
        /// Property to get or set SelectedRegion
        /// </summary>
        public Language SelectedLanguage
        {
            get
            {
                return selectedLanguage;
            }

            set
            {
                // SetProperty raises PropertyChanged only when the value actually changes. The
                // Save command is refreshed either way.
                SetProperty(ref selectedLanguage, value);

                // Notify that the user interface have been changed 
                SaveCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Reads loadedSettings directly, so it needs GetSettings to have run. Save copies this
        /// value into the new Setting unchanged.
        /// </summary>
        public bool IsAllowAutoUpdate
        {
            get
            {
                return loadedSettings.AllowAutoUpdate;
            }
        }

        /// <summary>
        /// Propert to get or set SelectedLogLevel
        /// </summary>
        public string SelectedLogLevel
        {
            get
            {
                return selectedLogLevel;
            }

            set
            {
                SetProperty(ref selectedLogLevel, value);

                // Notify that the user interface have been changed
                SaveCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Property to get version
        /// </summary>
        public string Version
        {
            get
            {
                // Worked out from the executing assembly's version on each read. A null Version
                // converts to an empty string.
                string productVersion = Convert.ToString(Assembly.GetExecutingAssembly().GetName().Version);
                if (string.IsNullOrEmpty(productVersion))
                {
                    return string.Empty;
                }
                else
                {
                    return productVersion;
                }
            }
        }

        /// <summary>
        /// Property to get or set IsAutoLoginEnable
        /// </summary>
        public bool IsAutoLoginEnable
        {
            get
            {
                return _isAutoLoginEnable;
            }

            set
            {
                // Stores the value without raising PropertyChanged. Only the Save command's
                // enabled state is refreshed.
                _isAutoLoginEnable = value;
                // Notify that the user interface have been changed
                SaveCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Property to get or set IsAutoUpdateEnable
        /// </summary>
        public bool IsAutoUpdateEnable
        {
            get
            {
                return _isAutoUpdateEnable;
            }

            set
            {
                _isAutoUpdateEnable = value;

                // Notify that the user interface have been changed
                SaveCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Property to get or set AccountName
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// Property for ImportCoverPageCommand
        /// </summary>
        public CommunityToolkit.Mvvm.Input.RelayCommand ImportCoverPageCommand
        {
            get
            {
                return _importCoverPageCommand;
            }

            set
            {
                _importCoverPageCommand = value;
            }
        }

        /// <summary>
        /// Property for DeleteCoverPageCommand
        /// </summary>
        public CommunityToolkit.Mvvm.Input.RelayCommand DeleteCoverPageCommand
        {
            get
            {
                return _deleteCoverPageCommand;
            }

            set
            {
                _deleteCoverPageCommand = value;
            }
        }

        /// <summary>
        /// Property to get or set SaveCommand
        /// </summary>
        public CommunityToolkit.Mvvm.Input.RelayCommand SaveCommand
        {
            get
            {
                return _saveCommand;
            }

            set
            {
                _saveCommand = value;
            }
        }

        /// <summary>
        /// Property for SelectSharedAddressBookCommand
        /// </summary>
        public ICommand SelectSharedAddressBookCommand
        {
            get { return selectSharedAddressBookCommand; }
            set { selectSharedAddressBookCommand = value; }
        }

        /// <summary>
        /// Property for SharedAddressBookLocaltionValue
        /// </summary>
        public string SharedAddressBookLocaltionValue
        {
            get { return sharedAddressBookLocaltionValue; }
            set
            {
                // Set from GetSettings and from the file picker after validation. The notification
                // updates the displayed path.
                sharedAddressBookLocaltionValue = value;
                OnPropertyChanged(nameof(SharedAddressBookLocaltionValue));

                // Notify that the user interface have been changed
                SaveCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Property for SharedAddressBookEnable
        /// </summary>
        public bool SharedAddressBookEnable
        {
            get { return sharedAddressBookEnable; }
            set
            {
                sharedAddressBookEnable = value;
                OnPropertyChanged(nameof(SharedAddressBookEnable));

                // Notify that the user interface have been changed
                SaveCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Property for AllowUpdateSharedAddressBookLocation
        /// </summary>
        public bool AllowUpdateSharedAddressBookLocation
        {
            get { return allowUpdateSharedAddressBookLocation; }
            set
            {
                // Loaded from settings, but neither VerifyAllSettings nor Save looks at it, so
                // changing it alone does not enable Save.
                allowUpdateSharedAddressBookLocation = value;
                OnPropertyChanged(nameof(AllowUpdateSharedAddressBookLocation));

                // Notify that the user interface have been changed
                SaveCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Property for CancelCommand
        /// </summary>
        public ICommand CancelCommand { get; }

        /// <summary>
        /// These three commands are set once in the constructor and have no setter.
        /// </summary>
        public ICommand ImportCostRecoveryCommand { get; }

        public ICommand ExportCostRecoveryCommand { get; }

        public ICommand SettingsChangePasswordCommand { get; }

        /// <summary>
        /// Property for the Notification Error message to display
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                // SetProperty already raises PropertyChanged for ErrorMessage when the text
                // changes. The explicit call below also raises it when the same text is set again.
                SetProperty(ref _errorMessage, value);

                //// To inform that the IsNotificationMessageDisplay is Changed
                OnPropertyChanged(nameof(ErrorMessage));
                // IsNotificationMessageDisplay is an auto-property with no notification of its
                // own. Callers set it before ErrorMessage and rely on this line to refresh it in
                // the view.
                OnPropertyChanged(nameof(IsNotificationMessageDisplay));
                // Non-empty text starts the 20-second timer. Null or empty text stops it, so
                // clearing the message also cancels a pending tick.
                if (!string.IsNullOrEmpty(ErrorMessage))
                {
                    // Start the timer
                    timer.Start();
                }
                else
                {
                    timer.Stop();
                }
            }
        }

        /// <summary>Property for IsNotificationMessageDisplay.</summary>
        public bool IsNotificationMessageDisplay { get; set; }

        public bool CanCostRecovery
        {
            get
            {
                // Only a brand whose name lowercases to "corporate" can use cost recovery, and
                // only when User reports entries for both the inbound and the outbound faxing
                // service. Any other brand gets false.
                if (User.Brand.ToString().ToLower() == "corporate")
                {
                    if (User.IsInboundFaxingServiceHasEntries && User.IsOutboundFaxingServiceHasEntries)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        //To get or set cost recovery
        public bool IsCostRecoveryEnable
        {
            get
            {
                // Reads the shared UserSetting on every get, so changes made to that object
                // elsewhere show up the next time the property is read.
                return userSettings.UserSettings_IsCostRecoveryPanelEnable;
            }
            set
            {
                // Writes the shared object first, then saves the cost-recovery settings file
                // through JsonSettingsHelper, which is fetched from the service provider on each
                // set.
                userSettings.UserSettings_IsCostRecoveryPanelEnable = value;
                _isCostRecoveryEnable = userSettings.UserSettings_IsCostRecoveryPanelEnable;
                ((JsonSettingsHelper)App.Current.Locator.ServiceProvider.GetService(typeof(JsonSettingsHelper))).WriteCostRecoverySettingsFile();
            }
        }

        //To get or set required cost recovery to send the fax
        public bool IsRequiredCostRecoveryToSendFax
        {
            get
            {
                return userSettings.UserSettings_RequireCostRecoveryToSend;
            }
            set
            {
                // Same write-through pattern as IsCostRecoveryEnable.
                userSettings.UserSettings_RequireCostRecoveryToSend = value;
                _isRequiredCostRecoveryToSendFax = userSettings.UserSettings_RequireCostRecoveryToSend;
                ((JsonSettingsHelper)App.Current.Locator.ServiceProvider.GetService(typeof(JsonSettingsHelper))).WriteCostRecoverySettingsFile();
            }
        }

        /// <summary>
        /// Property for CustomCoverPageEnabled
        /// </summary>
        public bool CustomCoverPageEnabled
        {
            get
            {
                // Needs loadedSettings to be set. Before GetSettings has run, this getter throws.
                return loadedSettings.CustomCoverPageEnabled;
            }
        }

        //To get or set requried to allow new entries for cost recovery
        public bool IsAllowCostRecoveryNewEntries
        {
            get
            {
                // Returns UserSettings_CostRecoveryNoNewEntries as stored, with no inversion.
                return userSettings.UserSettings_CostRecoveryNoNewEntries;
            }
            set
            {
                userSettings.UserSettings_CostRecoveryNoNewEntries = value;
                _isAllowCostRecoveryNewEntries = userSettings.UserSettings_CostRecoveryNoNewEntries;
                ((JsonSettingsHelper)App.Current.Locator.ServiceProvider.GetService(typeof(JsonSettingsHelper))).WriteCostRecoverySettingsFile();
            }
        }

        /// <summary>
        /// Property to get or set the setting of Countrycode list
        /// </summary>
        public List<Country> CountryCodeList
        {
            get
            {
                return countryCodeList;
            }
            set
            {
                SetProperty(ref countryCodeList, value);
            }
        }

        /// <summary>
        /// Property to get or set the setting of selected country
        /// </summary>
        public Country SelectedCountryCode
        {
            get
            {
                return selectedCountryCode;
            }
            set
            {
                // Assigned directly, so the Save command is refreshed but no PropertyChanged is
                // raised for the selection.
                selectedCountryCode = value;

                // Notify that the user interface have been changed 
                SaveCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Property for CoverPageList
        /// </summary>
        public ObservableCollection<string> CoverPageList
        {
            get
            {
                return coverPageList;
            }
            set
            {
                // Replacing the collection also notifies the two computed properties that depend
                // on its count. An Insert into the existing collection, as GetSettings does,
                // raises only the collection's own change events.
                SetProperty(ref coverPageList, value);
                OnPropertyChanged(nameof(IsCoverPagesAvailable));
                OnPropertyChanged(nameof(DeleteCoverpageEnable));
            }
        }

        /// <summary>
        /// Property for IsCoverPagesAvailable
        /// </summary>
        public bool IsCoverPagesAvailable
        {
            get
            {
                // Reads coverPageList without a null check. An empty list returns false before
                // CustomCoverPageEnabled, which needs loadedSettings, is read.
                if (coverPageList.Count == 0)
                {
                    return false;
                }

                if (!CustomCoverPageEnabled)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Property for enable or disable delete cover page button
        /// </summary>
        public bool DeleteCoverpageEnable
        {
            get
            {
                // The limits differ by one to allow for a leading "None". For example, an
                // unenforced [None, A, B] has 3 entries and enables delete, while [None, A] does
                // not. An enforced [A, B] has 2 and enables it, while [A] does not.
                if (!loadedSettings.CoverPageEnforced)
                {
                    if (CoverPageList.Count > 2)
                    {
                        return true;
                    }
                }
                else
                {
                    if (CoverPageList.Count > 1)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Property for SelectedCoverPage
        /// </summary>
        public string SelectedCoverPage
        {
            get
            {
                return selectedCoverPage;
            }
            set
            {
                SetProperty(ref selectedCoverPage, value);

                // Notify that the user interface have been changed
                SaveCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// To open DeleteCoverPageView and to delete coverpage
        /// </summary>
        private void DeleteCoverPage()
        {
            // The dialog is stored on App.Current and shown modally, with its view model taken
            // from the service provider. When the window closes, DeleteCoverPageView_Closed
            // reloads the list and restores a selection.
            try
            {
                // Launch the DeleteCoverPageView
                App.Current.DeleteCoverPageView = new DeleteCoverPageView();
                DeleteCoverpageViewModel vm = (DeleteCoverpageViewModel)App.Current.Locator.ServiceProvider.GetService(typeof(DeleteCoverpageViewModel));
                App.Current.DeleteCoverPageView.DataContext = vm;
                // The handler is attached to each new window instance, so it runs once for each
                // dialog shown.
                App.Current.DeleteCoverPageView.Closed += DeleteCoverPageView_Closed;
                App.Current.DeleteCoverPageView.ShowDialog();
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Triggered after the delete cover page screen is closed.
        /// Defaults in settings are evaluated when screen is closed
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/>.</param>
        private void DeleteCoverPageView_Closed(object sender, EventArgs e)
        {
            try
            {
                // The list is rebuilt from disk first so a deleted page no longer appears. Then
                // the stored default is looked up, and FirstOrDefault gives null if that default
                // was the page just deleted. When no default is stored, the current selection is
                // kept.
                LoadCoverPageList();
                if (!string.IsNullOrEmpty(loadedSettings.DefaultCoverPage) && CoverPageList != null)
                {
                    SelectedCoverPage = CoverPageList.FirstOrDefault((i) => (i == loadedSettings.DefaultCoverPage));
                }

                // If selected coverpage is null, then select coverpage as admin coverpage.
                if (string.IsNullOrEmpty(SelectedCoverPage) && CoverPageList != null)
                {
                    // Looks for the entry named exactly "Admin Cover Page". If that is also
                    // absent, SelectedCoverPage stays null.
                    SelectedCoverPage = CoverPageList.FirstOrDefault((i) => (i == "Admin Cover Page"));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// To import cover page. ImportCoverPageInformation Button Click.
        /// </summary>
        private void ImportCoverPage()
        {
            try
            {
                LogHelper.WriteDebug("Import coverpages.");

                // Several RTF files can be picked at once. Each is checked against the cover page
                // folder by file name only, whatever folder it comes from.
                OpenFileDialog openFileDialog = new OpenFileDialog { Multiselect = true };

                // Set filter to select rtf files
                openFileDialog.Filter = "Rich Text Format |*.rtf;";
                bool? isUserSelectedFile = openFileDialog.ShowDialog();

                // Reset before the dialog result is checked, so a cancelled dialog also discards
                // paths left over from an earlier import.
                existingCoverPages = string.Empty;
                if (isUserSelectedFile.GetValueOrDefault())
                {
                    string existcoverpages = string.Empty;
                    string successcoverpages = string.Empty;
                    // A file whose name is not yet in the cover page folder is copied. A name
                    // already there is recorded twice: its full source path goes into
                    // existingCoverPages for a possible overwrite, and its bare name goes into
                    // existcoverpages for the prompt. For example, picking a.rtf and b.rtf when
                    // b.rtf exists copies a.rtf and then asks about "b.rtf".
                    foreach (string imageFile in openFileDialog.FileNames)
                    {
                        if (!File.Exists(Path.Combine(Constants.CoverPageFolderPath, Path.GetFileName(imageFile))))
                        {
                            LogHelper.WriteDebug("coverpage is going to copy: " + imageFile);
                            // File.Copy without overwrite. The existence check above covers names
                            // already present; any other copy failure jumps to the catch block and
                            // leaves later files uncopied.
                            File.Copy(imageFile, Path.Combine(Constants.CoverPageFolderPath, Path.GetFileName(imageFile)));
                            successcoverpages = successcoverpages + Path.GetFileName(imageFile) + ",";
                        }
                        else
                        {
                            LogHelper.WriteDebug("coverpage already exist: " + imageFile);
                            existingCoverPages += imageFile + ",";

                            // coverpage name
                            existcoverpages += Path.GetFileName(imageFile) + ",";
                        }
                    }

                    // The success message and CoverPageUpdateMessage are sent only when at least
                    // one new file was copied.
                    if (!string.IsNullOrEmpty(successcoverpages))
                    {
                        successcoverpages = successcoverpages.TrimEnd(',');
                        MessageBoxService.Show(Helper.GetLocalizeString("SuccessfulImportedCoverPageMessage"), MessageBoxType.Ok, null);
                        WeakReferenceMessenger.Default.Send<CoverPageUpdateMessage>(new CoverPageUpdateMessage(new object()));
                    }

                    if (!string.IsNullOrEmpty(existcoverpages))
                    {
                        existcoverpages = existcoverpages.TrimEnd(',');
                        // The Yes/No prompt lists the clashing names and receives
                        // onYesImportCoverPage as its callback. Existing files are replaced only
                        // through that handler, using the paths saved in existingCoverPages.
                        MessageBoxService.Show(string.Format(Helper.GetLocalizeString("ExistCoverPageMessage"), existcoverpages), MessageBoxType.YesNo, onYesImportCoverPage);
                    }

                    // Refreshes the picker from disk so the newly copied files appear.
                    LoadCoverPageList();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// To import cover page. Yes button on alert message.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void onYesImportCoverPage(object sender, RoutedEventArgs e)
        {
            try
            {
                LogHelper.WriteDebug("Copy already existed coverpages.");

                // format string, need to remove the last comma(,)
                existingCoverPages = existingCoverPages.TrimEnd(',');

                // Split returns the full source paths collected by ImportCoverPage. Each one
                // replaces the same-named file in the cover page folder because File.Copy is
                // called with overwrite set to true.
                foreach (string imageFile in existingCoverPages.Split(','))
                {
                    // Copy files
                    File.Copy(imageFile, Path.Combine(Constants.CoverPageFolderPath, Path.GetFileName(imageFile)), true);
                }

                MessageBoxService.Show(Helper.GetLocalizeString("SuccessfulImportedCoverPageMessage"), MessageBoxType.Ok, null);

                // Coverpage copied successfully, rise update coverpage event
                WeakReferenceMessenger.Default.Send<CoverPageUpdateMessage>(new CoverPageUpdateMessage(new object()));
                // Reloads after overwriting so the picker matches the folder.
                LoadCoverPageList();
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// To Load Languages
        /// </summary>
        private void LoadLanguages()
        {
            // Only English and French are offered in the picker.
            try
            {
                // To populate list of Languages
                Languages = new List<Language> { Language.English, Language.French };
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// To Load Logging Level
        /// </summary>
        private void LoadLoggingLevel()
        {
            // The list holds display names in this order: WarningsErrors, Debug, Trace, None.
            // SelectedLogLevel is matched against these strings, not against enum values.
            try
            {
                // To populate LogginLevels
                LoggingLevels = new List<string> { (string)Helper.GetDisplayName(LoggingLevel.WarningsErrors), (string)Helper.GetDisplayName(LoggingLevel.Debug), (string)Helper.GetDisplayName(LoggingLevel.Trace), (string)Helper.GetDisplayName(LoggingLevel.None) };
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// To load Coverpage List
        /// </summary>
        private void LoadCoverPageList()
        {
            try
            {
                // The names come from Helper.GetCoverPages. "None" is added only once
                // loadedSettings exists and cover pages are not enforced. During Initialize, which
                // runs before GetSettings, no "None" is added here; GetSettings inserts it
                // instead.
                List<string> coverPageListAsPerLocale = Helper.GetCoverPages();

                /*Get cover page list based on locale*/
                if (loadedSettings != null && !loadedSettings.CoverPageEnforced)
                {
                    if (coverPageListAsPerLocale != null && coverPageListAsPerLocale.Count > 0)
                    {
                        // Adding none option to list
                        coverPageListAsPerLocale.Insert(0, "None");
                    }
                }

                // A new collection goes through the CoverPageList setter so the dependent
                // properties are notified.
                CoverPageList = new ObservableCollection<string>(coverPageListAsPerLocale);
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Method to Initialize all the variables and method calls
        /// </summary>
        private void Initialize()
        {
            try
            {
                // The lists are filled before GetSettings so it can match stored values against
                // them: the country code against CountryCodeList and the default cover page
                // against CoverPageList.
                LoadLanguages();
                LoadLoggingLevel();
                LoadCoverPageList();
                AccountName = User.Name;
                CountryCodeList = Helper.GetCountryCodeList();
                // Default selection, replaced by GetSettings when the settings hold a country
                // code. Because loadedSettings is still null here, the NotifyCanExecuteChanged
                // this triggers leaves Save disabled.
                SelectedCountryCode = CountryCodeList.FirstOrDefault();

                // Gets configurable settings from JSON file.
                GetSettings();
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }
        /// <summary>
        /// Method for OnSelectedSharedAddressBook.
        /// </summary>
        private void OnSelectedSharedAddressBook()
        {
            try
            {
                // Only one CSV file can be picked. The path is used only if
                // ValidateSharedAddressBook accepts it; otherwise the previous location stays and
                // the banner shows why.
                var openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "CSV files (*.csv)|*.csv";
                openFileDialog.Multiselect = false;

                if (openFileDialog.ShowDialog().GetValueOrDefault())
                {
                    string path = openFileDialog.FileName;
                    if (ValidateSharedAddressBook(path))
                    {
                        SharedAddressBookLocaltionValue = openFileDialog.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Method to validate Shared Address Book.
        /// </summary>
        /// <param name="path">parameter for file path.</param>
        /// <returns>return boolean.</returns>
        private bool ValidateSharedAddressBook(string path)
        {
            try
            {
                // A file counts as valid when Helper.ReadAndParseCSVFile returns at least one
                // contact. A null or empty result shows "Invalid CSV file.", and an exception from
                // reading shows its own message in the banner.
                var contacts = Helper.ReadAndParseCSVFile(path);
                if (contacts != null && contacts.Count() > 0)
                {
                    return true;
                }
                else
                {
                    ErrorMessage = "Invalid CSV file.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Method to Save all settings
        /// </summary>
        private void Save()
        {
            try
            {
                // Clearing the banner first stops the timer, so the success text set near the end
                // starts a fresh 20-second period.
                IsNotificationMessageDisplay = false;
                ErrorMessage = string.Empty;

                // Save settings to file
                string settingsFilePath = Constants.SettingsFilePath;
                // Creates the settings folder and an empty file when they are missing. The using
                // block only closes the handle that File.Create returns.
                if (!File.Exists(settingsFilePath))
                {
                    if (!Directory.Exists(Constants.SettingsFolderPath))
                    {
                        Directory.CreateDirectory(Constants.SettingsFolderPath);
                    }

                    using (File.Create(settingsFilePath))
                    {
                    }
                }

                // A new Setting gets only the fields set below, taken from the view or carried
                // over from loadedSettings. It is written to the file, and the later write of
                // loadedSettings to the same path then replaces that content.
                Setting settings = new Setting();

                // Storing the last time autoupdate value, will show in settings screen and latestVersionMessage locale
                settings.AllowAutoUpdate = IsAllowAutoUpdate;

                settings.Language = Convert.ToString((int)SelectedLanguage);
                settings.Loglevel = (int)Helper.GetValueFromName<LoggingLevel>(SelectedLogLevel);
                settings.AutoLoginEnable = IsAutoLoginEnable;

                settings.AutoUpdateEnable = IsAutoUpdateEnable;
                settings.ContactBookEnabled = loadedSettings.ContactBookEnabled;
                settings.contactsDisplay = loadedSettings.contactsDisplay;
                settings.EntApi = loadedSettings.EntApi;
                settings.QATest = loadedSettings.QATest;
                settings.SSOCustomerID = loadedSettings.SSOCustomerID;
                settings.DefaultCoverPage = SelectedCoverPage;

                // Credentials come from UserCredentials and are written only when auto-login is
                // on.
                if (IsAutoLoginEnable)
                {
                    settings.Username = UserCredentials.UserName;
                    settings.Password = UserCredentials.Password;
                }

                Helper.WriteObjectToFileAsJson(settings, settingsFilePath);

                // Update LogHelper
                LogHelper.UpdatedLogLevel(settings.Loglevel);

                // Resources are applied again with the current theme and the chosen language, and
                // ChangeLanguageMessage passes the new language to other recipients.
                App.Current.ApplyResources(App.Current.SelectedTheme, SelectedLanguage);

                /*Send message to change language*/
                WeakReferenceMessenger.Default.Send<ChangeLanguageMessage>(new ChangeLanguageMessage(SelectedLanguage));

                IsNotificationMessageDisplay = true;

                // These two values are taken from the Setting just built and copied back into
                // loadedSettings below.
                bool allowautoupdate = settings.AllowAutoUpdate;
                string ssoCustomerID = settings.SSOCustomerID;

                IsNotificationMessageDisplay = true;
                ErrorMessage = Helper.GetLocalizeString("SaveSuccessMessage");

                // From here loadedSettings becomes the new baseline. Every value that
                // VerifyAllSettings compares is copied in, so the final NotifyCanExecuteChanged
                // finds no difference and disables Save.
                loadedSettings.SSOCustomerID = ssoCustomerID;
                loadedSettings.AllowAutoUpdate = allowautoupdate;

                loadedSettings.AutoLoginEnable = IsAutoLoginEnable;
                loadedSettings.Language = Convert.ToString((int)SelectedLanguage);
                loadedSettings.Loglevel = (int)Helper.GetValueFromName<LoggingLevel>(SelectedLogLevel);
                loadedSettings.AutoUpdateEnable = IsAutoUpdateEnable;

                // Shared Address book.
                loadedSettings.IsSharedAddressBookEnable = SharedAddressBookEnable;
                // App.Current.SelectedSharedAddressBookpath is updated only when the path actually
                // changed.
                if (loadedSettings.SharedAddressBookPath != sharedAddressBookLocaltionValue)
                {
                    loadedSettings.SharedAddressBookPath = sharedAddressBookLocaltionValue;
                    App.Current.SelectedSharedAddressBookpath = sharedAddressBookLocaltionValue;
                }

                //// Check whether country code has been changed
                if (selectedCountryCode != null && loadedSettings.CountryCode != selectedCountryCode.Code)
                {
                    // Update the setting value with selected country code
                    loadedSettings.CountryCode = SelectedCountryCode.Code;

                    // Rise message to change country code
                    WeakReferenceMessenger.Default.Send<ChangeCountryCodeMessage>(new ChangeCountryCodeMessage(selectedCountryCode.Code));
                }

                //// Check whether coverpage has been changed
                if (loadedSettings.DefaultCoverPage != selectedCoverPage)
                {
                    // Update the setting value with selected cover page
                    loadedSettings.DefaultCoverPage = selectedCoverPage;

                    // Rise message to change cover page
                    WeakReferenceMessenger.Default.Send<ChangeCoverPageMessage>(new ChangeCoverPageMessage(selectedCoverPage));
                }

                if (IsAutoLoginEnable)
                {
                    loadedSettings.Username = UserCredentials.UserName;
                    loadedSettings.Password = UserCredentials.Password;
                }

                // This final write stores the whole loadedSettings, including fields this screen
                // does not edit, such as AllowUpdateSharedAddressBookLocation and
                // CoverPageEnforced.
                Helper.WriteObjectToFileAsJson(loadedSettings, settingsFilePath);

                SaveCommand.NotifyCanExecuteChanged();
            }
            catch (Exception ex)
            {
                // A failure is only logged. Fields already copied into loadedSettings keep their
                // new values even if the file was not written.
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// To navigate to compose
        /// </summary>
        private void Cancel()
        {
            try
            {
                // Only navigates away. Edited values are not written, and loadedSettings is left
                // as it was.
                WeakReferenceMessenger.Default.Send<NavigateToComposeMessage>(new NavigateToComposeMessage(new object()));
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// To get the configirable settings based on the JSON file.
        /// </summary>
        private void GetSettings()
        {
            try
            {
                string settingsFilePath = Constants.SettingsFilePath;
                // loadedSettings is never left null: an empty file reads as new settings.
                loadedSettings = new Setting(); // Creating new empty settings.
                // A missing file is created and an empty Setting is written into it. In that
                // branch no selection property is set from settings, so each keeps the value
                // Initialize gave it.
                if (!File.Exists(settingsFilePath))
                {
                    if (!Directory.Exists(Constants.SettingsFolderPath))
                    {
                        Directory.CreateDirectory(Constants.SettingsFolderPath);
                    }

                    using (File.Create(settingsFilePath))
                    {
                    }

                    // Loading empty settings to the file.
                    loadedSettings = new Setting();
                    Helper.WriteObjectToFileAsJson(loadedSettings, settingsFilePath);
                }
                else
                {
                    // Load settings from settings.json
                    string json = Helper.StringContentFromFile(settingsFilePath);

                    // Null or empty JSON (the file Send settings creates) reads as new settings.
                    loadedSettings = Newtonsoft.Json.JsonConvert.DeserializeObject<Setting>(json) ?? new Setting();

                    // Stored values go through the property setters. Each setter checks Save again
                    // while loadedSettings is already the new baseline, so Save stays disabled
                    // when the values match.
                    if (loadedSettings != null)
                    {
                        // Language and Loglevel are stored as numbers. Convert.ToInt32 turns a
                        // null Language string into 0, and the log level becomes its display name
                        // so it matches an entry in LoggingLevels. For example, Language "1"
                        // selects the Language whose value is 1.
                        SelectedLanguage = (Language)Convert.ToInt32(loadedSettings.Language);
                        SelectedLogLevel = (string)Helper.GetDisplayName((LoggingLevel)Convert.ToInt32(loadedSettings.Loglevel));

                        IsAutoLoginEnable = loadedSettings.AutoLoginEnable;
                        IsAutoUpdateEnable = loadedSettings.AutoUpdateEnable;

                        // Shared Address book.
                        SharedAddressBookEnable = loadedSettings.IsSharedAddressBookEnable;
                        AllowUpdateSharedAddressBookLocation = loadedSettings.AllowUpdateSharedAddressBookLocation;

                        // An empty stored path leaves SharedAddressBookLocaltionValue as it was,
                        // which is null on first load.
                        if (!string.IsNullOrEmpty(loadedSettings.SharedAddressBookPath))
                        {
                            SharedAddressBookLocaltionValue = loadedSettings.SharedAddressBookPath;
                        }

                        if (!string.IsNullOrEmpty(loadedSettings.CountryCode))
                        {
                            // Picks the country whose Code equals the stored one. With no match
                            // the selection becomes null, and VerifyAllSettings then ignores it.
                            SelectedCountryCode = CountryCodeList.FirstOrDefault((i) => i.Code == loadedSettings.CountryCode);
                        }

                        // Adding none option to list
                        if (!loadedSettings.CoverPageEnforced)
                        {
                            // LoadCoverPageList ran before loadedSettings existed, so "None" is
                            // inserted here into the existing collection.
                            if (CoverPageList != null && CoverPageList.Count > 0)
                            {
                                CoverPageList.Insert(0, "None");
                            }
                        }

                        // Set selected coverpage from loaded setting when it is in the list
                        if (!string.IsNullOrEmpty(loadedSettings.DefaultCoverPage) && CoverPageList != null)
                        {
                            // Exact, case-sensitive match against the list. A stored name that is
                            // not present gives null and falls through to the admin page below.
                            SelectedCoverPage = CoverPageList.FirstOrDefault((i) => (i == loadedSettings.DefaultCoverPage));
                        }

                        // If selected coverpage is null, then select coverpage as admin coverpage.
                        if (string.IsNullOrEmpty(SelectedCoverPage) && CoverPageList != null)
                        {
                            SelectedCoverPage = CoverPageList.FirstOrDefault((i) => (i == "Admin Cover Page"));
                        }

                        // Applies the stored language at load, the same way Save applies a newly
                        // chosen one.
                        App.Current.ApplyResources(App.Current.SelectedTheme, SelectedLanguage);

                        /*Send message to change language*/
                        WeakReferenceMessenger.Default.Send<ChangeLanguageMessage>(new ChangeLanguageMessage(SelectedLanguage));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// To Export CostRecovery Data Local to CSV file
        /// </summary>
        private void OnExportCostRecoveryData()
        {
            try
            {
                LogHelper.WriteDebug("Called to export cost recovery data.");
                IsNotificationMessageDisplay = false;
                // SaveFileDialog picks the target path. Nothing is read or written if the dialog
                // is cancelled.
                FileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Only Comma Separated Values(CSV)| *.csv";

                var result = saveFileDialog.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    var filePath = saveFileDialog.FileName;

                    // Records come from JsonSettingsHelper. A null or empty result shows
                    // NoDataExistMessage and creates no file.
                    List<CostRecoveryHistory> exportToDbfFileData = ((JsonSettingsHelper)App.Current.Locator.ServiceProvider.GetService(typeof(JsonSettingsHelper))).GetCostReCoveryData();

                    if (exportToDbfFileData == null || !exportToDbfFileData.Any())
                    {
                        ErrorMessage = Helper.GetLocalizeString("NoDataExistMessage");
                        return;
                    }

                    this.SaveToCsv(exportToDbfFileData, filePath);
                    IsNotificationMessageDisplay = true;
                    ErrorMessage = Helper.GetLocalizeString("ExportSuccessMessage");
                    LogHelper.WriteDebug("Execution complete to export cost recovery data.");
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Genetic method to save list of csv
        /// </summary>
        /// <typeparam name="T">Expect List<T</typeparam>
        /// <param name="reportData">List T</param>
        /// <param name="path">save csv file location</param>
        private void SaveToCsv<T>(List<T> reportData, string path)
        {
            try
            {
                List<string> lines = new();
                // Properties of T are read through TypeDescriptor in the order it reports them.
                // The first is dropped, and the names of the rest decide which values go on each
                // row.
                IEnumerable<PropertyDescriptor> props = TypeDescriptor.GetProperties(typeof(T)).OfType<PropertyDescriptor>();

                string headerForParseData = string.Join(",", props.ToList().Skip(1).Select(x => x.Name));
                // The header line is fixed text, not built from the property names. It lines up
                // with the data only when T's remaining properties are account, client, matter and
                // description, in that order.
                string headerForCsvHeader = "account id, client, matter, matter des";
                lines.Add(headerForCsvHeader);
                // For each record, every remaining property is looked up by name through
                // reflection, and the values are joined with commas as they are, without quoting.
                // Null values become empty fields.
                lines.AddRange(reportData.Select(row => string.Join(",", headerForParseData.Split(',').Select(a => row.GetType().GetProperty(a).GetValue(row, null)))));
                // File.WriteAllLines creates the chosen file or overwrites it.
                File.WriteAllLines(path, lines.ToArray());
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// To Import CostRecovery Data From CSV or DBF file
        /// </summary>
        private void OnImportCostRecoveryData()
        {
            try
            {
                LogHelper.WriteDebug("Called to import cost recovery data.");
                // Resets the flag. The ErrorMessage assignments that follow refresh it in the
                // view.
                IsNotificationMessageDisplay = false;
                OpenFileDialog openFileDialog = new OpenFileDialog();

                // Only the ".csv" and ".dbf" branches below do anything. The extension is compared
                // ignoring case, so for example ".CSV" is treated as ".csv".
                openFileDialog.Filter = "Import files |*.csv;*.dbf;";
                openFileDialog.Multiselect = false;           
                if (openFileDialog.ShowDialog().GetValueOrDefault())
                {
                    LogHelper.WriteDebug("selected file to import cost recovery data.");
                    // Clears any earlier banner once a file is chosen, so only this import's
                    // result shows.
                    ErrorMessage = string.Empty;
                    var filePath = openFileDialog.FileName;
                    var extension = Path.GetExtension(filePath).ToLowerInvariant();

                    if (extension == ".csv")
                    {
                        LogHelper.WriteDebug("Csv file selected to import data.");
                        List<CostRecoveryHistory> costRecoveryDataList = new();
                        string line;

                        //// Read the file and display it line by line.  
                        List<string> list = new List<string>();
                        // The whole file is read into memory first. The first line is taken as the
                        // header and every later line as a data row.
                        using (System.IO.StreamReader file = new System.IO.StreamReader(filePath))
                        {
                            while ((line = file.ReadLine()) != null)
                            {
                                list.Add(line);
                            }
                        }

                        // An empty file does nothing and shows no message.
                        if (list.Any())
                        {
                            int rowNumber = 0;
                            Dictionary<int, string> keyValueIndex = new Dictionary<int, string>();
                            foreach (string linevalue in list)
                            {
                                if (rowNumber == 0)
                                {
                                    // keyValueIndex maps each column position to its raw header
                                    // text, untrimmed and in its original case; HeaderMapper later
                                    // trims and lowercases that text to find the field. For
                                    // example, "Account ID, Client,Matter, Matter Des" gives 0
                                    // "Account ID", 1 " Client", 2 "Matter", 3 " Matter Des".
                                    var headerInCsvFileExcel = linevalue.Split(',');
                                    keyValueIndex = headerInCsvFileExcel.Select((value, index) => new IndexedValue<string, int>(value, index))
                                                .ToDictionary(pair => pair.index, pair => pair.value);

                                    // The required-column test uses a trimmed, lowercased copy and
                                    // checks account id, client, matter and matter des in that
                                    // order. The first missing one clears the map, sets the error
                                    // and stops reading, so nothing is imported.
                                    headerInCsvFileExcel = Array.ConvertAll(headerInCsvFileExcel, d => d.ToLower().Trim());
                                    if (!headerInCsvFileExcel.Contains("account id"))
                                    {
                                        keyValueIndex.Clear();
                                        ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundMissingColumn_Msg", "account id", "", "");
                                        break;
                                    }
                                    else if (!headerInCsvFileExcel.Contains("client"))
                                    {
                                        keyValueIndex.Clear();
                                        ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundMissingColumn_Msg", "client", "", "");
                                        break;
                                    }
                                    else if (!headerInCsvFileExcel.Contains("matter"))
                                    {
                                        keyValueIndex.Clear();
                                        ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundMissingColumn_Msg", "matter", "", "");
                                        break;
                                    }
                                    else if (!headerInCsvFileExcel.Contains("matter des"))
                                    {
                                        keyValueIndex.Clear();
                                        ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundMissingColumn_Msg", "matter des", "", "");
                                        break;
                                    }

                                    // The header counts as row 0, so the first accepted data row
                                    // is reported as row 1.
                                    rowNumber++;
                                }
                                else if (keyValueIndex.Any())
                                {
                                    var headerValue = linevalue.Split(',');
                                    // A row that splits into a different number of fields than the
                                    // header is skipped silently and does not advance rowNumber;
                                    // blank lines are skipped this way too. For example, with a
                                    // header, a valid row (row 1), a 3-field row (skipped) and
                                    // then a row with an empty client, the error names row 2,
                                    // although it is the fourth line.
                                    if (headerValue.Length == keyValueIndex.Count)
                                    {
                                        CostRecoveryHistory costRecoveryData = new();

                                        foreach (var pair in keyValueIndex)
                                        {
                                            // Columns whose header is not one of the four known
                                            // names are ignored.
                                            if (HeaderMapper(pair.Value, out string mappedCellName))
                                            {
                                                switch (mappedCellName)
                                                {
                                                    case "account_id":
                                                        // account id, client and matter must be non-empty
                                                        // and at most 255 characters; matter des may be
                                                        // empty but is also limited to 255. Any violation
                                                        // returns at once, and because records are saved
                                                        // only after the loop, no row from the file is
                                                        // imported.
                                                        if (string.IsNullOrEmpty(headerValue[pair.Key]))
                                                        {
                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", pair.Value, rowNumber.ToString(), "") + " : " + Helper.GetLocalizeString("ImportErrorShouldNotEmpty_Msg");
                                                            return;
                                                        }
                                                        else if (!string.IsNullOrEmpty(headerValue[pair.Key]) && headerValue[pair.Key].Length > 255)
                                                        {
                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", pair.Value, rowNumber.ToString(), "") + " : " + Helper.GetLocalizeStringWithParameter("ImportErrorMaxCharactersAllowded_Msg", Convert.ToString("255"), "", "");
                                                            return;
                                                        }
                                                        else
                                                        {
                                                            costRecoveryData.AccountId = headerValue[pair.Key];
                                                        }

                                                        break;
                                                    case "client":
                                                        if (string.IsNullOrEmpty(headerValue[pair.Key]))
                                                        {
                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", pair.Value, rowNumber.ToString(), "") + " : " + Helper.GetLocalizeString("ImportErrorShouldNotEmpty_Msg");
                                                            return;
                                                        }
                                                        else if (!string.IsNullOrEmpty(headerValue[pair.Key]) && headerValue[pair.Key].Length > 255)
                                                        {
                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", pair.Value, rowNumber.ToString(), "") + " : " + Helper.GetLocalizeStringWithParameter("ImportErrorMaxCharactersAllowded_Msg", Convert.ToString("255"), "", "");
                                                            return;
                                                        }
                                                        else
                                                        {
                                                            costRecoveryData.Client = headerValue[pair.Key];
                                                        }

                                                        break;
                                                    case "matter":
                                                        if (string.IsNullOrEmpty(headerValue[pair.Key]))
                                                        {
                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", pair.Value, rowNumber.ToString(), "") + " : " + Helper.GetLocalizeString("ImportErrorShouldNotEmpty_Msg");
                                                            return;
                                                        }
                                                        else if (!string.IsNullOrEmpty(headerValue[pair.Key]) && headerValue[pair.Key].Length > 255)
                                                        {
                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", pair.Value, rowNumber.ToString(), "") + " : " + Helper.GetLocalizeStringWithParameter("ImportErrorMaxCharactersAllowded_Msg", Convert.ToString("255"), "", "");
                                                            return;
                                                        }
                                                        else
                                                        {
                                                            costRecoveryData.Matter = headerValue[pair.Key];
                                                        }

                                                        break;
                                                    case "matter_des":
                                                        if (!string.IsNullOrEmpty(headerValue[pair.Key]) && headerValue[pair.Key].Length > 255)
                                                        {
                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", pair.Value, rowNumber.ToString(), "") + " : " + Helper.GetLocalizeStringWithParameter("ImportErrorMaxCharactersAllowded_Msg", Convert.ToString("255"), "", "");
                                                            return;
                                                        }
                                                        else
                                                        {
                                                            costRecoveryData.Description = headerValue[pair.Key];
                                                        }

                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }

                                        // A record is added only after all its columns have
                                        // passed, and rowNumber counts only accepted rows.
                                        costRecoveryDataList.Add(costRecoveryData);
                                        rowNumber++;
                                    }
                                }
                            }

                            // All records go to JsonSettingsHelper in one bulk call. If no row was
                            // accepted, the banner keeps whatever the header check left in it.
                            if (costRecoveryDataList.Any())
                            {
                                ((JsonSettingsHelper)App.Current.Locator.ServiceProvider.GetService(typeof(JsonSettingsHelper))).AddBulkCostRecoveryData(costRecoveryDataList);
                                IsNotificationMessageDisplay = true;
                                ErrorMessage = Helper.GetLocalizeString("ImportSuccessMessage");
                                LogHelper.WriteDebug("Execution completed to import from selected file");
                            }
                        }
                    }
                    else if (extension == ".dbf")
                    {
                        LogHelper.WriteDebug("Dbf file selected to import data.");

                        // DbfDataReader opens the chosen file, and the using block disposes the
                        // reader on every exit, including the early returns in the record checks.
                        using (var dbfReader = new DbfDataReader.DbfDataReader(openFileDialog.FileName))
                        {
                            if (dbfReader.DbfTable.Columns.Count > 0)
                            {
                                // Each column name is keyed to itself. Two columns with the same
                                // name make ToDictionary throw, and the outer catch logs it.
                                Dictionary<string, string> columnsAndTypes = dbfReader.DbfTable.Columns.Select(x => x.ColumnName).ToDictionary(x => x, x => x);

                                // The four required names are matched after lowercasing but
                                // without trimming. Any missing one gives
                                // ImportFailedInvalidInsufficientColumnsMessage.
                                if (columnsAndTypes.Keys.Select(x => x.ToLower()).Contains("account id"))
                                {
                                    if (columnsAndTypes.Keys.Select(x => x.ToLower()).Contains("client"))
                                    {
                                        if (columnsAndTypes.Keys.Select(x => x.ToLower()).Contains("matter"))
                                        {
                                            if (columnsAndTypes.Keys.Select(x => x.ToLower()).Contains("matter des"))
                                            {
                                                if (dbfReader.HasRows)
                                                {
                                                    // Records are numbered from 1 in read order for
                                                    // error messages. Unlike the CSV path, every record
                                                    // read is counted.
                                                    int number = 1;
                                                    var costRecoveryList = new List<CostRecoveryHistory>();

                                                    while (dbfReader.Read())
                                                    {
                                                        string accountId = string.Empty;
                                                        string client = string.Empty;
                                                        string matter = string.Empty;
                                                        string description = string.Empty;

                                                        // Each value is read as text with Convert.ToString,
                                                        // which turns a null value into an empty string, so
                                                        // a null required field fails the non-empty check.
                                                        foreach (var columnNames in columnsAndTypes.Keys)
                                                        {
                                                            if (HeaderMapper(columnNames, out string mappedCellName))
                                                            {
                                                                switch (mappedCellName)
                                                                {
                                                                    case "account_id":
                                                                        if (string.IsNullOrEmpty(Convert.ToString(dbfReader[columnNames])))
                                                                        {
                                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", columnNames, number.ToString(), "") + " : " + Helper.GetLocalizeString("ImportErrorShouldNotEmpty_Msg");
                                                                            return;
                                                                        }
                                                                        else if (!string.IsNullOrEmpty(Convert.ToString(dbfReader[columnNames])) && Convert.ToString(dbfReader[columnNames]).Length > 255)
                                                                        {
                                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", columnNames, number.ToString(), "") + " : " + Helper.GetLocalizeStringWithParameter("ImportErrorMaxCharactersAllowded_Msg", Convert.ToString("255"), "", "");
                                                                            return;
                                                                        }
                                                                        else
                                                                        {
                                                                            accountId = Convert.ToString(dbfReader[columnNames]);
                                                                        }

                                                                        break;
                                                                    case "client":
                                                                        if (string.IsNullOrEmpty(Convert.ToString(dbfReader[columnNames])))
                                                                        {
                                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", columnNames, number.ToString(), "") + " : " + Helper.GetLocalizeString("ImportErrorShouldNotEmpty_Msg");
                                                                            return;
                                                                        }
                                                                        else if (!string.IsNullOrEmpty(Convert.ToString(dbfReader[columnNames])) && Convert.ToString(dbfReader[columnNames]).Length > 255)
                                                                        {
                                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", columnNames, number.ToString(), "") + " : " + Helper.GetLocalizeStringWithParameter("ImportErrorMaxCharactersAllowded_Msg", Convert.ToString("255"), "", "");
                                                                            return;
                                                                        }
                                                                        else
                                                                        {
                                                                            client = Convert.ToString(dbfReader[columnNames]);
                                                                        }

                                                                        break;
                                                                    case "matter":
                                                                        if (string.IsNullOrEmpty(Convert.ToString(dbfReader[columnNames])))
                                                                        {
                                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", columnNames, number.ToString(), "") + " : " + Helper.GetLocalizeString("ImportErrorShouldNotEmpty_Msg");
                                                                            return;
                                                                        }
                                                                        else if (!string.IsNullOrEmpty(Convert.ToString(dbfReader[columnNames])) && Convert.ToString(dbfReader[columnNames]).Length > 255)
                                                                        {
                                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", columnNames, number.ToString(), "") + " : " + Helper.GetLocalizeStringWithParameter("ImportErrorMaxCharactersAllowded_Msg", Convert.ToString("255"), "", "");
                                                                            return;
                                                                        }
                                                                        else
                                                                        {
                                                                            matter = Convert.ToString(dbfReader[columnNames]);
                                                                        }

                                                                        break;
                                                                    case "matter_des":
                                                                        if (!string.IsNullOrEmpty(Convert.ToString(dbfReader[columnNames])) && Convert.ToString(dbfReader[columnNames]).Length > 255)
                                                                        {
                                                                            ErrorMessage = Helper.GetLocalizeStringWithParameter("ImportErrorFoundInvalidOnRow_Msg", columnNames, number.ToString(), "") + " : " + Helper.GetLocalizeStringWithParameter("ImportErrorMaxCharactersAllowded_Msg", Convert.ToString("255"), "", "");
                                                                            return;
                                                                        }
                                                                        else
                                                                        {
                                                                            description = Convert.ToString(dbfReader[columnNames]);
                                                                        }

                                                                        break;
                                                                    default:
                                                                        break;
                                                                }
                                                            }
                                                        }

                                                        // The record is built only after every mapped column
                                                        // has passed its checks.
                                                        var costRecoveryData = new CostRecoveryHistory();
                                                        costRecoveryData.AccountId = accountId;
                                                        costRecoveryData.Client = client;
                                                        costRecoveryData.Matter = matter;
                                                        costRecoveryData.Description = description;

                                                        costRecoveryList.Add(costRecoveryData);
                                                        number++;
                                                    }

                                                    // As with CSV, the records are saved in one call
                                                    // only after the whole file has passed, so one
                                                    // invalid record means nothing is imported.
                                                    if (costRecoveryList.Any())
                                                    {
                                                        ((JsonSettingsHelper)App.Current.Locator.ServiceProvider.GetService(typeof(JsonSettingsHelper))).AddBulkCostRecoveryData(costRecoveryList);
                                                        IsNotificationMessageDisplay = true;
                                                        ErrorMessage = Helper.GetLocalizeString("ImportSuccessMessage");
                                                        LogHelper.WriteDebug("Execution completed to import from selected file");
                                                    }
                                                }
                                                else
                                                {
                                                    // A file with the required columns but no records is
                                                    // reported as having no data.
                                                    ErrorMessage = Helper.GetLocalizeString("NoDataExistMessage");
                                                }
                                            }
                                            else
                                            {
                                                ErrorMessage = Helper.GetLocalizeString("ImportFailedInvalidInsufficientColumnsMessage");
                                            }
                                        }
                                        else
                                        {
                                            ErrorMessage = Helper.GetLocalizeString("ImportFailedInvalidInsufficientColumnsMessage");
                                        }
                                    }
                                    else
                                    {
                                        ErrorMessage = Helper.GetLocalizeString("ImportFailedInvalidInsufficientColumnsMessage");
                                    }
                                }
                                else
                                {
                                    ErrorMessage = Helper.GetLocalizeString("ImportFailedInvalidInsufficientColumnsMessage");
                                }
                            }
                            else
                            {
                                // A DBF with no columns gets the same message as one that lacks a
                                // required column.
                                ErrorMessage = Helper.GetLocalizeString("ImportFailedInvalidInsufficientColumnsMessage");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure such as an unreadable file is only logged. The banner keeps whatever
                // it held, which is empty once a file was chosen.
                LogHelper.WriteException(ex);
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Maps the CSV header to the corresponding table value. This is specific
        /// to this application and should not be used outside of this project.
        /// </summary>
        /// <param name="csvHeaderval">Value of the CSV file. This should be the header
        /// of the CSV file only</param>
        /// <param name="headerMappedValue">This provides the mapped table value
        /// (account_id, client, matter and matter_des)</param>
        /// <returns>True or False based on header's value mismatch</returns>
        public bool HeaderMapper(string csvHeaderval, out string headerMappedValue)
        {
            // Compares the trimmed, lowercased header with the four known names and returns the
            // key the import switches use. For example, " Matter Des " maps to "matter_des". Any
            // other header sets an empty key and returns false.
            if (csvHeaderval.ToLower().Trim() == "account id")
            {
                headerMappedValue = "account_id";
                return true;
            }

            if (csvHeaderval.ToLower().Trim() == "client")
            {
                headerMappedValue = "client";
                return true;
            }

            if (csvHeaderval.ToLower().Trim() == "matter")
            {
                headerMappedValue = "matter";
                return true;
            }

            if (csvHeaderval.ToLower().Trim() == "matter des")
            {
                headerMappedValue = "matter_des";
                return true;
            }

            headerMappedValue = "";
            return false;
        }


        #endregion
    }

    /// <summary>
    /// Pairs a value with its index.
    /// </summary>
    /// <typeparam name="T1">Type of the value.</typeparam>
    /// <typeparam name="T2">Type of the index.</typeparam>
    public class IndexedValue<T1, T2>
    {
        /// <summary>
        /// Public fields that the CSV header parse reads when it turns these pairs into a
        /// dictionary from position to header name.
        /// </summary>
        public T1 value;
        public T2 index;

        public IndexedValue(T1 v, T2 i)
        {
            value = v;
            index = i;
        }
    }
}
