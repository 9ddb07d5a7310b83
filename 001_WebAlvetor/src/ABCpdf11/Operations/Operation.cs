/*
 * Base class for operations run over a document's objects. It holds two events, one raised before
 * and one after an object is processed. Handlers are added and removed with a compare-and-swap
 * loop, so subscribers on different threads do not overwrite each other. The internal On methods
 * raise the events and swallow any exception a handler throws. CallbackData carries the operation
 * and its object soup, plus a bit set of source types that are not cancellable.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Objects;
using System.Threading;

namespace WebAlvetor.ABCpdf11.Operations {
	/// <summary>
	/// An Operation to be performed on an IndirectObject.
	/// </summary>
	[Category("Component")]
	[Description("An Operation to be performed on an IndirectObject.")]
	public abstract class Operation : IDisposable {
		#region Properties
		/// <summary>
		/// Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.
		/// </summary>
		[Category("Settings")]
		[Description("Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.")]
		public event ProcessingObjectEventHandler ProcessingObject {
			// Reads the current delegate, builds a combined one, and installs it only if the field
			// still holds the delegate it read. If another thread changed the field in between,
			// CompareExchange returns that newer value and the loop tries again with it.
			add {
				ProcessingObjectEventHandler oldValue;
				ProcessingObjectEventHandler newValue = _processingObject;
				do {
					oldValue = newValue;
					ProcessingObjectEventHandler result = (ProcessingObjectEventHandler)Delegate.Combine(oldValue, value);
					newValue = Interlocked.CompareExchange(ref _processingObject, result, oldValue);
				} while (newValue != oldValue);
			}
			// Works the same way as add but with Delegate.Remove. Removing a handler that was
			// never added leaves the list as it was.
			remove {
				ProcessingObjectEventHandler oldValue;
				ProcessingObjectEventHandler newValue = _processingObject;
				do {
					oldValue = newValue;
					ProcessingObjectEventHandler result = (ProcessingObjectEventHandler)Delegate.Remove(oldValue, value);
					newValue = Interlocked.CompareExchange(ref _processingObject, result, oldValue);
				} while (newValue != oldValue);
			}
		}
		/// <summary>
		/// Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.
		/// </summary>
		[Category("Settings")]
		[Description("Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.")]
		public event ProcessedObjectEventHandler ProcessedObject {
			add {
				ProcessedObjectEventHandler oldValue;
				ProcessedObjectEventHandler newValue = _processedObject;
				do {
					oldValue = newValue;
					ProcessedObjectEventHandler result = (ProcessedObjectEventHandler)Delegate.Combine(oldValue, value);
					newValue = Interlocked.CompareExchange(ref _processedObject, result, oldValue);
				} while (newValue != oldValue);
			}
			remove {
				ProcessedObjectEventHandler oldValue;
				ProcessedObjectEventHandler newValue = _processedObject;
				do {
					oldValue = newValue;
					ProcessedObjectEventHandler result = (ProcessedObjectEventHandler)Delegate.Remove(oldValue, value);
					newValue = Interlocked.CompareExchange(ref _processedObject, result, oldValue);
				} while (newValue != oldValue);
			}
		}

		internal bool HasProcessingObjectEvent { get { return _processingObject != null; } }

		/// <summary>
		/// An exception thrown by a handler is caught and dropped, so a failing subscriber cannot
		/// stop the operation.
		/// </summary>
		internal void OnProcessingObject(ProcessingObjectEventArgs e) {
			if (_processingObject != null) {
				try {
					_processingObject(this, e);
				} catch (Exception) {
				}
			}
		}

		internal bool HasProcessedObjectEvent { get { return _processedObject != null; } }

		/// <summary>
		/// As with OnProcessingObject, handler exceptions are swallowed here.
		/// </summary>
		internal void OnProcessedObject(ProcessedObjectEventArgs e) {
			if (_processedObject != null) {
				try {
					_processedObject(this, e);
				} catch (Exception) {
				}
			}
		}
		#endregion
		#region Constructors

		protected Operation() {
		}
        #endregion
		#region Dispose

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>  
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		public void Dispose() {
			// Calls the virtual overload with true, so a derived class can release its own
			// resources in one place.
			Dispose(true);
		}

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>  
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		protected virtual void Dispose(bool disposing) {
			// SuppressFinalize runs only on the explicit Dispose path. KeepAlive holds this object
			// until this point in the call.
			GC.KeepAlive(this);
			if (disposing) {
				GC.SuppressFinalize(this);
			}
		}

		#endregion
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ProcessingObjectEventHandler _processingObject;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ProcessedObjectEventHandler _processedObject;

		/// <summary>
		/// Bundles the running operation with its object soup for callbacks. KeepAlive lets the
		/// caller hold both alive across a call.
		/// </summary>
		internal class CallbackData {
			public CallbackData(Operation processor) {
				_processor = processor;
				_soup = null;
				_nonCancellable = 0;
			}

			public CallbackData(Operation processor, ObjectSoup soup) {
				_processor = processor;
				_soup = soup;
				_nonCancellable = 0;
			}

			public void SetNonCancellable(ProcessingSourceType sourceType) {
				// Each source type sets its own bit. For example, a source type whose integer
				// value is 3 sets bit 1 << 3, which is 8. Setting the same type again has no
				// effect.
				_nonCancellable |= 1 << (int)sourceType;
			}

			public void SetSoup(ObjectSoup soup) { _soup = soup; }
			public void KeepAlive() {
				GC.KeepAlive(_processor);
				GC.KeepAlive(_soup);
			}
			/// <summary>
			/// Builds a ProcessingInfo whose source type is the callback's event type, then copies
			/// the remaining fields into it from the parameters.
			/// </summary>
			static ProcessingInfo CreateInfo(ref OperationCallbackParams callbackParams) {
				ProcessingInfo info = new ProcessingInfo((ProcessingSourceType)callbackParams.EventType);
				callbackParams.CopyToInfo(info);
				return info;
			}
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected Operation _processor;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected ObjectSoup _soup;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _nonCancellable;
		}
	}
}
