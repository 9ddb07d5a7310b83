using System;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The kinds of atomic values.
	/// </summary>
	[Flags]
	public enum AtomicTypes : int
	{
		/// <summary>
		/// Each kind is a separate bit, so a set of kinds is formed by OR-ing values; Names |
		/// Numbers is 5.
		/// </summary>
		None = 0,
		Names = 1,
		Strings = 2,
		Numbers = 4,
		Booleans = 8,
	}

	/// <summary>
	/// Options for creating objects.
	/// </summary>
	public enum CreationOptions : int
	{
		/// <summary>
		/// Default is zero, so an unset value reads as Default.
		/// </summary>
		Default = 0,
		Indirect = 1,
		Direct = 2,
	}

	/// <summary>
	/// The type of a destination.
	/// </summary>
	public enum DestinationType : int
	{
		/// <summary>
		/// There is no member with value 2.
		/// </summary>
		None = 0,
		XYZ = 1,
		Fit = 3,
		FitH = 4,
		FitV = 5,
		FitR = 6,
		FitB = 7,
		FitBH = 8,
		FitBV = 9,
	}

	/// <summary>
	/// PDF versions.
	/// </summary>
	[Flags]
	public enum PDFVersion : int
	{
		/// <summary>
		/// One bit per version lets a value hold a set of versions, such as PDF14 | PDF15, which is
		/// 48.
		/// </summary>
		None = 0,
		/// <summary>
		/// The name that the elements of the other versions use for None.
		/// </summary>
		Unknown = None,
		PDF10 = 1,
		PDF11 = 2,
		PDF12 = 4,
		PDF13 = 8,
		PDF14 = 16,
		PDF15 = 32,
		PDF16 = 64,
		PDF17 = 128,
		PDF17Obsolescent = 256,
		AdobeUndocumented = 512,
		PDF17Extension3 = 1024,
		PDF17Extension5 = 2048,
		PDF20 = 4096,
		PDF20Deprecated = 8192,
		PDF17ErrataDeprecated = 16384,
	}
}
