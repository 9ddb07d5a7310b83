/*
 * Wraps a single engine value handle together with the JSContext whose bridge interprets it.
 * JSValue.New is the usual way to get an instance: it turns a zero handle into null and reuses the
 * context's cached undefined, null, true and false wrappers. Most members that return values go
 * through New. Typed readers such as GetNumberDouble read a handle of that type as is, whereas the
 * GetValue* readers first run the engine's conversion. Equality is strict equality, and hashing
 * follows the value's type so that strictly equal primitives hash alike.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

using JD = WebAlvetor.ABCpdf14.Internal.JSUtils;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf14.JavaScript
{
/// <summary>JavaScript value class for values in the JavaScript engine.</summary>
[Category( "Settings" ), Description( "JavaScript value class for values in the JavaScript engine." )]
public sealed class JSValue : JD.IJSValue
{
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private JSContext _context;

	/// <summary>
	/// Internal so that the bridge calls can pass it back to the engine, as SetProperty does with
	/// its argument's handle.
	/// </summary>
	internal IntPtr _v;

	/// <summary>
	/// Wraps the handle as is; callers that may get a zero handle or a primitive go through New
	/// instead.
	/// </summary>
	internal JSValue( JSContext context, IntPtr v )
	{
_context = context; _v = v;
	}

	internal static JSValue New( JSContext context, IntPtr v )
	{
// For example, a handle of type Boolean holding false returns context.JSFalse rather than a new
// wrapper, so all false values share one instance.
if ( v == IntPtr.Zero ) return null;
switch ( context._invoke.GetJSValueType( v ) )
{
case JD.JSValueType.Undefined: return context.JSUndefined;
case JD.JSValueType.Null: return context.JSNull;
case JD.JSValueType.Boolean: if ( !context._invoke.GetBooleanBool( v ) ) return context.JSFalse; return context.JSTrue;
default: return new JSValue( context, v );
}
	}

	JD.IJSValue.TypeCodeT JD.IJSValue.TypeCode
	{
		// Always Value, including for the cached undefined and null instances; those are told
		// apart by ValueType instead.
		get { return JD.IJSValue.TypeCodeT.Value; }
	}

	IntPtr JD.IJSValue.GetValue()
	{
return _v;
	}



	/// <summary>The JavaScript value type.</summary>
	[Category( "Settings" ), Description( "JavaScript value type." )]
	public enum Type : int
	{
#pragma warning disable 1591
		/// <summary>
		/// ValueType casts the engine's type code straight to this enum, so these numbers must keep
		/// matching those codes.
		/// </summary>
		[Category( "Settings" ), Description( "JavaScript undefined type." )]
		Undefined = 0,
		[Category( "Settings" ), Description( "JavaScript null type." )]
		Null = 1,
		[Category( "Settings" ), Description( "JavaScript number type." )]
		Number = 2,
		[Category( "Settings" ), Description( "JavaScript string type." )]
		String = 3,
		[Category( "Settings" ), Description( "JavaScript Boolean type." )]
		Boolean = 4,
		[Category( "Settings" ), Description( "JavaScript object type." )]
		Object = 5,
		[Category( "Settings" ), Description( "JavaScript function object type." )]
		Function = 6,
		[Category( "Settings" ), Description( "JavaScript error object type." )]
		Error = 7,
		[Category( "Settings" ), Description( "JavaScript array object type." )]
		Array = 8,
		[Category( "Settings" ), Description( "JavaScript symbol type." )]
		Symbol = 9,
		[Category( "Settings" ), Description( "JavaScript ArrayBuffer object type." )]
		ArrayBuffer = 10,
		[Category( "Settings" ), Description( "JavaScript typed array object type." )]
		TypedArray = 11,
		[Category( "Settings" ), Description( "JavaScript DataView object type." )]
		DataView = 12
#pragma warning restore 1591
	}


	/// <summary>
	/// Turns a native block of count handles into JSValue items, each built through New. Zero
	/// handles come out as null and primitives as the cached instances.
	/// </summary>
	internal sealed class List : JD.JSValueList<JSValue>
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private JSContext _context;

		public List( JSContext context, IntPtr p, int count )
			: base( p, count )
		{
_context = context;
		}

		protected override JSValue NewValue( IntPtr v )
		{
return JSValue.New( _context, v );
		}
	}



	/// <summary>Gets the type of the value.</summary>
	[Category( "Settings" ), Description( "Gets the type of the value." )]
	public Type ValueType
	{
		// Asks the engine on every read; nothing is cached on the wrapper.
		get { return (Type)_context._invoke.GetJSValueType( _v ); }
	}



	/// <summary>Determines whether the specified object is strictly equal to this object.</summary>
	[Category( "Settings" ), Description( "Determines whether the specified object is strictly equal to this object." )]
	public override bool Equals( object obj )
	{
JSValue v = obj as JSValue;
if ( v != null )
{
	// The same handle is equal without asking the engine. Otherwise the engine's strict equality
	// decides, so two wrappers of separate handles both holding the number 2 are equal.
	if ( _v == v._v ) return true;
	return _context._invoke.StrictEquals( _v, v._v );
}
return false;
	}

	/// <summary>Gets a hash code of this JavaScript value.</summary>
	[Category( "Settings" ), Description( "Gets a hash code of this JavaScript value." )]
	public override int GetHashCode()
	{
// Hashes primitives by content so the result agrees with Equals. Two different handles holding the
// string "a" both hash as "a".GetHashCode(), and every Boolean hashes as the cached true or false
// handle. Other types hash by the handle itself.
switch ( ValueType )
{
case Type.Undefined: return _context._invoke.UndefinedV.GetHashCode();
case Type.Null: return _context._invoke.NullV.GetHashCode();
case Type.Number: return GetNumberDouble().GetHashCode();
case Type.String: return GetString().GetHashCode();
case Type.Boolean: if ( !GetBooleanBool() ) return _context._invoke.FalseV.GetHashCode(); return _context._invoke.TrueV.GetHashCode();
default: return _v.GetHashCode();
}
	}

	/// <summary>Gets the object ID of the IndirectObject in the PDF document.</summary>
	[Category( "Settings" ), Description( "Gets the object ID of the IndirectObject in the PDF document." )]
	public int GetDocObjectID()
	{
return _context._invoke.GetDocObjectID( _v );
	}


	/// <summary>Gets the Boolean value of this Boolean value.</summary>
	[Category( "Settings" ), Description( "Gets the Boolean value of this Boolean value." )]
	public bool GetBooleanBool()
	{
return _context._invoke.GetBooleanBool( _v );
	}

	/// <summary>Gets the Double value of this number.</summary>
	[Category( "Settings" ), Description( "Gets the Double value of this number." )]
	public double GetNumberDouble()
	{
return _context._invoke.GetNumberDouble( _v );
	}

	/// <summary>Gets the Int32 value of this number.</summary>
	[Category( "Settings" ), Description( "Gets the Int32 value of this number." )]
	public int GetNumberInt()
	{
return _context._invoke.GetNumberInt( _v );
	}


	/// <summary>Gets the length of this string.</summary>
	[Category( "Settings" ), Description( "Gets the length of this string." )]
	public int GetStringLength()
	{
return _context._invoke.GetStringLength( _v );
	}

	/// <summary>Gets the String value of this string.</summary>
	[Category( "Settings" ), Description( "Gets the String value of this string." )]
	public string GetString()
	{
return _context._invoke.GetString( _v );
	}



	/// <summary>Gets the Boolean value of this value converted to Boolean value using the standard JavaScript conversion.</summary>
	[Category( "Settings" ), Description( "Gets the Boolean value of this value converted to Boolean value using the standard JavaScript conversion." )]
	public bool GetValueBool()
	{
// Converts with the engine first, so the string "0" gives true while the number 0 gives false.
return _context._invoke.GetBooleanBool( _context._invoke.ToJSBoolean( _v ) );
	}

	/// <summary>Gets the Double value of this value converted to number using the standard JavaScript conversion.</summary>
	[Category( "Settings" ), Description( "Gets the Double value of this value converted to number using the standard JavaScript conversion." )]
	public double GetValueDouble()
	{
return _context._invoke.GetNumberDouble( _context._invoke.ToJSNumber( _v ) );
	}

	/// <summary>Gets the Int32 value of this value converted to number using the standard JavaScript conversion.</summary>
	[Category( "Settings" ), Description( "Gets the Int32 value of this value converted to number using the standard JavaScript conversion." )]
	public int GetValueInt()
	{
// Converts to a number first, then reads it as Int32 through the bridge.
return _context._invoke.GetNumberInt( _context._invoke.ToJSNumber( _v ) );
	}

	/// <summary>Gets the String value of this value converted to string using the standard JavaScript conversion.</summary>
	[Category( "Settings" ), Description( "Gets the String value of this value converted to string using the standard JavaScript conversion." )]
	public string GetValueString()
	{
return _context._invoke.GetString( _context._invoke.ToJSString( _v ) );
	}



	/// <summary>Gets the converted Boolean value.</summary>
	[Category( "Settings" ), Description( "Gets the converted Boolean value." )]
	public JSValue ToJSBoolean()
	{
// The result goes through New, so converting any value yields JSTrue or JSFalse.
return New( _context, _context._invoke.ToJSBoolean( _v ) );
	}

	/// <summary>Gets the converted number.</summary>
	[Category( "Settings" ), Description( "Gets the converted number." )]
	public JSValue ToJSNumber()
	{
return New( _context, _context._invoke.ToJSNumber( _v ) );
	}

	/// <summary>Gets the converted string.</summary>
	[Category( "Settings" ), Description( "Gets the converted string." )]
	public JSValue ToJSString()
	{
return New( _context, _context._invoke.ToJSString( _v ) );
	}

	/// <summary>Gets the converted object.</summary>
	[Category( "Settings" ), Description( "Gets the converted object." )]
	public JSValue ToJSObject()
	{
return New( _context, _context._invoke.ToJSObject( _v ) );
	}


	/// <summary>Gets this object's property.</summary>
	[Category( "Settings" ), Description( "Gets this object's property." )]
	public JSValue GetProperty( string name )
	{
// A null name is rejected before the engine is reached.
if ( name == null ) throw new ArgumentNullException( 1512677021.ToComString() );
return New( _context, _context._invoke.GetProperty( _v, name ) );
	}

	/// <summary>Sets this object's property.</summary>
	[Category( "Settings" ), Description( "Sets this object's property." )]
	public void SetProperty( string name, JSValue v )
	{
if ( name == null ) throw new ArgumentNullException( 1512676968.ToComString() );
// The value must be a wrapper; pass context.JSNull or JSUndefined to store those values, since a
// C# null is rejected.
if ( v == null ) throw new ArgumentNullException( 1512676967.ToComString() );
_context._invoke.SetProperty( _v, name, v._v );
	}

	/// <summary>Determines whether this object has a property.</summary>
	[Category( "Settings" ), Description( "Determines whether this object has a property." )]
	public bool HasProperty( string name )
	{
if ( name == null ) throw new ArgumentNullException( 1512676978.ToComString() );
return _context._invoke.HasProperty( _v, name );
	}

	/// <summary>Deletes this object's property.</summary>
	[Category( "Settings" ), Description( "Deletes this object's property." )]
	public JSValue DeleteProperty( string name )
	{
if ( name == null ) throw new ArgumentNullException( 1512676937.ToComString() );
return New( _context, _context._invoke.DeleteProperty( _v, name ) );
	}

	/// <summary>Defines this object's own property.</summary>
	[Category( "Settings" ), Description( "Defines this object's own property." )]
	public void DefineProperty( string name, object value )
	{
if ( name == null ) throw new ArgumentNullException( 1512676932.ToComString() );
if ( value == null ) throw new ArgumentNullException( 1512676947.ToComString() );
// Unlike SetProperty, the value is any non-null object, handed to the bridge as is.
_context._invoke.DefineProperty( _v, name, value );
	}

	/// <summary>Defines a list of this object's own properties.</summary>
	[Category( "Settings" ), Description( "Defines a list of this object's own properties." )]
	public void DefineProperties( IEnumerable<KeyValuePair<string, object>> props )
	{
if ( props == null ) throw new ArgumentNullException( 1512676910.ToComString() );
// part is passed by ref to every DefineJSProperty call, so whatever one pair builds is carried
// into the next.
FlashEngine.KeyValueList<object, IntPtr> part = null;
foreach ( KeyValuePair<string, object> pair in props )
{
	// Checked pair by pair inside the loop, so pairs before a null key or value are already
	// defined when the exception is thrown.
	if ( pair.Key == null ) throw new ArgumentNullException( 1512966343.ToComString() );
	if ( pair.Value == null ) throw new ArgumentNullException( 1513024315.ToComString() );
	_context._invoke.DefineJSProperty( _v, pair.Key, pair.Value, ref part );
}
	}

	/// <summary>Calls this function.</summary>
	[Category( "Settings" ), Description( "Calls this function." )]
	public JSValue Call( IList<JSValue> args )
	{
if ( args == null ) throw new ArgumentNullException( 1512676901.ToComString() );
// An empty list throws before the engine is called; otherwise the list and its count are both
// passed to the bridge.
if ( args.Count <= 0 ) throw new ArgumentOutOfRangeException( 1512676912.ToComString(), 1513024281.ToComString() );
return New( _context, _context._invoke.CallFunc( _v, args, args.Count ) );
	}
}

}
