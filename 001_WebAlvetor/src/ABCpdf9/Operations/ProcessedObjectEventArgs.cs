using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf9.Operations
{
	/// <summary>
	/// Provides data about the event.
	/// </summary>
	[Category("Settings"), Description("Provides data related to an Operation which has just been performed on an IndirectObject.")]
	public class ProcessedObjectEventArgs : EventArgs
	{
		/// <summary>
		/// ProcessedObjectEventArgs constructor.
		/// </summary>
		[Category("Settings"), Description("ProcessedObjectEventArgs constructor.")]
		public ProcessedObjectEventArgs(WebAlvetor.ABCpdf9.Objects.IndirectObject obj, bool successful)
		{
			// Tag starts null. The object and the success flag cannot change after construction.
			mObject=obj;
			mTag=null;
			mbSuccessful=successful;
		}

		/// <summary>
		/// Gets the IndirectObject which has just been processed.
		/// </summary>
		[Category("Settings"), Description("Gets the IndirectObject which has just been processed.")]
		public WebAlvetor.ABCpdf9.Objects.IndirectObject Object { get { return mObject; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		WebAlvetor.ABCpdf9.Objects.IndirectObject mObject;

		/// <summary>
		/// Gets or sets an object which can be used to save data about the event.
		/// </summary>
		[Category("Settings"), Description("Gets or sets an object which can be used to save data about the event.")]
		public object Tag { get { return mTag; } set { mTag=value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object mTag;

		/// <summary>
		/// Gets a value indicating whether the processing was successful.
		/// </summary>
		[Category("Settings"), Description("Gets a value indicating whether the processing was successful.")]
		public bool Successful { get { return mbSuccessful; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool mbSuccessful;
	}
}
