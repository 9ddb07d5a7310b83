using messenger_6.DataAcessLayer;
using messenger_6.Model;

namespace messenger_6.BusinessLogicLayer
{
    /// <summary>
    /// Cover pages made by the cover page service of the brand.
    /// </summary>
    public class CoverpageService : ICoverpageService
    {
        private readonly ICoverpageRepository _coverpageRepository;

        public CoverpageService(ICoverpageRepository coverpageRepository)
        {
            _coverpageRepository = coverpageRepository;
        }

        public byte[] GetCoverpage(CoverpageRequestModel request)
        {
            return _coverpageRepository.GetCoverpage(request);
        }
    }
}
