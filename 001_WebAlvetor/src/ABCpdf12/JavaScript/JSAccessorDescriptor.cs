namespace WebAlvetor.ABCpdf12.JavaScript;

using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal.JSUtils;

/// <summary>
/// JavaScript accessor descriptor class.
/// </summary>
[Category("Settings")]
[Description("JavaScript accessor descriptor class.")]
public sealed class JSAccessorDescriptor : IJSPropertyDescriptor<JSCallInfo>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="JSAccessorDescriptor"/> class.
    /// </summary>
    public JSAccessorDescriptor() { }

    /// <summary>
    /// Reports this descriptor as an accessor, so the engine reads the getter and setter members
    /// and never the value members.
    /// </summary>
    bool IJSPropertyDescriptor<JSCallInfo>.IsAccessor
    {
        get { return true; }
    }

    bool IJSPropertyDescriptor<JSCallInfo>.Writable
    {
        // An accessor descriptor has no writable flag, so asking for one here is a caller error
        // rather than a false default.
        get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// An accessor property holds no stored value; the getter and setter supply it instead.
    /// </summary>
    object IJSPropertyDescriptor<JSCallInfo>.Value
    {
        get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Gets or sets whether the new property can be redefined or deleted.
    /// </summary>
    [Category("Settings")]
    [Description("Gets or sets whether the new property can be redefined or deleted.")]
    public bool Configurable
    {
        get { return _configurable; }
        set { _configurable = value; }
    }

    /// <summary>
    /// Gets or sets whether the new property shows up during enumeration of properties.
    /// </summary>
    [Category("Settings")]
    [Description("Gets or sets whether the new property shows up during enumeration of properties.")]
    public bool Enumerable
    {
        get { return _enumerable; }
        set { _enumerable = value; }
    }

    /// <summary>
    /// Gets or sets the getter for the new property.
    /// </summary>
    [Category("Settings")]
    [Description("Gets or sets the getter for the new property.")]
    public Func<JSCallInfo, object> Get
    {
        get { return _get; }
        set { _get = value; }
    }

    /// <summary>
    /// Gets or sets the setter for the new property.
    /// </summary>
    [Category("Settings")]
    [Description("Gets or sets the setter for the new property.")]
    public Func<JSCallInfo, object> Set
    {
        get { return _set; }
        set { _set = value; }
    }

    /// <summary>
    /// Gets or sets the getter for the new property.
    /// </summary>
    [Category("Settings")]
    [Description("Gets or sets the getter for the new property.")]
    public JSValue JSGet
    {
        get { return _jsget; }
        set { _jsget = value; }
    }

    /// <summary>
    /// Gets or sets the setter for the new property.
    /// </summary>
    [Category("Settings")]
    [Description("Gets or sets the setter for the new property.")]
    public JSValue JSSet
    {
        get { return _jsset; }
        set { _jsset = value; }
    }

    /// <summary>
    /// Passes the engine handle of the script getter, or zero when JSGet is null, so an unset
    /// script getter reaches the engine as zero.
    /// </summary>
    nint IJSPropertyDescriptor<JSCallInfo>.JSGet
    {
        get { return JSGet is null ? nint.Zero : JSGet._v; }
    }

    /// <summary>
    /// Same rule as the getter: a null JSSet becomes a zero handle.
    /// </summary>
    nint IJSPropertyDescriptor<JSCallInfo>.JSSet
    {
        get { return JSSet is null ? nint.Zero : JSSet._v; }
    }

    /// <summary>
    /// Both flags default to false, so a new property is neither configurable nor enumerable unless
    /// the caller sets them.
    /// </summary>
    bool _configurable;
    bool _enumerable;
    /// <summary>
    /// Managed callbacks and script function values are stored separately; this class does not
    /// check or pick between them.
    /// </summary>
    Func<JSCallInfo, object> _get;
    Func<JSCallInfo, object> _set;
    JSValue _jsget;
    JSValue _jsset;
}
