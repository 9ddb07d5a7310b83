/*
 * Time-zone list reply: base status fields plus a body of code and name pairs.
 */
namespace messenger_6.Model.API;

public class TimeZoneResponseModel: BaseResponseModel
{
    public TimeZones timeZones { get; set; }
}
public class TimeZone
{
    public string code { get; set; }
    public string name { get; set; }
}

public class TimeZones
{
    public List<TimeZone> timeZone { get; set; }
}
