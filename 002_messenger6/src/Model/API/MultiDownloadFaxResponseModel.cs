using System.IO.Compression;

namespace messenger_6.Model.API;

/// <summary>
/// The download is a single URL; the ids that failed are listed apart from those that succeeded.
/// </summary>
public class MultipleFaxDownloadResponseModel : BaseResponseModel
{
    public MultipleFaxDownload? multipleFaxDownload { get; set; }
    
}

public class MultipleFaxDownload
{
    public string[]? faxIdFail { get; set; }
    public string[]? faxIdSuccess { get; set; }
    public string? downloadUrl { get; set; }
}
