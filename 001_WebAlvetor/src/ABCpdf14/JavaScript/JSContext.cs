/*
 * Wraps one JavaScript engine session bound to a PDF Doc and hands out JSValue wrappers for engine
 * handles. Every engine operation goes through the _invoke bridge, which JSOptions assigns right
 * after constructing the context, so the members here depend on that assignment having happened.
 * Undefined, null, true, false and the global object are wrapped once, on first use, and then
 * cached. The ConvertToJS overloads and JSValue.New return those cached instances, so these values
 * can be compared by reference.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

using JD = WebAlvetor.ABCpdf14.Internal.JSUtils;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf14.JavaScript
{
/// <summary>The JavaScript context class.</summary>
[Category( "Settings" ),  Description( "JavaScript context class." )]
public sealed class JSContext : JD.IJSContext<JSValue>
{
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private Doc _doc;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private JSOptions _options;

	/// <summary>
	/// Set by JSOptions.NewInvoke after construction, not by the constructor; every value property
	/// and conversion below calls through it.
	/// </summary>
	internal JD.JSInvoke<JSCallInfo, JSValue> _invoke;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private JSValue _undefined;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private JSValue _null;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private JSValue _true;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private JSValue _false;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private JSValue _globalObject;

	/// <summary>
	/// Leaves _invoke unset; the caller must assign it before any value property or conversion is
	/// used.
	/// </summary>
	internal JSContext( Doc doc, JSOptions options )
	{
		_doc = doc;
		_options = options;
	}



	/// <summary>
	/// Clears only the bridge reference; the cached JSValue fields are kept.
	/// </summary>
	void JD.IJSContext<JSValue>.Dispose()
	{
		_invoke = null;
	}

	/// <summary>Gets the PDF document on which JavaScript code runs.</summary>
	[Category( "Settings" ), Description( "Gets the PDF document on which JavaScript code runs." )]
	public Doc Doc
	{
		get { return _doc; }
	}

	/// <summary>Gets the options for running JavaScript code.</summary>
	[Category( "Settings" ), Description( "Gets the options for running JavaScript code." )]
	public JSOptions Options
	{
		get { return _options; }
	}

	/// <summary>Gets the JavaScript undefined value.</summary>
	[Category( "Settings" ), Description( "Gets the JavaScript undefined value." )]
	public JSValue JSUndefined
	{
		get
		{
// Created on first read and reused afterwards, so each undefined returned by this context,
// including through JSValue.New, is this one instance.
if ( _undefined == null ) _undefined = new JSValue( this, _invoke.UndefinedV );
return _undefined;
		}
	}

	/// <summary>Gets the JavaScript null value.</summary>
	[Category( "Settings" ), Description( "Gets the JavaScript null value." )]
	public JSValue JSNull
	{
		get
		{
if ( _null == null ) _null = new JSValue( this, _invoke.NullV );
return _null;
		}
	}

	/// <summary>Gets the JavaScript true value.</summary>
	[Category( "Settings" ), Description( "Gets the JavaScript true value." )]
	public JSValue JSTrue
	{
		get
		{
if ( _true == null ) _true = new JSValue( this, _invoke.TrueV );
return _true;
		}
	}

	/// <summary>Gets the JavaScript false value.</summary>
	[Category( "Settings" ), Description( "Gets the JavaScript false value." )]
	public JSValue JSFalse
	{
		get
		{
if ( _false == null ) _false = new JSValue( this, _invoke.FalseV );
return _false;
		}
	}

	/// <summary>Gets the JavaScript global object.</summary>
	[Category( "Settings" ), Description( "Gets the JavaScript global object." )]
	public JSValue GlobalObject
	{
		get
		{
// The global object handle is fetched from the engine once, and the same wrapper is returned
// afterwards.
if ( _globalObject == null ) _globalObject = new JSValue( this, _invoke.GetGlobalObject() );
return _globalObject;
		}
	}


	JSValue JD.IJSContext<JSValue>.NewValue( IntPtr a )
	{
// A zero handle means no value and yields null rather than JSUndefined.
if ( a != IntPtr.Zero ) return new JSValue( this, a );
return null;
	}

	/// <summary>Disposes of a delegate used to create a JavaScript function.</summary>
	[Category( "Settings" ), Description( "Disposes of a delegate used to create a JavaScript function." )]
	public void DisposeOfCallback( Func<JSCallInfo, object> func )
	{
_invoke.DisposeOfCallback( func );
	}


	#region "Boolean"
	
	/// <summary>Gets a JavaScript value.</summary>
	[Category( "Settings" ), Description( "Gets a JavaScript value." )]
	public JSValue ConvertToJS( bool v )
	{
// Returns the cached instances, so ConvertToJS(false) is the same object as JSFalse.
if ( !v ) return JSFalse;
return JSTrue;
	} 
	#endregion

	#region "Number"
	
	/// <summary>Gets a JavaScript value.</summary>
	[Category( "Settings" ), Description( "Gets a JavaScript value." )]
	public JSValue ConvertToJS( double v )
	{
return JSValue.New( this, _invoke.GetJSNumber( v ) );
	}
	
	/// <summary>Gets a JavaScript value.</summary>
	[Category( "Settings" ), Description( "Gets a JavaScript value." )]
	public JSValue ConvertToJS( int v )
	{
return JSValue.New( this, _invoke.GetJSNumber( v ) );
	}
	
	/// <summary>Gets a JavaScript value.</summary>
	[Category( "Settings" ), Description( "Gets a JavaScript value." )]
	public JSValue ConvertToJS( long v )
	{
return JSValue.New( this, _invoke.GetJSNumber( v ) );
	} 
	#endregion

	#region "String"
	
	/// <summary>Gets a JavaScript value.</summary>
	[Category( "Settings" ), Description( "Gets a JavaScript value." )]
	public JSValue ConvertToJS( string v )
	{
// A null string gives null, not JSNull; use JSNull for a JavaScript null.
if ( v != null ) return JSValue.New( this, _invoke.GetJSString( v ) );
return null;
	} 
	#endregion

	#region "Function"
	
	/// <summary>Gets a JavaScript value.</summary>
	public JSValue ConvertToJS( Func<JSCallInfo, object> v )
	{
// Unlike the other overloads, this returns the bridge's result directly without passing it through
// JSValue.New.
return _invoke.CreateFunc( v );
	} 
	#endregion

	#region "Other"
	
	/// <summary>Gets a JavaScript value.</summary>
	[Category( "Settings" ), Description( "Gets a JavaScript value." )]
	public JSValue ConvertToJS( object v )
	{
// The checks run in order. A null gives null, and an existing JSValue is returned unchanged. A
// bool maps to the cached true or false. Any other IJSValue reporting Undefined or Null maps to
// the cached singleton. Everything else goes to the bridge, for example a boxed 3.5 or an IJSValue
// reporting Value.
if ( v == null ) return null;
JSValue jv = v as JSValue;
if ( jv != null ) return jv;
if ( v is bool ) { bool bv = (bool)v; return ConvertToJS( bv ); }
JD.IJSValue jvi = v as JD.IJSValue;
if ( jvi != null )
{
	switch ( jvi.TypeCode )
	{
	case JD.IJSValue.TypeCodeT.Undefined: return JSUndefined;
	case JD.IJSValue.TypeCodeT.Null: return JSNull;
	}
}
return JSValue.New( this, _invoke.GetJSValue( v ) );
	} 
	#endregion


	/// <summary>Creates a JavaScript object.</summary>
	[Category( "Settings" ), Description( "Creates a JavaScript object." )]
	public JSValue CreateObject()
	{
// The new object handle is wrapped through JSValue.New, which turns a zero handle into null.
return JSValue.New( this, _invoke.CreateObj() );
	}

	/// <summary>Gets the Field prototype object.</summary>
	[Category( "Settings" ), Description( "Gets the Field prototype object." )]
	public JSValue GetFieldPrototype()
	{
return JSValue.New( this, _invoke.GetFieldPrototype() );
	}
}

}
