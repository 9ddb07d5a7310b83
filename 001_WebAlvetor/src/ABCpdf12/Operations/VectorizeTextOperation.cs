/*
 * Converts the text on PDF pages into vector outlines by calling a native VectorizeText method on
 * each page's indirect object. The call is given a string from a CallSentry that wraps the
 * callback of a CallbackDataVec, which holds this operation and an object soup. When native code
 * calls back, the callback resolves the source object by Id and raises the operation's
 * ProcessingObject event. It then writes the event's Cancel value back to the native side as
 * Handled. The Doc overload forwards to the Pages overload through the catalog's page tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Operations
{
    [Category("Component")]
    [Description("Operation to vectorize the text in a document.")]
    public sealed class VectorizeTextOperation : Operation
    {
        #region Constructors

        [Category("Settings")]
        [Description("VectorizeTextOp constructor.")]
        public VectorizeTextOperation()
            : base()
        {
        }

        [Category("Settings")]
        [Description("VectorizeTextOp destructor.")]
        ~VectorizeTextOperation() => Dispose(false);

        [Category("Settings")]
        [Description("Dispose of the Operation.")]
        protected override void Dispose(bool disposing) => base.Dispose(disposing);

        #endregion

        #region Vectorize

        [Category("Operation")]
        [Description("Vectorize the fonts on all the pages of this document.")]
        public void Vectorize(Doc doc) => Vectorize(doc.ObjectSoup.Catalog.Pages);

        [Category("Operation")]
        [Description("Vectorize the fonts on this page.")]
        public void Vectorize(Page page)
        {
            // A page without an object soup cannot resolve callback Ids, so it throws an internal
            // error before any native work starts.
            if (page.mObjects == null) throw PDFException.Create(Res.GetString(ResId.InternalErr, 0));
            var callback = new CallbackDataVec(this, page.mObjects);
            CallSentry callSentry = new CallSentry(callback.VTCallback);
            string param = callSentry.GetCallbackDataString();
            page.mIndirectObject.InvokeMethod(XMethod.VectorizeText, 0, 0, param);
            // These KeepAlive calls come after InvokeMethod so that the sentry, the callback and
            // the page stay reachable for the whole native call. Without them the garbage
            // collector could reclaim the delegate while native code may still call it.
            callSentry.KeepAlive();
            callback.KeepAlive();
            GC.KeepAlive(page);
        }

        [Category("Operation")]
        [Description("Vectorizes the pages referenced by a Pages IndirectObjects.")]
        public void Vectorize(Pages pages)
        {
            // The page tree is flattened first. An empty tree returns before any callback is
            // built.
            List<Page> descendantPageList = pages.GetDescendantPageList();
            if (descendantPageList.Count <= 0) return;
            // Every page is checked before any is processed, so a missing soup on a later page
            // stops the run before earlier pages are changed.
            foreach (Page page in descendantPageList)
            {
                if (page.mObjects == null) throw PDFException.Create(Res.GetString(ResId.InternalErr, 0));
            }
            // One callback bound to the Pages node's soup serves all descendant pages, so callback
            // Ids are looked up in that soup rather than in each page's own.
            var callback = new CallbackDataVec(this, pages.mObjects);
            CallSentry callSentry = new CallSentry(callback.VTCallback);
            // The same parameter string is reused for every page's native call. The sentry and
            // callback are kept alive until the loop ends.
            string param = callSentry.GetCallbackDataString();
            foreach (Page page in descendantPageList)
            {
                page.mIndirectObject.InvokeMethod(XMethod.VectorizeText, 0, 0, param);
                GC.KeepAlive(page);
            }
            callSentry.KeepAlive();
            callback.KeepAlive();
        }

        #endregion

        #region Callback

        internal class CallbackDataVec
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            protected Operation _processor;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            protected ObjectSoup _soup;

            public CallbackDataVec(Operation processor, ObjectSoup soup)
            {
                _processor = processor;
                _soup = soup;
            }

            /// <summary>
            /// The native event type is cast directly to ProcessingSourceType, and the remaining
            /// fields are copied into the info by CopyToInfo.
            /// </summary>
            static ProcessingInfo GetProcessingInfo(ref OperationCallbackParams cb)
            {
                ProcessingInfo ret = new ProcessingInfo((ProcessingSourceType)cb.EventType);
                cb.CopyToInfo(ret);
                return ret;
            }
            public void SetSoup(ObjectSoup soup) => _soup = soup;
            /// <summary>
            /// When no ProcessingObject handler is attached, the parameter block is neither read
            /// nor written back, so native code sees it unchanged.
            /// </summary>
            public virtual void VTCallback(IntPtr data, IntPtr parameters)
            {
                if (_processor.HasProcessingObjectEvent)
                {
                    IndirectObject source = null;
                    OperationCallbackParams cb = (OperationCallbackParams)SafeUtils.Marshal_PtrToStructure(parameters, typeof(OperationCallbackParams));
                    // An Id of 0, or a missing soup, leaves the source null. Handlers then get
                    // event args with no source object.
                    if (cb.Id != 0 && _soup != null) source = _soup[cb.Id];
                    ProcessingInfo info = GetProcessingInfo(ref cb);
                    ProcessingObjectEventArgs e = new ProcessingObjectEventArgs(source, info);
                    _processor.OnProcessingObject(e);
                    // Cancel is copied into Handled, and the struct is marshalled back to the same
                    // pointer so native code can read the handler's decision.
                    cb.Handled = e.Cancel;
                    SafeUtils.Marshal_StructureToPtr(cb, parameters, true);
                }
            }

            public void KeepAlive()
            {
                GC.KeepAlive(_processor);
                GC.KeepAlive(_soup);
            }
        }

        #endregion
    }
}
