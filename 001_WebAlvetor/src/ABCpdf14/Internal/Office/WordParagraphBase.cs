namespace WebAlvetor.ABCpdf14.Internal.Office
{
	/// <summary>
	/// Abstract base class for paragraphs.
	/// </summary>
	internal abstract class WordParagraphBase
	{
		/// <summary>
		/// Save and restore to write after columns.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		public struct PageContext
		{
			/// <summary>
			/// Column breaks written so far, saved and restored to continue writing after columns.
			/// </summary>
			public int				ColumnBreakCount;
		}
	}
}
