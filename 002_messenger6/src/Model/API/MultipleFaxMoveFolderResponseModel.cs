using System.Collections.Generic;
using Newtonsoft.Json;

namespace messenger_6.Model.API;

public class FaxMultipleMoveResponse : BaseResponseModel
{
    public FaxMultipleMove? faxMultipleMove { get; set; }
}

/// <summary>
/// Gives the fax ids that were moved and the folder they were moved to.
/// </summary>
public class FaxMultipleMove
{
    public string? object_type { get; set; }
    public string? Message { get; set; }
    public List<string>? faxIds { get; set; }
    public string? folderId { get; set; }
}
