/*
 * Response shapes for fax lists, single faxes and folder create, update and delete, plus filter
 * and sort inputs for fax queries. Replies nest a base-derived body under a camelCase property,
 * and the folder wrappers also derive from the base, giving two sets of status fields. Folder
 * bodies default to new instances, so an omitted folder reads as an empty Folder rather than null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace messenger_6.Model.API
{

    public class FaxListResponseModel
    {
        /// <summary>
        /// Defaults to an empty FolderSingle whose folder is also a new Folder, so
        /// folderSingle.folder can be read without null checks unless the reply sets null.
        /// </summary>
        public FolderSingle folderSingle { get; set; } = new();
    }

    public class FaxListResponse
    {
        public FaxList? faxList { get; set; }

    }

    public class FaxSingleResponseModel
    {
        public FaxSingle? faxSingle { get; set; }

    }

    public class FolderCreateResponseModel : BaseResponseModel
    {
        public FolderCreate? folderCreate { get; set; }
    }

    public class FolderCreate
    {
        public Folder folder { get; set; } = new();
    }
    
    public class FolderUpdateResponseModel : BaseResponseModel
    {
        public FolderUpdate? folderUpdate { get; set; }
    }

    public class FolderUpdate
    {
        public Folder folder { get; set; } = new();
    }

    public class FolderDeleteResponseModel : BaseResponseModel
    {
        public FolderDelete? folderDelete { get; set; }
    }

    public class FolderDelete
    {
        public Folder folder { get; set; } = new();
    }
    
    public class FolderSingle:BaseResponseModel
    {
        public Folder? folder { get; set; } = new();
    }

    public class FaxSingle : BaseResponseModel
    {
        public Fax? fax { get; set; }
    }

    public class FaxList : BaseResponseModel
    {
        /// <summary>
        /// Redeclares object_type, hiding the base class property of the same name.
        /// </summary>
        public string? object_type { get; set; }
        public int limit { get; set; }
        public int offset { get; set; }
        public List<Fax>? faxes { get; set; }
    }

    /// <summary>
    /// Every filter value is an optional string, date bounds included, so any formatting is left to
    /// the caller.
    /// </summary>
    public class FaxFilterInputModel
    {
        public string? faxId { get; set; }
        public string? originatingFaxNumber { get; set; }
        public string? destinationFaxNumber { get; set; }
        public string? dateStart { get; set; }
        public string? dateEnd { get; set; }
        public string? folder { get; set; }
        public string? searchText { get; set; }
    }

    public class FaxSortInput
    {
        public Common.FaxSortBy sortBy { get; set; }
        public Common.SortDirection sortDirection { get; set; }
    }
    
   

}

namespace messenger_6.Model.API
{
    public class Folder
    {
        public string? id { get; set; }
        public string? name { get; set; }
        public int faxCountRead { get; set; }
        public int faxCountUnread { get; set; }
        public int faxTotalCount { get; set; }
        public string? serviceKey { get; set; }
        public List<Fax>? faxes { get; set; }
    }

    public class FolderList : BaseResponseModel
    {
        public List<Folder>? folder { get; set; }
    }
}
