/*
 * Data-access contract for fax mailboxes, matching the fax service's calls one for one in name and
 * parameters, with downloads named DownloadFaxesAsync. Every method returns a Task, and all but
 * GetTimeZones take a serviceKey.
 */
using messenger_6.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using messenger_6.Model.API;

namespace messenger_6.DataAcessLayer
{
    public interface IFaxRepository
    {
        Task<FolderListResponseModel> GetFolderList(string serviceKey);
       
        /// <summary>
        /// Paging uses limit and offset alongside separate filter and sort inputs.
        /// </summary>
        Task<FolderSingle> GetFaxList(string serviceKey, int limit, int offset, FaxFilterInputModel filterInput, FaxSortInput sortInput);

        Task<BaseResponseModel> SendFax(ISendFaxRequestModel request, string serviceKey);

        Task<FaxSingle> GetFax(string serviceKey, string faxId);

        Task<BaseResponseModel> MoveFaxToFolder(List<string> faxIds, string folderId, string serviceKey);

        Task<BaseResponseModel> DeleteFaxes(List<string> faxIds, string folderId, string serviceKey);

        Task<FolderCreateResponseModel> CreateFolder(string serviceKey, string folderName);

        Task<FolderDeleteResponseModel> DeleteFolder(string serviceKey, string folderId);

        Task<ForwardFaxMultipleFaxResponseModel> ForwardFaxes(string serviceKey, List<string> faxIds, List<Recipient> recipients, string outboundServiceKey, string fromEmail, string message, string subject);

        /// <summary>
        /// Omitting isRead passes true.
        /// </summary>
        Task<BaseResponseModel> UpdateFax(string serviceKey, string faxId, bool isRead = true);

        /// <summary>
        /// Search results come back as FaxListResponse, not the FolderSingle type that GetFaxList
        /// returns.
        /// </summary>
        Task<FaxListResponse> GetFaxesBySearchText(string serviceKey, int limit, int offset, FaxSortInput sortInput, string searchtext);

        /// <summary>
        /// Fax ids arrive as an array here, while move and delete take a List.
        /// </summary>
        Task<MultipleFaxDownloadResponseModel> DownloadFaxesAsync(string serviceKey, string[] faxIds);
        Task<TimeZoneResponseModel> GetTimeZones();
        Task<FolderUpdateResponseModel> UpdateFolder(string serviceKey, string folderId, string folderName);
    }
}
