/*
 * Holds one HTML parameter as a string value plus a conversion type, and converts it to and from
 * HtmlParameterStruct, which carries the conversion as an int along with a state, index and name.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The HTML parameter with conversion.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	[Category("Settings")]
	[Description("The HTML parameter with conversion.")]
	public struct HtmlParameter
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mValue;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HtmlParameterConversionType mConversion;

		/// <summary>
		/// HtmlParameter constructor.
		/// </summary>
		[Category("Settings")]
		[Description("HtmlParameter constructor.")]
		public HtmlParameter(HtmlParameter v)
		{
			this.mValue = v.mValue;
			this.mConversion = v.mConversion;
		}

		/// <summary>
		/// Casts the struct's int Conversion back to the enum; an int that matches no named member
		/// is kept as it is.
		/// </summary>
		internal HtmlParameter(HtmlParameterStruct v)
		{
			this.mValue = v.Value;
			this.mConversion = (HtmlParameterConversionType)v.Conversion;
		}

		/// <summary>
		/// The parameter value.
		/// </summary>
		[Category("Settings")]
		[Description("The parameter value.")]
		public string Value
		{
			get
			{
				return this.mValue;
			}
			set
			{
				this.mValue = value;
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
				return this.mConversion;
			}
			set
			{
				this.mConversion = value;
			}
		}

		/// <summary>
		/// State, index and name come from the caller because HtmlParameter keeps only the value
		/// and the conversion; the conversion goes out as its int value.
		/// </summary>
		internal HtmlParameterStruct ToStruct(int state, int index, string name)
		{
			return new HtmlParameterStruct { State = state, Index = index, Name = name, Value = this.mValue, Conversion = (int)this.mConversion };
		}
	}
}
