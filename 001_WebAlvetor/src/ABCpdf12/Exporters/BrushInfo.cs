using System.Diagnostics;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Exporters
{
	/// <summary>
	/// Represents brush information.
	/// </summary>
	internal sealed class BrushInfo
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BrushInfo.BrushType _typeOfBrush;

		/// <summary>
		/// Gets the type of brush.
		/// </summary>
		public BrushInfo.BrushType TypeOfBrush
		{
			get
			{
				return _typeOfBrush;
			}
		}

		private void SetTypeOfBrush(BrushInfo.BrushType type)
		{
			_typeOfBrush = type;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PatternBitmap _pattern;

		/// <summary>
		/// Gets the pattern (<b>null</b> for <see cref="BrushType.Solid"/>).
		/// </summary>
		public PatternBitmap Pattern
		{
			get
			{
				return _pattern;
			}
		}

		private void SetPattern(PatternBitmap pattern)
		{
			_pattern = pattern;
		}

		/// <summary>
		/// Indicates the kind of brush.
		/// </summary>
		public enum BrushType : byte
		{
			/// <summary>
			/// Brush is solid.
			/// </summary>
			Solid,
			/// <summary>
			/// Brush is a pattern.
			/// </summary>
			Pattern
		}

		/// <summary>
		/// With no arguments this builds a solid brush with a null Pattern. A Pattern brush needs
		/// its PatternBitmap passed in explicitly.
		/// </summary>
		internal BrushInfo(BrushInfo.BrushType type = BrushInfo.BrushType.Solid, PatternBitmap pattern = null)
		{
			SetTypeOfBrush(type);
			SetPattern(pattern);
		}
	}
} 
