using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.JavaScript
{
    /// <summary>
    /// JavaScript accessor descriptor class.
    /// </summary>
    [Category("Settings"), Description("JavaScript accessor descriptor class.")]
    public sealed class JSAccessorDescriptor : JSUtils.IJSPropertyDescriptor<JSCallInfo>
    {
        /// <summary>
        /// Gets or sets whether the new property can be redefined or deleted.
        /// </summary>
        [Category("Settings"), Description("Gets or sets whether the new property can be redefined or deleted.")]
        public bool Configurable { get; set; }

        /// <summary>
        /// Gets or sets whether the new property shows up during enumeration of properties.
        /// </summary>
        [Category("Settings"), Description("Gets or sets whether the new property shows up during enumeration of properties.")]
        public bool Enumerable { get; set; }

        /// <summary>
        /// Always true, so the engine treats this descriptor as an accessor and reads Get, Set,
        /// JSGet and JSSet rather than Writable and Value.
        /// </summary>
        bool JSUtils.IJSPropertyDescriptor<JSCallInfo>.IsAccessor
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the getter for the new property.
        /// </summary>
        [Category("Settings"), Description("Gets or sets the getter for the new property.")]
        public Func<JSCallInfo, object> Get { get; set; }

        /// <summary>
        /// Gets or sets the setter for the new property.
        /// </summary>
        [Category("Settings"), Description("Gets or sets the setter for the new property.")]
        public Func<JSCallInfo, object> Set { get; set; }

        /// <summary>
        /// Accessor properties have no writability, so reading this throws; callers must check
        /// IsAccessor first.
        /// </summary>
        bool JSUtils.IJSPropertyDescriptor<JSCallInfo>.Writable
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Accessor properties carry no value; this throws, so callers must branch on IsAccessor
        /// before reading it.
        /// </summary>
        object JSUtils.IJSPropertyDescriptor<JSCallInfo>.Value
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets or sets the getter for the new property.
        /// </summary>
        [Category("Settings"), Description("Gets or sets the getter for the new property.")]
        public JSValue JSGet { get; set; }

        /// <summary>
        /// Gets or sets the setter for the new property.
        /// </summary>
        [Category("Settings"), Description("Gets or sets the setter for the new property.")]
        public JSValue JSSet { get; set; }

        /// <summary>
        /// Zero stands for "no script getter" when JSGet is unset, so the engine can fall back to
        /// the managed Get delegate or leave the getter undefined.
        /// </summary>
        nint JSUtils.IJSPropertyDescriptor<JSCallInfo>.JSGet
        {
            get { return (JSGet == null)? 0 : JSGet._v; }
        }

        /// <summary>
        /// Zero stands for "no script setter" when JSSet is unset; otherwise the raw handle of the
        /// script function is passed through.
        /// </summary>
        nint JSUtils.IJSPropertyDescriptor<JSCallInfo>.JSSet
        {
            get { return (JSSet == null)? 0 : JSSet._v; }
        }
    }
}
