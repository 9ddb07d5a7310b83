namespace WebAlvetor.ABCpdf12.JavaScript;

using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal.JSUtils;

/// <summary>
/// JavaScript context class.
/// </summary>
[Category("Settings")]
[Description("JavaScript context class.")]
public sealed class JSContext : IJSContext<JSValue>
{
    /// <summary>
    /// Set by JSOptions right after construction and cleared on dispose; members that use it fail
    /// once it is null.
    /// </summary>
    internal JSInvoke<JSCallInfo, JSValue> _invoke;

    internal JSContext(Doc doc, JSOptions options)
    {
        _doc = doc;
        _options = options;
    }

    /// <summary>
    /// Dropping the invoke object makes later conversions and lookups on this context fail instead
    /// of reaching a released engine.
    /// </summary>
    void IJSContext<JSValue>.Dispose()
    {
        _invoke = null;
    }

    /// <summary>
    /// Gets the PDF document on which JavaScript code runs.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the PDF document on which JavaScript code runs.")]
    public Doc Doc
    {
        get { return _doc; }
    }

    /// <summary>
    /// Gets the options for running JavaScript code.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the options for running JavaScript code.")]
    public JSOptions Options
    {
        get { return _options; }
    }

    /// <summary>
    /// Gets the JavaScript undefined value.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the JavaScript undefined value.")]
    public JSValue JSUndefined
    {
        // Built on first use and cached, so repeated calls return the same JSValue instance for
        // this context.
        get { return _undef = _undef ?? new JSValue(this, _invoke.UndefinedV); }
    }

    /// <summary>
    /// Gets the JavaScript null value.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the JavaScript null value.")]
    public JSValue JSNull
    {
        get { return _null = _null ?? new JSValue(this, _invoke.NullV); }
    }

    /// <summary>
    /// Gets the JavaScript true value.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the JavaScript true value.")]
    public JSValue JSTrue
    {
        get { return _true = _true ?? new JSValue(this, _invoke.TrueV); }
    }

    /// <summary>
    /// Gets the JavaScript false value.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the JavaScript false value.")]
    public JSValue JSFalse
    {
        get { return _false = _false ?? new JSValue(this, _invoke.FalseV); }
    }

    /// <summary>
    /// Gets the JavaScript global object.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the JavaScript global object.")]
    public JSValue GlobalObject
    {
        // The global object is looked up once and then reused for the rest of the context's life.
        get { return _global = _global ?? new JSValue(this, _invoke.GetGlobalObject()); }
    }

    JSValue IJSContext<JSValue>.NewValue(nint v)
    {
        // A zero engine handle maps to a C# null rather than to a wrapper around nothing.
        return v != IntPtr.Zero ? new JSValue(this, v) : null;
    }

    /// <summary>
    /// Disposes of a delegate used to create a JavaScript function.
    /// </summary>
    [Category("Settings")]
    [Description("Disposes of a delegate used to create a JavaScript function.")]
    public void DisposeOfCallback(Func<JSCallInfo, object> func)
    {
        _invoke.DisposeOfCallback(func);
    }

    /// <summary>
    /// Gets a JavaScript value.
    /// </summary>
    [Category("Settings")]
    [Description("Gets a JavaScript value.")]
    public JSValue ConvertToJS(bool v)
    {
        return v ? JSTrue : JSFalse;
    }

    /// <summary>
    /// Gets a JavaScript value.
    /// </summary>
    [Category("Settings")]
    [Description("Gets a JavaScript value.")]
    public JSValue ConvertToJS(double v)
    {
        return JSValue.New(this, _invoke.GetJSNumber(v));
    }

    /// <summary>
    /// Gets a JavaScript value.
    /// </summary>
    [Category("Settings")]
    [Description("Gets a JavaScript value.")]
    public JSValue ConvertToJS(int v)
    {
        return JSValue.New(this, _invoke.GetJSNumber(v));
    }

    /// <summary>
    /// Gets a JavaScript value.
    /// </summary>
    [Category("Settings")]
    [Description("Gets a JavaScript value.")]
    public JSValue ConvertToJS(long v)
    {
        return JSValue.New(this, _invoke.GetJSNumber(v));
    }

    /// <summary>
    /// Gets a JavaScript value.
    /// </summary>
    [Category("Settings")]
    [Description("Gets a JavaScript value.")]
    public JSValue ConvertToJS(string v)
    {
        // A null string maps to null, not to the script null value; use JSNull for that.
        return v != null ? JSValue.New(this, _invoke.GetJSString(v)) : null;
    }

    /// <summary>
    /// Gets a JavaScript value.
    /// </summary>
    public JSValue ConvertToJS(Func<JSCallInfo, object> v)
    {
        // The delegate is kept by the invoke object; release it with DisposeOfCallback when it is
        // no longer needed.
        return _invoke.CreateFunc(v);
    }

    /// <summary>
    /// Gets a JavaScript value.
    /// </summary>
    [Category("Settings")]
    [Description("Gets a JavaScript value.")]
    public JSValue ConvertToJS(object v)
    {
        // Order matters: existing JSValues pass through as is, bool takes the cached true or
        // false, and the two constants map to the context's shared values before any general
        // conversion.
        if (v == null)
        {
            return null;
        }
        // Returned as given even if it belongs to another context.
        if (v is JSValue jsv)
        {
            return jsv;
        }
        if ((v) is bool b)
        {
            return ConvertToJS(b);
        }
        // Only Undefined and Null are handled here; any other type code falls through to the
        // general conversion.
        if (v is IJSValue jc)
        {
            switch (jc.TypeCode)
            {
                case IJSValue.TypeCodeT.Undefined:
                    return JSUndefined;
                case IJSValue.TypeCodeT.Null:
                    return JSNull;
            }
        }
        return JSValue.New(this, _invoke.GetJSValue(v));
    }

    /// <summary>
    /// Creates a JavaScript object.
    /// </summary>
    [Category("Settings")]
    [Description("Creates a JavaScript object.")]
    public JSValue CreateObject()
    {
        return JSValue.New(this, _invoke.CreateObj());
    }

    /// <summary>
    /// Gets the Field prototype object.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the Field prototype object.")]
    public JSValue GetFieldPrototype()
    {
        return JSValue.New(this, _invoke.GetFieldPrototype());
    }

    Doc _doc;
    JSOptions _options;
    JSValue _undef, _null, _true, _false, _global;
}
