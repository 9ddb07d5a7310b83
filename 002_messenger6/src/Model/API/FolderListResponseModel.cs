/*
 * Wrapper for the folder-list reply; FolderList and Folder are declared with the fax list models.
 */
namespace messenger_6.Model.API;

public class FolderListResponseModel
{
    public FolderList? folderList { get; set; }
}
