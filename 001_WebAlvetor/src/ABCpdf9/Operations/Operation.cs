using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Operations
{
	#region class Operation
	/// <summary>
	/// An Operation to be performed on an IndirectObject.
	/// </summary>
	[Category("Component"), Description("An Operation to be performed on an IndirectObject.")]
    public abstract class Operation : IDisposable
    {
        // *** CONSTRUCTOR ***

        /// <summary>
        /// Constructor
        /// </summary>
        protected Operation()
        {
        }

        // *** EVENTS ***

        /// <summary>
        /// Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.
        /// </summary>
        [Category("Settings"), Description("Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.")]
        public event ProcessingObjectEventHandler ProcessingObject;

        /// <summary>
        /// Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.
        /// </summary>
        [Category("Settings"), Description("Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.")]
		public event ProcessedObjectEventHandler ProcessedObject;

        internal bool HasProcessingObjectEvent { get { return ProcessingObject != null; } }
        internal void OnProcessingObject(ProcessingObjectEventArgs e)
		{
			// The exception from a handler is swallowed here so that the caller's cleanup still
			// runs after a failing subscriber.
			if (ProcessingObject != null)
			{
				try
				{
					ProcessingObject(this, e);
				}
				catch
				{
					// without a try in here, if we get an exception we don't cleanup
				}
			}
		}

        internal bool HasProcessedObjectEvent { get { return ProcessedObject != null; } }
        /// <summary>
        /// Same guard as OnProcessingObject: handler exceptions must not escape into the processing
        /// loop.
        /// </summary>
        internal void OnProcessedObject(ProcessedObjectEventArgs e)
		{
			if (ProcessedObject != null)
			{
				try
				{
					ProcessedObject(this, e);
				}
				catch
				{
					// without a try in here, if we get an exception we don't cleanup
				}
			}
		}

        // *** METHODS PUBLIC ***

        /// <summary>
        /// Dispose of the Operation.
        /// </summary>
        [Category("Settings"), Description("Dispose of the Operation.")]
        public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Dispose of the Operation.
		/// </summary>
        [Category("Settings"), Description("Dispose of the Operation.")]
        protected virtual void Dispose(bool disposing)
        {
			// Keeps the instance reachable until Dispose has run, so a finalizer cannot run on it
			// in the middle of the call.
			GC.KeepAlive(this);
            if (disposing)
            {
                // Only explicit disposal suppresses finalization.
                GC.SuppressFinalize(this);
			}
		}

		// *** CLASSES INTERNAL ***
		internal class CallbackData
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected Operation _processor;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected ObjectSoup _soup;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _flags;

			public CallbackData(Operation processor)
			{
				_processor = processor;
				_soup = null;
				_flags = 0;
			}

			public CallbackData(Operation processor, ObjectSoup soup)
			{
				_processor = processor;
				_soup = soup;
				_flags = 0;
			}

			public void SetNonCancellable(ProcessingSourceType sourceType)
			{
				// One bit per ProcessingSourceType, so the enum values must stay below 32 to fit
				// in the int. Setting the same type twice has no further effect.
				_flags |= 1 << (int)sourceType;
			}

			public void SetSoup(ObjectSoup soup)
			{
				_soup = soup;
			}

			/// <summary>
			/// Keeps the operation and soup reachable until this point, for as long as the native
			/// code may call back with this data.
			/// </summary>
			public void KeepAlive()
			{
				GC.KeepAlive(_processor);
				GC.KeepAlive(_soup);
			}

			private static ProcessingInfo ProcessingInfo(ref OperationCallbackParams openP)
			{
				ProcessingInfo opr = new ProcessingInfo((ProcessingSourceType)openP.EventType);
				openP.CopyToInfo(opr);
				return opr;
			}
		}
	}
	#endregion
}
