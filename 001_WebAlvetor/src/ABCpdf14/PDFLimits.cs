using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
/// <summary>
/// A class that controls the precision of numbers in PDF files.
/// </summary>
[Category("Component")]
[Description("A class that controls the precision of numbers in PDF files.")]
[System.Diagnostics.DebuggerDisplay("{ToString()}")]
public static class PDFLimits
{
	/// <summary>
	/// The shared instance must exist before any property reads it.
	/// </summary>
	static PDFLimits()
	{
		PDFLimitsV.InitInstance();
	}

	#region Static
	/// <summary>
	/// Number of digits to be used when writing out floating point numbers. Min value of 2, and max of 5 (this is the default).
	/// </summary>
	public static int FloatDigits {
		get {return PDFLimitsV.Instance.FloatDigits;}
		set {
			// The setter reports a range error as an object and throws it here, so a rejected
			// value changes nothing.
			Exception ret=PDFLimitsV.Instance.SetFloatDigitsNoThrow(value,PDFLimitsV.Usage.Global);
			if(ret!=null)
				throw ret;	// Range
		}
	}
	/// <summary>
	/// Represents the smallest real number that this API recognizes. Defaults to 0.5E-5
	/// </summary>
	public static double Epsilon {
		get{return PDFLimitsV.Instance.Epsilon;}
	}
	/// <summary>
	/// Used internally to speed up calculations
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static double HalfEpsilon {
		// Half of Epsilon is the rounding threshold; values closer to zero or one than this are
		// written as exactly zero or one.
		get{return PDFLimitsV.Instance.HalfEpsilon;}
	}
	/// <summary>
	/// Used internally to speed up calculations
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static double OneMinusHalfEpsilon {
		get{return PDFLimitsV.Instance.OneMinusHalfEpsilon;}
	}
	/// <summary>
	/// Used internally to speed up calculations
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static double OnePlusHalfEpsilon {
		get{return PDFLimitsV.Instance.OnePlusHalfEpsilon;}
	}
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static string FloatFormat {
		get{return PDFLimitsV.Instance.FloatFormat;}
	}
	#endregion
	/// <summary>
	/// Zero tests go through the shared instance, so they follow the current precision setting.
	/// </summary>
	internal static bool IsZero(double v)
	{
		return PDFLimitsV.Instance.IsZero(v);
	}
}
}
