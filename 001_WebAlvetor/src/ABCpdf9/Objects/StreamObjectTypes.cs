using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf9.Objects
{

	/// <summary>
	/// Represents StreamObjectTypes.
	/// </summary>
	[Category("Settings"),
	Description("StreamObjectTypes Enumeration.")]
	[Flags]
	public enum StreamObjectTypes
	{		
		/// <summary>
		/// No stream should be touched.
		/// </summary>
		[Category("Settings"),
		Description("No stream object.")]
		None = 0,

		/// <summary>
		/// All streams should be touched.
		/// </summary>
		[Category("Settings"),
		Description("All stream objects.")]
		All = ~0,

		/// <summary>
		/// Other stream types should be touched.
		/// </summary>
		[Category("Settings"),
		Description("Other stream objects.")]
		Others = 1<<0,

		/// <summary>
		/// PixMap type stream should be touched.
		/// </summary>
		[Category("Settings"),
		Description("PixMap.")]
		PixMap = 1<<1,

		/// <summary>
		/// Form xobject type stream should be touched.
		/// </summary>
		[Category("Settings"),
		Description("Form XObject.")]
		FormXObject = 1<<2,

		/// <summary>
		/// Tiling pattern type objects which are stream should be touched.
		/// </summary>
		[Category("Settings"),
		Description("Tiling pattern objects.")]
		TilingPattern = 1<<3,

		/// <summary>
		/// Shading type objects which are Streams should be touched.
		/// </summary>
		[Category("Settings"),
		Description("Shading objects that are stream.")]
		StreamShadingObject = 1<<4,

		/// <summary>
		/// Function objects which are Streams should be touched.
		/// </summary>
		[Category("Settings"),
		Description("Function objects that are streams.")]
		StreamFunction = 1<<5
	}
}
