/*
 * User profile reply. The wrapper and its UserSingle body both derive from BaseResponseModel, and
 * the body holds a UserProfile with account details, contact numbers, data sovereignty settings
 * and fax services. Each Service carries its plan, feature flags and free-send state.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace messenger_6.Model.API;

public class UserResponseModel : BaseResponseModel
{
    public UserSingle? userSingle { get; set; }
}

public class UserSingle : BaseResponseModel
{
    public UserProfile? user { get; set; }
}

public class Account
{
    public string? brand { get; set; }
    public string? resellerId { get; set; }
    public string? accountType { get; set; }
}

public class ContactNumber
{
    public bool isDefault { get; set; }
    public string? phoneNumber { get; set; }
    public string? location { get; set; }
}

public class PlanDetail
{
    /// <summary>
    /// Every plan field is typed object, so values come through as whatever type the deserializer
    /// produces and must be converted before use.
    /// </summary>
    public object? offerCode { get; set; }

    public object? appName { get; set; }

    public object? subscriptionFee { get; set; }

    public object? subscriptionFeeFormatted { get; set; }

    public object? billingFrequency { get; set; }

    public object? includedPackageInbound { get; set; }

    public object? includedPackageOutbound { get; set; }

    public object? currency { get; set; }
}

/// <summary>
/// Separate from messenger_6.Model.Service, which keeps only a key and fax numbers; this one holds
/// the full service record from the reply.
/// </summary>
public class Service
{
    public string? serviceKey { get; set; }
    public string? serviceType { get; set; }
    public string? formattedPhoneNumber { get; set; }
    public string? phoneNumber { get; set; }
    public string? internationalFormattedPhoneNumber { get; set; }
    public bool mailboxCanCreateFolders { get; set; }
    public bool mailboxCanSignDocuments { get; set; }
    public bool mailboxCanUploadDocuments { get; set; }
    public string? offerCode { get; set; }
    public bool freeSendLimited { get; set; }
    public bool freeSendGiftDepleted { get; set; }
    public bool freeSendGiftExpired { get; set; }
    public List<string>? emailAddresses { get; set; }
    public PlanDetail? planDetail { get; set; }
    public Features? features { get; set; }
}

public class Features
{
    public bool isSendEnabled { get; set; }
    public bool isSignatureEnabled { get; set; }
    public bool isDeleteFaxEnabled { get; set; }
    public bool isSuppressCoverPage { get; set; }
    public bool isStorageEnabled { get; set; }
    public bool isInboundStorageEnabled { get; set; }
}

/// <summary>
/// Same three fields as DsData in the send-fax request body.
/// </summary>
public class DataSovereignty
{
    public bool isDS { get; set; }
    public string? proxyUrl { get; set; }
    public string? sovereignRegion { get; set; }
}

public class UserProfile
{
    public string? object_type { get; set; }
    public int id { get; set; }
    public Account? account { get; set; }
    public string? email { get; set; }
    public string? firstName { get; set; }
    public string? lastName { get; set; }
    public string? company { get; set; }
    public string? timeFormat { get; set; }
    public string? timeZone { get; set; }
    public string? dateFormat { get; set; }
    public DataSovereignty? dataSovereignty { get; set; }
    public List<ContactNumber>? contactNumbers { get; set; }
    /// <summary>
    /// A user can have several fax services, each keyed by serviceKey, the value fax records and
    /// the send body also carry.
    /// </summary>
    public List<Service>? services { get; set; }
}
