/*
 * Pairs a parameter value string with the conversion to apply to it. Internally it converts to and
 * from HtmlParameterStruct. In that struct the conversion is carried as an int, and state, index
 * and name are supplied alongside.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf10
{
	[StructLayout(LayoutKind.Auto)]
	[Category("Settings")]
	[Description("The HTML parameter with conversion.")]
	public struct HtmlParameter
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string value;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HtmlParameterConversionType conversion;

		[Category("Settings")]
		[Description("The parameter value.")]
		public string Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		[Category("Settings")]
		[Description("The conversion for the value.")]
		public HtmlParameterConversionType Conversion
		{
			get
			{
				return conversion;
			}
			set
			{
				conversion = value;
			}
		}

		[Category("Settings")]
		[Description("HtmlParameter constructor.")]
		public HtmlParameter(HtmlParameter v)
		{
			value = v.value;
			conversion = v.conversion;
		}

		internal HtmlParameter(HtmlParameterStruct v)
		{
			value = v.Value;
			// The integer is cast straight back to the enum.
			conversion = (HtmlParameterConversionType)v.Conversion;
		}

		/// <summary>
		/// State, index and name belong only to the struct form; this type does not store them.
		/// </summary>
		internal HtmlParameterStruct ToStruct(int state, int index, string name)
		{
			return new HtmlParameterStruct
			{
				State = state,
				Index = index,
				Name = name,
				Value = value,
				Conversion = (int)conversion
			};
		}
	}
}
