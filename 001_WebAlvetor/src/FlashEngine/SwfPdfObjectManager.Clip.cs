/*
 * Clip lazily builds and caches a transparency group from its SwfPdfGraphics, plus an extended
 * graphics state that wraps that group. NewIntersectionExtGState chains the clips of a
 * ClipIntersection list into one state, storing each entry's intermediate result and marking any
 * entry where creation failed.
 */
namespace WebAlvetor.FlashEngine;

using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;

internal partial class SwfPdfObjectManager
{
	public sealed class Clip
	{
		private SwfPdfGraphics graphics;
		private StreamObject transparencyGroup;
		private IndirectObject extGState;
		private bool transparencyGroupValid;
		private bool extGStateValid;

		public Clip( SwfPdfGraphics g )
		{
			this.graphics = g;
		}

		public StreamObject TransparencyGroup
		{
			get
			{
				// A non-null cache is returned at once; a null result from graphics leaves the
				// field null, so a later read tries again.
				if ( transparencyGroup != null ) return ( transparencyGroupValid ? transparencyGroup : null );
				transparencyGroupValid = false;
				transparencyGroup = graphics.NewTransparencyGroup( );
				if ( transparencyGroup == null ) return null;
				transparencyGroupValid = true;
				return transparencyGroup;
			}
		}

		public IndirectObject ExtGState
		{
			get
			{
				if ( extGState != null ) return ( extGStateValid ? extGState : null );
				// The group must exist first because the graphics state is built from it.
				StreamObject transparencyGroup = TransparencyGroup;
				if ( transparencyGroup == null ) return null;
				extGStateValid = false;
				extGState = graphics.NewTransparencyExtGState( transparencyGroup );
				if ( extGState == null ) return null;
				extGStateValid = true;
				return extGState;
			}
		}

		public IndirectObject NewIntersectionExtGState( IndirectObject gstate, List<ClipIntersection> list, int index )
		{
			// Finds the newest cached intermediate state between the end and index, returning null
			// on any failed entry after it; e.g. Count 3, index 0, entry 1 cached: work resumes at
			// entry 2.
			for ( int i2 = list.Count; i2 > index; --i2 )
			{
				if ( list[ i2 - 1 ].Failed ) return null;
				if ( list[ i2 - 1 ].IntersectionExtGState != null )
				{
					gstate = list[ i2 - 1 ].IntersectionExtGState;
					index = i2;
					break;
				}
			}
			for ( int i3 = index; i3 < list.Count; ++i3 )
			{
				ClipIntersection item = list[i3];
				// Only an untransformed first clip reuses its own state; otherwise the clip's
				// group, bounded by its graphics, is intersected with the state so far.
				if ( ( gstate == null ) && ( item.Matrix == null ) )
				{
					gstate = item.Clip.ExtGState;
				}
				else
				{
					gstate = graphics.NewTransparencyIntersectionExtGState( null, gstate, item.Matrix, new FormXObject( item.Clip.TransparencyGroup, item.Clip.graphics.Bounds ) );
				}
				if ( gstate == null )
				{
					item.Failed = true;
					return null;
				}
				item.IntersectionExtGState = gstate;
			}
			return gstate;
		}
	}

	public sealed class ClipIntersection
	{
		public ISwfMatrix Matrix;
		public Clip Clip;
		public IndirectObject IntersectionExtGState;
		public bool Failed;

		public ClipIntersection( ISwfMatrix matrix, Clip clip )
		{
			Matrix = matrix;
			Clip = clip;
		}
	}
}
