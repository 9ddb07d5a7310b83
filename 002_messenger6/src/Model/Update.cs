/*
 * Update state: major-update flag, last check time, reminder interval (default 1) and major-update
 * countdown (default 60).
 */
namespace messenger_6.Model;

public class Update
{
    public bool MajorUpdateAvailable { get; set; }
    public DateTime LastUpdateCheckDateTime { get; set; }
    public int IntervalsForReminder { get; set; } = 1;
    public int CountDownForMajorUpdate { get; set; } = 60;
    public bool IsNotificationAvaiable { get; set; }
}
