using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf10.Objects
{
	/// <summary>
	/// ComparisonType Enumeration.
	/// </summary>
	[Category("Settings"), Description("ComparisonType Enumeration.")]
    [Flags]
    public enum ComparisonType
	{
		/// <summary>
		/// Nothing.
		/// </summary>
		[Category("Settings"), Description("Nothing.")]
		None = 0,
		/// <summary>
		/// Consider Object.
		/// </summary>
		[Category("Settings"), Description("Consider Object.")]
		Object = 1,
		/// <summary>
		/// Consider ID.
		/// </summary>
		[Category("Settings"), Description("Consider ID.")]
		ID = -2147483648,
		/// <summary>
		/// Consider Atom.
		/// </summary>
		[Category("Settings"), Description("Consider Atom.")]
		Atom = 1073741824,
		/// <summary>
		/// Consider Data.
		/// </summary>
		[Category("Settings"), Description("Consider Data.")]
		Data = 536870912
		};
}
