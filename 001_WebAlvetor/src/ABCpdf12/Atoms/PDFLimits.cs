#region Using directives
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
#endregion

namespace WebAlvetor.ABCpdf12.Atoms
{
	///<summary>
	///A class that controls the precision of numbers in PDF files.
	///</summary>
	[Category("Component")]
	[Description("A class that controls the precision of numbers in PDF files.")]
	[DebuggerDisplay("{ToString()}")]
	public static class PDFLimits
	{
		/// <summary>
		/// Makes sure the shared instance exists before any property below reads
		/// PDFLimitsV.Instance.
		/// </summary>
		static PDFLimits()
		{
			PDFLimitsV.InitInstance();
		}

		///<summary>
		///Gets or sets the number of digits past the decimal point to include in floating point output.
		///</summary>
		public static int FloatDigits
		{
			get
			{
				return PDFLimitsV.Instance.FloatDigits;
			}
			set
			{
				// An invalid value is reported by the returned exception and thrown here, so
				// callers see it as a normal setter failure. The change applies globally.
				Exception exception = PDFLimitsV.Instance.SetFloatDigitsNoThrow(value, PDFLimitsV.Usage.Global);
				if (exception != null) throw exception;
			}
		}

		///<summary>
		///Gets the smallest number that sets all digits past the decimal point, based on FloatDigits.
		///</summary>
		public static double Epsilon
		{
			get
			{
				return PDFLimitsV.Instance.Epsilon;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static double HalfEpsilon
		{
			get
			{
				return PDFLimitsV.Instance.HalfEpsilon;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static double OneMinusHalfEpsilon
		{
			get
			{
				return PDFLimitsV.Instance.OneMinusHalfEpsilon;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static double OnePlusHalfEpsilon
		{
			get
			{
				return PDFLimitsV.Instance.OnePlusHalfEpsilon;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static string FloatFormat
		{
			get
			{
				return PDFLimitsV.Instance.FloatFormat;
			}
		}
	}
}
