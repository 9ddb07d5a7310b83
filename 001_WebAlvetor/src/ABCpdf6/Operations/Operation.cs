/*
 * Defines the abstract base for operations on IndirectObjects, the two events those operations
 * expose, and the argument types the events carry. ProcessingObject uses arguments derived from
 * CancelEventArgs, so they carry a Cancel flag. ProcessedObject uses arguments that report the
 * object and a success flag. Both argument types hold a settable Tag that starts out null. The
 * nested CallbackData pairs an Operation with an ObjectSoup so a caller can call KeepAlive after a
 * native call and hold both reachable until then. Event subscription is lock-free, and Dispose
 * only handles finalization state.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf6.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Operations
{
	#region delegates

    /// <summary>
    /// Represents the method that will handle the ProcessingObject event of an Operation.
    /// </summary>
    public delegate void ProcessingObjectEventHandler(object sender, ProcessingObjectEventArgs e);

	/// <summary>
	/// Represents the method that will handle the ProcessedObject event of an Operation.
	/// </summary>
	public delegate void ProcessedObjectEventHandler(object sender, ProcessedObjectEventArgs e);

	#endregion

    #region Operation

    /// <summary>
    /// Describes an Operation to be performed on an IndirectObject.
    /// </summary>
    [Category("Component")]
    [Description("An Operation to be performed on an IndirectObject.")]
    public abstract class Operation : IDisposable
    {
        /// <summary>
        /// Backing delegate for ProcessingObject. It is null while nobody is subscribed, and the
        /// add and remove accessors replace it whole rather than changing it in place.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ProcessingObjectEventHandler processingObjectEvent;
        /// <summary>
        /// Backing delegate for ProcessedObject, kept up the same way as processingObjectEvent.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ProcessedObjectEventHandler processedObjectEvent;

        /// <summary>
        /// Holds an operation and, optionally, the ObjectSoup it works on. A caller invokes
        /// KeepAlive after a native call so both stay reachable until that call has returned.
        /// </summary>
        internal sealed class CallbackData
		{
            private Operation mOperation;
            private ObjectSoup mObjects;

            /// <summary>
            /// Starts with no soup. SetSoup supplies one later, so one instance can be reused while
            /// the soup changes between calls.
            /// </summary>
            public CallbackData(Operation processor)
            {
                mOperation = processor;
                mObjects = null;
            }

            public CallbackData(Operation processor, ObjectSoup soup)
            {
                mOperation = processor;
                mObjects = soup;
            }

            /// <summary>
            /// Replaces the soup rather than adding to it, so KeepAlive keeps only the most recent
            /// one reachable.
            /// </summary>
            public void SetSoup(ObjectSoup soup)
            {
                mObjects = soup;
            }

			/// <summary>
			/// Must be called after the native work that depends on these objects. GC.KeepAlive
			/// marks the point up to which the collector treats them as reachable, so calling it
			/// earlier would not cover the call.
			/// </summary>
			public void KeepAlive()
			{
				GC.KeepAlive(mOperation);
				GC.KeepAlive(mObjects);
			}
		}

        #region constructor

        /// <summary>
        /// Protected Operation constructor.
        /// </summary>
        protected Operation()
        {
        }
		
		#endregion

        /// <summary>
        /// Occurs before an IndirectObject is operated on.
        /// </summary>
        [Category("Settings")]
        [Description("Occurs before an IndirectObject is operated on. The EventArgs Tag property is passed to the ObjectProcessed event.")]
        public event ProcessingObjectEventHandler ProcessingObject
        {
            // Adds the handler without a lock. It takes a snapshot of the current delegate, builds
            // a combined one, and publishes it only if the field still holds the snapshot.
            add   { 
                ProcessingObjectEventHandler resobj = processingObjectEvent;
                ProcessingObjectEventHandler oldobj;
                // The casts to object in the loop condition force a reference comparison, which is
                // what a successful exchange means. Delegate equality would compare invocation
                // lists instead.
                do {
                    oldobj = resobj;
                    ProcessingObjectEventHandler newobj = (ProcessingObjectEventHandler)Delegate.Combine(oldobj, value);
                    // CompareExchange returns the value it found in the field. If another thread
                    // swapped in a different delegate meanwhile, the loop retries with that value.
                    // For example, two threads add A and B to an empty event: the first swaps null
                    // for A, and the second finds A instead of null, so it retries and produces
                    // A+B.
                    resobj = System.Threading.Interlocked.CompareExchange(ref processingObjectEvent,
                        newobj, oldobj);
                } while ((object)resobj != (object)oldobj);
            }
            remove {
                ProcessingObjectEventHandler resobj = processingObjectEvent;
                ProcessingObjectEventHandler oldobj;
                do {
                    oldobj = resobj;
                    // Delegate.Remove drops the last matching occurrence and returns the list
                    // unchanged if the handler is absent. Removing an unknown handler therefore
                    // just writes back the same list.
                    ProcessingObjectEventHandler newobj = (ProcessingObjectEventHandler)Delegate.Remove(oldobj, value);
                    resobj = System.Threading.Interlocked.CompareExchange(ref processingObjectEvent,
                        newobj, oldobj);
                } while ((object)resobj != (object)oldobj);
            }
        }
    
        /// <summary>
        /// Occurs after an IndirectObject is operated on.
        /// </summary>
        [Category("Settings")]
        [Description("Occurs after an IndirectObject is operated on. The EventArgs Tag property is passed from the ObjectProcessing event.")]
        public event ProcessedObjectEventHandler ProcessedObject
        {
            // Same combine-and-swap loop as ProcessingObject, applied to processedObjectEvent.
            add   { 
                ProcessedObjectEventHandler resobj = processedObjectEvent;
                ProcessedObjectEventHandler oldobj;
                do {
                    oldobj = resobj;
                    ProcessedObjectEventHandler newobj = (ProcessedObjectEventHandler)Delegate.Combine(oldobj, value);
                    resobj = System.Threading.Interlocked.CompareExchange(ref processedObjectEvent,
                        newobj, oldobj);
                } while ((object)resobj != (object)oldobj);
            }
            remove {
                ProcessedObjectEventHandler resobj = processedObjectEvent;
                ProcessedObjectEventHandler oldobj;
                do {
                    oldobj = resobj;
                    ProcessedObjectEventHandler newobj = (ProcessedObjectEventHandler)Delegate.Remove(oldobj, value);
                    resobj = System.Threading.Interlocked.CompareExchange(ref processedObjectEvent,
                        newobj, oldobj);
                } while ((object)resobj != (object)oldobj);
            }
        }
    
        /// <summary>
        /// Dispose of the Operation.
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the Operation.")]
        public void Dispose()
        {
            // Goes through the virtual overload with disposing set to true, so derived classes
            // release their resources in one place.
            Dispose(true);
        }

        /// <summary>
        /// Dispose of the Operation.
        /// </summary>
        [Category("Settings")]
        [Description("Dispose of the Operation.")]
        protected virtual void Dispose(bool disposing)
        {
            // Keeps this instance reachable at least until this point of the dispose call.
            GC.KeepAlive(this);
            // Finalization is suppressed only on the explicit Dispose path. A call with disposing
            // false leaves it alone.
            if (disposing) GC.SuppressFinalize(this);
        }
    }

	#endregion

	#region ProcessedObjectEventArgs

    /// <summary>
    /// Provides data about the event raised by an Operation when an IndirectObject has been processed.
    /// </summary>
    [Category("Settings")]
    [Description("Provides data related to an Operation which has just been performed on an IndirectObject.")]
	public class ProcessedObjectEventArgs : EventArgs
	{
        /// <summary>
        /// The processed object exactly as passed in. The constructor does not check it, so it may
        /// be null.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IndirectObject mObj;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private object mTag;
        /// <summary>
        /// Fixed at construction and has no setter, so handlers can only read the outcome.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool mSuccess;

        #region constructor
		
		/// <summary>
		/// ProcessedObjectEventArgs constructor.
		/// </summary>
		[Category("Settings")]
		[Description("ProcessedObjectEventArgs constructor.")]
		public ProcessedObjectEventArgs(IndirectObject obj, bool successful) 
        {
            mObj = obj;
            // Tag always starts null here. Any value has to be assigned by a handler after the
            // args are created.
            mTag = null;
            mSuccess = successful;
		}

		#endregion

        /// <summary>
        /// The IndirectObject or similar object which has just been processed.
        /// </summary>
        [Category("Settings")]
        [Description("Gets the IndirectObject which has just been processed.")]
        public IndirectObject Object
        {
            get { return mObj; }
        }

        /// <summary>
        /// An object providing information about the event.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets an object which can be used to save data about the event.")]
        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }

        /// <summary>
        /// True if the operation was successful, false if not.
        /// </summary>
        [Category("Settings")]
        [Description("Gets a value indicating whether the processing was successful.")]
        public bool Successful
        {
            get { return mSuccess; }
        }
	}

	#endregion

	#region ProcessingObjectEventArgs

    /// <summary>
    /// Provides data about the event raised by an Operation prior to an IndirectObject being processed.
    /// </summary>
    [Category("Settings")]
    [Description("Provides data related to an Operation about to be performed on an IndirectObject.")]
    public class ProcessingObjectEventArgs : CancelEventArgs
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IndirectObject mObj;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private object mTag;

        #region constructor
		
		/// <summary>
		/// ProcessingObjectEventArgs constructor.
		/// </summary>
		[Category("Settings")]
		[Description("ProcessingObjectEventArgs constructor.")]
		public ProcessingObjectEventArgs(IndirectObject obj)
        {
            // Only the object is set. Tag stays null, and the inherited Cancel flag starts false,
            // as the parameterless CancelEventArgs constructor leaves it.
            mObj = obj;
		}

		#endregion

        /// <summary>
        /// The IndirectObject or similar object about to be processed.
        /// </summary>
        [Category("Settings")]
        [Description("Gets the IndirectObject to be processed.")]
        public IndirectObject Object
        {
            get { return mObj; }
        }

        /// <summary>
        /// An object providing information about the event.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets an object which can be used to save data about the event.")]
        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }
	}

    #endregion
}
