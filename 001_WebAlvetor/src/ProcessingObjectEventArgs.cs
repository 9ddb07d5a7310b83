/*
 * Carries one indirect object that an operation is about to process, optional processing info and
 * a free-form tag to event handlers. Because it derives from CancelEventArgs, it also carries a
 * Cancel flag that a handler can set.
 */
namespace WebAlvetor.ABCpdf14.
Operations {

using System;
using System.Diagnostics;
using System.ComponentModel;

[Category("Settings"), Description("Provides data related to an Operation about to be performed on an IndirectObject.")]
public class ProcessingObjectEventArgs : CancelEventArgs {

	//private members
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Objects.IndirectObject _object;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Object _tag;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ProcessingInfo _info;

	//public constructor
	[Category("Settings"), Description("ProcessingObjectEventArgs constructor.")]
	public ProcessingObjectEventArgs(Objects.IndirectObject obj) : this(obj, null) {
	}

	//public constructor
	[Category("Settings"), Description("ProcessingObjectEventArgs constructor.")]
	public ProcessingObjectEventArgs(Objects.IndirectObject obj, ProcessingInfo info) {
		_object = obj;
		// Info may be null; the one-argument constructor passes null here.
		_info = info;
	}

	//public properties
	[Category("Settings"), Description("Gets the IndirectObject to be processed.")]
	public Objects.IndirectObject Object {
		get {
			return _object;
		}
	}

	//public properties
	[Category("Settings"), Description("Gets or sets an object which can be used to save data about the event.")]
	public Object Tag {
		get {
			return _tag;
		}
		set {
			// Tag starts null and is stored without being interpreted, so a handler can keep its
			// own data on it.
			_tag = value;
		}
	}

	//public properties
	[Category("Settings"), Description("Gets the info relative to the operation.")]
	public ProcessingInfo Info {
		get {
			return _info;
		}
	}
}
}

//End of Namespace WebAlvetor.ABCpdf14.Operations
