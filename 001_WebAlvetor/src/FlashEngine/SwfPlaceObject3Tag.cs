/*
 * Adds class name, filters, blend mode and a cache-as-bitmap byte to the PlaceObject2 data, and
 * reports the tag as PlaceObject3.
 */
using System.Drawing.Drawing2D;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfPlaceObject3Tag : SwfPlaceObject2BaseTag {

		public string ClassName;
		public ISwfFilter[] Filters;
		public SwfBlendMode BlendMode;
		public byte CacheAsBitmap;

		public SwfPlaceObject3Tag() {}
		public SwfPlaceObject3Tag( SwfPlaceObjectBaseTag v ) : base( v ) {}
		public SwfPlaceObject3Tag( SwfPlaceObject2BaseTag v ) : base( v ) {}
		/// <summary>
		/// Filters is an array, so the copy and the source share the same filter array.
		/// </summary>
		public SwfPlaceObject3Tag( SwfPlaceObject3Tag v ) : base( v ) {
			this.ClassName = v.ClassName;
			this.Filters = v.Filters;
			this.BlendMode = v.BlendMode;
			this.CacheAsBitmap = v.CacheAsBitmap;
		}
		public override SwfTagType TagType { get { return SwfTagType.PlaceObject3; } }

		/// <summary>
		/// Returns a full PlaceObject3 copy, so cloning through the base types keeps the
		/// third-generation fields.
		/// </summary>
		public override SwfPlaceObject2BaseTag Clone() {
			return new SwfPlaceObject3Tag( this );
		}
	}
}
