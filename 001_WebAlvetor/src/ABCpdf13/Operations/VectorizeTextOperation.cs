/*
 * Runs a text-vectorizing native method over one page or a whole page tree, and builds scratch
 * pages whose drawing can be turned into form XObjects. For vectorizing, each Vectorize overload
 * wraps the operation and its object soup in a CallbackDataVec and registers its VTCallback
 * through a CallSentry. The sentry's data string is passed to the native call, which can call back
 * per object to raise the operation's ProcessingObject event and learn whether to cancel.
 * VirtualPageOperation adds a page object and points the Doc's current page and rect at it.
 * GetFormXObject later copies that page's content and resources into a compressed form XObject.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf13.Operations {
  /// <summary>
  /// Operation to vectorize the text in a document.
  /// </summary>
  [Category("Component")]
  [Description("Operation to vectorize the text in a document.")]
  public sealed class VectorizeTextOperation : Operation {

    /// <summary>
    /// VectorizeTextOp constructor.
    /// </summary>
    [Category("Settings")]
    [Description("VectorizeTextOp constructor.")]
    public VectorizeTextOperation() : base() {
    }

    [Category("Settings")]
    [Description("VectorizeTextOp destructor.")]
    ~VectorizeTextOperation() {
      this.Dispose(false);
    }

    [Category("Settings")]
    [Description("Dispose of the Operation.")]
    protected override void Dispose(bool disposing) {
      base.Dispose(disposing);
    }

    /// <summary>
    /// Vectorize the fonts on all the pages of this document.
    /// </summary>
    [Category("Operation")]
    [Description("Vectorize the fonts on all the pages of this document.")]
    public void Vectorize(Doc doc) {
      // Goes through the catalog's page tree, so every descendant page is handled by the Pages
      // overload.
      Vectorize(doc.ObjectSoup.Catalog.Pages);
    }

    /// <summary>
    /// Vectorize the fonts on this page.
    /// </summary>
    [Category("Operation")]
    [Description("Vectorize the fonts on this page.")]
    public void Vectorize(WebAlvetor.ABCpdf13.Objects.Page page) {
      // A page with no owning soup cannot resolve callback object IDs, so it is rejected before
      // any native work starts.
      WebAlvetor.ABCpdf13.Objects.ObjectSoup soup = page.mObjects;
      if (soup == null) {
        throw WebAlvetor.ABCpdf14.PDFException.Create("Bad: Attempt to use Operation without Doc.");
      }

      CallbackDataVec callbackData = new CallbackDataVec(this, soup);
      // The sentry ties the native callback to VTCallback and produces the data string that lets
      // the native side reach it.
      WebAlvetor.ABCpdf14.Internal.CallSentry callSentry = new WebAlvetor.ABCpdf14.Internal.CallSentry(callbackData.VTCallback);

      //  operation
      string data = callSentry.GetCallbackDataString();
      page.mIndirectObject.InvokeMethod(WebAlvetor.ABCpdf14.Internal.XMethod.VectorizeText,
        0, 1, data);

      // Keeps the sentry, callback data and page reachable until after the native call returns, so
      // none is collected while native code may still call back into them.
      callSentry.KeepAlive();
      callbackData.KeepAlive();
      GC.KeepAlive(page);
    }

    /// <summary>
    /// Vectorizes the pages referenced by a Pages IndirectObjects.
    /// </summary>
    [Category("Operation")]
    [Description("Vectorizes the pages referenced by a Pages IndirectObjects.")]
    public void Vectorize(WebAlvetor.ABCpdf13.Objects.Pages pages) {
      List<WebAlvetor.ABCpdf13.Objects.Page> pageList = pages.GetDescendantPageList();
      // An empty tree returns early, so no callback is created and nothing is invoked.
      if (pageList.Count <= 0) return;
      //  safety valve if pages aren't loaded
      foreach (WebAlvetor.ABCpdf13.Objects.Page pg in pageList) {
        // Every page is checked before the first one is processed, so a page with no soup throws
        // before any page has been changed.
        if (pg.mObjects == null) {
          throw WebAlvetor.ABCpdf14.PDFException.Create("Bad: Attempt to use Operation without Doc.");
        }
      }
      int mode = 1;
      // One callback object, bound to the Pages object's soup, serves every page in the loop, and
      // IDs reported for any page are resolved in that soup.
      CallbackDataVec callbackData = new CallbackDataVec(this, pages.mObjects);
      WebAlvetor.ABCpdf14.Internal.CallSentry callSentry = new WebAlvetor.ABCpdf14.Internal.CallSentry(callbackData.VTCallback);

      //  operation
      string data = callSentry.GetCallbackDataString();
      foreach (WebAlvetor.ABCpdf13.Objects.Page pg in pageList) {
        WebAlvetor.ABCpdf13.Objects.ObjectSoup soup = pg.mObjects;
        pg.mIndirectObject.InvokeMethod(WebAlvetor.ABCpdf14.Internal.XMethod.VectorizeText,
          0, mode, data);
        GC.KeepAlive(pg);
      }
      callSentry.KeepAlive();
      callbackData.KeepAlive();
    }

    /// <summary>
    /// Carries the operation and soup across the native boundary, so callbacks can resolve object
    /// IDs and raise the operation's event.
    /// </summary>
    internal class CallbackDataVec {
      public CallbackDataVec(Operation processor, WebAlvetor.ABCpdf13.Objects.ObjectSoup soup) {
        _processor = processor;
        _soup = soup;
      }

      private static ProcessingInfo CreateProcessingInfo(ref WebAlvetor.ABCpdf14.Internal.OperationCallbackParams ocp) {
        ProcessingInfo pi = new ProcessingInfo((ProcessingSourceType)ocp.EventType);
        ocp.CopyToInfo(pi);
        return pi;
      }

      public void SetSoup(WebAlvetor.ABCpdf13.Objects.ObjectSoup soup) {
        _soup = soup;
      }

      /// <summary>
      /// Does nothing unless the operation has ProcessingObject handlers, and then the native
      /// parameter block is left untouched.
      /// </summary>
      public virtual void VTCallback(IntPtr data, IntPtr parameters) {
        if (_processor.HasProcessingObjectEvent) {
          WebAlvetor.ABCpdf13.Objects.IndirectObject io = null;
          WebAlvetor.ABCpdf14.Internal.OperationCallbackParams ocp = (WebAlvetor.ABCpdf14.Internal.OperationCallbackParams)WebAlvetor.ABCpdf14.Internal.SafeUtils.Marshal_PtrToStructure(parameters, typeof(WebAlvetor.ABCpdf14.Internal.OperationCallbackParams));
          // An Id of 0, or a missing soup, leaves the event's object null while still raising the
          // event.
          if (ocp.Id != 0 && _soup != null) {
            io = _soup[ocp.Id];
          }
          ProcessingInfo pi = VectorizeTextOperation.CallbackDataVec.CreateProcessingInfo(ref ocp);
          ProcessingObjectEventArgs poea = new ProcessingObjectEventArgs(io, pi);
          _processor.OnProcessingObject(poea);
          // The handler's Cancel choice is copied into Handled and written back into native
          // memory, which is how a handler can stop processing of that object.
          ocp.Handled = poea.Cancel;
          WebAlvetor.ABCpdf14.Internal.SafeUtils.Marshal_StructureToPtr(ocp, parameters, true);
        }
      }

      public void KeepAlive() {
        GC.KeepAlive(_processor);
        GC.KeepAlive(_soup);
      }

      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      protected Operation _processor;
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      protected WebAlvetor.ABCpdf13.Objects.ObjectSoup _soup;
    }
  }

  /// <summary>
  /// Operation to for drawing onto a virtual page.
  /// </summary>
  [Category("Component")]
  [Description("Operation to for drawing onto a virtual page.")]

  public class VirtualPageOperation {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Doc _doc;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int _page;
    private VirtualPageOperation() {
    }

    /// <summary>
    /// With no size given, the virtual page takes the Doc's current MediaBox.
    /// </summary>
    public VirtualPageOperation(Doc doc) : this(doc, doc.MediaBox) {
    }

    public VirtualPageOperation(Doc doc, double width, double height) : this(doc, XRect.FromSides(0, 0, width, height)) {
    }

    public VirtualPageOperation(Doc doc, XRect rect) {
      _doc = doc;
      // The new page dictionary's MediaBox comes from rect and carries the XVirtualPage flag. Its
      // object ID becomes Page. Selecting it as the Doc's page and rect makes later drawing on the
      // Doc land on it.
      SetPage(_doc.AddObject("<</Type /Page/MediaBox [" + rect.DirectRect.String + "] /XVirtualPage true>>"));
      _doc.Page = Page;
      _doc.Rect.SetRect(rect);
    }

    public int Page {
      get {
        return _page;
      }
    }

    private void SetPage(int value) {
      _page = value;
    }

    public WebAlvetor.ABCpdf13.Objects.FormXObject GetFormXObject() {
      // The page's content bytes become the form's stream and its MediaBox becomes the BBox.
      WebAlvetor.ABCpdf13.Objects.Page page = _doc.ObjectSoup[this.Page] as WebAlvetor.ABCpdf13.Objects.Page;
      byte[] data = page.GetContentData();
      WebAlvetor.ABCpdf13.Objects.FormXObject formXObjectOut = new WebAlvetor.ABCpdf13.Objects.FormXObject(_doc.ObjectSoup);
      formXObjectOut.SetData(data);
      formXObjectOut.BBox = page.MediaBox;
      WebAlvetor.ABCpdf13.Atoms.Atom resourcesAtom = WebAlvetor.ABCpdf13.Atoms.Atom.GetItem(page.Atom, WebAlvetor.ABCpdf13.Objects.KnownNames.Resources);
      // A page with no Resources entry gives a form with no Resources. Otherwise a clone of the
      // entry is attached so the form can find the fonts and images its content uses.
      if (resourcesAtom != null) {
        WebAlvetor.ABCpdf13.Atoms.Atom.SetItem(formXObjectOut.Atom, WebAlvetor.ABCpdf13.Objects.KnownNames.Resources, resourcesAtom.Clone());
      }
      formXObjectOut.CompressFlate();
      return formXObjectOut;
    }
  }
}
