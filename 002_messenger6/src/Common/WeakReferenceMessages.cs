/*
 * Defines the message types passed between views and view models through CommunityToolkit.Mvvm
 * messaging, plus two small payload classes. Each message derives from ValueChangedMessage<T>, and
 * its constructor only hands its argument to the base as Value. The message type itself identifies
 * the event, and T fixes what the receiver gets. Many carry a loosely typed object payload that
 * the receiver must cast. ProgressBarInfo and WindowsSize give the progress-bar and window-size
 * messages a fixed shape instead.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using messenger_6.Model;
using messenger_6.Model.API;
using messenger_6.View;
using messenger_6.ViewModel;
using System.Collections.Generic;
using ContactResponseModel = messenger_6.Model.API.ContactResponseModel;

namespace messenger_6.Common
{
    /// <summary>
    /// to send message on increase font size in view display fax
    /// </summary>
    public sealed class IncreaseFontSizeMessage : ValueChangedMessage<object>
    {
        public IncreaseFontSizeMessage(object value) : base(value)
        {
        }
    }

    /// <summary>
    /// Besides the constructor value, this message has a separate DrawingMode string that the
    /// constructor leaves unset, so a sender must assign it after construction for receivers to
    /// read it.
    /// </summary>
    public sealed class UpdatedDrawingModeMessage : ValueChangedMessage<object>
    {
        public string DrawingMode { get; set; }
        public UpdatedDrawingModeMessage(object value) : base(value)
        {
        }
    }

    /// <summary>
    /// to send message on decrease font size in view display fax
    /// </summary>
    public sealed class DecreaseFontSizeMessage : ValueChangedMessage<object>
    {
        public DecreaseFontSizeMessage(object value) : base(value)
        {
        }
    }

    /// <summary>
    /// to send message on set font size in view display fax
    /// </summary>
    public sealed class SetFontSizeMessage : ValueChangedMessage<object>
    {
        public SetFontSizeMessage(object value) : base(value)
        {
        }
    }

    /// <summary>
    /// to notify view model on adding new annotation while viewing the fax
    /// </summary>
    public sealed class AddAnnotationMessage : ValueChangedMessage<object>
    {
        /// <summary>
        /// The constructor accepts only an Annotation, though Value is typed object, so receivers
        /// get an object they can cast back to Annotation.
        /// </summary>
        public AddAnnotationMessage(Annotation value) : base(value)
        {
        }
    }

    public sealed class CoverPageUpdateMessage : ValueChangedMessage<object>
    {
        public CoverPageUpdateMessage(object value) : base(value)
        {
        }
    }

    public sealed class ChangeContentMessage : ValueChangedMessage<Menu>
    {
        public ChangeContentMessage(Menu value) : base(value)
        {
        }
    }

    public sealed class DeleteFolderMessage : ValueChangedMessage<string>
    {
        public DeleteFolderMessage(string value) : base(value)
        {
        }
    }

    /// <summary>
    /// The payload maps a bool key to a string, so it holds at most two entries: one under true and
    /// one under false.
    /// </summary>
    public sealed class ComposeFaxUpdateUiMessage : ValueChangedMessage<Dictionary<bool, string>>
    {
        public ComposeFaxUpdateUiMessage(Dictionary<bool, string> value) : base(value)
        {
        }
    }

    public sealed class ChangeLanguageMessage : ValueChangedMessage<Language>
    {
        public ChangeLanguageMessage(Language value) : base(value)
        {
        }
    }

    public sealed class ChangeCountryCodeMessage : ValueChangedMessage<string>
    {
        public ChangeCountryCodeMessage(string value) : base(value)
        {
        }
    }

    public sealed class ChangeCoverPageMessage : ValueChangedMessage<string>
    {
        public ChangeCoverPageMessage(string value) : base(value)
        {
        }
    }
    public sealed class RemoveComposeFaxValidationErrorMessage : ValueChangedMessage<object>
    {
        public RemoveComposeFaxValidationErrorMessage(object value) : base(value)
        {
        }
    }
    
    public sealed class NavigateToComposeMessage : ValueChangedMessage<object>
    {
        public NavigateToComposeMessage(object value) : base(value)
        {
        }
    }

    public sealed class PrintDocumentAvailableMessage : ValueChangedMessage<object>
    {
        public PrintDocumentAvailableMessage(object value) : base(value)
        {
        }
    }

    public sealed class IsHitVisibleChangeMessage : ValueChangedMessage<bool>
    {
        public IsHitVisibleChangeMessage(bool value) : base(value)
        {
        }
    }

    /// <summary>
    /// Value is a list of strings, so one message can carry several entries at once.
    /// </summary>
    public sealed class NavigateToDeleteContact : ValueChangedMessage<List<string>>
    {
        public NavigateToDeleteContact(List<string> value) : base(value)
        {
        }
    }
    public sealed class ChangeServiceMessage : ValueChangedMessage<string>
    {
        public ChangeServiceMessage(string value) : base(value)
        {
        }
    }
    public sealed class NavigateToAddContact : ValueChangedMessage<object>
    {
        public NavigateToAddContact(object value) : base(value)
        {
        }
    }
    public sealed class NavigateToEditContact : ValueChangedMessage<string>
    {
        public NavigateToEditContact(string value) : base(value)
        {
        }
    }
    public sealed class NavigateToFaxListMessage : ValueChangedMessage<object>
    {
        public NavigateToFaxListMessage(object value) : base(value)
        {
        }
    }
    public sealed class NavigateToDisplayFaxMessage : ValueChangedMessage<object>
    {
        public NavigateToDisplayFaxMessage(object value) : base(value)
        {
        }
    }
    public sealed class NavigateToComposeFaxMessage : ValueChangedMessage<List<object>>
    {
        public NavigateToComposeFaxMessage(List<object> value) : base(value)
        {
        }
    }
    /// <summary>
    /// The only message here whose value defaults to null, so it can be sent with no argument.
    /// </summary>
    public sealed class NavigateToAddressBook : ValueChangedMessage<object>
    {
        public NavigateToAddressBook(object value = null) : base(value)
        {
        }
    }
    public sealed class NavigateToImportContact : ValueChangedMessage<object>
    {
        public NavigateToImportContact(object value) : base(value)
        {
        }
    }
    public sealed class NavigateToExportContact : ValueChangedMessage<object>
    {
        public NavigateToExportContact(object value) : base(value)
        {
        }
    }
    
    public sealed class TokenExpiredMessage : ValueChangedMessage<object>
    {
        public TokenExpiredMessage(object value) : base(value)
        {
        }
    }
    /// <summary>
    /// ContactResponseModel resolves through the using alias to the messenger_6.Model.API type, so
    /// this payload holds API contact models, unlike NavigateToComposeFaxFromContacts, which
    /// carries view models.
    /// </summary>
    public sealed class NavigateToComposeFax : ValueChangedMessage<List<ContactResponseModel>>
    {
        public NavigateToComposeFax(List<ContactResponseModel> value) : base(value)
        {
        }
    }
    public sealed class NavigateToComposeFaxFromContacts : ValueChangedMessage<List<ContactViewModel>>
    {
        public NavigateToComposeFaxFromContacts(List<ContactViewModel> value) : base(value)
        {
        }
    }
    public sealed class ChangeVisibilityOfProgressbar : ValueChangedMessage<ProgressBarInfo>
    {
        public ChangeVisibilityOfProgressbar(ProgressBarInfo value) : base(value)
        {
        }
    }

    /// <summary>
    /// Plain payload with no defaults: IsVisible starts false and Message null until the sender
    /// sets them.
    /// </summary>
    public class ProgressBarInfo
    {
        public bool IsVisible { get; set; }
        public string Message { get; set; }
    }
    public sealed class WindowSizeChanged : ValueChangedMessage<WindowsSize>
    {
        public WindowSizeChanged(WindowsSize value) : base(value)
        {
        }
    }

    /// <summary>
    /// Payload of WindowSizeChanged; both values start at 0 until the sender sets them.
    /// </summary>
    public class WindowsSize
    {
        public double XChange { get; set; }
        public double YChange { get; set; }
    }

}
