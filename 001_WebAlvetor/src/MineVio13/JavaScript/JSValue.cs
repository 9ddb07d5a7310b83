/*
 * Wraps a native JavaScript engine value handle in a managed object and routes every query,
 * conversion, property operation and call through the owning context's _invoke bridge. Handles
 * returned by the bridge become wrappers again through New, which turns a zero handle into null.
 * New also reuses the context's shared undefined, null, true and false instances, so those results
 * can be compared by reference. Equals and GetHashCode are paired so that primitive values the
 * engine calls strictly equal also hash alike. The nested List adapts a native block of handles
 * and builds each element with the same factory.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.FlashEngine;
using WebAlvetor.MineVio14.Internal.JSUtils;

namespace WebAlvetor.MineVio13.JavaScript
{
	[Category("Settings"), Description("JavaScript value class for values in the JavaScript engine.")]
	public sealed class JSValue : IJSValue
	{
		/// <summary>
		/// The context owns the _invoke bridge that every member uses, so a wrapper is only as
		/// usable as its context.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] JSContext _context;
		/// <summary>
		/// Raw engine handle, kept internal so that other wrappers (for example the argument of
		/// SetProperty) can hand it straight to the bridge.
		/// </summary>
		internal IntPtr _v;
		/// <summary>
		/// Stores the handle without checks, so New is the path that applies the null mapping and
		/// the shared singletons.
		/// </summary>
		internal JSValue(JSContext context, IntPtr v) { _context = context; _v = v; }
		internal static JSValue New(JSContext context, IntPtr v)
		{
			// A zero handle means no value, and callers receive null rather than a wrapper around
			// nothing.
			if (v == IntPtr.Zero) { return null; }
			switch (context._invoke.GetJSValueType(v))
			{
				case JSValueType.Undefined: return context.JSUndefined;
				case JSValueType.Null: return context.JSNull;
				// A Boolean handle holding false yields context.JSFalse instead of a new wrapper,
				// whatever handle the engine returned.
				case JSValueType.Boolean: return context._invoke.GetBooleanBool(v) ? context.JSTrue : context.JSFalse;
			}
			// Every type other than undefined, null and Boolean gets a fresh wrapper, so two
			// wrappers may hold the same handle; Equals accounts for this.
			return new JSValue(context, v);
		}
		IJSValue.TypeCodeT IJSValue.TypeCode { get { return IJSValue.TypeCodeT.Value; } }
		IntPtr IJSValue.GetValue() { return _v; }
		[Category("Settings"), Description("Gets the type of the value.")]
		public JSValue.Type ValueType { get { return (JSValue.Type)_context._invoke.GetJSValueType(_v); } }
		[Category("Settings"), Description("Determines whether the specified object is strictly equal to this object.")]
		public override bool Equals(object obj) { JSValue v = obj as JSValue; return v != null && (_v == v._v || _context._invoke.StrictEquals(_v, v._v)); }
		[Category("Settings"), Description("Gets a hash code of this JavaScript value.")]
		public override int GetHashCode()
		{
			// Primitive types hash by content rather than by handle, so two strictly equal strings
			// held in different handles still land in the same bucket.
			switch (ValueType)
			{
				case Type.Undefined: return _context._invoke.UndefinedV.GetHashCode();
				case Type.Null: return _context._invoke.NullV.GetHashCode();
				case Type.Number: return GetNumberDouble().GetHashCode();
				case Type.String: return GetString().GetHashCode();
				case Type.Boolean: return GetBooleanBool() ? _context._invoke.TrueV.GetHashCode() : _context._invoke.FalseV.GetHashCode();
			}
			// Every other type hashes the handle itself.
			return _v.GetHashCode();
		}
		[Category("Settings"), Description("Gets the object ID of the IndirectObject in the PDF document.")]
		public int GetDocObjectID() { return _context._invoke.GetDocObjectID(_v); }
		[Category("Settings"), Description("Gets the Boolean value of this Boolean value.")]
		public bool GetBooleanBool() { return _context._invoke.GetBooleanBool(_v); }
		[Category("Settings"), Description("Gets the Double value of this number.")]
		public double GetNumberDouble() { return _context._invoke.GetNumberDouble(_v); }
		[Category("Settings"), Description("Gets the Int32 value of this number.")]
		public int GetNumberInt() { return _context._invoke.GetNumberInt(_v); }
		[Category("Settings"), Description("Gets the length of this string.")]
		public int GetStringLength() { return _context._invoke.GetStringLength(_v); }
		[Category("Settings"), Description("Gets the String value of this string.")]
		public string GetString() { return _context._invoke.GetString(_v); }
		[Category("Settings"), Description("Gets the Boolean value of this value converted to Boolean value using the standard JavaScript conversion.")]
		public bool GetValueBool() { return _context._invoke.GetBooleanBool(_context._invoke.ToJSBoolean(_v)); }
		[Category("Settings"), Description("Gets the Double value of this value converted to number using the standard JavaScript conversion.")]
		public double GetValueDouble() { return _context._invoke.GetNumberDouble(_context._invoke.ToJSNumber(_v)); }
		[Category("Settings"), Description("Gets the Int32 value of this value converted to number using the standard JavaScript conversion.")]
		public int GetValueInt() { return _context._invoke.GetNumberInt(_context._invoke.ToJSNumber(_v)); }
		[Category("Settings"), Description("Gets the String value of this value converted to string using the standard JavaScript conversion.")]
		public string GetValueString() { return _context._invoke.GetString(_context._invoke.ToJSString(_v)); }
		[Category("Settings"), Description("Gets the converted Boolean value.")]
		public JSValue ToJSBoolean() { return New(_context, _context._invoke.ToJSBoolean(_v)); }
		[Category("Settings"), Description("Gets the converted number.")]
		public JSValue ToJSNumber() { return New(_context, _context._invoke.ToJSNumber(_v)); }
		[Category("Settings"), Description("Gets the converted string.")]
		public JSValue ToJSString() { return New(_context, _context._invoke.ToJSString(_v)); }
		[Category("Settings"), Description("Gets the converted object.")]
		public JSValue ToJSObject() { return New(_context, _context._invoke.ToJSObject(_v)); }
		[Category("Settings"), Description("Gets this object's property.")]
		public JSValue GetProperty(string name) { if (name == null) { throw new ArgumentNullException(Strings.Get(1513035617)); } return New(_context, _context._invoke.GetProperty(_v, name)); }
		[Category("Settings"), Description("Sets this object's property.")]
		public void SetProperty(string name, JSValue v) { if (name == null) { throw new ArgumentNullException(Strings.Get(1513035644)); } if (v == null) { throw new ArgumentNullException(Strings.Get(1513035595)); } _context._invoke.SetProperty(_v, name, v._v); }
		[Category("Settings"), Description("Determines whether this object has a property.")]
		public bool HasProperty(string name) { if (name == null) { throw new ArgumentNullException(Strings.Get(1513035590)); } return _context._invoke.HasProperty(_v, name); }
		[Category("Settings"), Description("Deletes this object's property.")]
		public JSValue DeleteProperty(string name) { if (name == null) { throw new ArgumentNullException(Strings.Get(1513035613)); } return New(_context, _context._invoke.DeleteProperty(_v, name)); }
		[Category("Settings"), Description("Defines this object's own property.")]
		public void DefineProperty(string name, object value) { if (name == null) { throw new ArgumentNullException(Strings.Get(1513035560)); } if (value == null) { throw new ArgumentNullException(Strings.Get(1513035559)); } _context._invoke.DefineProperty(_v, name, value); }
		[Category("Settings"), Description("Defines a list of this object's own properties.")]
		public void DefineProperties(IEnumerable<KeyValuePair<string, object>> props)
		{
			if (props == null) { throw new ArgumentNullException(Strings.Get(1513035570)); }
			// pp starts as null and is passed by reference to each DefineJSProperty call, letting
			// the bridge carry state from one entry to the next.
			KeyValueList<object, IntPtr> pp = null;
			foreach (var p in props)
			{
				// Entries are checked as they are enumerated, so a null key or value partway
				// through throws after the earlier entries are already defined.
				if (p.Key == null) { throw new ArgumentNullException(Strings.Get(1512966343)); }
				if (p.Value == null) { throw new ArgumentNullException(Strings.Get(1513024315)); }
				_context._invoke.DefineJSProperty(_v, p.Key, p.Value, ref pp);
			}
		}
		[Category("Settings"), Description("Calls this function.")]
		public JSValue Call(IList<JSValue> args) { if (args == null) { throw new ArgumentNullException(Strings.Get(1513035529)); } if (args.Count <= 0) { throw new ArgumentOutOfRangeException(Strings.Get(1513035524), Strings.Get(1513024281)); } return New(_context, _context._invoke.CallFunc(_v, args, args.Count)); }
		/// <summary>
		/// Adapts the base list over native handles by overriding NewValue, so every element passes
		/// through New and a zero handle reads as null.
		/// </summary>
		internal sealed class List : JSValueList<JSValue>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] JSContext _context;
			public List(JSContext context, IntPtr p, int count) : base(p, count) { _context = context; }
			protected override JSValue NewValue(IntPtr v) { return New(_context, v); }
		}
		[Category("Settings"), Description("JavaScript value type.")]
		public enum Type { [Category("Settings"), Description("JavaScript undefined type.")] Undefined = 0, [Category("Settings"), Description("JavaScript null type.")] Null = 1, [Category("Settings"), Description("JavaScript number type.")] Number = 2, [Category("Settings"), Description("JavaScript string type.")] String = 3, [Category("Settings"), Description("JavaScript Boolean type.")] Boolean = 4, [Category("Settings"), Description("JavaScript object type.")] Object = 5, [Category("Settings"), Description("JavaScript function object type.")] Function = 6, [Category("Settings"), Description("JavaScript error object type.")] Error = 7, [Category("Settings"), Description("JavaScript array object type.")] Array = 8, [Category("Settings"), Description("JavaScript symbol type.")] Symbol = 9, [Category("Settings"), Description("JavaScript ArrayBuffer object type.")] ArrayBuffer = 10, [Category("Settings"), Description("JavaScript typed array object type.")] TypedArray = 11, [Category("Settings"), Description("JavaScript DataView object type.")] DataView = 12 }
	}
}
