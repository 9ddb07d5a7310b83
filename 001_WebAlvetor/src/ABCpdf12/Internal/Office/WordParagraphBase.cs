using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal.Office
{
	/// <summary>
	/// Base class for WordParagraph
	/// </summary>
	internal abstract class WordParagraphBase
	{
		/// <summary>
		/// PC
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct PageContext
		{
			/// <summary>
			/// ColumnBreakCount
			/// </summary>
			public int ColumnBreakCount;
		}
	}
}
