using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf7.Objects;

namespace WebAlvetor.ABCpdf7.Operations
{
	/// <summary>
	/// Provides data related to an Operation about to be performed on an IndirectObject.
	/// </summary>
	[Category("Settings"), Description("Provides data related to an Operation about to be performed on an IndirectObject.")]
	public class ProcessingObjectEventArgs : CancelEventArgs {

		/// <summary>
		/// ProcessingObjectEventArgs constructor.
		/// </summary>
		[Category("Settings"), Description("ProcessingObjectEventArgs constructor.")]
		public ProcessingObjectEventArgs(IndirectObject obj) : this(obj, null) {
		}

		/// <summary>
		/// ProcessingObjectEventArgs constructor.
		/// </summary>
		[Category("Settings"), Description("ProcessingObjectEventArgs constructor.")]
		public ProcessingObjectEventArgs(IndirectObject obj, ProcessingInfo info) {
			// Info may be null when the single-argument constructor is used, so handlers must
			// check it before reading frame or size data.
			mObject = obj;
			mInfo = info;
		}
		
		/// <summary>
		/// Gets the IndirectObject to be processed.
		/// </summary>
		[Category("Settings"), Description("Gets the IndirectObject to be processed.")]
		public IndirectObject Object { get { return mObject; } }
	
		/// <summary>
		/// Gets or sets an object which can be used to save data about the event.
		/// </summary>
		[Category("Settings"), Description("Gets or sets an object which can be used to save data about the event.")]
		public object Tag { get { return mTag; } set { mTag = value; } }
		
		/// <summary>
		/// Gets the info relative to the operation.
		/// </summary>
		[Category("Settings"), Description("Gets the info relative to the operation.")]
		public ProcessingInfo Info { get { return mInfo; } }
		
		/// <summary>
		/// Cancel comes from CancelEventArgs and starts false; the raising code reads it after the
		/// handlers run to decide whether to skip the object.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndirectObject mObject = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ProcessingInfo mInfo = null;
		/// <summary>
		/// Tag is never set here; the raising code copies it onto the matching processed event so
		/// handlers can pass state from the before event to the after event.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mTag = null;
	}
}
