/*
 * Contract for adding, removing and listing a fax's tags, each call naming the fax and a service
 * key.
 */
using sollarel;
using messenger_6.DataAcessLayer;
using messenger_6.Model.API;
using System.Threading.Tasks;

namespace messenger_6.BusinessLogicLayer
{
    public interface ITagService
    {
        Task<bool> AddTag(string tag, string serviceKey, string faxId);
        Task<bool> DeleteTag(string tag, string serviceKey, string faxId);
        Task<FaxTagListResultModel> GetTagsForFax(string faxId, string serviceKey);
    }
}
