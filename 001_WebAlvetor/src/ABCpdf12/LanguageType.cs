using System.ComponentModel;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif

namespace WebAlvetor.ABCpdf12
{
  [
  Category("Settings"),
  Description("LanguageType Enumeration.")
  ]
  public enum LanguageType {
    
    [
    Category("Settings"),
    Description("Latin - the default and most efficient encoding for Western languages.")
    ]
    Latin,
    
    [
    Category("Settings"),
    Description("Unicode - the setting you will most often want to use when embedding foreign character sets.")
    ]
    Unicode,
    
    [
    Category("Settings"),
    Description("Korean.")
    ]
    Korean,
    
    [
    Category("Settings"),
    Description("Japanese.")
    ]
    Japanese,
    
    [
    Category("Settings"),
    Description("Simplified Chinese.")
    ]
    ChineseS,
    
    [
    Category("Settings"),
    Description("Traditional Chinese.")
    ]
    ChineseT
  }
}
