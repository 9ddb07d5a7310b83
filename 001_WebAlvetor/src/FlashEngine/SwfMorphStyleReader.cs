/*
 * Reads the style arrays and the two edge lists of a morph shape, and builds morph paths whose
 * edges hold both start geometry (Value0) and end geometry (Value1). ReadShapeWithStyle drives the
 * work through the wrapped base reader. It reads the style arrays and bit counts, then passes the
 * start edges to EdgeMorphSink, which builds paths. It then skips to the end-edge offset and
 * passes the end edges to EdgeMorphSinkRestricted, which fills Value1 of the existing edges in
 * order. The ConditionalReader subclasses pick the line-style record layout. Every reader returns
 * null on success and an error string otherwise.
 */
using am = WebAlvetor.ABCpdf14.am;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine {
///////////////////////////////////////////////////////////////////////////////

[StructLayout( LayoutKind.Auto )] partial struct SwfMorphStyleReader : IDisposable {

	// - ConditionalReader ---------------------------------------------------

	public abstract class ConditionalReader : SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle>.IConditionalReader {

		// - base methods -----------------------------------------------------

		protected ConditionalReader() {}

		// - IConditionalReader methods ---------------------------------------

		public bool ReadCountUInt16( SwfTagReader reader, ref ushort outV, ref uint outByteCount ) {
			// The count comes straight from the tag reader, which also adds the bytes it consumed
			// to outByteCount.
			return reader.ReadConditionalCountUInt16( ref outV, ref outByteCount );
		}

		/// <summary>
		/// Both variants read fill-style arrays in the same format; only the line-style array
		/// differs between the subclasses.
		/// </summary>
		public string ReadFillStyleArray( SwfTagReader reader, ref List<SwfMorphFillStyle> outV, int count, ref uint outByteCount ) {
			return ReadNonInitialFillStyleArray( reader, ref outV, count, ref outByteCount );
		}

		/// <summary>
		/// Each subclass chooses the line-style record layout: fixed 12-byte records, or stroke
		/// records with flags.
		/// </summary>
		public abstract string ReadLineStyleArray( SwfTagReader reader, ref List<SwfMorphLineStyle> outV, int count, ref uint outByteCount );

	} // ConditionalReader

	// - private classes ------------------------------------------------------

	private sealed partial class EdgeMorphSink : SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle>.IEdgeSink {

		// - base methods -----------------------------------------------------

		public EdgeMorphSink( List<SwfMorphPath> paths ) {
			// The sink adds finished paths to the caller's list and never clears it, so the caller
			// decides whether the list starts empty.
			m_paths = paths;
		}

		// - SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle>.IEdgeSink methods ---------

		public void Close() {
			// Close may run when no path is open, and then it adds nothing.
			if ( m_path == null ) {
				return;
			}
			// The finished path is trimmed and handed over. Setting m_path to null makes the next
			// edge begin a new path.
			m_path.Edges.TrimExcess();
			m_paths.Add( m_path );
			m_path = null;
		}

		/// <summary>
		/// Returns false so style changes reach this sink, unlike the restricted sink, which
		/// returns true.
		/// </summary>
		public bool IgnoreStyles => false;

		/// <summary>
		/// A style change only raises m_differentStyles; the style value itself is not kept here.
		/// </summary>
		public void SetFillStyle0( SwfMorphFillStyle s ) { m_differentStyles = true; }
		public void SetFillStyle1( SwfMorphFillStyle s ) { m_differentStyles = true; }
		public void SetLineStyle( SwfMorphLineStyle s ) { m_differentStyles = true; }

		public void AddCurve( SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> s, PointI b, PointI c, PointI e ) { // s = style, b = begin, c = control, e = end
			// The edge is added to m_path directly afterwards, so m_path must be non-null once
			// FixupStartPoint returns.
			FixupStartPoint( s, b );
			SwfMorphPath.Curve edge = new SwfMorphPath.Curve();
			// Only the start-shape values (Value0) are set here; Value1 is filled later when
			// EdgeMorphSinkRestricted pairs the end edges with these edges.
			edge.ControlPoint.Value0 = c;
			edge.EndPoint.Value0 = m_lastPoint = e;
			m_path.Edges.Add( edge );
		}

		public void AddLine( SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> s, PointI b, PointI e ) { // s = style, b = begin, e = end
			FixupStartPoint( s, b );
			SwfMorphPath.Line edge = new SwfMorphPath.Line();
			// m_lastPoint keeps the end of the latest edge, whether it is a line or a curve.
			edge.EndPoint.Value0 = m_lastPoint = e;
			m_path.Edges.Add( edge );
		}

		// - private members --------------------------------------------------

		private List<SwfMorphPath> m_paths;
		/// <summary>
		/// The path being built; it is null between paths.
		/// </summary>
		private SwfMorphPath m_path;
		private PointI m_lastPoint;
		private SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> m_style;

		/// <summary>
		/// Set by any style change and never cleared in this class.
		/// </summary>
		private bool m_differentStyles;

	} // EdgeMorphSink
	
	// - private classes ------------------------------------------------------

	private sealed partial class EdgeMorphSinkRestricted : SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle>.IEdgeSink {

		// - base methods -----------------------------------------------------

		public EdgeMorphSinkRestricted( List<SwfMorphPath> paths ) {
			// Takes the list built by the start pass. End edges are matched against m_startPaths,
			// edge by edge, beginning with the first path.
			m_endPaths = paths;
			// An empty list leaves m_startPaths null, so Close does nothing and no edge is paired.
			if ( paths.Count > 0 ) {
				m_startPaths = paths[0];
				m_docBeginPoint = m_startPaths.StartPoint.Value0;
			}
		}

		// - SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle>.IEdgeSink methods ---------

		public void Close() {
			if ( m_startPaths == null ) {
				return;
			}
			// Start edges past m_edgeIndex had no matching end edge, so they are removed. Example:
			// 5 start edges with 3 matched leaves m_edgeIndex at 3, and RemoveRange(3, 2) drops
			// the last two.
			List<SwfMorphPath.Edge> edges = m_startPaths.Edges;
			int count = edges.Count;
			if ( m_edgeIndex < count ) {
				edges.RemoveRange( m_edgeIndex, count - m_edgeIndex );
				edges.TrimExcess();
			}
			// The pre-increment keeps the current path and drops every path after it. Example: 4
			// paths with m_pathIndex at 1 gives 2, then RemoveRange(2, 2).
			count = m_endPaths.Count;
			if ( ++m_pathIndex < count ) {
				m_endPaths.RemoveRange( m_pathIndex, count - m_pathIndex );
			}
			// Clearing m_startPaths makes any later Close a no-op.
			m_startPaths = null;
		}

		/// <summary>
		/// Returns true, so the end pass ignores styles and the empty setters below are enough.
		/// </summary>
		public bool IgnoreStyles => true;

		public void SetFillStyle0( SwfMorphFillStyle s ) {}
		public void SetFillStyle1( SwfMorphFillStyle s ) {}
		public void SetLineStyle( SwfMorphLineStyle s ) {}

		public void AddCurve( SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> s, PointI b, PointI c, PointI e ) { // s = style, b = begin, c = control, e = end
			// When SetEndPath returns false, this end edge is dropped and the start edges stay as
			// they are.
			if ( !SetEndPath( b ) ) {
				return;
			}
			List<SwfMorphPath.Edge> edges = m_startPaths.Edges;
			// The end edge pairs with the start edge at m_edgeIndex. The start edge's type decides
			// whether it is updated in place or replaced by a mixed edge.
			SwfMorphPath.Edge se = edges[m_edgeIndex];
			SwfMorphPath.Curve sc = se as SwfMorphPath.Curve; // start curve?
			if ( sc != null ) {
				sc.ControlPoint.Value1 = c;
				sc.EndPoint.Value1 = m_docEndPoint = e;
			} else {
				// A start line paired with an end curve becomes a LineCurve. It keeps the start
				// end point and takes c as the control point for the end shape only.
				SwfMorphPath.LineCurve lc = new SwfMorphPath.LineCurve();
				lc.EndPoint.Value0 = se.EndPoint.Value0;
				lc.ControlPoint1 = c;
				lc.EndPoint.Value1 = m_docEndPoint = e;
				edges[m_edgeIndex] = lc;
			}
			// m_docBeginPoint follows the start shape's end point, not e. m_docEndPoint follows
			// the end shape.
			m_docBeginPoint = se.EndPoint.Value0;
			++m_edgeIndex;
		}

		public void AddLine( SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> s, PointI b, PointI e ) { // s = style, b = begin, e = end
			if ( !SetEndPath( b ) ) {
				return;
			}
			List<SwfMorphPath.Edge> edges = m_startPaths.Edges;
			SwfMorphPath.Edge se = edges[m_edgeIndex];
			SwfMorphPath.Curve sc = se as SwfMorphPath.Curve; // start curve?
			if ( sc != null ) {
				// A start curve paired with an end line becomes a CurveLine that keeps the start
				// control point.
				SwfMorphPath.CurveLine cl = new SwfMorphPath.CurveLine();
				cl.ControlPoint0 = sc.ControlPoint.Value0;
				cl.EndPoint.Value0 = sc.EndPoint.Value0;
				cl.EndPoint.Value1 = m_docEndPoint = e;
				edges[m_edgeIndex] = cl;
			} else {
				// Line paired with line: only the end-shape end point is added.
				se.EndPoint.Value1 = m_docEndPoint = e;
			}
			m_docBeginPoint = se.EndPoint.Value0;
			++m_edgeIndex;
		}

		// - private members --------------------------------------------------

		private List<SwfMorphPath> m_endPaths;
		/// <summary>
		/// The start-pass path whose edges are being paired; it is null once Close has run.
		/// </summary>
		private SwfMorphPath m_startPaths;
		/// <summary>
		/// Index of the current path in m_endPaths; Close uses it to drop the later paths.
		/// </summary>
		private int m_pathIndex;
		/// <summary>
		/// Next start edge to pair. Close uses it as the count of matched edges.
		/// </summary>
		private int m_edgeIndex;
		private PointI m_docBeginPoint;
		private PointI m_docEndPoint;

	} // EdgeMorphSinkRestricted

	// - SwfMorphStyleReader members ----------------------------------------

	public SwfTagReader TagReader { 
		// TagReader and ByteCount pass through to m_base. ByteCount is the running byte offset
		// that ReadShapeWithStyle compares with the end-edge offset.
		get { return m_base.TagReader; }
		set { m_base.TagReader = value; }
	}
	public uint ByteCount { 
		get { return m_base.ByteCount; }
		set { m_base.ByteCount = value; }
	}
	public ConditionalReader DefineMorphShapeConditionalReader {
		get {
			// Created on first use and then reused by this reader value.
			if ( m_defineMorphShapeConditionalReader == null ) {
				m_defineMorphShapeConditionalReader = new DefineMorphShapeConditionalReaderImpl();
			}
			return m_defineMorphShapeConditionalReader;
		}
	}
	public ConditionalReader DefineMorphShape2ConditionalReader {
		get {
			if ( m_defineMorphShape2ConditionalReader == null ) {
				m_defineMorphShape2ConditionalReader = new DefineMorphShape2ConditionalReaderImpl();
			}
			return m_defineMorphShape2ConditionalReader;
		}
	}

	// - IDisposable members ------------------------------------------------

	public void Dispose() {
		// Disposal and Clear are passed on to m_base, which holds all the reading state.
		m_base.Dispose();
	}

	// - SwfMorphStyleReader members ----------------------------------------

	public void Clear() {
		m_base.Clear();
	}

	public string ReadShapeWithStyle( ref List<SwfMorphPath> outV, uint endEdgesOffset, ConditionalReader condReader ) {
		// Turns the relative offset into an absolute byte count. Example: ByteCount 100 with
		// offset 40 gives 140.
		endEdgesOffset += m_base.ByteCount;
		// ReadStyleBitCounts runs only when ReadStyleArrays succeeded, that is, returned null.
		string s = m_base.ReadStyleArrays( condReader ) ?? m_base.ReadStyleBitCounts();
		if ( s != null ) {
			return s;
		}
		bool hadOutput;
		// hadOutput remembers whether the caller passed a list, so the give-up path below can
		// leave a cleared list or null to match.
		if ( outV == null ) {
			hadOutput = false;
			outV = new List<SwfMorphPath>();
		} else {
			hadOutput = true;
			outV.Clear();
		}

		// read the start-edge array
		s = m_base.ReadEdgeArray( new EdgeMorphSink( outV ), condReader );
		// The start pass has filled outV with paths holding only Value0 geometry.
		if ( s != null ) {
			return s;
		}

		// skip to the end of the morph-edges
		if ( m_base.ByteCount != endEdgesOffset ) {

			// already beyond the end-edges, so give up on the paths
			if ( m_base.ByteCount > endEdgesOffset ) {
				// The start edges ran past the end-edge offset. The paths are discarded, yet null
				// (success) is returned because the style arrays were already read.
				if ( hadOutput ) {
					outV.Clear();
				} else {
					outV = null;
				}
				return null;
			}
			SwfTagReader tagReader = m_base.TagReader;
			// Skip takes the buffer by ref, and the result is stored back on the tag reader.
			byte[] tagBuffer = tagReader.Buffer;
			if ( !tagReader.BaseStream.Skip( ref tagBuffer, endEdgesOffset - m_base.ByteCount ) ) {
				// The skip failed; the error string from am.bkj is returned.
				return am.bkj( 1512685407 );
			}
			tagReader.Buffer = tagBuffer;
		}

		// read the end-edge array
		return m_base.ReadStyleBitCounts() ?? m_base.ReadEdgeArray( new EdgeMorphSinkRestricted( outV ), condReader );
	}

	// - private classes ------------------------------------------------------

	private sealed class DefineMorphShapeConditionalReaderImpl : ConditionalReader {
		/// <summary>
		/// Line styles for this variant are fixed 12-byte records.
		/// </summary>
		public override string ReadLineStyleArray( SwfTagReader reader, ref List<SwfMorphLineStyle> outV, int count, ref uint outByteCount ) {
			return ReadNonInitialLineStyleArray( reader, ref outV, count, ref outByteCount );
		}
	}

	// - private classes ------------------------------------------------------

	private sealed class DefineMorphShape2ConditionalReaderImpl : ConditionalReader {
		/// <summary>
		/// Line styles for this variant are stroke records with flags, an optional miter limit and
		/// a fill.
		/// </summary>
		public override string ReadLineStyleArray( SwfTagReader reader, ref List<SwfMorphLineStyle> outV, int count, ref uint outByteCount ) {
			return ReadNonInitialLineStyleArray2( reader, ref outV, count, ref outByteCount );
		}
	}

	// - private members ------------------------------------------------------

	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private SwfBaseStyleReader<SwfMorphFillStyle, SwfMorphLineStyle> m_base;
	/// <summary>
	/// Both readers are created lazily by the properties above.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private DefineMorphShapeConditionalReaderImpl m_defineMorphShapeConditionalReader;
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] private DefineMorphShape2ConditionalReaderImpl m_defineMorphShape2ConditionalReader;

	// - private static methods -----------------------------------------------

	private static string ReadNonInitialLineStyleArray( SwfTagReader reader, ref List<SwfMorphLineStyle> outV, int count, ref uint outByteCount ) {
		// Capacity is capped at 2048, so a large count does not allocate more than that up front;
		// the list still grows as records are added.
		int listCapacity = Math.Min( 2048, count );
		if ( outV == null ) {
			outV = new List<SwfMorphLineStyle>( listCapacity );
		} else {
			outV.Clear();
			if ( outV.Capacity < listCapacity ) {
				outV.Capacity = listCapacity;
			}
		}
		BitStream bitStream = reader.BaseStream;
		byte[] buffer = reader.Buffer;
		// Each record is 12 bytes: start and end widths (UInt16 each), then start and end RGBA (4
		// bytes each). At most 682 records are read per batch, which is 8184 bytes.
		const int SwfMorphStyleMaximum = 12;
		int readCount = Math.Min( 682, count );
		int bufferLength = SwfMorphStyleMaximum * readCount;
		if ( buffer.Length < bufferLength ) {
			// The buffer grows only when it is too small, and it is stored back on the tag reader
			// for reuse.
			reader.Buffer = buffer = new byte[bufferLength];
		}
		// Reads in batches. Example: count 1000 reads 682 first, leaving 318. readCount then drops
		// to 318 (3816 bytes), and after that batch count <= readCount ends the loop. A count of 0
		// reads 0 bytes and exits.
		for ( ; ; ) {

			// read readCount SwfStyles
			if ( bitStream.Read( buffer, 0, bufferLength ) != bufferLength ) {
				return am.bkj( 1512685407 );
			}
			// Every batch read adds its byte count to outByteCount.
			outByteCount += (uint) bufferLength;
			for ( int i = 0; i < bufferLength; i += SwfMorphStyleMaximum ) {
				SwfSimpleMorphLineStyle msls = new SwfSimpleMorphLineStyle();
				msls.Width.Value0 = BitStream.ToUInt16( buffer, i + 0 );
				msls.Width.Value1 = BitStream.ToUInt16( buffer, i + 2 );
				msls.Color.Value0 = SwfTagReader.ToRgba( buffer, i + 4 );
				msls.Color.Value1 = SwfTagReader.ToRgba( buffer, i + 8 );
				outV.Add( msls );
			}
			if ( count <= readCount ) {
				break;
			}
			count -= readCount;
			if ( count < readCount ) {
				readCount = count;
				bufferLength = SwfMorphStyleMaximum * readCount;
			}
		}
		return null;
	}

	private static string ReadNonInitialLineStyleArray2( SwfTagReader reader, ref List<SwfMorphLineStyle> outV, int count, ref uint outByteCount ) {
		int listCapacity = Math.Min( 2048, count );
		if ( outV == null ) {
			outV = new List<SwfMorphLineStyle>( listCapacity );
		} else {
			outV.Clear();
			if ( outV.Capacity < listCapacity ) {
				outV.Capacity = listCapacity;
			}
		}
		BitStream bitStream = reader.BaseStream;
		byte[] buffer = reader.Buffer;
		// Each record starts with 6 bytes: start width, end width and the stroke flags.
		for ( int i = 0 ; i < count; ++i ) {
			if ( bitStream.Read( buffer, 0, 6 ) != 6 ) {
				return am.bkj( 1512685407 );
			}
			outByteCount += 6;
			SwfMorphStrokeStyle mlls = new SwfMorphStrokeStyle();
			mlls.Width.Value0 = BitStream.ToUInt16( buffer, 0 );
			mlls.Width.Value1 = BitStream.ToUInt16( buffer, 2 );
			mlls.StrokeFlags.RawUInt16 = BitStream.ToUInt16( buffer, 4 );
			// A non-miter join reads no miter bytes, and MiterLimit is set with FromUInt(3). A
			// miter join reads the limit from 2 more bytes.
			if ( mlls.StrokeFlags.Join != WebAlvetor.ABCpdf14.Internal.MediaLineJoin.Miter ) {
				mlls.MiterLimit.FromUInt( 3 );
			} else {
				if ( !bitStream.ReadUInt16( buffer, ref mlls.MiterLimit.RawUInt16 ) ) {
					return am.bkj( 1512685407 );
				}
				outByteCount += 2;
			}
			// With HasFill a full fill style follows. Without it, 8 bytes of start and end RGBA
			// are wrapped in a solid morph fill.
			if ( mlls.StrokeFlags.HasFill ) {
				string s = ReadNonInitialFillStyle( reader, ref mlls.FillStyle, ref outByteCount );
				if ( s != null ) {
					return s;
				}
			} else {
				if ( bitStream.Read( buffer, 0, 8 ) != 8 ) {
					return am.bkj( 1512685407 );
				}
				outByteCount += 8;
				SwfSolidMorphFillStyle smfs = new SwfSolidMorphFillStyle();
				smfs.Color.Value0 = SwfTagReader.ToRgba( buffer, 0 );
				smfs.Color.Value1 = SwfTagReader.ToRgba( buffer, 4 );
				mlls.FillStyle = smfs;
			}
			outV.Add( mlls );
		}
		return null;
	}

	private static string ReadNonInitialFillStyleArray( SwfTagReader reader, ref List<SwfMorphFillStyle> outV, int count, ref uint outByteCount ) {
		int listCapacity = Math.Min( 2048, count );
		if ( outV == null ) {
			outV = new List<SwfMorphFillStyle>();
		} else {
			outV.Clear();
			if ( outV.Capacity < listCapacity ) {
				outV.Capacity = listCapacity;
			}
		}
		// outT is reused across iterations. Each successful read assigns a new style object, so
		// every list entry is distinct.
		SwfMorphFillStyle outT = null;
		for ( uint i = 0; i < (uint) count; ++i ) { 
			string s = ReadNonInitialFillStyle( reader, ref outT, ref outByteCount );
			if ( s != null ) {
				return s;
			}
			outV.Add( outT );
		}
		return null;
	}

	private static string ReadNonInitialFillStyle( SwfTagReader reader, ref SwfMorphFillStyle outV, ref uint outByteCount ) {
		// One type byte picks the fill layout. The cast to SwfFillStyleType does not check the
		// value, so unknown values reach the default case.
		byte value = 0;
		if ( !reader.ReadByte( ref value ) ) {
			return am.bkj( 1512685407 );
		}
		outByteCount += 1;
		SwfFillStyleType fillStyleType = ( SwfFillStyleType ) value;
		switch ( fillStyleType ) {
			case SwfFillStyleType.Solid: {
				byte[] buffer = reader.Buffer;
				// Solid fill: 8 bytes holding start and end RGBA.
				if ( reader.BaseStream.Read( buffer, 0, 8 ) != 8 ) {
					return am.bkj( 1512685407 );
				}
				outByteCount += 8;
				SwfSolidMorphFillStyle outA = new SwfSolidMorphFillStyle();
				outA.Color.Value0 = SwfTagReader.ToRgba( buffer, 0 );
				outA.Color.Value1 = SwfTagReader.ToRgba( buffer, 4 );
				outV = outA;
			} break;
			case SwfFillStyleType.LinearGradient: {
				SwfLinearGradientMorphFillStyle outT = new SwfLinearGradientMorphFillStyle();
				string s = ReadNonInitialGradientMorphFillStyle( reader, outT, ref outByteCount );
				if ( s != null ) {
					return s;
				}
				outV = outT;
			} break;
			case SwfFillStyleType.RadialGradient: {
				SwfRadialGradientMorphFillStyle outT = new SwfRadialGradientMorphFillStyle();
				string s = ReadNonInitialGradientMorphFillStyle( reader, outT, ref outByteCount );
				if ( s != null ) {
					return s;
				}
				outV = outT;
			} break;
			// Focal gradient: the shared gradient fields, then 4 bytes holding start and end focal
			// values as Int16.
			case SwfFillStyleType.FocalGradient: {
				SwfFocalGradientMorphFillStyle outT = new SwfFocalGradientMorphFillStyle();
				string s = ReadNonInitialGradientMorphFillStyle( reader, outT, ref outByteCount );
				if ( s != null ) {
					return s;
				}
				byte[] buffer = reader.Buffer;
				if ( reader.BaseStream.Read( buffer, 0, 4 ) != 4 ) {
					return am.bkj( 1512685407 );
				}
				outByteCount += 4;
				outT.FocalPoint.Value0.RawInt16 = BitStream.ToInt16( buffer, 0 );
				outT.FocalPoint.Value1.RawInt16 = BitStream.ToInt16( buffer, 2 );
				outV = outT;
			} break;
			// All four bitmap kinds share one layout and differ only in the object created.
			case SwfFillStyleType.AntiAliasedBitmapTile: {
				SwfAntiAliasedBitmapTileMorphFillStyle outT = new SwfAntiAliasedBitmapTileMorphFillStyle();
				string s = ReadNonInitialBitmapMorphFillStyle( reader, outT, ref outByteCount );
				if ( s != null ) {
					return s;
				}
				outV = outT;
			} break;
			case SwfFillStyleType.AntiAliasedBitmap: {
				SwfAntiAliasedBitmapMorphFillStyle outT = new SwfAntiAliasedBitmapMorphFillStyle();
				string s = ReadNonInitialBitmapMorphFillStyle( reader, outT, ref outByteCount );
				if ( s != null ) {
					return s;
				}
				outV = outT;
			} break;
			case SwfFillStyleType.AliasedBitmapTile: {
				SwfAliasedBitmapTileMorphFillStyle outT = new SwfAliasedBitmapTileMorphFillStyle();
				string s = ReadNonInitialBitmapMorphFillStyle( reader, outT, ref outByteCount );
				if ( s != null ) {
					return s;
				}
				outV = outT;
			} break;
			case SwfFillStyleType.AliasedBitmap: {
				SwfAliasedBitmapMorphFillStyle outT = new SwfAliasedBitmapMorphFillStyle();
				string s = ReadNonInitialBitmapMorphFillStyle( reader, outT, ref outByteCount );
				if ( s != null ) {
					return s;
				}
				outV = outT;
			} break;
			default: {
				// An unknown type byte returns a different error string from the read failures.
				return am.bkj( 1512685322 );
			}
		}
		return null;
	}

	/// <summary>
	/// Layout: start matrix, end matrix, a flags byte that holds the record count, then 10 bytes
	/// per record.
	/// </summary>
	private static string ReadNonInitialGradientMorphFillStyle( SwfTagReader tagReader, SwfGradientMorphFillStyle style, ref uint outByteCount ) {
		if ( !tagReader.ReadSwfMatrix( ref style.Matrix.Value0, ref outByteCount ) ) {
			return am.bkj( 1512685407 );
		}
		if ( !tagReader.ReadSwfMatrix( ref style.Matrix.Value1, ref outByteCount ) ) {
			return am.bkj( 1512685407 );
		}
		byte[] buffer = tagReader.Buffer;
		BitStream bitStream = tagReader.BaseStream;
		if ( bitStream.Read( buffer, 0, 1 ) != 1 ) {
			return am.bkj( 1512685407 );
		}
		outByteCount += 1;
		style.GradientFlags.RawByte = buffer[0];
		uint recordCount = style.GradientFlags.RecordCount;
		// recordCount is unsigned, so this branch runs only at zero, and Records is set to null.
		if ( recordCount <= 0 ) {
			style.Records = null;
		} else {
			// Example: 3 records need 30 bytes, and record j starts at 10*j.
			int bufferLength = 10 * ( int ) recordCount;
			if ( buffer.Length < bufferLength ) {
				tagReader.Buffer = buffer = new byte[bufferLength];
			}
			if ( bitStream.Read( buffer, 0, bufferLength ) != bufferLength ) {
				return am.bkj( 1512685407 );
			}
			outByteCount += (uint) bufferLength;
			SwfGradientMorphFillStyle.Record[] outV = new SwfGradientMorphFillStyle.Record[(int)recordCount];
			int i = 0;
			for ( uint j = 0; j < recordCount; ++j ) {
				// Per record: start ratio byte, start RGBA, end ratio byte, end RGBA.
				outV[j].Ratio.Value0 = buffer[i + 0];
				outV[j].Color.Value0 = SwfTagReader.ToRgba( buffer, i + 1 );
				outV[j].Ratio.Value1 = buffer[i + 5];
				outV[j].Color.Value1 = SwfTagReader.ToRgba( buffer, i + 6 );
				i += 10;
			}
			style.Records = outV;
		}
		return null;
	}

	private static string ReadNonInitialBitmapMorphFillStyle( SwfTagReader tagReader, SwfBitmapMorphFillStyle fillStyle, ref uint outByteCount ) {
		ushort id = 0;
		if ( !tagReader.ReadUInt16( ref id ) ) {
			return am.bkj( 1512685407 );
		}
		outByteCount += 2;
		// The id is resolved through MapDefinition. The as cast leaves Character null when the
		// result is not a SwfDefineBitsBaseTag.
		fillStyle.Character = tagReader.MapDefinition( id ) as SwfDefineBitsBaseTag;
		// Two matrices follow the id: the start matrix, then the end matrix.
		if ( !tagReader.ReadSwfMatrix( ref fillStyle.Matrix.Value0, ref outByteCount ) ) {
			return am.bkj( 1512685407 );
		}
		if ( !tagReader.ReadSwfMatrix( ref fillStyle.Matrix.Value1, ref outByteCount ) ) {
			return am.bkj( 1512685407 );
		}
		return null;
	}
}

///////////////////////////////////////////////////////////////////////////////

} // WebAlvetor.FlashEngine
