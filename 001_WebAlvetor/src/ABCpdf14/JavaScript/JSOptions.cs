/*
 * Holds the settings for a JavaScript run and acts as the factory for the context, its bridge and
 * per-call info objects. LoadGlobals starts as true. SetUp handlers are combined into one
 * multicast delegate, which the bridge reads through the interface property.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.IO.Compression;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using System.Threading;

using JD = WebAlvetor.ABCpdf14.Internal.JSUtils;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf14.JavaScript
{
/// <summary>The options class for running JavaScript code.</summary>
[Category( "Settings" ), Description( "The options class for running JavaScript code." )]
public sealed class JSOptions : JD.IJSOptions<JSCallInfo, JSValue>
{
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private bool _loadGlobals;
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private Func<JSCallInfo, object> _setUp;

	/// <summary>Creates a new options object for running JavaScript code.</summary>
	[Category( "Settings" ), Description( "Creates a new options object for running JavaScript code." )]
	public JSOptions()
	{
LoadGlobals = true;
	}

	/// <summary>Gets or sets whether to create certain predefined global variables and execute some JavaScript code defined in the document.</summary>
	[Category( "Settings" ), Description( "Gets or sets whether to create certain predefined global variables and execute some JavaScript code defined in the document." )]
	public bool LoadGlobals
	{
		get { return _loadGlobals; }
		set { _loadGlobals = value; }
	}

	/// <summary>Occurs after the JavaScript engine is initialized and before the specified JavaScript code is executed.</summary>
	[Category( "Settings" ), Description( "Occurs after the JavaScript engine is initialized and before the specified JavaScript code is executed." )]
	public event Func<JSCallInfo, object> SetUp
	{
		add
		{
Func<JSCallInfo, object> had, cha, was;
had = _setUp;
// Adds without a lock: read the delegate, combine, and publish with CompareExchange only if _setUp
// still holds what was read, else retry. If another thread adds a handler in between, the exchange
// returns that thread's delegate, the loop repeats, and both handlers are kept.
do { was = had; cha = (Func<JSCallInfo, object>)Delegate.Combine( was, value ); had = Interlocked.CompareExchange( ref _setUp, cha, was ); } while( had != was );
		}
		remove
		{
Func<JSCallInfo, object> had, cha, was;
had = _setUp;
// Same compare-and-retry loop using Delegate.Remove.
do { was = had; cha = (Func<JSCallInfo, object>)Delegate.Remove( was, value ); had = Interlocked.CompareExchange( ref _setUp, cha, was ); } while( had != was );
		}
	}

	Func<JSCallInfo, object> JD.IJSOptions<JSCallInfo, JSValue>.SetUp
	{
		get { return _setUp; }
	}

	JD.JSInvoke<JSCallInfo, JSValue> JD.IJSOptions<JSCallInfo, JSValue>.NewInvoke( object a )
	{
// The argument must be a Doc, or the cast throws.
JSContext context = new JSContext( (Doc)a, this );
// Stored on the context before returning, because the JSContext members call through _invoke.
context._invoke = new JD.JSInvoke<JSCallInfo, JSValue>( context, this );
return context._invoke;
	}

	JSCallInfo JD.IJSOptions<JSCallInfo, JSValue>.NewCall( JD.JSInvoke<JSCallInfo, JSValue> a, IntPtr b, IntPtr c, ushort d, IntPtr e )
	{
// Attaches the context that created the bridge and passes the call data through unchanged.
return new JSCallInfo( (JSContext)a._context, b, c, d, e );
	}
}

}
