using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf8.Objects
{
	/// <summary>
	/// Types of stream objects.
	/// </summary>
	[FlagsAttribute()]
	[DescriptionAttribute("StreamObjectTypes Enumeration.")]
	[CategoryAttribute("Settings")]
	public enum StreamObjectTypes
	{
		/// <summary>
		/// No stream object.
		/// </summary>
		[DescriptionAttribute("No stream object.")]
		[CategoryAttribute("Settings")]
		None = 0,
		/// <summary>
		/// All stream objects.
		/// </summary>
		[DescriptionAttribute("All stream objects.")]
		[CategoryAttribute("Settings")]
		All = -1,
		/// <summary>
		/// Other stream objects.
		/// </summary>
		[DescriptionAttribute("Other stream objects.")]
		[CategoryAttribute("Settings")]
		Others = 1,
		/// <summary>
		/// PixMap.
		/// </summary>
		[DescriptionAttribute("PixMap.")]
		[CategoryAttribute("Settings")]
		PixMap = 2,
		/// <summary>
		/// Form XObject.
		/// </summary>
		[DescriptionAttribute("Form XObject.")]
		[CategoryAttribute("Settings")]
		FormXObject = 4,
		/// <summary>
		/// Tiling pattern objects.
		/// </summary>
		[DescriptionAttribute("Tiling pattern objects.")]
		[CategoryAttribute("Settings")]
		TilingPattern = 8,
		/// <summary>
		/// Shading objects that are stream.
		/// </summary>
		[DescriptionAttribute("Shading objects that are stream.")]
		[CategoryAttribute("Settings")]
		StreamShadingObject = 16,
		/// <summary>
		/// Function objects that are streams.
		/// </summary>
		[DescriptionAttribute("Function objects that are streams.")]
		[CategoryAttribute("Settings")]
		StreamFunction = 32
	}
}
