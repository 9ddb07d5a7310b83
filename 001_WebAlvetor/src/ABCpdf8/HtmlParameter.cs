/*
 * Holds one HTML parameter's string value and conversion setting as a mutable value type, and
 * converts it to and from the internal HtmlParameterStruct. The internal constructor reads only
 * the value and conversion from that struct, while ToStruct writes them back together with a
 * state, index and name that the caller supplies.
 */
namespace WebAlvetor.ABCpdf8;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Internal = WebAlvetor.ABCpdf14.Internal;

/// <summary>
/// The HTML parameter with conversion.
/// </summary>
#pragma warning disable CA1815
[StructLayout(LayoutKind.Auto)]
[Category("Settings")]
[Description("The HTML parameter with conversion.")]
public struct HtmlParameter
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string parameterValue;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HtmlParameterConversionType conversion;

// *************************************************************************
// Constructors
// *************************************************************************
	/// <summary>
	/// HtmlParameter constructor.
	/// </summary>
	[Category("Settings")]
	[Description("HtmlParameter constructor.")]
	public HtmlParameter(HtmlParameter v)
	{
		// Copies both fields; the value string is shared, not duplicated.
		this.parameterValue = v.parameterValue;
		this.conversion = v.conversion;
	}

	internal HtmlParameter(Internal.HtmlParameterStruct v)
	{
		this.parameterValue = v.Value;
		// The integer is cast without a range check, so a code with no matching enum member is
		// kept as that raw number.
		this.conversion = (HtmlParameterConversionType)v.Conversion;
	}

// *************************************************************************
// Properties
// *************************************************************************
	/// <summary>
	/// The parameter value.
	/// </summary>
	[Category("Settings")]
	[Description("The parameter value.")]
	public string Value
	{
		get
		{
			return this.parameterValue;
		}
		set
		{
			this.parameterValue = value;
		}
	}

	/// <summary>
	/// The conversion for the value.
	/// </summary>
	[Category("Settings")]
	[Description("The conversion for the value.")]
	public HtmlParameterConversionType Conversion
	{
		get
		{
			return this.conversion;
		}
		set
		{
			this.conversion = value;
		}
	}

	/// <summary>
	/// State, index and name are not stored in this struct.
	/// </summary>
	internal Internal.HtmlParameterStruct ToStruct(int state, int index, string name)
	{
		Internal.HtmlParameterStruct v = new Internal.HtmlParameterStruct();
		v.State = state;
		v.Index = index;
		v.Name = name;
		v.Value = this.parameterValue;
		// Writes the enum's integer so that the internal constructor's cast restores the same
		// conversion.
		v.Conversion = (int)conversion;
		return v;
	}
}
#pragma warning restore CA1815
