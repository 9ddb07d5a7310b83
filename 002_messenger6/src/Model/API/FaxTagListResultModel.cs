/*
 * Tag-list reply: the wrapper holds base status fields and tag strings.
 */
namespace messenger_6.Model.API;

public class FaxTagListResultModel
{
    public FaxTagList? faxTagList { get; set; }
}

public class FaxTagList: BaseResponseModel
{
    public List<string>? tags { get; set; }
}
