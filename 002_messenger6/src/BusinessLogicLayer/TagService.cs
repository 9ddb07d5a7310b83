/*
 * Forwards tag add, delete and list calls to the injected ITagRepository. Unlike the login
 * service, failures are not turned into results: each exception is logged through the App.Current
 * log helper and rethrown as a new plain Exception carrying the same message.
 */
using sollarel;
using messenger_6.DataAcessLayer;
using messenger_6.Model.API;
using System;
using System.Threading.Tasks;

namespace messenger_6.BusinessLogicLayer
{
    public class TagService : ITagService
    {
        private ITagRepository _tagRepository;
        private messenger_6_logging.LogHelper _logHelper;


        public TagService(ITagRepository repo)
        {
            _tagRepository = repo;
            _logHelper = App.Current.LogHelper;
        }

        public async Task<bool> AddTag(string tag, string serviceKey, string faxId)
        {
            try
            {
                return await _tagRepository.AddTag(tag, serviceKey, faxId);
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex);
                // The new Exception has no inner exception, so callers see only the message; the
                // original exception type and stack trace are not passed along.
                throw new Exception(ex.Message);               
            }
        }
        public async Task<bool> DeleteTag(string tag, string serviceKey, string faxId)
        {
            try
            {
                return await _tagRepository.DeleteTag(tag, serviceKey, faxId);
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex);
                throw new Exception(ex.Message);
            }
        }
        public async Task<FaxTagListResultModel> GetTagsForFax(string faxId, string serviceKey)
        {
            try
            {
                return await _tagRepository.GetTagsForFax(serviceKey, faxId);
            }
            catch (Exception ex)
            {
                _logHelper.WriteException(ex);
                throw new Exception(ex.Message);
            }
        }
    }
}
