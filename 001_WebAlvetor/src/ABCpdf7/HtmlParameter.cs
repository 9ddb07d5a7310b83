/*
 * Pairs a parameter value with a conversion type. It converts to and from the internal
 * HtmlParameterStruct, which also carries a state, an index and a name. The conversion crosses
 * that boundary as an int, cast in each direction.
 */
namespace WebAlvetor.ABCpdf7;

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

/// <summary>The HTML parameter with conversion.</summary>
[StructLayout(LayoutKind.Auto)]
[Category("Settings")]
[Description("The HTML parameter with conversion.")]
public struct HtmlParameter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HtmlParameterConversionType _conversion;

    /// <summary>HtmlParameter constructor.</summary>
    [Category("Settings")]
    [Description("HtmlParameter constructor.")]
    public HtmlParameter(HtmlParameter v)
    {
        _value = v._value;
        _conversion = v._conversion;
    }

    internal HtmlParameter(HtmlParameterStruct v)
    {
        // The int is cast to the enum without a range check. For example, an int that matches no
        // named member stays that same number in Conversion.
        _value = v.Value;
        _conversion = (HtmlParameterConversionType)v.Conversion;
    }

    /// <summary>The parameter value.</summary>
    [Category("Settings")]
    [Description("The parameter value.")]
    public string Value
    {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
        }
    }

    /// <summary>The conversion for the value.</summary>
    [Category("Settings")]
    [Description("The conversion for the value.")]
    public HtmlParameterConversionType Conversion
    {
        get
        {
            return _conversion;
        }
        set
        {
            _conversion = value;
        }
    }

    /// <summary>
    /// State, index and name come from the caller because this struct holds none of them. Only
    /// Value and Conversion come from this instance, so a round trip through the internal
    /// constructor keeps just those two.
    /// </summary>
    internal HtmlParameterStruct ToStruct(int state, int index, string name)
    {
        var result = new HtmlParameterStruct();
        result.State = state;
        result.Index = index;
        result.Name = name;
        result.Value = _value;
        // This reverses the cast in the internal constructor, so the same int goes back out.
        result.Conversion = (int)_conversion;
        return result;
    }
}
