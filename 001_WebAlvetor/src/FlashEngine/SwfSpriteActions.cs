/*
 * An abstract base that only requires derived types to expose their owning movie.
 */
namespace WebAlvetor.FlashEngine
{
	abstract class SwfSpriteActions
	{
		public abstract SwfMovie Movie { get; }
	}
}
