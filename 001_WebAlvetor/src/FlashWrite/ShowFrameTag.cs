/*
 * Writes the SWF ShowFrame tag, which has no body, so its 2-byte short header is its whole size; a
 * shared Instance is offered.
 */
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite;

/// <summary>
/// SWF Tag: ShowFrame
/// </summary>
internal sealed class ShowFrameTag : ControlTag {
	public static readonly ShowFrameTag Instance = new ShowFrameTag();

	public ShowFrameTag() {
	}

	public override uint WriteTo(SwfWriter writer, DisplayInfo info) {
		writer.WriteTagHeader(0, SwfTagType.ShowFrame);
		return 2;
	}
}
