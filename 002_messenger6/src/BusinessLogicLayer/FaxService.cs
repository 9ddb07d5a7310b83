/*
 * Passes each fax, folder, download and time zone request to the fax repository chosen for the
 * brand and returns the repository's task as it is. Nothing is awaited, checked or changed on the
 * way, so every argument reaches the repository unaltered, and every result and fault comes from
 * the repository itself.
 */
using messenger_6.DataAcessLayer;
using messenger_6.Model;
using messenger_6.Model.API;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace messenger_6.BusinessLogicLayer
{
    /// <summary>
    /// The fax jobs (send, folders, fax lists, single faxes, forwarding, downloads) over the fax
    /// repository of the brand.
    /// </summary>
    public class FaxService : IFaxService
    {
        /// <summary>
        /// Set once in the constructor; every method uses it, and the class keeps no other state.
        /// </summary>
        private readonly IFaxRepository _faxRepository;

        public FaxService(IFaxRepository faxRepository)
        {
            _faxRepository = faxRepository;
        }

        public Task<BaseResponseModel> SendFax(ISendFaxRequestModel request, string serviceKey) => _faxRepository.SendFax(request, serviceKey);

        public Task<FolderListResponseModel> GetFolderList(string serviceKey) => _faxRepository.GetFolderList(serviceKey);

        public Task<FaxSingle> GetFax(string serviceKey, string faxId) => _faxRepository.GetFax(serviceKey, faxId);

        public Task<FolderSingle> GetFaxList(string serviceKey, int limit, int offset, FaxFilterInputModel filterInput, FaxSortInput sortInput) => _faxRepository.GetFaxList(serviceKey, limit, offset, filterInput, sortInput);

        public Task<BaseResponseModel> MoveFaxToFolder(List<string> faxIds, string folderId, string serviceKey) => _faxRepository.MoveFaxToFolder(faxIds, folderId, serviceKey);

        public Task<BaseResponseModel> DeleteFaxes(List<string> faxIds, string folderId, string serviceKey) => _faxRepository.DeleteFaxes(faxIds, folderId, serviceKey);

        public Task<FolderCreateResponseModel> CreateFolder(string serviceKey, string folderName) => _faxRepository.CreateFolder(serviceKey, folderName);

        public Task<FolderDeleteResponseModel> DeleteFolder(string serviceKey, string folderId) => _faxRepository.DeleteFolder(serviceKey, folderId);

        public Task<ForwardFaxMultipleFaxResponseModel> ForwardFaxes(string serviceKey, List<string> faxIds, List<Recipient> recipients, string outboundServiceKey, string fromEmail, string message, string subject) => _faxRepository.ForwardFaxes(serviceKey, faxIds, recipients, outboundServiceKey, fromEmail, message, subject);

        /// <summary>
        /// isRead defaults to true, so a call with only a service key and a fax id passes true to
        /// the repository.
        /// </summary>
        public Task<BaseResponseModel> UpdateFax(string serviceKey, string faxId, bool isRead = true) => _faxRepository.UpdateFax(serviceKey, faxId, isRead);

        /// <summary>
        /// The search text goes to the repository as given; no trimming or empty check happens
        /// here.
        /// </summary>
        public Task<FaxListResponse> GetFaxesBySearchText(string serviceKey, int limit, int offset, FaxSortInput sortInput, string searchtext) => _faxRepository.GetFaxesBySearchText(serviceKey, limit, offset, sortInput, searchtext);

        /// <summary>
        /// The repository method here is DownloadFaxesAsync, and the array of ids is passed as it
        /// is, with no copying or removal of duplicates.
        /// </summary>
        public Task<MultipleFaxDownloadResponseModel> DownloadFaxes(string serviceKey, string[] faxIds) => _faxRepository.DownloadFaxesAsync(serviceKey, faxIds);

        /// <summary>
        /// This is the only method that takes no service key.
        /// </summary>
        public Task<TimeZoneResponseModel> GetTimeZones() => _faxRepository.GetTimeZones();

        public Task<FolderUpdateResponseModel> UpdateFolder(string serviceKey, string folderId, string folderName) => _faxRepository.UpdateFolder(serviceKey, folderId, folderName);
    }
}
