/*
 * Base for operations that report the objects they work on through two events: ProcessingObject
 * before an object is processed and ProcessedObject after. Handlers are stored in private delegate
 * fields that are updated with compare-and-swap loops instead of locks, and the internal On
 * methods raise the events while swallowing handler exceptions. The nested CallbackData pairs the
 * operation with an object soup for the engine's callback. Its Callback reads a parameter block
 * from unmanaged memory, resolves the object by ID, raises ProcessingObject, and writes the
 * handler's Cancel back as Handled unless that source type was marked non-cancellable.
 */
#region Using directives
using System;
using System.Threading;
using System.Security;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Diagnostics;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
#endregion
namespace WebAlvetor.ABCpdf14.Operations {
		#region Operation class
		[Category("Component"), Description("An Operation to be performed on an IndirectObject.")]
		public abstract class Operation : IDisposable {
			#region Private Fields
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private ProcessingObjectEventHandler processingObject;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private ProcessedObjectEventHandler processedObject;
			#endregion

			#region Constructor
			protected Operation() {
			}
			#endregion

			#region Public Properties
			[Category("Settings"), Description("Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.")]
			public event ProcessingObjectEventHandler ProcessingObject {
				// Reads the current delegate, combines, and stores the result only if the field
				// still holds what was read; if another thread changed it meanwhile,
				// CompareExchange returns that newer value and the loop retries from it.
				add { ProcessingObjectEventHandler initial, latest, want;
					do {
						initial = processingObject; want = initial + value;
						latest = Interlocked.CompareExchange<ProcessingObjectEventHandler>(ref processingObject, want, initial);
					} while (!object.ReferenceEquals(latest, initial));
				}
				// Same retry loop for removal; removing the last handler leaves the field null,
				// which HasProcessingObjectEvent then reports as no listeners.
				remove { ProcessingObjectEventHandler initial, latest, want;
					do {
						initial = processingObject; want = initial - value;
						latest = Interlocked.CompareExchange<ProcessingObjectEventHandler>(ref processingObject, want, initial);
					} while (!object.ReferenceEquals(latest, initial));
				}
			}

			[Category("Settings"), Description("Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.")]
			public event ProcessedObjectEventHandler ProcessedObject {
				// Same compare-and-swap loop, for ProcessedObject handlers.
				add { ProcessedObjectEventHandler initial, latest, want;
					do {
						initial = processedObject; want = initial + value;
						latest = Interlocked.CompareExchange<ProcessedObjectEventHandler>(ref processedObject, want, initial);
					} while (!object.ReferenceEquals(latest, initial));
				}
				remove { ProcessedObjectEventHandler initial, latest, want;
					do {
						initial = processedObject; want = initial - value;
						latest = Interlocked.CompareExchange<ProcessedObjectEventHandler>(ref processedObject, want, initial);
					} while (!object.ReferenceEquals(latest, initial));
				}
			}
			#endregion

			#region Internal Methods
			/// <summary>
			/// Lets callers skip building event args when nobody listens; Callback checks it before
			/// reading any parameters.
			/// </summary>
			internal bool HasProcessingObjectEvent {
				get { return processingObject != null; }
			}

			/// <summary>
			/// A throwing handler is caught and ignored, so processing continues, and e keeps
			/// whatever the handler set before it threw.
			/// </summary>
			internal void OnProcessingObject(ProcessingObjectEventArgs e) {
				if (processingObject != null) {
					try {
						processingObject(this, e);
					} catch { }
				}
			}

			internal bool HasProcessedObjectEvent {
				get { return processedObject != null; }
			}

			/// <summary>
			/// Same as OnProcessingObject: handler exceptions are swallowed.
			/// </summary>
			internal void OnProcessedObject(ProcessedObjectEventArgs e) {
				if (processedObject != null) {
					try {
						processedObject(this, e);
					} catch { }
				}
			}
			#endregion

			#region IDispose
			[Category("Settings"), Description("Dispose of the Operation.")]
			public void Dispose() {
				Dispose(true);
			}

			[Category("Settings"), Description("Dispose of the Operation.")]
			protected virtual void Dispose(bool disposing) {
				GC.KeepAlive(this);
				if (disposing)
					GC.SuppressFinalize(this);
			}
			#endregion

			internal class CallbackData {
				#region Protected Fields
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				protected Operation _processor;
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				protected ObjectSoup _soup;
				/// <summary>
				/// Bit n set means source type n ignores Cancel; it starts at zero, so every type
				/// is cancellable.
				/// </summary>
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				private int _nonCancellableSourcesMask;
				#endregion

				#region Constructors
				/// <summary>
				/// With no soup, object IDs are not resolved and ProcessingObject receives a null
				/// object until SetSoup is called.
				/// </summary>
				public CallbackData(Operation processor) {
					_processor = processor;
					_soup = null;
					_nonCancellableSourcesMask = 0;
				}
				public CallbackData(Operation processor, ObjectSoup soup) {
					_processor = processor;
					_soup = soup;
					_nonCancellableSourcesMask = 0;
				}
				#endregion

				#region Public Methods
				public void SetNonCancellable(ProcessingSourceType sourceType) {
					// One bit per source type: type 3 sets 1 << 3 = 8, and repeating the call for
					// the same type changes nothing.
					_nonCancellableSourcesMask |= (1 << (int)sourceType);
				}

				public void SetSoup(ObjectSoup soup) {
					_soup = soup;
				}

				/// <summary>
				/// Keeps both the operation and the soup reachable at least up to the point where
				/// this is called.
				/// </summary>
				public void KeepAlive() {
					GC.KeepAlive(_processor);
					GC.KeepAlive(_soup);
				}

				/// <summary>
				/// The engine's call for an object it is about to process: raises ProcessingObject and
				/// passes Cancel back as Handled, except for source types set as non-cancellable. A
				/// null function id carries no object and is left to the derived classes.
				/// </summary>
				public virtual void Callback(GFunc func, IntPtr data) {
					// A null func or no handlers leaves the parameter block untouched, so nothing
					// is marked handled.
					if (func.IsNull || !_processor.HasProcessingObjectEvent)
						return;
					OperationCallbackParams p = (OperationCallbackParams)SafeUtils.Marshal_PtrToStructure(data, typeof(OperationCallbackParams));
					// An ID of 0 or a missing soup gives the event a null object.
					IndirectObject item = (p.Id != 0 && _soup != null) ? _soup[p.Id] : null;
					ProcessingObjectEventArgs e = new ProcessingObjectEventArgs(item, CreateInfo(ref p));
					_processor.OnProcessingObject(e);
					// The whole struct is written back so that Cancel = true arrives as Handled;
					// for non-cancellable types the block in memory keeps its original Handled
					// value.
					if ((_nonCancellableSourcesMask & (1 << (int)p.EventType)) == 0) {
						p.Handled = e.Cancel;
						SafeUtils.Marshal_StructureToPtr(p, data, true);
					}
				}
				#endregion

				#region Protected Methods
				/// <summary>
				/// The info takes the event's source type, and the params then copy their own
				/// fields into it.
				/// </summary>
				protected static ProcessingInfo CreateInfo(ref OperationCallbackParams p) {
					ProcessingInfo info = new ProcessingInfo((ProcessingSourceType)p.EventType);
					p.CopyToInfo(info);
					return info;
				}
				#endregion
			}
		}
		#endregion
	}
