/*
 * Provides JavaScript undefined and null as two shared instances created once in static fields.
 * The constructor is private, so these are the only instances. Each one carries just a type code,
 * read through the explicit IJSValue.TypeCode. GetValue throws, so code handling an IJSValue must
 * check the type code before asking it for a native value.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using static WebAlvetor.ABCpdf14.Internal.JSUtils;

namespace WebAlvetor.ABCpdf14.JavaScript
{
    /// <summary>
    /// JavaScript constant class.
    /// </summary>
    [Category("Settings")]
    [Description("JavaScript constant class.")]
    sealed public class JSConstant : IJSValue
    {
        /// <summary>
        /// The type code alone tells the two constants apart.
        /// </summary>
        private JSConstant(IJSValue.TypeCodeT code)
        {
            mTypeCode = code;
        }

        /// <summary>
        /// JavaScript undefined value.
        /// </summary>
        [Category("Settings")]
        [Description("JavaScript undefined value.")]
        public static JSConstant Undefined
        {
            get { return sUndefined; }
        }

        /// <summary>
        /// JavaScript null value.
        /// </summary>
        [Category("Settings")]
        [Description("JavaScript null value.")]
        public static JSConstant Null
        {
            get { return sNull; }
        }

        IJSValue.TypeCodeT IJSValue.TypeCode
        {
            get { return mTypeCode; }
        }

        /// <summary>
        /// A constant has no native value behind it.
        /// </summary>
        IntPtr IJSValue.GetValue()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This is created during type initialisation and shared by every caller.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static readonly JSConstant sUndefined = new JSConstant(IJSValue.TypeCodeT.Undefined);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static readonly JSConstant sNull = new JSConstant(IJSValue.TypeCodeT.Null);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IJSValue.TypeCodeT mTypeCode;
    }
}
