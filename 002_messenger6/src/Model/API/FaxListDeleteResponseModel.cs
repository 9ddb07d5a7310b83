namespace messenger_6.Model.API;

/// <summary>
/// Wrapper for the faxListDelete root; its object_type, code and message tell a delete from an ApiError.
/// </summary>
public class FaxListDeleteResponseModel
{
    public BaseResponseModel? faxListDelete { get; set; }
}
