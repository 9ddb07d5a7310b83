/*
 * Exposes the shared precision settings of Internal.PDFLimitsV.Instance as static properties, and
 * the static constructor initializes that instance before any property is read. NumAtom.Encode
 * reads the internal bounds and format to turn doubles into PDF number text.
 */
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf13;
using Internal = WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf13.Atoms {
	/// <summary>
	/// A class that controls the precision of floating point numbers in PDF files.
	/// </summary>
	[Category("Component")]
	[Description("A class that controls the precision of numbers in PDF files.")]
	[System.Diagnostics.DebuggerDisplay("{ToString()}")]
	public static class PDFLimits {
		static PDFLimits() {
			Internal.PDFLimitsV.InitInstance();
		}

		public static int FloatDigits {
			get { return Internal.PDFLimitsV.Instance.FloatDigits; }
			set {
				// Validation returns an exception instead of throwing it; a non-null result is
				// rethrown here so a rejected digit count reaches the caller.
				var ex = Internal.PDFLimitsV.Instance.SetFloatDigitsNoThrow(value, Internal.PDFLimitsV.Usage.Global);
				if (ex != null) throw ex;
			}
		}

		public static double Epsilon {
			get { return Internal.PDFLimitsV.Instance.Epsilon; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static double HalfEpsilon {
			get { return Internal.PDFLimitsV.Instance.HalfEpsilon; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static double OneMinusHalfEpsilon {
			// NumAtom.Encode writes values from this bound up to, but not including,
			// OnePlusHalfEpsilon as "1".
			get { return Internal.PDFLimitsV.Instance.OneMinusHalfEpsilon; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static double OnePlusHalfEpsilon {
			get { return Internal.PDFLimitsV.Instance.OnePlusHalfEpsilon; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static string FloatFormat {
			get { return Internal.PDFLimitsV.Instance.FloatFormat; }
		}
	}
}
