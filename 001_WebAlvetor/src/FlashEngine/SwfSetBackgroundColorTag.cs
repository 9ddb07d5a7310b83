/*
 * A control tag that carries one colour for the movie background, in its Color field.
 */
namespace WebAlvetor.FlashEngine
{
	sealed class SwfSetBackgroundColorTag : SwfControlTag
	{
		public override SwfTagType TagType
		{
			get
			{
				return SwfTagType.SetBackgroundColor;
			}
		}

		public Argb Color;
	}
}
