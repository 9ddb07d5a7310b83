/*
 * Defines the common placement record behind every place-object tag, plus two structs that pack
 * the tag's presence flags and its clip-event flags into bits. A placement ties a depth to a
 * character with an optional matrix and color transform. The Get…D methods turn these into mutable
 * double-precision forms on first use and store them back on the tag. Bounds and hit tests compose
 * or invert the placement matrix, then hand off to the character with the subclass's
 * EffectiveRatio. Interface cloning goes through the abstract BaseClone, so the copy keeps its
 * concrete tag type.
 */
using System;
using System.Diagnostics;
using System.Drawing.Drawing2D;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal abstract class SwfPlaceObjectBaseTag : SwfControlTag, ISwfDisplayTag {

		/// <summary>
		/// Ratio reported by placements that carry no ratio of their own; EffectiveRatio returns it
		/// unless a subclass overrides that property.
		/// </summary>
		public const ushort DefaultRatio = 0;

		public int Depth;
		/// <summary>
		/// A null character means the placement has no extent: GetBounds returns null and both
		/// HitTest overloads return false.
		/// </summary>
		public SwfVisualTag Character;
		public ISwfColorTransform ColorTransform;
		public ISwfMatrix Matrix;
		/// <summary>
		/// When true, StaticallyModifiable is false whatever types the matrix and color transform
		/// hold.
		/// </summary>
		public bool Dynamic;
		public bool StaticallySwapped;

		public SwfPlaceObjectBaseTag() {}
		/// <summary>
		/// Only MatrixD and ColorTransformD values are cloned, so the copy gets its own mutable D
		/// object. Any other matrix or color transform instance is shared with the source.
		/// </summary>
		public SwfPlaceObjectBaseTag( SwfPlaceObjectBaseTag v ) {
			this.Depth = v.Depth;
			this.Character = v.Character;
			var v5 = v.ColorTransform as ColorTransformD;
			this.ColorTransform = v5 != null ? v5.Clone() : v.ColorTransform;
			var v6 = v.Matrix as MatrixD;
			this.Matrix = v6 != null ? v6.Clone() : v.Matrix;
			this.Dynamic = v.Dynamic;
			this.StaticallySwapped = v.StaticallySwapped;
		}

		/// <summary>
		/// Each concrete tag returns a copy of its own type here. The explicit ISwfDisplayTag.Clone
		/// depends on this method.
		/// </summary>
		protected abstract SwfPlaceObjectBaseTag BaseClone();

		/// <summary>
		/// True only while Dynamic is unset and neither the matrix nor the color transform has
		/// become a D form, for example through GetMatrixD.
		/// </summary>
		public bool StaticallyModifiable {
			get {
				return !this.DynamicallyModified && !this.Dynamic;
			}
		}

		public bool DynamicallyModified {
			get {
				return this.Matrix is MatrixD || this.ColorTransform is ColorTransformD;
			}
		}

		/// <summary>
		/// Returns the color transform as a mutable AlphaColorTransformD and stores it the first
		/// time. Null becomes a new RgbaTransformD, and any other kind is converted with
		/// ToAlphaColorTransformD. Later calls return the same stored object, so edits through it
		/// persist on this tag.
		/// </summary>
		public AlphaColorTransformD GetAlphaColorTransformD() {
			var v = this.ColorTransform as AlphaColorTransformD;
			if (v == null) {
				this.ColorTransform = this.ColorTransform == null ? (ISwfColorTransform)new RgbaTransformD() : this.ColorTransform.ToAlphaColorTransformD();
				v = (AlphaColorTransformD)this.ColorTransform;
			}
			return v;
		}

		/// <summary>
		/// Follows the same pattern for the matrix: null becomes a new MatrixD, and another kind is
		/// converted once and stored. After this call the Matrix field holds a MatrixD, so
		/// DynamicallyModified is true.
		/// </summary>
		public MatrixD GetMatrixD() {
			var v = this.Matrix as MatrixD;
			if (v == null) {
				this.Matrix = this.Matrix == null ? (ISwfMatrix)new MatrixD() : this.Matrix.ToMatrixD();
				v = (MatrixD)this.Matrix;
			}
			return v;
		}

		public virtual ushort EffectiveRatio {
			get {
				return SwfPlaceObjectBaseTag.DefaultRatio;
			}
		}

		ISwfDisplayTag ISwfDisplayTag.Clone() {
			return this.BaseClone();
		}

		/// <summary>
		/// Combines the caller's matrix with the placement matrix before asking the character for
		/// bounds. If the caller passes null, only the placement matrix applies. If the placement
		/// matrix is null, the caller's matrix is passed through unchanged, and it may be null.
		/// </summary>
		public RefRectD GetBounds( WebAlvetor.FlashEngine.Execution.SwfContext context, MatrixD matrix ) {
			if (this.Character == null) return null;
			if (this.Matrix != null) {
				if (matrix == null) matrix = this.Matrix.ToMatrixD();
				else matrix = new MatrixD( matrix, this.Matrix );
			}
			return this.Character.GetBounds( context, this.EffectiveRatio, matrix );
		}

		/// <summary>
		/// Maps the point into the character's space with the inverse of the placement matrix, then
		/// tests it at EffectiveRatio. A matrix that is not very invertible counts as a miss.
		/// </summary>
		public bool HitTest( WebAlvetor.FlashEngine.Execution.SwfContext context, double x, double y ) {
			if (this.Character == null) return false;
			if (this.Matrix != null) {
				if (!this.Matrix.IsVeryInvertible) return false;
				var m = this.Matrix as MatrixD;
				// A stored MatrixD is cloned before Invert, so inverting here leaves the
				// placement's own matrix as it was.
				if (m == null) m = this.Matrix.ToMatrixD();
				else m = m.Clone();
				m.Invert();
				m.TransformPoint( x, y, out x, out y );
			}
			return this.Character.HitTest( context, this.EffectiveRatio, x, y );
		}

		/// <summary>
		/// Works like the point form, but the inverted matrix maps the whole rectangle to its
		/// bounding box in character space. GetBounds can return null, so RefRectD is a reference
		/// type, and the caller's rectangle is overwritten with that box.
		/// </summary>
		public bool HitTest( WebAlvetor.FlashEngine.Execution.SwfContext context, RefRectD rect ) {
			if (this.Character == null) return false;
			if (this.Matrix != null) {
				if (!this.Matrix.IsVeryInvertible) return false;
				var m = this.Matrix as MatrixD;
				if (m == null) m = this.Matrix.ToMatrixD();
				else m = m.Clone();
				m.Invert();
				m.GetRectBounds( rect, out rect.X, out rect.Y, out rect.Width, out rect.Height );
			}
			return this.Character.HitTest( context, this.EffectiveRatio, rect );
		}
	}

	/// <summary>
	/// Packs the clip-event presence flags into one uint, one bit per event from bit 0 to bit 18.
	/// Each Has property reads its own bit or changes it through SetBits.
	/// </summary>
	internal struct SwfPlaceObjectClipEventFlags {
		[Flags]
		private enum ClipEventBits : uint {
			HasLoad = 1U << 0,
			HasEnterFrame = 1U << 1,
			HasUnload = 1U << 2,
			HasMouseMove = 1U << 3,
			HasMouseDown = 1U << 4,
			HasMouseUp = 1U << 5,
			HasKeyDown = 1U << 6,
			HasKeyUp = 1U << 7,
			HasData = 1U << 8,
			HasInitialize = 1U << 9,
			HasPress = 1U << 10,
			HasRelease = 1U << 11,
			HasReleaseOutside = 1U << 12,
			HasRollOver = 1U << 13,
			HasRollOut = 1U << 14,
			HasDragOver = 1U << 15,
			HasDragOut = 1U << 16,
			HasKeyPress = 1U << 17,
			HasConstruct = 1U << 18,
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ClipEventBits bits;

		public override string ToString() {
			return this.bits.ToString();
		}

		/// <summary>
		/// Reads and writes only the low 16 bits. Getting drops bits 16 to 18 (DragOut, KeyPress,
		/// Construct), and setting clears them. Example: HasConstruct (1&lt;&lt;18) plus HasLoad
		/// gives RawUInt16 1 but RawUInt32 262145.
		/// </summary>
		public ushort RawUInt16 {
			get {
				return (ushort)this.bits;
			}
			set {
				this.bits = (ClipEventBits)value;
			}
		}

		/// <summary>
		/// Full 32-bit form with no masking. Set bits outside the named ones are kept, and ToString
		/// then shows the value as a number.
		/// </summary>
		public uint RawUInt32 {
			get {
				return (uint)this.bits;
			}
			set {
				this.bits = (ClipEventBits)value;
			}
		}

		public bool HasLoad {
			get {
				return ((this.bits) & ClipEventBits.HasLoad) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasLoad, value );
			}
		}

		public bool HasEnterFrame {
			get {
				return ((this.bits) & ClipEventBits.HasEnterFrame) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasEnterFrame, value );
			}
		}

		public bool HasUnload {
			get {
				return ((this.bits) & ClipEventBits.HasUnload) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasUnload, value );
			}
		}

		public bool HasMouseMove {
			get {
				return ((this.bits) & ClipEventBits.HasMouseMove) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasMouseMove, value );
			}
		}

		public bool HasMouseDown {
			get {
				return ((this.bits) & ClipEventBits.HasMouseDown) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasMouseDown, value );
			}
		}

		public bool HasMouseUp {
			get {
				return ((this.bits) & ClipEventBits.HasMouseUp) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasMouseUp, value );
			}
		}

		public bool HasKeyDown {
			get {
				return ((this.bits) & ClipEventBits.HasKeyDown) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasKeyDown, value );
			}
		}

		public bool HasKeyUp {
			get {
				return ((this.bits) & ClipEventBits.HasKeyUp) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasKeyUp, value );
			}
		}

		public bool HasData {
			get {
				return ((this.bits) & ClipEventBits.HasData) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasData, value );
			}
		}

		public bool HasInitialize {
			get {
				return ((this.bits) & ClipEventBits.HasInitialize) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasInitialize, value );
			}
		}

		public bool HasPress {
			get {
				return ((this.bits) & ClipEventBits.HasPress) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasPress, value );
			}
		}

		public bool HasRelease {
			get {
				return ((this.bits) & ClipEventBits.HasRelease) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasRelease, value );
			}
		}

		public bool HasReleaseOutside {
			get {
				return ((this.bits) & ClipEventBits.HasReleaseOutside) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasReleaseOutside, value );
			}
		}

		public bool HasRollOver {
			get {
				return ((this.bits) & ClipEventBits.HasRollOver) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasRollOver, value );
			}
		}

		public bool HasRollOut {
			get {
				return ((this.bits) & ClipEventBits.HasRollOut) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasRollOut, value );
			}
		}

		public bool HasDragOver {
			get {
				return ((this.bits) & ClipEventBits.HasDragOver) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasDragOver, value );
			}
		}

		public bool HasDragOut {
			get {
				return ((this.bits) & ClipEventBits.HasDragOut) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasDragOut, value );
			}
		}

		public bool HasKeyPress {
			get {
				return ((this.bits) & ClipEventBits.HasKeyPress) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasKeyPress, value );
			}
		}

		public bool HasConstruct {
			get {
				return ((this.bits) & ClipEventBits.HasConstruct) != 0;
			}
			set {
				this.SetBits( ClipEventBits.HasConstruct, value );
			}
		}

		/// <summary>
		/// Sets or clears every bit in value at once. Each Has setter passes a single bit.
		/// </summary>
		private void SetBits( ClipEventBits value, bool on ) {
			if (on) this.bits |= value;
			else this.bits &= (~value);
		}
	}

	/// <summary>
	/// Packs the placement presence flags into a ushort. The two low bits also encode the object
	/// action, so HasMove and HasCharacter double as the action field.
	/// </summary>
	internal struct SwfPlaceObjectFlags {
		[Flags]
		private enum PlacementBits : ushort {
			HasMove = 1 << 0,
			HasCharacter = 1 << 1,
			/// <summary>
			/// The action names reuse the two low bits: 0 is remove, HasMove alone is move,
			/// HasCharacter alone is place, and both together are replace. ObjectActionMask covers
			/// the same two bits.
			/// </summary>
			RemoveObject = 0,
			MoveObject = 1,
			PlaceObject = 1 << 1,
			ReplaceObject = HasMove | HasCharacter,
			ObjectActionMask = HasMove | HasCharacter,
			HasMatrix = 1 << 2,
			HasColorTransform = 1 << 3,
			HasRatio = 1 << 4,
			HasName = 1 << 5,
			HasClipDepth = 1 << 6,
			HasClipActions = 1 << 7,
			HasFilters = 1 << 8,
			HasBlendMode = 1 << 9,
			HasCacheAsBitmap = 1 << 10,
			HasClassName = 1 << 11,
			HasImage = 1 << 12,
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PlacementBits bits;

		public override string ToString() {
			return this.bits.ToString();
		}

		/// <summary>
		/// Getting keeps bits 0 to 7, so HasFilters and the flags above it are dropped; setting
		/// replaces all bits and clears those higher flags. Example: HasFilters plus HasMatrix
		/// (0x104) reads back as RawByte 0x04.
		/// </summary>
		public byte RawByte {
			get {
				return (byte)this.bits;
			}
			set {
				this.bits = (PlacementBits)value;
			}
		}

		public ushort RawUInt16 {
			get {
				return (ushort)this.bits;
			}
			set {
				this.bits = (PlacementBits)value;
			}
		}

		public bool HasMove {
			get {
				return ((this.bits) & PlacementBits.HasMove) != 0;
			}
			set {
				this.SetBits( PlacementBits.HasMove, value );
			}
		}

		public bool HasCharacter {
			get {
				return ((this.bits) & PlacementBits.HasCharacter) != 0;
			}
			set {
				this.SetBits( PlacementBits.HasCharacter, value );
			}
		}

		/// <summary>
		/// Masking with ReplaceObject keeps only the two action bits. Example: 0x07 (HasMatrix plus
		/// both action bits) gives Replace. 0x04 gives Remove because neither action bit is set.
		/// </summary>
		public SwfPlaceObjectAction ObjectAction {
			get {
				switch (this.bits & PlacementBits.ReplaceObject) {
				case PlacementBits.HasMove:
					return SwfPlaceObjectAction.Move;
				case PlacementBits.HasCharacter:
					return SwfPlaceObjectAction.Place;
				case PlacementBits.ReplaceObject:
					return SwfPlaceObjectAction.Replace;
				default:
					return SwfPlaceObjectAction.Remove;
				}
			}
		}

		public bool HasMatrix {
			get {
				return ((this.bits) & PlacementBits.HasMatrix) != 0;
			}
			set {
				this.SetBits( PlacementBits.HasMatrix, value );
			}
		}

		public bool HasColorTransform {
			get {
				return ((this.bits) & PlacementBits.HasColorTransform) != 0;
			}
			set {
				this.SetBits( PlacementBits.HasColorTransform, value );
			}
		}

		public bool HasRatio {
			get {
				return ((this.bits) & PlacementBits.HasRatio) != 0;
			}
			set {
				this.SetBits( PlacementBits.HasRatio, value );
			}
		}

		public bool HasName {
			get {
				return ((this.bits) & PlacementBits.HasName) != 0;
			}
			set {
				this.SetBits( PlacementBits.HasName, value );
			}
		}

		public bool HasClipDepth {
			get {
				return ((this.bits) & PlacementBits.HasClipDepth) != 0;
			}
			set {
				this.SetBits( PlacementBits.HasClipDepth, value );
			}
		}

		public bool HasClipActions {
			get {
				return ((this.bits) & PlacementBits.HasClipActions) != 0;
			}
			set {
				this.SetBits( PlacementBits.HasClipActions, value );
			}
		}

		public bool HasFilters {
			get {
				return ((this.bits) & PlacementBits.HasFilters) != 0;
			}
			set {
				this.SetBits( PlacementBits.HasFilters, value );
			}
		}

		public bool HasBlendMode {
			get {
				return ((this.bits) & PlacementBits.HasBlendMode) != 0;
			}
			set {
				this.SetBits( PlacementBits.HasBlendMode, value );
			}
		}

		public bool HasCacheAsBitmap {
			get {
				return ((this.bits) & PlacementBits.HasCacheAsBitmap) != 0;
			}
			set {
				this.SetBits( PlacementBits.HasCacheAsBitmap, value );
			}
		}

		public bool HasClassName {
			get {
				return ((this.bits) & PlacementBits.HasClassName) != 0;
			}
			set {
				this.SetBits( PlacementBits.HasClassName, value );
			}
		}

		public bool HasImage {
			get {
				return ((this.bits) & PlacementBits.HasImage) != 0;
			}
			set {
				this.SetBits( PlacementBits.HasImage, value );
			}
		}

		private void SetBits( PlacementBits value, bool on ) {
			if (on) this.bits |= value;
			else this.bits &= (~value);
		}
	}

	/// <summary>
	/// The first-generation placement has no ratio field, so EffectiveRatio stays at DefaultRatio.
	/// Its typed Clone is a plain method that BaseClone calls directly.
	/// </summary>
	internal sealed class SwfPlaceObjectTag : SwfPlaceObjectBaseTag {

		public SwfPlaceObjectTag() {}
		public SwfPlaceObjectTag( SwfPlaceObjectBaseTag v ) : base( v ) {}
		public SwfPlaceObjectTag( SwfPlaceObjectTag v ) : base( v ) {}
		public override SwfTagType TagType { get { return SwfTagType.PlaceObject; } }

		protected override SwfPlaceObjectBaseTag BaseClone() {
			return this.Clone();
		}

		public SwfPlaceObjectTag Clone() {
			return new SwfPlaceObjectTag( this );
		}
	}
}
