using System.Collections.Generic;

namespace messenger_6.Model.API;

public class ForwardFaxMultipleFaxResponseModel: BaseResponseModel
{
    public ForwardFaxMultipleFax? forwardFaxMultipleFax { get; set; }
    
}

/// <summary>
/// Forwarding can partly fail, so success and failure ids come back in separate lists.
/// </summary>
public class ForwardFaxMultipleFax
{
    public string? object_type { get; set; }
    public string? Message { get; set; }
    public List<string>? faxIdFail { get; set; }
    public List<string>? faxIdSuccess { get; set; }
}
