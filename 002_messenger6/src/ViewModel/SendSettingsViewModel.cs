using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using messenger_6.Common;
using messenger_6.Model;
using messenger_6.ViewModel.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace messenger_6.ViewModel
{
    /// <summary>
    /// Edits the default sender email and fax quality and writes them to the settings file.
    /// </summary>
    public class SendSettingsViewModel : BaseViewModel
    {
        private string referenceId;
        private string selectedEmail;
        private FaxQuality selectedFaxQuality;

        /// <summary>
        /// Initializes a new instance of the SendSettingsViewModel class
        /// </summary>
        public SendSettingsViewModel()
        {
            // Loading runs first and may replace SelectedEmail and SelectedFaxQuality with saved
            // values.
            this.Initialize();
            this.SaveCommand = new RelayCommand(this.SaveSettings);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the loaded setting
        /// </summary>
        public Setting LoadedSettings { get; set; }

        /// <summary>
        /// Gets the save command
        /// </summary>
        public ICommand SaveCommand { get; }

        /// <summary>
        /// Gets the cancel command
        /// </summary>
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Gets or sets the fax qualities
        /// </summary>
        public List<FaxQuality> FaxQualities { get; set; }

        /// <summary>
        /// Gets or sets the send emails
        /// </summary>
        public List<string> SendEmails { get; set; }

        /// <summary>
        /// Gets or sets the reference id
        /// </summary>
        public string ReferenceId
        {
            get { return this.referenceId; }
            set { this.SetProperty(ref this.referenceId, value); }
        }

        /// <summary>
        /// Gets or sets the selected email
        /// </summary>
        public string SelectedEmail
        {
            get { return this.selectedEmail; }
            set { this.SetProperty(ref this.selectedEmail, value); }
        }

        /// <summary>
        /// Gets or sets the selected fax quality
        /// </summary>
        public FaxQuality SelectedFaxQuality
        {
            get { return this.selectedFaxQuality; }
            set { this.SetProperty(ref this.selectedFaxQuality, value); }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Method the set the default properties
        /// </summary>
        private void Initialize()
        {
            this.FaxQualities = new List<FaxQuality> { FaxQuality.FINE, FaxQuality.STANDARD };
            // Drops entries that are null, empty or exactly one space. Other whitespace-only
            // entries are kept.
            this.SendEmails = User.Emails.Where(i => i != " " && string.IsNullOrEmpty(i) == false).ToList();
            // Null when no usable email exists.
            this.SelectedEmail = this.SendEmails.FirstOrDefault();

            this.GetSendSettings();
        }

        /// <summary>
        /// Method to trigger the save event for the send settings
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                // Write the settings to the file
                var filePath = Constants.SettingsFilePath;
                this.LoadedSettings.SendMail = this.SelectedEmail;
                this.LoadedSettings.FaxQuality = this.SelectedFaxQuality.ToString();
                User.Email = this.SelectedEmail;

                // The whole LoadedSettings object is written back, so fields loaded from the file
                // other than SendMail and FaxQuality are saved again unchanged.
                Helper.WriteObjectToFileAsJson(this.LoadedSettings, filePath);
                User.ReferenceId = this.ReferenceId;
                User.Email = this.LoadedSettings.SendMail;
                User.FaxQuality = this.LoadedSettings.FaxQuality;
                MessageBoxService.Show("SaveSuccessMessage");
                // The window closes only after the write succeeds. On an exception it stays open.
                App.Current.SendSettingsView.Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Method to get the send settings
        /// </summary>
        private void GetSendSettings()
        {
            try
            {
                var filePath = Constants.SettingsFilePath;
               

                // First run creates the folder and an empty file. SelectedFaxQuality then keeps
                // the enum's default value.
                if (!File.Exists(filePath))
                {
                    // Create the directory if it does not exist
                    if (!Directory.Exists(Constants.SettingsFolderPath))
                    {
                        Directory.CreateDirectory(Constants.SettingsFolderPath);
                    }

                    // Create the file if it does not exist
                    using (File.Create(filePath))
                    {
                        // Close the file stream
                    }

                    this.LoadedSettings = new Setting();
                }
                else
                {
                    // Read the contents of the file
                    string settings = Helper.StringContentFromFile(filePath);

                    // Deserialize it to the setting
                    this.LoadedSettings = JsonConvert.DeserializeObject<Setting>(settings) ?? new Setting();

                    // Assign to the corresponding properties
                    if (this.LoadedSettings != null)
                    {
                        // A saved email wins over the first list entry, even when it is not in
                        // SendEmails.
                        if (string.IsNullOrEmpty(this.LoadedSettings.SendMail) == false)
                        {
                            this.SelectedEmail = this.LoadedSettings.SendMail;
                        }

                        if (this.LoadedSettings.FaxQuality != null)
                        {
                            
                            // Unparseable or empty text leaves fax at the enum's default value,
                            // and the failure is not reported.
                            Enum.TryParse(LoadedSettings.FaxQuality, out FaxQuality fax);
                            SelectedFaxQuality = fax;
                        }
                        else
                        {
                            // A null value falls back to FINE, the same default the login uses.
                            this.SelectedFaxQuality = FaxQuality.FINE;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        #endregion
    }
}
