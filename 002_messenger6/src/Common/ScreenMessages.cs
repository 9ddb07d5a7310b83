using CommunityToolkit.Mvvm.Messaging.Messages;
using messenger_6.Model;

namespace messenger_6.Common
{
    /// <summary>
    /// A notice for the settings screen (for example after the password was changed there).
    /// </summary>
    public sealed class SettingsViewUiMessage : ValueChangedMessage<string>
    {
        public SettingsViewUiMessage(string value) : base(value)
        {
        }
    }

    /// <summary>
    /// A notice for the login screen (a changed password, an expired session).
    /// </summary>
    public sealed class LoginViewUpdateUiMessage : ValueChangedMessage<string>
    {
        public LoginViewUpdateUiMessage(string value) : base(value)
        {
        }
    }

    /// <summary>
    /// A cost recovery entry picked from the history, to be used for the fax being composed.
    /// </summary>
    public sealed class CostRecoveryDataNavigateToComposeFax : ValueChangedMessage<CostRecoveryHistory>
    {
        public CostRecoveryDataNavigateToComposeFax(CostRecoveryHistory value) : base(value)
        {
        }
    }

    /// <summary>
    /// Sent after sign-in once the brand is known, so the compose screen shows or hides cost
    /// recovery.
    /// </summary>
    public sealed class UpdatedComposeFaxUiCostRecoveryBasedOnLogin : ValueChangedMessage<object>
    {
        public UpdatedComposeFaxUiCostRecoveryBasedOnLogin(object value) : base(value)
        {
        }
    }
}
