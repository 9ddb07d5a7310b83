/*
 * Wraps a ValidationObject so that one instance can be held in a ValidationComparer and checked
 * against others. StreamEqualTo is true when both refer to the same native object.
 */
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfA{
  [StructLayout(LayoutKind.Auto)]
  internal struct StreamData{
    public ValidationObject VObj;
    public StreamData(ValidationObject vObj){
      VObj=vObj;
    }

    public sealed class ValidationComparer{
      StreamData _d1;

      /// <summary>
      /// This leaves Data at its default, so Data has to be set before StreamEqualTo is called.
      /// </summary>
      public ValidationComparer(){
      }
      public ValidationComparer(ref StreamData d1){
        _d1=d1;
      }

      public StreamData Data{
        get{
          return _d1;
        }
        set{
          _d1=value;
        }
      }

      public bool StreamEqualTo(StreamData d2){
        return IndirectObject.NativeSame(_d1.VObj.Object,d2.VObj.Object);
      }
    }
  }
}
