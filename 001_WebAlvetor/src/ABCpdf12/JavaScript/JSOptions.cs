namespace WebAlvetor.ABCpdf12.JavaScript;

using System;
using System.ComponentModel;
using System.Threading;
using WebAlvetor.ABCpdf14.Internal.JSUtils;

/// <summary>
/// The options class for running JavaScript code.
/// </summary>
[Category("Settings")]
[Description("The options class for running JavaScript code.")]
public sealed class JSOptions : IJSOptions<JSCallInfo, JSValue>
{
    /// <summary>
    /// Creates a new options object for running JavaScript code.
    /// </summary>
    [Category("Settings")]
    [Description("Creates a new options object for running JavaScript code.")]
    public JSOptions()
    {
        // Globals load by default; set this false to skip the predefined variables and the
        // document's own script start-up.
        LoadGlobals = true;
    }

    /// <summary>
    /// Gets or sets whether to create certain predefined global variables and execute some JavaScript code defined in the document.
    /// </summary>
    [Category("Settings")]
    [Description("Gets or sets whether to create certain predefined global variables and execute some JavaScript code defined in the document.")]
    public bool LoadGlobals
    {
        get { return _loadGlobals; }
        set { _loadGlobals = value; }
    }

    /// <summary>
    /// Occurs after the JavaScript engine is initialized and before the specified JavaScript code is executed.
    /// </summary>
    [Category("Settings")]
    [Description("Occurs after the JavaScript engine is initialized and before the specified JavaScript code is executed.")]
    public event Func<JSCallInfo, object> SetUp
    {
        add
        {
            // Lock-free add: the combined delegate is only stored if no other thread changed the
            // field meanwhile, otherwise the loop retries.
            Func<JSCallInfo, object> oldValue;
            Func<JSCallInfo, object> newValue;
            do
            {
                oldValue = _setUp;
                newValue = (Func<JSCallInfo, object>)Delegate.Combine(oldValue, value);
            }
            while (Interlocked.CompareExchange(ref _setUp, newValue, oldValue) != oldValue);
        }
        remove
        {
            // Same retry loop as add, so concurrent unsubscribes cannot lose each other's changes.
            Func<JSCallInfo, object> oldValue;
            Func<JSCallInfo, object> newValue;
            do
            {
                oldValue = _setUp;
                newValue = (Func<JSCallInfo, object>)Delegate.Remove(oldValue, value);
            }
            while (Interlocked.CompareExchange(ref _setUp, newValue, oldValue) != oldValue);
        }
    }

    Func<JSCallInfo, object> IJSOptions<JSCallInfo, JSValue>.SetUp
    {
        // Returns the combined handler list, or null when nothing is subscribed.
        get { return _setUp; }
    }

    JSInvoke<JSCallInfo, JSValue> IJSOptions<JSCallInfo, JSValue>.NewInvoke(object doc)
    {
        // Each run gets a new context tied to this options object, so a single JSOptions can be
        // shared by several documents.
        JSContext cx = new((Doc)doc, this);
        // The context and its invoke object refer to each other; the context cannot convert values
        // until this assignment has run.
        cx._invoke = new JSInvoke<JSCallInfo, JSValue>(cx, this);
        return cx._invoke;
    }

    JSCallInfo IJSOptions<JSCallInfo, JSValue>.NewCall(JSInvoke<JSCallInfo, JSValue> invoke, nint jsthis, nint jsnewTarget, ushort argCount, nint jsargv)
    {
        return new JSCallInfo((JSContext)invoke._context, jsthis, jsnewTarget, argCount, jsargv);
    }

    bool _loadGlobals;
    Func<JSCallInfo, object> _setUp;
}
