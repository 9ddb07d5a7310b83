namespace messenger_6.Common
{
    /// <summary>
    /// The cost recovery settings, kept in the cost recovery settings file by JsonSettingsHelper,
    /// which reads and writes each property by its name.
    /// </summary>
    public class UserSetting
    {
        public bool UserSettings_IsCostRecoveryPanelEnable { get; set; }
        public bool UserSettings_RequireCostRecoveryToSend { get; set; }
        public bool UserSettings_CostRecoveryNoNewEntries { get; set; }
    }
}
