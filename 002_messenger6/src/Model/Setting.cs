/*
 * Application settings record covering language, fax quality, login, logging, contact book,
 * update, cover page and shared address book options.
 */
using messenger_6.Common;

namespace messenger_6.Model;

public class Setting
{
    public string? Language { get; set; }
    public string? SendMail { get; set; }
    public string? SSOCustomerID { get; set; }
    /// <summary>
    /// Fax quality defaults to "FINE" when no value is loaded.
    /// </summary>
    public string FaxQuality { get; set; } = "FINE";
    public string? CountryCode { get; set; }
    public bool AutoLoginEnable { get; set; }
    public string? Username { get; set; }
    public string? Password { get; set; }
    public int Loglevel { get; set; }
    public string? EntApi { get; set; }
    public bool? ContactBookEnabled { get; set; }
    public string? contactsDisplay { get; set; }
    /// <summary>
    /// Nullable but initialised to false, so it is null only when explicitly set that way.
    /// </summary>
    public bool? QATest { get; set; }= false;
    public bool AutoUpdateEnable { get; set; }
    public bool AllowAutoUpdate { get; set; }
    public bool CoverPageEnforced { get; set; }
    /// <summary>
    /// Cover page folder defaults to Constants.CoverPageFolderPath, and custom cover pages start
    /// enabled.
    /// </summary>
    public string CoverPageDirectory { get; set; } = Constants.CoverPageFolderPath;
    public bool CustomCoverPageEnabled { get; set; } = true;
    public string SharedAddressBookPath { get; set; }
    public bool IsSharedAddressBookEnable { get; set; }
    public bool AllowUpdateSharedAddressBookLocation { get; set; }
    public string DefaultCoverPage { get; set; }
    public bool EnableVersionNotification { get; set; } = true;
}
