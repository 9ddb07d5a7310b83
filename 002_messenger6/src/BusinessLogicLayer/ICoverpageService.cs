/*
 * Builds cover page bytes from one CoverpageRequestModel.
 */
using messenger_6.Model;

namespace messenger_6.BusinessLogicLayer
{
    public interface ICoverpageService
    {
        byte[] GetCoverpage(CoverpageRequestModel request);
    }
}
