using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Atoms
{
	/// <summary>
	/// ComparisonType Enumeration.
	/// </summary>
	[Category("Settings")]
	[Description("ComparisonType Enumeration.")]
	[Flags]
	public enum ComparisonType : int
	{
		/// <summary>
		/// Nothing.
		/// </summary>
		[Category("Settings")]
		[Description("Nothing.")]
		None = 0x00000000,

		/// <summary>
		/// Consider Atom Object.
		/// </summary>
		[Category("Settings")]
		[Description("Consider Atom Object.")]
		Object = 0x00000001,

		/// <summary>
		/// Consider Atom Value.
		/// </summary>
		[Category("Settings")]
		[Description("Consider Atom Value.")]
		Atom = unchecked((int)0x80000000),
	}
}
