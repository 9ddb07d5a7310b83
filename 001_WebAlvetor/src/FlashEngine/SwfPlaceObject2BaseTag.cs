/*
 * Holds the placement data shared by the second- and third-generation place-object tags: flags,
 * morph ratio, name, clip depth and clip event actions. These sit on top of the depth, character,
 * matrix and color transform in the base class. Cloning through the base goes to BaseClone, which
 * calls the abstract Clone, so each concrete tag copies itself as its own type.
 */
using System.Drawing.Drawing2D;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal abstract class SwfPlaceObject2BaseTag : SwfPlaceObjectBaseTag {

		public SwfPlaceObjectFlags PlacementFlags;
		public ushort Ratio;
		public string Name;
		public ushort ClipDepth;
		public SwfClipEventActions ClipActions;

		public SwfPlaceObject2BaseTag() {}
		public SwfPlaceObject2BaseTag( SwfPlaceObjectBaseTag v ) : base( v ) {}
		/// <summary>
		/// The extra fields are assigned as they stand. Only the base constructor makes new matrix
		/// and color transform objects, and only for the D kinds.
		/// </summary>
		public SwfPlaceObject2BaseTag( SwfPlaceObject2BaseTag v ) : base( v ) {
			this.PlacementFlags = v.PlacementFlags;
			this.Ratio = v.Ratio;
			this.Name = v.Name;
			this.ClipDepth = v.ClipDepth;
			this.ClipActions = v.ClipActions;
		}

		public abstract SwfPlaceObject2BaseTag Clone();

		/// <summary>
		/// The base always reports DefaultRatio. These tags pass their stored Ratio into the
		/// character's bounds and hit tests instead.
		/// </summary>
		public override ushort EffectiveRatio {
			get {
				return this.Ratio;
			}
		}

		protected override SwfPlaceObjectBaseTag BaseClone() {
			return this.Clone();
		}
	}

	internal sealed class SwfPlaceObject2Tag : SwfPlaceObject2BaseTag {

		public SwfPlaceObject2Tag() {}
		public SwfPlaceObject2Tag( SwfPlaceObjectBaseTag v ) : base( v ) {}
		public SwfPlaceObject2Tag( SwfPlaceObject2BaseTag v ) : base( v ) {}
		public SwfPlaceObject2Tag( SwfPlaceObject2Tag v ) : base( v ) {}
		public override SwfTagType TagType { get { return SwfTagType.PlaceObject2; } }

		public override SwfPlaceObject2BaseTag Clone() {
			return new SwfPlaceObject2Tag( this );
		}
	}
}
