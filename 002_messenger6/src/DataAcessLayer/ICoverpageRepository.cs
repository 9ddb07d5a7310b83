/*
 * Data-access contract returning cover page bytes for a request.
 */
using messenger_6.Model;

namespace messenger_6.DataAcessLayer
{
    public interface ICoverpageRepository
    {
        byte[] GetCoverpage(CoverpageRequestModel request);

    }
}
