/*
 * Holds one HTML parameter value together with the conversion to apply to it, and converts to and
 * from the internal HtmlParameterStruct. ToStruct adds the state, index and name that this struct
 * does not keep. The internal constructor reads back only the value and the conversion.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// The HTML parameter with conversion.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	[Category("Settings")]
	[Description("The HTML parameter with conversion.")]
	public struct HtmlParameter {
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private string m_value;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private HtmlParameterConversionType m_conversion;

		/// <summary>
		/// HtmlParameter constructor.
		/// </summary>
		[Category("Settings")]
		[Description("HtmlParameter constructor.")]
		public HtmlParameter(HtmlParameter v) {
			// Copies both fields, giving the same result as plain struct assignment.
			this.m_value = v.m_value;
			this.m_conversion = v.m_conversion;
		}

		/// <summary>
		/// Conversion is an int in the internal struct and is cast straight to the enum, matching
		/// the int cast in ToStruct, so values round-trip unchanged.
		/// </summary>
		internal HtmlParameter(WebAlvetor.ABCpdf14.Internal.HtmlParameterStruct v) {
			this.m_value = v.Value;
			this.m_conversion = (HtmlParameterConversionType)v.Conversion;
		}

		/// <summary>
		/// The parameter value.
		/// </summary>
		[Category("Settings")]
		[Description("The parameter value.")]
		public string Value {
			get { return this.m_value; }
			set { this.m_value = value; }
		}

		/// <summary>
		/// The conversion for the value.
		/// </summary>
		[Category("Settings")]
		[Description("The conversion for the value.")]
		public HtmlParameterConversionType Conversion {
			get { return this.m_conversion; }
			set { this.m_conversion = value; }
		}

		internal Internal.HtmlParameterStruct ToStruct(int state, int index, string name) {
			Internal.HtmlParameterStruct s = new Internal.HtmlParameterStruct();
			s.State = state;
			s.Index = index;
			s.Name = name;
			s.Value = this.m_value;
			s.Conversion = (int)this.m_conversion;
			return s;
		}
	}
}
