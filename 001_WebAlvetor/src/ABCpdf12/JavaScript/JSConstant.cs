/*
 * Supplies two shared constants, Undefined and Null, that carry only a type code and no engine
 * handle. JSContext.ConvertToJS reads that code through IJSValue and maps it to the context's own
 * JSUndefined or JSNull value.
 */
namespace WebAlvetor.ABCpdf12.JavaScript;

using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal.JSUtils;

/// <summary>
/// JavaScript constant class.
/// </summary>
[Category("Settings")]
[Description("JavaScript constant class.")]
public sealed class JSConstant : IJSValue
{
    /// <summary>
    /// Private, so the two static fields below are the only instances.
    /// </summary>
    JSConstant(IJSValue.TypeCodeT tc)
    {
        this.tc = tc;
    }

    static readonly JSConstant _undefined = new JSConstant(IJSValue.TypeCodeT.Undefined);
    static readonly JSConstant _null = new JSConstant(IJSValue.TypeCodeT.Null);

    /// <summary>
    /// JavaScript undefined value.
    /// </summary>
    [Category("Settings")]
    [Description("JavaScript undefined value.")]
    public static JSConstant Undefined { get { return _undefined; } }

    /// <summary>
    /// JavaScript null value.
    /// </summary>
    [Category("Settings")]
    [Description("JavaScript null value.")]
    public static JSConstant Null { get { return _null; } }

    IJSValue.TypeCodeT IJSValue.TypeCode { get { return tc; } }

    /// <summary>
    /// Throws, so callers must branch on TypeCode first, as ConvertToJS does.
    /// </summary>
    nint IJSValue.GetValue() { throw new NotSupportedException(); }

    readonly IJSValue.TypeCodeT tc;
}
