using System;

namespace WebAlvetor.FlashWrite
{
	/// <summary>
	/// What a path operator paints: its fill, its stroke or both.
	/// </summary>
	[Flags]
	internal enum PaintType
	{
		None = 0,
		Fill = 1,
		Stroke = 2,
		FillStroke = Fill | Stroke
	}
}
