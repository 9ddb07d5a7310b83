/*
 * Holds the base type for operations that report progress on each IndirectObject through two
 * events. ProcessingObject is raised before an object is handled and ProcessedObject after it. The
 * internal On… methods raise them, and the Has… properties report whether anyone has subscribed.
 * Dispose follows the usual disposing pattern. The nested CallbackData keeps the operation and its
 * ObjectSoup reachable while a callback is in progress. It also records, as one bit per
 * ProcessingSourceType, which source types were marked non-cancellable.
 */
namespace WebAlvetor.ABCpdf7.Operations
{
    using WebAlvetor.ABCpdf14.Internal;
    using System;
    using Objects;

    /// <summary>
    ///  <para>
    /// 		An Operation to be performed on an IndirectObject. 
    /// 
    ///  </para>
    /// </summary>
    [global::System.ComponentModel.Category("Component")]
    [global::System.ComponentModel.Description("An Operation to be performed on an IndirectObject.")]
    abstract public class Operation : IDisposable
    {
        /// <summary>
        ///  <para>
        /// 		Occurs before an IndirectObject is operated on.
        /// 
        /// 		The EventArgs Tag property is passed to the ObjectProcessed event. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.")]
        public event ProcessingObjectEventHandler ProcessingObject;

        /// <summary>
        ///  <para>
        /// 		Occurs after an IndirectObject is operated on.
        /// 
        /// 		The EventArgs Tag property is passed from the ObjectProcessing event. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.")]
        public event ProcessedObjectEventHandler ProcessedObject;

        internal Boolean HasProcessingObjectEvent { get { return ProcessingObject != null; } }

        internal void OnProcessingObject(ProcessingObjectEventArgs e)
        {
            // Any exception thrown by a subscriber is caught and dropped here, so a failing
            // handler never propagates out of this call into the processing loop.
            if (ProcessingObject != null) { try { ProcessingObject(this, e); } catch { } }
        }

        internal Boolean HasProcessedObjectEvent { get { return ProcessedObject != null; } }

        /// <summary>
        /// Raised after an object is processed, with the same exception swallowing as
        /// OnProcessingObject.
        /// </summary>
        internal void OnProcessedObject(ProcessedObjectEventArgs e)
        {
            if (ProcessedObject != null)
            {
                try { ProcessedObject(this, e); }
                catch { }
            }
        }

        /// <summary>
        ///  <para>
        /// 		Dispose of the Operation. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Dispose of the Operation.")]
        public void Dispose()
        {
            // Passes true, so the protected overload also calls GC.SuppressFinalize.
            Dispose(true);
        }

        /// <summary>
        ///  <para>
        /// 		Dispose of the Operation. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Dispose of the Operation.")]
        protected virtual void Dispose(bool disposing)
        {
            // KeepAlive keeps this instance reachable until this point. Subclasses that override
            // this should still let this base body run so that finalization is suppressed.
            GC.KeepAlive(this);
            if (disposing)
                GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Pairs an Operation with the ObjectSoup it works on. The soup may stay null until SetSoup
        /// is called.
        /// </summary>
        internal class CallbackData
        {
            protected Operation _processor;
            protected WebAlvetor.ABCpdf7.Objects.ObjectSoup _soup;

            public CallbackData(Operation processor)
            {
                _processor = processor;
                _soup = null;
                _nonCancellable = 0;
            }

            public CallbackData(Operation processor, ObjectSoup soup)
            {
                _processor = processor;
                _soup = soup;
                _nonCancellable = 0;
            }

            /// <summary>
            /// Each call ORs in one bit chosen by the enum's underlying value, and bits are never
            /// cleared. For example, a source type with value 3 sets bit 1&lt;&lt;3 = 8, and
            /// marking value 0 afterwards gives 9.
            /// </summary>
            public void SetNonCancellable(ProcessingSourceType sourceType) { _nonCancellable |= 1 << (int)sourceType; }

            public void SetSoup(ObjectSoup soup) { _soup = soup; }

            /// <summary>
            /// Keeps both the processor and the soup reachable up to this call, so neither can be
            /// collected while native callback data still refers to them.
            /// </summary>
            public void KeepAlive() { GC.KeepAlive(_processor); GC.KeepAlive(_soup); }
          int _nonCancellable;

            /// <summary>
            /// The EventType from the callback parameters becomes the info's source type, and
            /// CopyToInfo then fills the remaining fields. The parameters are passed by ref only to
            /// avoid copying the struct.
            /// </summary>
            private static ProcessingInfo MakeInfo(ref OperationCallbackParams a)
            {
                ProcessingInfo info = new ProcessingInfo((ProcessingSourceType)a.EventType);
                a.CopyToInfo(info);
                return info;
            }
        }
    }
}
