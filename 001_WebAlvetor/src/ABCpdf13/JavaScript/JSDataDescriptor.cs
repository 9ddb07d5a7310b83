using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.JavaScript
{
    /// <summary>
    /// JavaScript data descriptor class.
    /// </summary>
    [Category("Settings"), Description("JavaScript data descriptor class.")]
    public sealed class JSDataDescriptor : WebAlvetor.ABCpdf14.Internal.JSUtils.IJSPropertyDescriptor<JSCallInfo>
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
        /// Always false, so the engine reads Writable and Value and never the accessor members,
        /// which throw.
        /// </summary>
        bool JSUtils.IJSPropertyDescriptor<JSCallInfo>.IsAccessor
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets whether the new property value can be changed.
        /// </summary>
        [Category("Settings"), Description("Gets or sets whether the new property value can be changed.")]
        public bool Writable { get; set; }

        /// <summary>
        /// A data property has no getter function; this throws, so callers must check IsAccessor
        /// first.
        /// </summary>
        Func<JSCallInfo, object> JSUtils.IJSPropertyDescriptor<JSCallInfo>.Get
        {
            get { throw new NotSupportedException(); }
        }

        Func<JSCallInfo, object> JSUtils.IJSPropertyDescriptor<JSCallInfo>.Set
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets or sets the new property value.
        /// </summary>
        [Category("Settings"), Description("Gets or sets the new property value.")]
        public object Value { get; set; }

        /// <summary>
        /// Data descriptors carry no script getter handle; this throws and is reached only if
        /// IsAccessor is ignored.
        /// </summary>
        nint JSUtils.IJSPropertyDescriptor<JSCallInfo>.JSGet
        {
            get { throw new NotSupportedException(); }
        }

        nint JSUtils.IJSPropertyDescriptor<JSCallInfo>.JSSet
        {
            get { throw new NotSupportedException(); }
        }
    }
}
