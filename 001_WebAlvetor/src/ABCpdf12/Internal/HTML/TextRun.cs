/*
 * Wraps one laid-out text item and measures it for HTML placement. The constructor looks up the
 * text object and CSS style stored under the layout's ID in the exporter context. It then combines
 * the text's own matrix with the enclosing layout matrix and computes width, baseline and
 * page-space bounds. Pitch and WidthUpTo give per-character gaps and offsets scaled by FontSize,
 * which TextLine uses to place spaces and breaks.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.ProxyObjects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf12.Internal.HTML {
internal sealed class TextRun<ProxyFactoryT, PathT> : IDisposable where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new() {
	public TextRun( TextLayoutInfo raw, HTMLExporter<ProxyFactoryT, PathT> context, MatrixD pastLayout ) { 
		mRawTextLayout = raw;
		mContext = context;
		mText = mContext.GetHashableObject( mRawTextLayout.LayoutID ) as HashableTextObject;
		// Without a HashableTextObject under this layout ID the run cannot be measured, so
		// construction fails.
		if( mText == null ) throw new InvalidOperationException( Write.EngineDetails.TextDesyncErrorMessage );
		mStyle = mContext.GetStyle( mRawTextLayout.LayoutID );
		mMatrix = new MatrixD( mText.Text.Matrix.mTrans, mText.Text.Matrix );
		// Post-multiplying by pastLayout puts the run's coordinates into the enclosing layout's
		// space.
		mMatrix.PostMultiply( pastLayout );
		UpdateBaseAndBounds();
	}

	public void Dispose() { 
	}

	/// <summary>
	/// Sums each width minus the advance at the same index, where missing advances count as 0, then
	/// divides by 100. Widths 50 and 60 with no advances give 1.1, which the matrix maps later.
	/// </summary>
	private void CalculateRight() { 
		double[] advances = mText.Text.Advances;
		mTextWidth = 0;
		for( int count = 0; count < NumChars; count++ ) { 
			if( advances != null && count < advances.Length ) {
				mTextWidth -= advances[ count ];
			}
			mTextWidth += mText.Text.Widths[ count ];
		}
		mTextWidth /= 100;
	}

	/// <summary>
	/// The width has to exist before the bounds are computed. The box spans the style font's
	/// descent to ascent, and the baseline comes from Matrix21.
	/// </summary>
	private void UpdateBaseAndBounds() {
		CalculateRight();
		mBase = mMatrix.Matrix21;
		mMatrix.GetRectBounds( 0, Font.Descent, mTextWidth, Font.Ascent - Font.Descent, out mBound.X, out mBound.Y, out mBound.Width, out mBound.Height );
	}

	public int NumChars { get { return mText.Text.Widths.Length; } }

	public string Chars { get { return mText.Text.Text; } }

	/// <summary>
	/// Gap after character charIndex: its width minus the next advance, divided by 100, minus
	/// CharSizes[charIndex], times FontSize. Width 60, no advances, CharSizes 0.5 and FontSize 10
	/// give 1. An index of -1 gives only the negated first advance; any other out-of-range index
	/// throws.
	/// </summary>
	public double Pitch( int charIndex ) {
		double pitch = 0;
		if( charIndex >= 0 && charIndex < NumChars ) {
			pitch += mText.Text.Widths[ charIndex ];
		} else if( charIndex != -1 ) {
			throw new ArgumentOutOfRangeException( "charIndex" );
		}
		double[] offsets = mText.Text.Advances;
		if( offsets != null && ( charIndex + 1 ) < offsets.Length ) { 
			pitch -= offsets[ charIndex + 1 ];
		}
		double conversionFactor = pitch / 100;
		if( charIndex >= 0 ) conversionFactor -= mRawTextLayout.CharSizes[ charIndex ];
		return conversionFactor * FontSize;
	}

	/// <summary>
	/// Offset to character charIndex: the adjusted widths of the earlier characters divided by 100,
	/// plus its CharSizes entry, times FontSize. Index 1 with a first width of 50, CharSizes 0.6
	/// and size 10 gives 11.
	/// </summary>
	public double WidthUpTo( int charIndex ) {
		if( charIndex < 0 || charIndex >= NumChars ) { 
			throw new ArgumentOutOfRangeException( "charIndex" );
		}
		double widthTo = 0;
		double[] offsets = mText.Text.Advances;
		for( int count = 0; count < charIndex; count++ ) { 
			widthTo += mText.Text.Widths[ count ];
			if( offsets != null && ( count + 1 ) < offsets.Length ) {
				widthTo -= offsets[ count + 1 ];
			}
		}
		double conversionFactor = ( widthTo / 100 ) + mRawTextLayout.CharSizes[ charIndex ];
		return conversionFactor * FontSize;
	}

	public double FontSize { get {
		if( mCachedFontSize > 0 ) return mCachedFontSize;
		// A text size of 1 or less is replaced by the matrix's vertical length. Only a positive
		// result is cached, so a zero result is computed again on every read.
		mCachedFontSize = mText.Text.FontSize <= 1 ? mMatrix.YLen() : mText.Text.FontSize;
		return mCachedFontSize;
	}}

	internal bool IsFill { get { return mText.Text.IsFill; } }
	internal bool IsOutline { get { return mText.Text.IsOutline; } }
	internal bool IsInvisible { get { return mText.Text.IsInvisible; } }

	public double SpaceWidth { get { 
		return Font.SpaceWidth * FontSize;
	}}
	public double Left { get { return mBound.X; } }
	public double Right { get { return mBound.X + mBound.Width; } }
	public double Top { get { return mBound.Y; } }
	public double Bottom { get { return mBound.Y + mBound.Height; } }
	public double Base { get { return mBase; } }
	public Font Font { get { return mStyle.Font; } }
	public uint Id { get { return mText.Id; } }

	public CssStyle<ProxyFactoryT, PathT> Style { get { return mStyle; } }

	public TextLayoutInfo PdfRun { get { return mRawTextLayout; } }

	public TextObject Text { get { return mText.Text; } }

	public MatrixD Transform { get { return mMatrix; } }

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private double mBase;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private TextLayoutInfo mRawTextLayout;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private HTMLExporter<ProxyFactoryT, PathT> mContext;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private HashableTextObject mText;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private CssStyle<ProxyFactoryT, PathT> mStyle;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private MatrixD mMatrix;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private RectD mBound;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private double mTextWidth;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private double mCachedFontSize;
}
}
