/*
 * Base for operations that raise a before-event and an after-event around each IndirectObject they
 * process. The two handler lists sit in private delegate fields, updated without locks by
 * compare-and-exchange loops. Derived code checks HasProcessingObjectEvent or
 * HasProcessedObjectEvent, then calls the matching On method, which runs the handlers and discards
 * their exceptions. CallbackData bundles the operation with an ObjectSoup and a bitmask of source
 * types that cannot be cancelled.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10.Operations
{
	/// <summary>
	/// An Operation to be performed on an IndirectObject.
	/// </summary>
	[System.ComponentModel.Category("Component"),
	System.ComponentModel.Description("An Operation to be performed on an IndirectObject.")]
	public abstract class Operation : IDisposable
	{
		/// <summary>
		/// Null while no handler is subscribed, so the Has properties read these fields directly.
		/// </summary>
		private ProcessingObjectEventHandler _delegateProcessingObject;
		private ProcessedObjectEventHandler _delegateProcessedObject;

		/// <summary>
		/// Operation constructor.
		/// </summary>
		protected Operation()
		{
		}

		#region Internal Members

		/// <summary>
		/// Holds the operation and soup for a callback, plus a bitmask with one bit per
		/// ProcessingSourceType value.
		/// </summary>
		internal class CallbackData
		{
			protected Operation _processor;
			protected ObjectSoup _soup;
			int _non_cancellable;

			public CallbackData(Operation processor)
			{
				_processor = processor;
				_soup = null;
				_non_cancellable = 0;
			}

			public CallbackData(Operation processor, ObjectSoup soup)
			{
				_processor = processor;
				_soup = soup;
				_non_cancellable = 0;
			}

			public void SetNonCancellable(ProcessingSourceType sourceType)
			{
				// Each source type sets its own bit: a type whose value is 3 ORs in 1 << 3 = 8.
				// Setting the same type again leaves the mask unchanged.
				_non_cancellable |= 1 << (int)sourceType;
			}

			public void SetSoup(ObjectSoup soup)
			{
				_soup =soup;
			}

			/// <summary>
			/// Keeps the operation and soup reachable by the garbage collector at least until this
			/// call.
			/// </summary>
			public void KeepAlive() {
				GC.KeepAlive (_processor);
				GC.KeepAlive (_soup);
			}

			static ProcessingInfo _FromCallback (ref WebAlvetor.ABCpdf14.Internal.OperationCallbackParams p)
			{
				// The event type chooses the source type. All remaining fields then come from the
				// parameters.
				ProcessingInfo info = new ProcessingInfo ((ProcessingSourceType)p.EventType);
				p.CopyToInfo(info);            
				return info;
			}
		}
		#endregion

		#region Public Members

		/// <summary>
		/// Occurs before an IndirectObject is operated on. The EventArgs Tag property is
		/// passed to the ObjectProcessed event.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.")]
		public event ProcessingObjectEventHandler ProcessingObject
		{
			add 
			{
				ProcessingObjectEventHandler original;
				// If another thread changes the field between the read and the exchange,
				// CompareExchange returns that newer value instead of original. The loop then
				// retries, so concurrent subscriptions are not lost. Combining with a null
				// original gives just value.
				do
				{
					original = _delegateProcessingObject;
					ProcessingObjectEventHandler reference = (ProcessingObjectEventHandler)Delegate.Combine(original, value);
                    ProcessingObjectEventHandler exchanged = Interlocked.CompareExchange(ref _delegateProcessingObject, reference, original);
                    if (exchanged == original) break;
                }
				while (true);
			}
			remove
			{
				ProcessingObjectEventHandler original;
				do
				{
					original = _delegateProcessingObject;
					// Delegate.Remove returns original unchanged when value is not in the list.
					// Removing the last handler leaves null, so HasProcessingObjectEvent becomes
					// false.
					ProcessingObjectEventHandler reference = (ProcessingObjectEventHandler)Delegate.Remove(original, value);
                    ProcessingObjectEventHandler exchanged = Interlocked.CompareExchange(ref _delegateProcessingObject, reference, original);
                    if (exchanged == original) break;
                }
				while (true);
			}
		}

		/// <summary>
		/// Occurs after an IndirectObject is operated on. The EventArgs Tag property is
		/// passed from the ObjectProcessing event.
		/// </summary>
		[System.ComponentModel.Category("Settings"),
		System.ComponentModel.Description("Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.")]
		public event ProcessedObjectEventHandler ProcessedObject
		{
			// Same lock-free retry loop as ProcessingObject, applied to the after-event list.
			add 
			{
				ProcessedObjectEventHandler original;
				do
				{
					original = _delegateProcessedObject;
					ProcessedObjectEventHandler reference = (ProcessedObjectEventHandler)Delegate.Combine(original, value);
                    ProcessedObjectEventHandler exchanged = Interlocked.CompareExchange(ref _delegateProcessedObject, reference, original);
                    if (exchanged == original) break;
                }
				while (true);
			}
			remove
			{
				ProcessedObjectEventHandler original;
				do
				{
					original = _delegateProcessedObject;
					ProcessedObjectEventHandler reference = (ProcessedObjectEventHandler)Delegate.Remove(original, value);
                    ProcessedObjectEventHandler exchanged = Interlocked.CompareExchange(ref _delegateProcessedObject, reference, original);
                    if (exchanged == original) break;
                }
				while (true);
			}
		}

		/// <summary>
		/// Lets callers skip building event arguments when nobody listens.
		/// </summary>
		internal bool HasProcessingObjectEvent
		{
			get { return _delegateProcessingObject != null; }
		}

		internal void OnProcessingObject(ProcessingObjectEventArgs e)
		{
			if (_delegateProcessingObject != null)
			{
				// ignore handler exceptions
				try
				{
					// A throwing handler stops the later handlers in the multicast list, but the
					// exception does not reach the caller.
					_delegateProcessingObject(this, e);
				}
				catch
				{
				}
			}
		}

		internal bool HasProcessedObjectEvent
		{
			get { return _delegateProcessedObject != null; }
		}

		internal void OnProcessedObject(ProcessedObjectEventArgs e)
		{
			if (_delegateProcessedObject != null)
			{
				// ignore handler exceptions
				try
				{
					// As with the before-event, an exception ends the remaining handlers here, and
					// processing continues.
					_delegateProcessedObject(this, e);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[System.ComponentModel.Category("Settings"), 
		System.ComponentModel.Description("Dispose of the Operation.")]
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
		[System.ComponentModel.Category("Settings"), 
		System.ComponentModel.Description("Dispose of the Operation.")]
		protected virtual void Dispose(bool disposing)
		{
			// Finalization is suppressed only on the explicit Dispose() path, which passes true.
			GC.KeepAlive(this);
			if (disposing)
			{
				GC.SuppressFinalize(this);
			}
		}

		#endregion
	}
}
