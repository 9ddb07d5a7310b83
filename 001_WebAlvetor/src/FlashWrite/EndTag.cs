/*
 * Writes the SWF end tag as a short header with zero length and reports its 2 bytes.
 */
using WebAlvetor.FlashEngine;


namespace WebAlvetor.FlashWrite
{
    internal sealed class EndTag : ControlTag {

		public EndTag() {
		}

		// ------

		public static readonly EndTag Instance = new EndTag();

		public override uint WriteTo(SwfWriter writer, DisplayInfo info) {
			writer.WriteTagHeader(0, SwfTagType.End);

			return 2;
		}

		// ------
	}
}
