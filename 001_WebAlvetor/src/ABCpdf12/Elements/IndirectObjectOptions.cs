using System;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Objects;
#endif
using System.Security.Cryptography.X509Certificates;
namespace WebAlvetor.ABCpdf12.Elements
{
  [Flags]
  public enum AtomicTypes {
    None     = 0,
    
    Names    = 1,
    
    Strings  = 2,
    
    Numbers  = 4,
    
    Booleans = 8,
  }

  public enum CreationOptions {
    Default = 0,

    Indirect,

    Direct,
  }

  public enum DestinationType {
    None=0,

    XYZ,
    
    Fit=3,

    FitH,

    FitV,

    FitR,

    FitB,

    FitBH,

    FitBV,
  }

  [Flags]
  public enum PDFVersion {
    None       = 0,
    
    PDF10      = 0x00000001,

    PDF11      = 0x00000002,

    PDF12      = 0x00000004,

    PDF13      = 0x00000008,

    PDF14      = 0x00000010,

    PDF15      = 0x00000020,

    PDF16      = 0x00000040,

    PDF17      = 0x00000080,

    PDF17Obsolescent      = 0x00000100,

    AdobeUndocumented      = 0x00000200,

    PDF17Extension3      = 0x00000400,

    PDF17Extension5      = 0x00000800,

    PDF20      = 0x00001000,

    PDF20Deprecated      = 0x00002000,

    PDF17ErrataDeprecated      = 0x00004000
  }
}
