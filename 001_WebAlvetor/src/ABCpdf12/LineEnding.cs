using System.ComponentModel;
#if ABCPDF_BUILD
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endif

namespace WebAlvetor.ABCpdf12
{
  [
  Category("Settings"),
  Description("LineEndingType Enumeration.")
  ]
  public enum LineEnding {
    
    [
    Category("Settings"),
    Description("No symbol.")
    ]
    None,
    
    [
    Category("Settings"),
    Description("A square block.")
    ]
    Square,
    
    [
    Category("Settings"),
    Description("A filled circle.")
    ]
    Circle,
    
    [
    Category("Settings"),
    Description("A filled diamond.")
    ]
    Diamond,
    
    [
    Category("Settings"),
    Description("Two lines forming an arrow.")
    ]
    OpenArrow,
    
    [
    Category("Settings"),
    Description("A triangular arrow.")
    ]
    ClosedArrow,
    
    [
    Category("Settings"),
    Description("A perpendicular line")
    ]
    Butt,
    
    [
    Category("Settings"),
    Description("A longer perpendicular line.")
    ]
    BigButt,
    
    [
    Category("Settings"),
    Description("The same as OpenArrow, but pointing backwards rather than forwards.")
    ]
    ReverseOpenArrow,
    
    [
    Category("Settings"),
    Description("The same as ClosedArrow, but pointing backwards rather than forwards.")
    ]
    ReverseClosedArrow,
    
    [
    Category("Settings"),
    Description("A 30 degree line.")
    ]
    Slash,
    
    [
    Category("Settings"),
    Description("A barbed arrowhead.")
    ]
    Arrowhead
  }
}
