/*
 * Defines the abstract base for operations on PDF IndirectObjects. It exposes two events, one
 * raised before an object is handled and one after, and subscribing to them is thread-safe without
 * locks. Internal raise methods call the subscribers and discard any exception they throw. A
 * nested CallbackData class carries the operation, an ObjectSoup and a bitmask of source types
 * marked non-cancellable, and can keep the operation and soup reachable for the GC. Disposing only
 * suppresses finalization; derived classes extend Dispose(bool).
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace WebAlvetor.ABCpdf13.Operations {
	using Atoms;
	using Filters;
	using Objects;

	#region Operation
	/// <summary>
	/// Provides a base class for all Operations. An Operation determines an action or transformation on an IndirectObject.
	/// </summary>
	[Category("Component")]
	[Description("An Operation to be performed on an IndirectObject.")]
	public abstract class Operation : IDisposable {
		protected Operation() {
		}

		#region ProcessingObject
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ProcessingObjectEventHandler processingObject;
		/// <summary>
		/// Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.
		/// </summary>
		[Category("Settings")]
		[Description("Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.")]
		public event ProcessingObjectEventHandler ProcessingObject {
			// Lock-free subscribe: it reads the current delegate, builds the combined list, and
			// publishes it only if no other thread changed the field in the meantime; otherwise it
			// retries with the fresh value, so concurrent adds are never lost.
			add {
				ProcessingObjectEventHandler original;
				ProcessingObjectEventHandler combined;
				do {
					original = this.processingObject;
					combined = (ProcessingObjectEventHandler)Delegate.Combine(original, value);
				} while ((object)Interlocked.CompareExchange(ref this.processingObject, combined, original) != (object)original);
			}
			// The same retry loop using Delegate.Remove. Removing a handler that was never added
			// leaves the list unchanged, and the exchange still succeeds.
			remove {
				ProcessingObjectEventHandler original;
				ProcessingObjectEventHandler combined;
				do {
					original = this.processingObject;
					combined = (ProcessingObjectEventHandler)Delegate.Remove(original, value);
				} while ((object)Interlocked.CompareExchange(ref this.processingObject, combined, original) != (object)original);
			}
		}
		/// <summary>
		/// True when at least one handler is subscribed, so callers can test for listeners before
		/// building event args.
		/// </summary>
		internal bool HasProcessingObjectEvent { get { return this.processingObject != null; } }
		internal void OnProcessingObject(ProcessingObjectEventArgs e) {
			if (this.processingObject != null) {
				// An exception from a handler is caught and discarded so it does not reach the
				// caller. Handlers later in the same invocation list are not run once an earlier
				// one throws.
				try {
					this.processingObject(this, e);
				} catch { }
			}
		}
		#endregion

		#region ProcessedObject
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ProcessedObjectEventHandler processedObject;
		/// <summary>
		/// Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.
		/// </summary>
		[Category("Settings")]
		[Description("Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.")]
		public event ProcessedObjectEventHandler ProcessedObject {
			add {
				ProcessedObjectEventHandler original;
				ProcessedObjectEventHandler combined;
				do {
					original = this.processedObject;
					combined = (ProcessedObjectEventHandler)Delegate.Combine(original, value);
				} while ((object)Interlocked.CompareExchange(ref this.processedObject, combined, original) != (object)original);
			}
			remove {
				ProcessedObjectEventHandler original;
				ProcessedObjectEventHandler combined;
				do {
					original = this.processedObject;
					combined = (ProcessedObjectEventHandler)Delegate.Remove(original, value);
				} while ((object)Interlocked.CompareExchange(ref this.processedObject, combined, original) != (object)original);
			}
		}
		internal bool HasProcessedObjectEvent { get { return this.processedObject != null; } }
		internal void OnProcessedObject(ProcessedObjectEventArgs e) {
			if (this.processedObject != null) {
				// Same handling as OnProcessingObject: a throwing handler ends the invocation and
				// its exception is swallowed.
				try {
					this.processedObject(this, e);
				} catch { }
			}
		}
		#endregion

		#region Internals
		/// <summary>
		/// Per-call state that pairs an Operation with the ObjectSoup it works on, plus a bitmask
		/// recording which source types cannot be cancelled.
		/// </summary>
		internal class CallbackData {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected Operation _processor;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected ObjectSoup _soup;
			/// <summary>
			/// Holds one bit per ProcessingSourceType value and starts at zero, meaning every type
			/// is cancellable.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			int _noncancellable;
			public CallbackData(Operation processor) {
				_processor = processor;
				_soup = null;
				_noncancellable = 0;
			}
			public CallbackData(Operation processor, ObjectSoup soup) {
				_processor = processor;
				_soup = soup;
				_noncancellable = 0;
			}
			public void SetNonCancellable(ProcessingSourceType sourceType) {
				// The bit is ORed in, so bits set earlier stay set. For example, a source type of
				// value 2 sets 1 << 2 = 4. C# masks an int shift count to its low 5 bits, so value
				// 33 would set the same bit as value 1.
				_noncancellable |= (1 << (int)sourceType);
			}
			public void SetSoup(ObjectSoup soup) {
				_soup = soup;
			}
			/// <summary>
			/// Keeps the operation and the soup from becoming eligible for collection before this
			/// point, even when no other reference to them remains.
			/// </summary>
			public void KeepAlive() {
				GC.KeepAlive(_processor);
				GC.KeepAlive(_soup);
			}
			/// <summary>
			/// The source type comes from p.EventType, and CopyToInfo fills in the remaining fields
			/// of the new ProcessingInfo.
			/// </summary>
			protected static ProcessingInfo CreateInfo(ref WebAlvetor.ABCpdf14.Internal.OperationCallbackParams p) {
				ProcessingInfo info = new ProcessingInfo((ProcessingSourceType)p.EventType);
				p.CopyToInfo(info); 
				return info;
			}
		}
		#endregion

		#region IDisposable
		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		public void Dispose() {
			Dispose(true);
		}

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Operation.")]
		protected virtual void Dispose(bool disposing) {
			// Keeps this object reachable until Dispose runs. Finalization is suppressed only on
			// the explicit disposing path.
			GC.KeepAlive(this);
			if (disposing) {
				GC.SuppressFinalize(this);
			}
		}
		#endregion
	}
	#endregion
}
