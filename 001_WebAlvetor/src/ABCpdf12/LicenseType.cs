using System.Security;
using System.Security.Cryptography;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif
namespace WebAlvetor.ABCpdf12 {
  public enum LicenseType : int {
    None = 0,

    TimePeriod = 1,

    Standard = 2,
    
    Professional = 3,
  }
}
