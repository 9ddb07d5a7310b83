/*
 * Data-access contract for adding, deleting and listing tags on a fax; add and delete return a
 * bool.
 */
using sollarel;
using messenger_6.Model.API;
using System.Threading.Tasks;

namespace messenger_6.DataAcessLayer
{
    public interface ITagRepository
    {
        Task<bool> AddTag(string tag, string serviceKey, string faxId);
        Task<bool> DeleteTag(string tag, string serviceKey, string faxId);
        Task<FaxTagListResultModel> GetTagsForFax(string faxId,string serviceKey);            
    }
}
