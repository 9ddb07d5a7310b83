/*
 * A marker tag that ends a frame. It carries no data, so one shared Instance is used and the
 * constructor is private.
 */
namespace WebAlvetor.FlashEngine
{
	sealed class SwfShowFrameTag : SwfTag
	{
		SwfShowFrameTag()
		{
		}

		public static readonly SwfShowFrameTag Instance = new SwfShowFrameTag();

		public override SwfTagType TagType
		{
			get
			{
				return SwfTagType.ShowFrame;
			}
		}

	}
}
