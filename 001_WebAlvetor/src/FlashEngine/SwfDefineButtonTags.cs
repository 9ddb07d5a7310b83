using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// The DefineButton2 flags byte: bit 0 says the button tracks as a menu item.
	/// </summary>
	internal struct SwfDefineButtonFlags
	{
		public byte RawByte;

		public bool TrackAsMenu
		{
			get { return (RawByte & 1) != 0; }
		}
	}

	/// <summary>
	/// A button definition. A button is drawn through the display objects built from its records,
	/// so the tag itself has no bounds and no hit area.
	/// </summary>
	internal abstract class SwfDefineButtonBaseTag : SwfVisualTag
	{
		public SwfMovie Movie;

		protected SwfDefineButtonBaseTag() { }

		public override RefRectD GetBounds(SwfContext context, ushort ratio, MatrixD matrix) { return null; }

		public override bool HitTest(SwfContext context, ushort ratio, double x, double y) { return false; }

		public override bool HitTest(SwfContext context, ushort ratio, RefRectD rect) { return false; }
	}

	/// <summary>
	/// DefineButton: records and one action list run on release; a later DefineButtonCxform tag
	/// may give it a colour transform.
	/// </summary>
	internal sealed class SwfDefineButtonTag : SwfDefineButtonBaseTag
	{
		/// <summary>
		/// DefineButtonCxform: the colour transform of a DefineButton.
		/// </summary>
		internal sealed class ButtonColorTransformTag : SwfTag
		{
			public ISwfColorTransform ColorTransform;

			public override SwfTagType TagType { get { return SwfTagType.DefineButtonColorTransform; } }
		}

		public List<SwfButtonRecord> Records;
		public List<SwfAction> Actions;
		public ButtonColorTransformTag ColorTransform;

		public override SwfTagType TagType { get { return SwfTagType.DefineButton; } }
	}

	/// <summary>
	/// DefineButton2: records with colour transforms, filters and blend modes, and action lists
	/// per event (index 9 holds the key press actions).
	/// </summary>
	internal sealed class SwfDefineButton2Tag : SwfDefineButtonBaseTag
	{
		public SwfDefineButtonFlags ButtonFlags;
		public List<SwfButton2Record> Records;
		public List<SwfEventAction>[] EventActions;

		public override SwfTagType TagType { get { return SwfTagType.DefineButton2; } }
	}
}
