using System;
using System.ComponentModel;
using System.Diagnostics;


using JD = WebAlvetor.ABCpdf14.Internal.JSUtils;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf14.JavaScript
{

/// <summary>The JavaScript data descriptor class.</summary>
[Category( "Settings" ), Description( "JavaScript data descriptor class." )]
public sealed class JSDataDescriptor : JD.IJSPropertyDescriptor<JSCallInfo>
{
	/// <summary>
	/// Every flag defaults to false, so a fresh descriptor gives a fixed, hidden, read-only
	/// property unless they are set.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private bool _configurable;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private bool _enumerable;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private bool _writable;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private object _value;

	/// <summary>Creates a data descriptor.</summary>
	public JSDataDescriptor()
	{}


	/// <summary>
	/// A data descriptor never carries accessors, so the getter and setter members below throw
	/// instead of returning a value.
	/// </summary>
	bool JD.IJSPropertyDescriptor<JSCallInfo>.IsAccessor
	{
		get { return false; }
	}

	Func<JSCallInfo, object> JD.IJSPropertyDescriptor<JSCallInfo>.Get
	{
		get { throw new NotSupportedException(); }
	}

	Func<JSCallInfo, object> JD.IJSPropertyDescriptor<JSCallInfo>.Set
	{
		get { throw new NotSupportedException(); }
	}

	IntPtr JD.IJSPropertyDescriptor<JSCallInfo>.JSGet
	{
		get { throw new NotSupportedException(); }
	}

	IntPtr JD.IJSPropertyDescriptor<JSCallInfo>.JSSet
	{
		get { throw new NotSupportedException(); }
	}


	/// <summary>Gets or sets whether the new property can be redefined or deleted.</summary>
	[Category( "Settings" ), Description( "Gets or sets whether the new property can be redefined or deleted." )]
	public bool Configurable
	{
		get { return _configurable; }
		set { _configurable = value; }
	}

	/// <summary>Gets or sets whether the new property shows up during enumeration of properties.</summary>
	[Category( "Settings" ), Description( "Gets or sets whether the new property shows up during enumeration of properties." )]
	public bool Enumerable
	{
		get { return _enumerable; }
		set { _enumerable = value; }
	}

	/// <summary>Gets or sets whether the new property value can be changed.</summary>
	[Category( "Settings" ), Description( "Gets or sets whether the new property value can be changed." )]
	public bool Writable
	{
		get { return _writable; }
		set { _writable = value; }
	}

	/// <summary>Gets or sets the new property value.</summary>
	[Category( "Settings" ), Description( "Gets or sets the new property value." )]
	public object Value
	{
		// Held as a plain object; conversion to a script value happens wherever the descriptor is
		// consumed.
		get { return _value; }
		set { _value = value; }
	}
}

}
