using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf11.Operations
{
  internal sealed class TextObject
  {
    public string StreamID;
    public string StreamOffsetStart;
    public string StreamOffsetEnd;
    /// <summary>
    /// Set when a new BT starts before the previous section reached ET.
    /// </summary>
    public bool EndTextImplicit; //we might start a new BT..ET section without closing the old

    public List<DrawTextOperator> TextOperators = new List<DrawTextOperator>();
  }
}
