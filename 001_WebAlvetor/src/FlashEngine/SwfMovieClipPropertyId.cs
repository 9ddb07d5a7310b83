namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// The property numbers of the GetProperty and SetProperty actions in the SWF file format.
	/// </summary>
	internal static class SwfMovieClipPropertyId
	{
		/// <summary>
		/// The numbers are fixed by the file format and run without gaps from 0 to 21; renumbering
		/// them would misread movies.
		/// </summary>
		public const int X = 0;
		public const int Y = 1;
		public const int XScale = 2;
		public const int YScale = 3;
		public const int CurrentFrame = 4;
		public const int TotalFrames = 5;
		public const int Alpha = 6;
		public const int Visible = 7;
		public const int Width = 8;
		public const int Height = 9;
		public const int Rotation = 10;
		public const int Target = 11;
		public const int FramesLoaded = 12;
		public const int Name = 13;
		public const int DropTarget = 14;
		public const int Url = 15;
		public const int HighQuality = 16;
		public const int FocusRect = 17;
		public const int SoundBufTime = 18;
		public const int Quality = 19;
		public const int XMouse = 20;
		public const int YMouse = 21;
	}
}
