/*
 * Single-fax update reply: the body holds status fields and the resulting fax.
 */
namespace messenger_6.Model.API;

public class FaxSingleUpdateResponseModel
{
    public FaxUpdate? faxSingleUpdate { get; set; }
}

public class FaxUpdate: BaseResponseModel
{
    public Fax? fax { get; set; }
}
