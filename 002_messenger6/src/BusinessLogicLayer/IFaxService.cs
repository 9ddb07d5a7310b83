/*
 * Contract for fax mailbox work: sending, listing folders and faxes, moving, deleting, forwarding,
 * setting read state, searching, downloading and folder upkeep. Every method returns a Task, and
 * all but GetTimeZones take a serviceKey that scopes the call.
 */
using messenger_6.Model;
using System.Threading.Tasks;
using System.Collections.Generic;
using messenger_6.Model.API;

namespace messenger_6.BusinessLogicLayer
{
    public interface IFaxService
    {
        Task<BaseResponseModel> SendFax(ISendFaxRequestModel request, string serviceKey);
        Task<FolderListResponseModel> GetFolderList(string serviceKey);
        Task<FaxSingle> GetFax(string serviceKey ,string faxId);
        Task<FolderSingle> GetFaxList(string serviceKey, int limit, int offset, FaxFilterInputModel filterInput, FaxSortInput sortInput);
        Task<BaseResponseModel> MoveFaxToFolder(List<string> faxIds, string folderId, string serviceKey);
        Task<BaseResponseModel> DeleteFaxes(List<string> faxIds, string folderId, string serviceKey);
        Task<FolderCreateResponseModel> CreateFolder(string serviceKey, string folderName);
        Task<FolderDeleteResponseModel> DeleteFolder(string serviceKey, string folderId);
        /// <summary>
        /// Forwarding takes the key the faxes are read from and a separate outboundServiceKey, plus
        /// the sender email, message and subject to send with them.
        /// </summary>
        Task<ForwardFaxMultipleFaxResponseModel> ForwardFaxes(string serviceKey, List<string> faxIds, List<Recipient> recipients, string outboundServiceKey, string fromEmail, string message, string subject);
        /// <summary>
        /// A caller that passes only the key and fax id sends isRead as true.
        /// </summary>
        Task<BaseResponseModel> UpdateFax(string serviceKey, string faxId, bool isRead = true);
        Task<FaxListResponse> GetFaxesBySearchText(string serviceKey, int limit, int offset, FaxSortInput sortInput, string searchtext);
        /// <summary>
        /// Fax ids arrive as an array here, while move and delete take a List.
        /// </summary>
        Task<MultipleFaxDownloadResponseModel> DownloadFaxes(string serviceKey, string[] faxIds);
        Task<TimeZoneResponseModel> GetTimeZones();
        Task<FolderUpdateResponseModel> UpdateFolder(string serviceKey, string folderId, string folderName);
    }
}
