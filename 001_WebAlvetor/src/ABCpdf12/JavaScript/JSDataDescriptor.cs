namespace WebAlvetor.ABCpdf12.JavaScript;

using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal.JSUtils;

/// <summary>
/// JavaScript data descriptor class.
/// </summary>
[Category("Settings")]
[Description("JavaScript data descriptor class.")]
public sealed class JSDataDescriptor : IJSPropertyDescriptor<JSCallInfo>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="JSDataDescriptor"/> class.
    /// </summary>
    public JSDataDescriptor() { }

    /// <summary>
    /// Marks this as a data descriptor, so the engine reads Value and Writable and never the
    /// accessor members.
    /// </summary>
    bool IJSPropertyDescriptor<JSCallInfo>.IsAccessor
    {
        get { return false; }
    }

    /// <summary>
    /// A data property has no getter or setter, so all four accessor members throw rather than
    /// return empty values.
    /// </summary>
    Func<JSCallInfo, object> IJSPropertyDescriptor<JSCallInfo>.Get
    {
        get { throw new NotSupportedException(); }
    }

    Func<JSCallInfo, object> IJSPropertyDescriptor<JSCallInfo>.Set
    {
        get { throw new NotSupportedException(); }
    }

    nint IJSPropertyDescriptor<JSCallInfo>.JSGet
    {
        get { throw new NotSupportedException(); }
    }

    nint IJSPropertyDescriptor<JSCallInfo>.JSSet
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
    /// Gets or sets whether the new property value can be changed.
    /// </summary>
    [Category("Settings")]
    [Description("Gets or sets whether the new property value can be changed.")]
    public bool Writable
    {
        get { return _writable; }
        set { _writable = value; }
    }

    /// <summary>
    /// Gets or sets the new property value.
    /// </summary>
    [Category("Settings")]
    [Description("Gets or sets the new property value.")]
    public object Value
    {
        get { return _value; }
        set { _value = value; }
    }

    /// <summary>
    /// All flags default to false and Value to null, so a plain new descriptor defines a read-only,
    /// hidden, fixed property whose value is null.
    /// </summary>
    bool _configurable;
    bool _enumerable;
    bool _writable;
    /// <summary>
    /// Converted when the property is defined; any object that JSContext.ConvertToJS accepts may be
    /// used.
    /// </summary>
    object _value;
}
