/*
 * Provides two shared marker values for JavaScript undefined and null that carry only a type code.
 * JSContext.ConvertToJS maps them to that context's own JSUndefined or JSNull values.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal.JSUtils;

namespace WebAlvetor.ABCpdf13.JavaScript
{
    /// <summary>
    /// JavaScript constant class.
    /// </summary>
    [Category("Settings"), Description("JavaScript constant class.")]
    public sealed class JSConstant : IJSValue
    {
        private IJSValue.TypeCodeT _typeCode;

        /// <summary>
        /// Private, so only the two static instances below exist, and reference comparison against
        /// Undefined or Null works.
        /// </summary>
        private JSConstant(IJSValue.TypeCodeT a)
        {
            _typeCode = a;
        }

        private static readonly JSConstant _undefined = new JSConstant(IJSValue.TypeCodeT.Undefined);
        private static readonly JSConstant _null = new JSConstant(IJSValue.TypeCodeT.Null);

        /// <summary>
        /// JavaScript undefined value.
        /// </summary>
        [Category("Settings"), Description("JavaScript undefined value.")]
        public static JSConstant Undefined { get { return _undefined; } }

        /// <summary>
        /// JavaScript null value.
        /// </summary>
        [Category("Settings"), Description("JavaScript null value.")]
        public static JSConstant Null { get { return _null; } }

        IJSValue.TypeCodeT IJSValue.TypeCode { get { return _typeCode; } }

        /// <summary>
        /// Throws for both constants. Callers must switch on TypeCode first, as ConvertToJS does.
        /// </summary>
        nint IJSValue.GetValue()
        {
            throw new NotSupportedException();
        }
    }
}
