/*
 * Button sets for a message box: YesNo, Ok or OkCancel.
 */
namespace messenger_6.Common
{
    public enum MessageBoxType
    {
        YesNo, 
        Ok,
        OkCancel
    }
}
