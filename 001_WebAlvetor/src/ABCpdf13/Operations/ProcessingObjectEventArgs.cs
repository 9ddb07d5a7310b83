using System;
using WebAlvetor.ABCpdf13;
using System.ComponentModel;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations
{
	/// <summary>
	/// Summary description for ProcessingObjectEventArgs.
	/// </summary>
	[Category("Settings")]
	[Description("Provides data related to an Operation about to be performed on an IndirectObject.")]
	public class ProcessingObjectEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Object and Info are fixed at construction. Handlers can write only Tag and the inherited
		/// Cancel flag.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf13.Objects.IndirectObject _obj;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object _tag;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ProcessingInfo _info;

		/// <summary>
		/// ProcessingObjectEventArgs constructor.
		/// </summary>
		[Category("Settings")]
		[Description("ProcessingObjectEventArgs constructor.")]
		public ProcessingObjectEventArgs(IndirectObject obj) : this(obj, null) { }
		/// <summary>
		/// ProcessingObjectEventArgs constructor.
		/// </summary>
		[Category("Settings")]
		[Description("ProcessingObjectEventArgs constructor.")]
		public ProcessingObjectEventArgs(IndirectObject obj, ProcessingInfo info)
		{
			// Info may be null, and the one-argument constructor always leaves it null.
			_obj = obj; _info = info;
		}
		/// <summary>
		/// Gets the IndirectObject to be processed.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the IndirectObject to be processed.")]
		public WebAlvetor.ABCpdf13.Objects.IndirectObject Object { get { return _obj; } }
		/// <summary>
		/// Gets or sets an object which can be used to save data about the event.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets an object which can be used to save data about the event.")]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}
		/// <summary>
		/// Gets the info relative to the operation.
		/// </summary>
		[Category("Settings")]
		[Description("Gets the info relative to the operation.")]
		public ProcessingInfo Info { get { return _info; } }
	}
}
