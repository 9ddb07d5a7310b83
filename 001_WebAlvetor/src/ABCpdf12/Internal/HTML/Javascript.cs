/*
 * Generates JavaScript source text for an HTML export and writes it to a TextWriter that this
 * class takes over. Callers register function names per page with AddFunction, which keeps them in
 * a dictionary sorted by page ID. Nothing is written for these names until Close: it emits one
 * wrapper function per page that calls the registered names, then closes the writer.
 * WriteUtilFunctions writes the fixed helper functions at once, so it has to run while the writer
 * is still open. Dispose closes the writer without emitting the per-page wrappers.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Internal.HTML {
internal sealed class Javascript : IDisposable
{ 
	/// <summary>
	/// The writer becomes owned by this object, because both Close and Dispose close it.
	/// </summary>
	public Javascript( System.IO.TextWriter writer ) { 
		mWriter = writer;
		mMainFunction = Write.EngineDetails.HTMLMainFunction;
		mUtilFunctionName = Write.EngineDetails.HTMLUtilsFunction;
		mEventFunctionName = Write.EngineDetails.HTMLEventFunction;
	}

	/// <summary>
	/// A second Close, or a Close after Dispose, does nothing because mWriter is already null.
	/// </summary>
	public void Close() {
		if( mWriter != null ) { 
			WriteMainFunction();
			mWriter.Close();
			mWriter = null;
		}
	}

	public void Dispose() {
		if( mWriter != null ) { 
			mWriter.Dispose();
			mWriter = null;
		}
	}

	private void WriteUtils() { 
		// This overload formats its arguments, so the doubled brace comes out as a single '{'.
		mWriter.WriteLine( "function {0}() {{", mUtilFunctionName );
		mWriter.WriteLine( "	var px = String( 'px' );" );
		mWriter.WriteLine( "	var em = String( 'em' );" );
		// In the emitted script, isPx gives an empty string for a value equal to '0' and otherwise
		// appends 'px'; isNum does the same with 'em'.
		mWriter.WriteLine( "	var isPx = function( val ) {{ return String( val == '0' ? '' : val + px ); }};" );
		mWriter.WriteLine( "	var isNum = function( val ) {{ return val == '0' ? '' : val + em; }};" );
		mWriter.WriteLine( "}" );
	}

	private void WriteEvents() { 
		mWriter.WriteLine( "function {0}() {{", mEventFunctionName );
		mWriter.WriteLine( "	var touching = 0;" );
		mWriter.WriteLine( "	var hovering = 0;" );
		mWriter.WriteLine( "	var findParent = function( obj, nodeValue ) {{" );
		mWriter.WriteLine( "		var top = str.current;" );
		// findParent climbs from obj towards nodeValue by upper-cased node name and gives null
		// once it meets the nearest DIV ancestor found here.
		mWriter.WriteLine( "		while( ( top = top.parentNode ) && top.nodeName.toUpperCase() != 'DIV' ) {{ }}" );
		mWriter.WriteLine( "		while( obj && obj.nodeName.toUpperCase() != nodeValue ) {{ if( obj == top ) return null; obj = obj.parentNode; }}" );
		mWriter.WriteLine( "		return obj;" );
		mWriter.WriteLine( "	}};" );
		mWriter.WriteLine( "}" );
	}

	public void WriteUtilFunctions() { 
		WriteUtils();
		WriteEvents();
	}

	/// <summary>
	/// Pages come out in ascending ID order, and each page's names are called in the order they
	/// were added. For example, adding ("a",3), ("b",1) and ("c",3) yields f1 calling b, then f3
	/// calling a and c.
	/// </summary>
	private void WriteMainFunction() { 
		foreach( KeyValuePair<uint,List<string>> kp in mFunctions ) { 
			mWriter.WriteLine( "function {0}() {{", GetFunctionForPage( kp.Key ) );
			List<string> funcs = kp.Value;
			for( int count = 0; count < funcs.Count; count++ ) { 
				mWriter.WriteLine( "{0}();", funcs[count] );
			}
			mWriter.WriteLine( "}" );
		}
	}

	public void AddFunction( string functionName, uint pageID ) { 
		List<string> pageFunctions;
		if( !mFunctions.TryGetValue( pageID, out pageFunctions ) ) { 
			mFunctions.Add( pageID, pageFunctions = new List<string>() );
		}
		pageFunctions.Add( functionName );
	}
	
	/// <summary>
	/// Page 7 gives "f7". WriteMainFunction names its wrappers through this method, so the two
	/// always agree.
	/// </summary>
	public string GetFunctionForPage( uint pageID ) { 
		return string.Format( "f{0}", pageID );
	}

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private string mMainFunction;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private string mUtilFunctionName;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private string mEventFunctionName;

	public string MainFunction { get{ return mMainFunction; } }

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private SortedDictionary<uint,List<string>> mFunctions = new SortedDictionary<uint,List<string>>();

	/// <summary>
	/// This is the live dictionary, so any changes made before Close change what Close writes.
	/// </summary>
	public IDictionary<uint,List<string>> Functions { get { return mFunctions; } }

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private System.IO.TextWriter mWriter;

	public TextWriter Writer { get { return mWriter; } }
}}
