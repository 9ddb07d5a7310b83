namespace WebAlvetor.ABCpdf12.JavaScript;

using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// JavaScript call information class.
/// </summary>
[Category("Settings")]
[Description("JavaScript call information class.")]
public sealed class JSCallInfo
{
    /// <summary>
    /// Creates a new JavaScript call information object.
    /// </summary>
    [Category("Settings")]
    [Description("Creates a new JavaScript call information object.")]
    public JSCallInfo(JSContext context, JSValue callee, bool isConstructCall, IList<JSValue> args)
    {
        // Only the context is required; callee and args may be null.
        if (context == null)
        {
            throw new ArgumentNullException("context");
        }
        _context = context;
        _callee = callee;
        _isConstructCall = isConstructCall;
        _args = args;
    }

    /// <summary>
    /// Gets the JavaScript context.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the JavaScript context.")]
    public JSContext Context
    {
        get { return _context; }
    }

    /// <summary>
    /// Indicates whether the call is a 'new' call.
    /// </summary>
    [Category("Settings")]
    [Description("Indicates whether the call is a 'new' call.")]
    public bool IsConstructCall
    {
        get { return _isConstructCall; }
    }


    /// <summary>
    /// Gets the number of arguments.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the number of arguments.")]
    public int ArgCount
    {
        // When no managed argument list was given, the count falls back to the count supplied by
        // the engine for this call.
        get { return _args != null ? _args.Count : _argCount; }
    }

    /// <summary>
    /// Gets or sets the 'this' argument of the call.
    /// </summary>
    [Category("Settings")]
    [Description("Gets or sets the 'this' argument of the call.")]
    public JSValue This
    {
        // Clearing the engine handle marks that the managed replacement is to be used in place of
        // the original receiver.
        set { _jsthis = IntPtr.Zero; _replaceThis = value; }
    }

    /// <summary>
    /// Gets or sets the constructor function of the 'new' call.
    /// </summary>
    [Category("Settings")]
    [Description("Gets or sets the constructor function of the 'new' call.")]
    public JSValue NewTarget
    {
        // Works like This: the engine handle is dropped and the new constructor value takes its
        // place.
        set { _jsnewTarget = IntPtr.Zero; _replaceNewTarget = value; }
    }

    JSContext _context;
    nint _jscallee;
    nint _jsargv;
    nint _jsthis;
    nint _jsnewTarget;
    JSValue _callee;
    IList<JSValue> _args;
    JSValue _replaceThis;
    JSValue _replaceNewTarget;
    /// <summary>
    /// Holds the argument count the engine reports when args is null.
    /// </summary>
    ushort _argCount;
    bool _isConstructCall;
}
