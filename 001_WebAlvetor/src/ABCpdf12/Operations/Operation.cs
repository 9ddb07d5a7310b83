/*
 * Base for operations on indirect objects, supplying before-and-after events and the disposal
 * pattern. OnProcessingObject and OnProcessedObject raise these events and swallow any exceptions
 * from handlers, and the Has properties let callers check for subscribers first. CallbackData
 * groups the operation with an object soup for use in callbacks. It also tracks which processing
 * source types cannot be cancelled and turns callback parameters into ProcessingInfo.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using am = WebAlvetor.AnyMap18h.AnyMap;
using pex = WebAlvetor.ABCpdf14.PDFException;

namespace WebAlvetor.ABCpdf12.Operations {
	/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="Operation"]/*' />
	[Category("Component"), Description("An Operation to be performed on an IndirectObject.")]
	public abstract class Operation : IDisposable {

		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="Operation"]/Event[@name="ProcessingObject"]/*' />
		[Category("Settings"), Description("Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.")]
		public event ProcessingObjectEventHandler ProcessingObject;
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="Operation"]/Event[@name="ProcessedObject"]/*' />
		[Category("Settings"), Description("Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.")]
		public event ProcessedObjectEventHandler ProcessedObject;
		/// <summary>
		/// Lets callers skip building event arguments when there are no subscribers.
		/// </summary>
		internal bool HasProcessingObjectEvent => ProcessingObject != null;

		internal void OnProcessingObject(ProcessingObjectEventArgs e) {
			if (ProcessingObject != null) {
				// Any exception a handler throws is caught and discarded, so a failing subscriber
				// does not stop processing.
				try { ProcessingObject(this, e); } catch { }
			}
		}
		internal bool HasProcessedObjectEvent => ProcessedObject != null;
		internal void OnProcessedObject(ProcessedObjectEventArgs e) {
			if (ProcessedObject != null) {
				try { ProcessedObject(this, e); } catch { }
			}
		}
		internal class CallbackData {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected Operation _processor;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected WebAlvetor.ABCpdf12.Objects.ObjectSoup _soup;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int _nonCancellable = 0;

			public CallbackData(Operation processor) {
				_processor = processor;
				_soup = null;
			}

			public CallbackData(Operation processor, WebAlvetor.ABCpdf12.Objects.ObjectSoup soup) {
				_processor = processor;
				_soup = soup;
			}

			public void SetNonCancellable(ProcessingSourceType sourceType) {
				// Sets the bit at the source type's numeric value, so a value of 3 sets 1 << 3 =
				// 8; bits accumulate and nothing here clears them.
				_nonCancellable |= 1 << (int)sourceType;
			}
			public void SetSoup(WebAlvetor.ABCpdf12.Objects.ObjectSoup soup) {
				_soup = soup;
			}
			public void KeepAlive() {
				// Keeps the operation and the soup reachable by the garbage collector at least up
				// to this call.
				GC.KeepAlive(_processor);
				GC.KeepAlive(_soup);
			}
			protected static ProcessingInfo CreateInfo(ref WebAlvetor.ABCpdf14.Internal.OperationCallbackParams p) {
				// The event type in the parameters becomes the source type, and the remaining
				// fields are then copied across by CopyToInfo.
				ProcessingInfo pi = new ProcessingInfo((ProcessingSourceType)p.EventType);
				p.CopyToInfo(pi);
				return pi;
			}
		}

		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="Operation"]/Method[@name="Dispose()"]/*' />
		[Category("Settings"), Description("Dispose of the Operation.")]
		public void Dispose() {
			Dispose(true);
		}
		/// <include file='NETLibraryDoc.xml' path='**/ClassGroup/Class[@name="Operation"]/Method[@name="Dispose(1:(1:(4:(1:(4:System.Boolean)))))"]/*' />
		[Category("Settings"), Description("Dispose of the Operation.")]
		protected virtual void Dispose(bool disposing) {
			// Keeps this object from being collected before the dispose call completes.
			GC.KeepAlive(this);
			if (disposing) {
				// Finalization is suppressed only when disposal was requested explicitly.
				GC.SuppressFinalize(this);
			}
		}
	}
}
