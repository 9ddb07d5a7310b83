/*
 * Wraps a native JavaScript engine value handle so .NET code can inspect, convert and change it,
 * with every operation forwarded to the owning context's _invoke bridge. New is the factory: it
 * turns a zero handle into null and maps undefined, null and Boolean handles onto the context's
 * shared instances, so only other kinds get a fresh wrapper. Conversions and property reads that
 * yield values send the native result back through New, which keeps that mapping consistent.
 * Equality defers to the engine's strict equality, and hashing picks a value-based hash by type.
 * The nested List wraps a native run of handles through the same factory.
 */
namespace WebAlvetor.ABCpdf12.JavaScript
{
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO.Compression;
    using System.Reflection;
    using System.Text;

    [Category("Settings"), Description("JavaScript value class for values in the JavaScript engine.")]
    public sealed class JSValue : WebAlvetor.ABCpdf14.Internal.JSUtils.IJSValue
    {
        
        /// <summary>
        /// Owning context; its _invoke bridge performs every native call here. It is set once in
        /// the constructor and never checked for null, so a valid context must be supplied.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private JavaScript.JSContext _context;
        
        /// <summary>
        /// Native handle of the value, passed to each bridge call and returned by the interface's
        /// GetValue; Equals compares it first as a fast path.
        /// </summary>
        internal nint _v;
        
        /// <summary>
        /// Stores the pair without looking at the handle; code in this file creates instances
        /// through New, which sends undefined, null and Boolean handles to the context's shared
        /// instances instead of calling this.
        /// </summary>
        internal JSValue(JSContext context, nint v)
        {
            this._context = context;
            this._v = v;
        }
        
        internal static JavaScript.JSValue New(JSContext context, nint v)
        {
            // A zero handle means no value, so callers of GetProperty, the To* conversions and
            // Call can receive null rather than a wrapper.
            if ((v == System.IntPtr.Zero))
            {
                return null;
            }
            switch (context._invoke.GetJSValueType(v))
            {
                case WebAlvetor.ABCpdf14.Internal.JSUtils.JSValueType.Undefined:
                    return context.JSUndefined;
                case WebAlvetor.ABCpdf14.Internal.JSUtils.JSValueType.Null:
                    return context.JSNull;
                case WebAlvetor.ABCpdf14.Internal.JSUtils.JSValueType.Boolean:
                    // For example a Boolean handle whose native value is false yields
                    // context.JSFalse, so two separate false results are the same object instance.
                    if ((context._invoke.GetBooleanBool(v) == false))
                    {
                        return context.JSFalse;
                    }
                    return context.JSTrue;
                // Numbers, strings, objects and other kinds get a new wrapper on each call, so two
                // wrappers can hold equal values; Equals accounts for that.
                default:
                    return new JavaScript.JSValue(context, v);
            }
        }
        
        /// <summary>
        /// Tells consumers of the interface that this is a plain value wrapper.
        /// </summary>
        WebAlvetor.ABCpdf14.Internal.JSUtils.IJSValue.TypeCodeT WebAlvetor.ABCpdf14.Internal.JSUtils.IJSValue.TypeCode
        {
            get
            {
                return WebAlvetor.ABCpdf14.Internal.JSUtils.IJSValue.TypeCodeT.Value;
            }
        }
        
        nint WebAlvetor.ABCpdf14.Internal.JSUtils.IJSValue.GetValue()
        {
            return this._v;
        }
        
        [Category("Settings"), Description("Gets the type of the value.")]
        public JavaScript.JSValue.Type ValueType
        {
            get
            {
                // The native type code is cast straight to the nested Type enum, so the enum's
                // numeric values must line up with the engine's codes.
                return ((JavaScript.JSValue.Type)(this._context._invoke.GetJSValueType(this._v)));
            }
        }
        
        [Category("Settings"), Description("Determines whether the specified object is strictly equal to this object.")]
        public override bool Equals(object obj)
        {
            JavaScript.JSValue v = (obj as JavaScript.JSValue);
            // Identical handles count as equal without a native call; otherwise the engine's
            // strict equality decides, so the number 1 and the string "1" are not equal. A null or
            // non-JSValue argument gives false.
            return ((v != null) && ((this._v == v._v) || this._context._invoke.StrictEquals(this._v, v._v)));
        }
        
        [Category("Settings"), Description("Gets a hash code of this JavaScript value.")]
        public override int GetHashCode()
        {
            // The hash is derived from the value, not the handle, for simple kinds: two number
            // wrappers holding 2.5 with different handles both return 2.5.GetHashCode(), and
            // undefined, null and Booleans hash the context's shared handles. Other kinds fall
            // back to the handle.
            switch (this.ValueType)
            {
                case Type.Undefined:
                    return this._context._invoke.UndefinedV.GetHashCode();
                case Type.Null:
                    return this._context._invoke.NullV.GetHashCode();
                case Type.Number:
                    return this.GetNumberDouble().GetHashCode();
                case Type.String:
                    return this.GetString().GetHashCode();
                case Type.Boolean:
                    if ((this.GetBooleanBool() == false))
                    {
                        return this._context._invoke.FalseV.GetHashCode();
                    }
                    return this._context._invoke.TrueV.GetHashCode();
                default:
                    return this._v.GetHashCode();
            }
        }
        
        [Category("Settings"), Description("Gets the object ID of the IndirectObject in the PDF document.")]
        public int GetDocObjectID()
        {
            return this._context._invoke.GetDocObjectID(this._v);
        }
        
        /// <summary>
        /// Reads the handle as a Boolean without converting it; GetValueBool is the converting
        /// form. The number and string readers below follow the same split.
        /// </summary>
        [Category("Settings"), Description("Gets the Boolean value of this Boolean value.")]
        public bool GetBooleanBool()
        {
            return this._context._invoke.GetBooleanBool(this._v);
        }
        
        [Category("Settings"), Description("Gets the Double value of this number.")]
        public double GetNumberDouble()
        {
            return this._context._invoke.GetNumberDouble(this._v);
        }
        
        [Category("Settings"), Description("Gets the Int32 value of this number.")]
        public int GetNumberInt()
        {
            return this._context._invoke.GetNumberInt(this._v);
        }
        
        [Category("Settings"), Description("Gets the length of this string.")]
        public int GetStringLength()
        {
            return this._context._invoke.GetStringLength(this._v);
        }
        
        [Category("Settings"), Description("Gets the String value of this string.")]
        public string GetString()
        {
            return this._context._invoke.GetString(this._v);
        }
        
        [Category("Settings"), Description("Gets the Boolean value of this value converted to Boolean value using the standard JavaScript conversion.")]
        public bool GetValueBool()
        {
            // Two native steps: convert by JavaScript rules, then read the Boolean; for example an
            // empty string becomes false and a non-empty string true.
            return this._context._invoke.GetBooleanBool(this._context._invoke.ToJSBoolean(this._v));
        }
        
        [Category("Settings"), Description("Gets the Double value of this value converted to number using the standard JavaScript conversion.")]
        public double GetValueDouble()
        {
            // Converts first, so a string "12" reads as 12.
            return this._context._invoke.GetNumberDouble(this._context._invoke.ToJSNumber(this._v));
        }
        
        [Category("Settings"), Description("Gets the Int32 value of this value converted to number using the standard JavaScript conversion.")]
        public int GetValueInt()
        {
            // Converts to a JavaScript number first, then reads it as Int32 through the bridge.
            return this._context._invoke.GetNumberInt(this._context._invoke.ToJSNumber(this._v));
        }
        
        [Category("Settings"), Description("Gets the String value of this value converted to string using the standard JavaScript conversion.")]
        public string GetValueString()
        {
            // Converts first, so the number 5 reads as the string "5".
            return this._context._invoke.GetString(this._context._invoke.ToJSString(this._v));
        }
        
        [Category("Settings"), Description("Gets the converted Boolean value.")]
        public JSValue ToJSBoolean()
        {
            // Unlike GetValueBool this returns a wrapper, and because it goes through New the
            // result is always one of the context's shared true or false instances when the engine
            // returns a Boolean.
            return JSValue.New(this._context, this._context._invoke.ToJSBoolean(this._v));
        }
        
        [Category("Settings"), Description("Gets the converted number.")]
        public JSValue ToJSNumber()
        {
            // The converted handle is wrapped through New; a zero handle gives null.
            return JSValue.New(this._context, this._context._invoke.ToJSNumber(this._v));
        }
        
        [Category("Settings"), Description("Gets the converted string.")]
        public JSValue ToJSString()
        {
            return JSValue.New(this._context, this._context._invoke.ToJSString(this._v));
        }
        
        [Category("Settings"), Description("Gets the converted object.")]
        public JSValue ToJSObject()
        {
            // Same pattern as the other conversions: native conversion, then New.
            return JSValue.New(this._context, this._context._invoke.ToJSObject(this._v));
        }
        
        [Category("Settings"), Description("Gets this object\'s property.")]
        public JSValue GetProperty(string name)
        {
            // Only null is rejected before the native call; an empty name is passed through.
            if ((name == null))
            {
                throw new System.ArgumentNullException(am.bkj(1513024403));
            }
            // The result passes through New, so an undefined result becomes the shared JSUndefined
            // instance and a zero handle becomes null.
            return JSValue.New(this._context, this._context._invoke.GetProperty(this._v, name));
        }
        
        [Category("Settings"), Description("Sets this object\'s property.")]
        public void SetProperty(string name, JSValue v)
        {
            if ((name == null))
            {
                throw new System.ArgumentNullException(am.bkj(1513024366));
            }
            // A null wrapper is rejected; a JavaScript null must be passed as the context's
            // JSNull.
            if ((v == null))
            {
                throw new System.ArgumentNullException(am.bkj(1513024357));
            }
            // The bridge receives the value's native handle, not the wrapper.
            this._context._invoke.SetProperty(this._v, name, v._v);
        }
        
        [Category("Settings"), Description("Determines whether this object has a property.")]
        public bool HasProperty(string name)
        {
            if ((name == null))
            {
                throw new System.ArgumentNullException(am.bkj(1513024368));
            }
            return this._context._invoke.HasProperty(this._v, name);
        }
        
        [Category("Settings"), Description("Deletes this object\'s property.")]
        public JSValue DeleteProperty(string name)
        {
            if ((name == null))
            {
                throw new System.ArgumentNullException(am.bkj(1513024335));
            }
            // Whatever handle the native delete returns is wrapped through New.
            return JSValue.New(this._context, this._context._invoke.DeleteProperty(this._v, name));
        }
        
        [Category("Settings"), Description("Defines this object\'s own property.")]
        public void DefineProperty(string name, object value)
        {
            if ((name == null))
            {
                throw new System.ArgumentNullException(am.bkj(1513024346));
            }
            // Any non-null .NET object is accepted here; turning it into a JavaScript value is
            // left to the bridge.
            if ((value == null))
            {
                throw new System.ArgumentNullException(am.bkj(1513024337));
            }
            this._context._invoke.DefineProperty(this._v, name, value);
        }
        
        [Category("Settings"), Description("Defines a list of this object\'s own properties.")]
        public void DefineProperties(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>> props)
        {
            if ((props == null))
            {
                throw new System.ArgumentNullException(am.bkj(1513024300));
            }
            // Starts null and is passed by ref to each DefineJSProperty call, so whatever the
            // bridge stores there is shared across all properties of one DefineProperties call.
            WebAlvetor.FlashEngine.KeyValueList<object, nint> objects = null;
            foreach (System.Collections.Generic.KeyValuePair<string, object> prop in props)
            {
                // Entries are checked one at a time inside the loop, so a null key or value throws
                // after earlier entries have already been defined on the object.
                if ((prop.Key == null))
                {
                    throw new System.ArgumentNullException(am.bkj(1512966343));
                }
                if ((prop.Value == null))
                {
                    throw new System.ArgumentNullException(am.bkj(1513024315));
                }
                this._context._invoke.DefineJSProperty(this._v, prop.Key, prop.Value, ref objects);
            }
        }
        
        [Category("Settings"), Description("Calls this function.")]
        public JSValue Call(IList<JSValue> args)
        {
            if ((args == null))
            {
                throw new System.ArgumentNullException(am.bkj(1513024311));
            }
            // An empty list is rejected, so at least one element is required.
            if ((args.Count <= 0))
            {
                throw new System.ArgumentOutOfRangeException(am.bkj(1513024258), am.bkj(1513024281));
            }
            // The list and its count go to the bridge together; the returned handle is wrapped
            // through New.
            return JSValue.New(this._context, this._context._invoke.CallFunc(this._v, args, args.Count));
        }
        
        /// <summary>
        /// Adapts the base list of native handles so each element read is wrapped through New with
        /// the stored context, giving elements the same null and shared-instance mapping as other
        /// results.
        /// </summary>
        internal sealed class List : WebAlvetor.ABCpdf14.Internal.JSUtils.JSValueList<JSValue>
        {
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private JavaScript.JSContext _context;
            
            public List(JSContext context, nint p, int count) : 
                    base(p, count)
            {
                this._context = context;
            }
            
            protected override JSValue NewValue(nint v)
            {
                return JSValue.New(this._context, v);
            }
        }

        /// <summary>
        /// Member order fixes the numeric values that ValueType casts native codes into, so
        /// reordering members would make ValueType report wrong types.
        /// </summary>
        [Category("Settings"), Description("JavaScript value type.")]
        public enum Type
        {
            
            [Category("Settings"), Description("JavaScript undefined type.")]
            Undefined,
            
            [Category("Settings"), Description("JavaScript null type.")]
            Null,
            
            [Category("Settings"), Description("JavaScript number type.")]
            Number,
            
            [Category("Settings"), Description("JavaScript string type.")]
            String,
            
            [Category("Settings"), Description("JavaScript Boolean type.")]
            Boolean,
            
            [Category("Settings"), Description("JavaScript object type.")]
            Object,
            
            [Category("Settings"), Description("JavaScript function object type.")]
            Function,
            
            [Category("Settings"), Description("JavaScript error object type.")]
            Error,
            
            [Category("Settings"), Description("JavaScript array object type.")]
            Array,
            
            [Category("Settings"), Description("JavaScript symbol type.")]
            Symbol,
            
            [Category("Settings"), Description("JavaScript ArrayBuffer object type.")]
            ArrayBuffer,
            
            [Category("Settings"), Description("JavaScript typed array object type.")]
            TypedArray,
            
            [Category("Settings"), Description("JavaScript DataView object type.")]
            DataView
        }
    }
}
