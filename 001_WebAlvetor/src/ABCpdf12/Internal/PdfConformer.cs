/*
 * Serves as the base for a conformance profile tied to a Doc. Subclasses supply four flag values
 * and the identification strings. Invoke is the callback handed out through InvokeDelegate: it
 * turns the raw input and output type descriptors into marshal types and passes them, with the
 * argument pointers and this instance, to PdfConformerResource.Invoke.
 */
using System;

namespace WebAlvetor.ABCpdf12.Internal {
  abstract class PdfConformer:System.IDisposable{
    protected Doc _doc;

    public abstract long UnmanagedFlags0{get;}
    public abstract long UnmanagedFlags1{get;}
    public abstract long UnmanagedFlags2{get;}
    public abstract long UnmanagedFlags3{get;}

    public abstract string GetIdentificationType();
    public abstract string GetIdentificationPart(out string part);
    public abstract string GetIdentificationAmd(out string amd);
    public abstract string GetIdentificationCorr(out string corr);
    public abstract string GetIdentificationConformance(out string conformance);

    protected PdfConformer(Doc doc){
      _doc=doc;
    }

    /// <summary>
    /// This only keeps the instance reachable until Dispose returns.
    /// </summary>
    public virtual void Dispose(){
      GC.KeepAlive(this);
    }

    public Doc Doc{get{return _doc;}}

    /// <summary>
    /// Returns a delegate bound to this instance's Invoke.
    /// </summary>
    public virtual ManagedResource.ManagedResourceManager.InvokeDelegate InvokeDelegate{
      get{
        return Invoke;
      }
    }

    public int Invoke(ManagedResource.ResourceType type,ManagedResource.ResourceCommand command,IntPtr lpvInArgs,IntPtr lpvInTypes,int nInCount,IntPtr lpvOutArgs,IntPtr lpvOutTypes,int nOutCount){
      var inArgTypes=ManagedResource.ManagedResourceManager.ToMarshalType(lpvInTypes,nInCount);
      var outArgTypes=ManagedResource.ManagedResourceManager.ToMarshalType(lpvOutTypes,nOutCount);
      return ManagedResource.PdfConformerResource.Invoke(this,lpvInArgs,inArgTypes,lpvOutArgs,outArgTypes);
    }

    public virtual void ReportError(string message) {}
    public virtual void ReportMessage(string message) {}
  }
}
