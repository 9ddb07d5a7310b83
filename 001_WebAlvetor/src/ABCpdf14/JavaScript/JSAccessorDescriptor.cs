using System;
using System.ComponentModel;
using System.Diagnostics;
using static WebAlvetor.ABCpdf14.Internal.JSUtils;

namespace WebAlvetor.ABCpdf14.JavaScript
{
    /// <summary>
    /// JavaScript accessor descriptor class.
    /// </summary>
    [Category("Settings")]
    [Description("JavaScript accessor descriptor class.")]
    sealed public class JSAccessorDescriptor : IJSPropertyDescriptor<JSCallInfo>
    {
        /// <summary>
        /// Creates a new JavaScript accessor descriptor object.
        /// </summary>
        public JSAccessorDescriptor()
        {
        }

        /// <summary>
        /// This descriptor always describes an accessor, so the data-property members Writable and
        /// Value throw instead of returning values.
        /// </summary>
        bool IJSPropertyDescriptor<JSCallInfo>.IsAccessor
        {
            get
            {
                return true;
            }
        }

        bool IJSPropertyDescriptor<JSCallInfo>.Writable
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        object IJSPropertyDescriptor<JSCallInfo>.Value
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets or sets whether the new property can be redefined or deleted.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets whether the new property can be redefined or deleted.")]
        public bool Configurable
        {
            get { return mConfigurable; }
            set { mConfigurable = value; }
        }

        /// <summary>
        /// Gets or sets whether the new property shows up during enumeration of properties.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets whether the new property shows up during enumeration of properties.")]
        public bool Enumerable
        {
            get { return mEnumerable; }
            set { mEnumerable = value; }
        }

        /// <summary>
        /// Gets or sets the getter for the new property.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the getter for the new property.")]
        public Func<JSCallInfo, object>? Get
        {
            get { return mGet; }
            set { mGet = value; }
        }

        /// <summary>
        /// Gets or sets the setter for the new property.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the setter for the new property.")]
        public Func<JSCallInfo, object>? Set
        {
            get { return mSet; }
            set { mSet = value; }
        }

        /// <summary>
        /// Gets or sets the getter for the new property.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the getter for the new property.")]
        public JSValue? JSGet
        {
            get { return mJSGet; }
            set { mJSGet = value; }
        }

        /// <summary>
        /// Gets or sets the setter for the new property.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the setter for the new property.")]
        public JSValue? JSSet
        {
            get { return mJSSet; }
            set { mJSSet = value; }
        }

        /// <summary>
        /// An unset JSGet or JSSet is passed to the engine as IntPtr.Zero.
        /// </summary>
        IntPtr IJSPropertyDescriptor<JSCallInfo>.JSGet
        {
            get
            {
                // _v is the native handle held by the JSValue.
                return JSGet != null ? JSGet._v : IntPtr.Zero;
            }
        }

        IntPtr IJSPropertyDescriptor<JSCallInfo>.JSSet
        {
            get
            {
                return JSSet != null ? JSSet._v : IntPtr.Zero;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mConfigurable;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mEnumerable;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Func<JSCallInfo, object>? mGet;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Func<JSCallInfo, object>? mSet;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        JSValue? mJSGet;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        JSValue? mJSSet;
    }
}
