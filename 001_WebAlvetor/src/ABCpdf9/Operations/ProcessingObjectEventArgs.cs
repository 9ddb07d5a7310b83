using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf9.Operations
{
	using IndirectObject = WebAlvetor.ABCpdf9.Objects.IndirectObject;

	/// <summary>
	/// Provides data about the event.
	/// </summary>
	[Category("Settings"), Description("Provides data related to an Operation about to be performed on an IndirectObject.")]
	public class ProcessingObjectEventArgs : CancelEventArgs
	{
		/// <summary>
		/// ProcessingObjectEventArgs constructor.
		/// </summary>
		[Category("Settings"), Description("ProcessingObjectEventArgs constructor.")]
		public ProcessingObjectEventArgs(IndirectObject obj)
			: this(obj, null)
		{
		}

		/// <summary>
		/// ProcessingObjectEventArgs constructor.
		/// </summary>
		[Category("Settings"), Description("ProcessingObjectEventArgs constructor.")]
		public ProcessingObjectEventArgs(IndirectObject obj, ProcessingInfo info)
		{
			// info is null when the one-argument constructor is used. The Cancel flag inherited
			// from CancelEventArgs is how a handler asks to skip the object.
			mObject = obj;
			mInfo = info;
		}

		/// <summary>
		/// Gets the IndirectObject to be processed.
		/// </summary>
		[Category("Settings"), Description("Gets the IndirectObject to be processed.")]
		public IndirectObject Object { get { return mObject; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IndirectObject mObject;

		/// <summary>
		/// Gets or sets an object which can be used to save data about the event.
		/// </summary>
		[Category("Settings"), Description("Gets or sets an object which can be used to save data about the event.")]
		public object Tag { get { return mTag; } set { mTag = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object mTag;

		/// <summary>
		/// Gets the info relative to the operation.
		/// </summary>
		[Category("Settings"), Description("Gets the info relative to the operation.")]
		public ProcessingInfo Info { get { return mInfo; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ProcessingInfo mInfo;
	}
}
