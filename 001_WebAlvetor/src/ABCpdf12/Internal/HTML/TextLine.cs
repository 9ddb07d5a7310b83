/*
 * Turns one line of positioned text runs into an HTML fragment that an XmlWriter builds in a
 * private StringBuilder. The constructor takes the line's dominant style and starting geometry
 * from the runs. Write wraps the line in an outer span and feeds each run's characters into a text
 * buffer, turning measured gaps into spaces, leftover spacing or segment breaks. Split objects
 * mark the buffer positions where a run with a different style or baseline starts or ends.
 * CloseSplit turns each buffered segment into a positioned div, with nested spans at those
 * positions. Read XmlText only after Write.
 */
using System;
using System.Xml;
using System.Text;

using System.IO;
using System.Diagnostics;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal.ProxyObjects;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal.HTML {
internal sealed class TextLine<ProxyFactoryT, PathT> : IDisposable where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new() {
	public TextLine( HTMLExporter<ProxyFactoryT, PathT> context, TextRun<ProxyFactoryT, PathT>[] runs ) { 
		mContext = context;
		mRuns = runs;
		BuildStats();

		// The writer works on a copy of the context's settings, or on new defaults, so that
		// turning off indentation here leaves the page writer unchanged.
		XmlWriterSettings settings = context.Writer.Settings;

		if( settings != null ) { 
			settings = settings.Clone();
		} else { 
			settings = new XmlWriterSettings();
		}
		settings.Indent = false;
		settings.NewLineOnAttributes = false;
		// Fragment conformance lets the buffer hold bare elements with no single root and no XML
		// declaration.
		settings.ConformanceLevel = ConformanceLevel.Fragment;
		settings.OmitXmlDeclaration = true;

		mWriter = XmlWriter.Create( mBuilder, settings );
	}

	public void Dispose() { 
		if( mWriter != null ) mWriter.Close();
	}

	public void Write() { 
		// The outer span gets a class only when the line style's hash differs from the page
		// default style's hash.
		if( mTopStyle.Hash != mContext.DefaultPageStyle.Hash ) {
			OpenSpan( mTopStyle, null );
		} else {
			OpenSpan( null, null );
		}
		// This style goes on the outer span, which OpenSpan leaves without a style when it is
		// called with no run.
		mWriter.WriteAttributeString( "style", "transform-origin:0% 0%;" );
		for( int count = 0; count < mRuns.Length; count++ ) { 
			WriteRun( count );
		}
		// The last segment is flushed before the outer span closes, so its div sits inside that
		// span.
		CloseSplit();
		CloseSpan();
	}

	/// <summary>
	/// A null style gives a span with no class. A run adds vertical-align set to the line baseline
	/// minus the run baseline, rounded to whole units: mBase 100 and run.Base 94.6 give 5, and an
	/// offset that rounds to 0 writes no style.
	/// </summary>
	public void OpenSpan( CssStyle<ProxyFactoryT, PathT> style, TextRun<ProxyFactoryT, PathT> run ) { 
		mWriter.WriteStartElement( "span" );
		if( style != null ) { 
			mWriter.WriteAttributeString( "class", style.ClassName );
		}
		if( run != null ) {
			double baseOffset = Math.Round( mBase - run.Base, 0 ); 
			if( baseOffset != 0.0 ) { 
				mWriter.WriteAttributeString( "style", string.Format( "vertical-align:{0}px;", UserNumUtils.MakeString( baseOffset ) ) );
			}
		}
	}

	public void CloseSpan() { 
		mWriter.WriteFullEndElement();
	}


	/// <summary>
	/// The first run supplies left, right, space width, top and baseline, so the runs array needs
	/// at least one entry. Runs are grouped by style, and the style with the most runs becomes the
	/// line style; in a tie the group met first wins. Styles A, B, A give A. mID ends up as the
	/// largest run Id.
	/// </summary>
	private void BuildStats() { 
		mLeft = mRuns[0].Left;
		mRight = mRuns[0].Right;
		mSpaceWidth = mRuns[0].SpaceWidth;
		mTop = mRuns[0].Top;
		mBase = mRuns[0].Base;
		CssStyle<ProxyFactoryT, PathT> largestStyle = null;
		Font font = null;
		Dictionary<CssStyle<ProxyFactoryT, PathT>,List<TextRun<ProxyFactoryT, PathT>>> stylelist = new Dictionary<CssStyle<ProxyFactoryT, PathT>,List<TextRun<ProxyFactoryT, PathT>>>();
		foreach( TextRun<ProxyFactoryT, PathT> run in mRuns ) { 
			List<TextRun<ProxyFactoryT, PathT>> runs;
			if( !stylelist.TryGetValue( run.Style, out runs ) ) { 
				stylelist.Add( run.Style, runs = new List<TextRun<ProxyFactoryT, PathT>>() );
			}
			runs.Add( run );
			if( run.Id > mID ) mID = run.Id;
		}
		double longestText = 0;
		foreach( CssStyle<ProxyFactoryT, PathT> key in stylelist.Keys ) { 
			List<TextRun<ProxyFactoryT, PathT>> runs = stylelist[ key ];
			if( runs.Count > longestText ) { 
				largestStyle = key;
				font = runs[0].Font;
				longestText = runs.Count;
			}
		}
		mTopStyle = largestStyle;
		mTopFont = font;
	}

	private void CloseSplit() { 
		if( mText.Length == 0 ) return;
		// Exactly two splits, an Open at 0 and its matching Close at the very end, mean the whole
		// segment comes from one differently styled run. That run's top and class then go on the
		// div itself, and no nested span is written.
		TextRun<ProxyFactoryT, PathT> bullet = mSplits.Count == 2 && mSplits[0].SplitAt == 0 && mSplits[1].SplitAt == mText.Length && mSplits[0].Correction == mSplits[1].Type ? mSplits[0].Run : null;
		mWriter.WriteStartElement( "div" );
		int idx;
		StringBuilder styleString = new StringBuilder();
		styleString.AppendFormat( "top:{0}px;left:{1}px;z-index:{2};", UserNumUtils.MakeString( bullet == null ? mTop : bullet.Top ), UserNumUtils.MakeString( mLeft ), UserNumUtils.MakeString( mID ) );
		// Leftover spacing is spread over the characters in em of the line style's font size,
		// rounded to three places: 2.4 over 12 characters at size 10 gives 0.02em.
		double letterSpace = mText.Length == 0 ? 0 : Math.Round( 1.0 / mTopStyle.FontSize * ( mBadSpace / mText.Length ), 3 );
		if( letterSpace != 0 ) { 
			styleString.AppendFormat( "letter-spacing:{0}em;", UserNumUtils.MakeString( letterSpace ) );
		}
		mWriter.WriteAttributeString( "style", styleString.ToString() );
		if( bullet != null && bullet.Style.Hash != mTopStyle.Hash ) { 
			mWriter.WriteAttributeString( "class", bullet.Style.ClassName );
		}
		if( mSplits.Count == 0 || bullet != null ) {
			WriteText( mWriter, mText.ToString() );
		} else { 
			idx = 0;
			int start = 0;
			// Splits are used in list order, which follows their positions because each one is
			// added at the current buffer length, or at 0 after a reset. Text before a split
			// position is written before that split opens or closes its span.
			for( int count = 0; count < mText.Length; count++ ) { 
				while( idx < mSplits.Count && mSplits[idx].SplitAt == count ) { 
					if( count > start ) { 
						WriteText( mWriter, mText.ToString( start, count - start ) );
						start = count;
					}
					mSplits[idx++].Close();
				}
			}
			WriteText( mWriter, mText.ToString( start, mText.Length - start ) );
			// After the remaining text, a split that sits exactly at the end, normally a closing
			// one, is applied.
			if( idx < mSplits.Count && mSplits[ idx ].SplitAt == mText.Length ) { 
				mSplits[ idx++ ].Close();
			}
		}
		mWriter.WriteFullEndElement();
		// mLeft is not reset here; WriteSpaces moves it after a tab break.
		mText = new StringBuilder();
		mBadSpace = 0;
		mSplits.Clear();
	}

	private void WriteText( XmlWriter writer, string text ) { 
		// The direction is set to left-to-right before every conversion because the converter is
		// shared through the context.
		mContext.BidiConverter.CurrentDirection = Bidi.Direction.LeftToRight;
		writer.WriteString( mContext.BidiConverter.Convert( text ) );
	}

	private bool OnTabInt( TextRun<ProxyFactoryT, PathT> run ) {
		double pitch = run.Left - mRight;
		return OnTabFromPitch( pitch );
	}

	/// <summary>
	/// A gap is a tab when it is wider than four space widths, or wider than 4 when the space width
	/// is not positive. With a space width of 3, a gap of 12.5 is a tab and a gap of 12 is not.
	/// </summary>
	private bool OnTabFromPitch( double pitch ) { 
		if( mSpaceWidth > 0 ) { 
			if( pitch > 4 * mSpaceWidth ) return true;
		} else { 
			if( pitch > 4 ) return true;
		}
		return false;
	}

	private void WriteSpaces( double left, double pitch, Split<ProxyFactoryT, PathT> current ) {
		if( pitch <= 0 ) return;
		if( OnTabFromPitch( pitch ) ) { 
			// At a break, a span with no text yet loses its Open split; otherwise a closing split
			// is added at this point. After the flush, the same Open split moves to position 0 so
			// the span resumes in the new div, which starts at left + pitch.
			if( current != null ) { 
				if( current.SplitAt == mText.Length ) { 
					mSplits.Remove( current );
				} else { 
					mSplits.Add( current.NewSplit( mText.Length ) );
				}
			}
			CloseSplit();
			if( current != null ) { 
				current.Correct( 0 );
				mSplits.Add( current );
			}
			mLeft = left + pitch;
		} else { 
			// With a zero space width no spaces can be sized, so the gap is dropped.
			if( mSpaceWidth == 0 ) return;
			// The gap is rounded to whole spaces and the error goes to mBadSpace: a space width of
			// 4 and a gap of 7 give 2 spaces and -1 leftover.
			int spaces = (int)Math.Round( pitch / mSpaceWidth, 0 );
			mBadSpace += pitch - mSpaceWidth * spaces;
			while( spaces-- > 0 ) { 
				mText.Append( ' ' );
			}
		}
	}

	private void WriteRun( int runIndex ) { 
		TextRun<ProxyFactoryT, PathT> unite = mRuns[ runIndex ];		
		// Pitch(-1) is the run's leading offset. From the second run on, the distance from the
		// previous right edge is added, and the space width switches to this run's.
		double pitch = unite.Pitch( -1 );
		if( runIndex > 0 ) { 
			mSpaceWidth = unite.SpaceWidth;
			pitch += unite.Left - mRight;
		}
		if( pitch > 0 ) WriteSpaces( mRight, pitch, null );
		bool newSpan = unite.Style.Hash != mTopStyle.Hash;
		// A run also gets its own span when its baseline still differs from the line's after
		// rounding to four decimals.
		if( !newSpan && Math.Round( unite.Base - mBase, 4 ) != 0 ) newSpan = true;
		Split<ProxyFactoryT, PathT> current = null;
		if( newSpan ) { 
			current = new Split<ProxyFactoryT, PathT>( Split<ProxyFactoryT, PathT>.SplitType.Open, this, unite, mText.Length );
			mSplits.Add( current );
		}
		for( int count = 0; count < unite.Chars.Length; count++ ) { 
			mText.Append( unite.Chars[ count ] );
			pitch = unite.Pitch( count );
			// If the next run starts before this run's right edge, that overlap shrinks the gap
			// after the run's last character.
			if( count == unite.Chars.Length - 1 && runIndex < mRuns.Length - 1 ) { 
				TextRun<ProxyFactoryT, PathT> next = mRuns[ runIndex + 1 ];
				double intercharLeft = next.Left - unite.Right;
				if( intercharLeft < 0 ) { 
					pitch += intercharLeft;
				}
			}

			// Gaps above half a space width, or above 4 when the width is 0, become spaces or a
			// break measured from the character's x position. Smaller or negative gaps only adjust
			// mBadSpace, and with a negative space width every gap does.
			if( mSpaceWidth > 0 ? pitch > mSpaceWidth / 2 : ( mSpaceWidth == 0 && pitch > 4 ) ) { 
				WriteSpaces( unite.Left + unite.WidthUpTo( count ), pitch, current );
			} else { 
				mBadSpace += pitch;
			}
		}
		// mRight is the reference for the next run's gap. A span opened for this run closes at the
		// current end of the buffer.
		mRight = unite.Right;
		if( current != null ) { 
			mSplits.Add( current.NewSplit( mText.Length ) );
		}
	}

	public uint Id { get { return mID; } }

	public XmlWriter Writer { get { return mWriter; } }

	public StringBuilder XmlText { get { 
		// Flushing moves any output still buffered in the writer into mBuilder.
		mWriter.Flush();
		return mBuilder; 
	}}

	public CssStyle<ProxyFactoryT, PathT> Style { get { return mTopStyle; } }

	/// <summary>
	/// Marks a buffer position where a run's span opens (Open) or closes (Close). Close() writes
	/// that span start or end through the owning line.
	/// </summary>
	private sealed class Split<SplitProxyFactoryT, SplitPathT> where SplitProxyFactoryT : IProxyFactory<SplitProxyFactoryT, SplitPathT>, new() {
		public Split( TextLine<SplitProxyFactoryT, SplitPathT> line, TextRun<SplitProxyFactoryT, SplitPathT> run, int location ) { 
			mSplitType = SplitType.None;
			mLine = line;
			mRun = run;
			mLocation = location;
		}

		public Split( SplitType type, TextLine<SplitProxyFactoryT, SplitPathT> line, TextRun<SplitProxyFactoryT, SplitPathT> run, int location ) { 
			mSplitType = type;
			mLine = line;
			mRun = run;
			mLocation = location;
		}

		/// <summary>
		/// The new split has the Correction of this one as its type: Close for an Open split,
		/// otherwise None, and a None split writes nothing.
		/// </summary>
		public Split<SplitProxyFactoryT, SplitPathT> NewSplit( int position ) { 
			Split<SplitProxyFactoryT, SplitPathT> next = new Split<SplitProxyFactoryT, SplitPathT>( mLine, mRun, position );
			next.mSplitType |= Correction;
			return next;
		}

		public SplitType Correction {
			get {
				if( ( Type & SplitType.Open ) == SplitType.Open ) return SplitType.Close;
				return SplitType.None;
			}
		}

		public void Close() {
			if( ( Type & SplitType.Open ) == SplitType.Open ) { 
				// A run styled like the line gets a span with no class that still carries its
				// baseline offset.
				mLine.OpenSpan( mRun.Style.Hash == mLine.Style.Hash ? null : mRun.Style, mRun );
			} else if( ( Type & SplitType.Close ) == SplitType.Close ) { 
				mLine.CloseSpan();
			}
		}

		public SplitType Type { get { return mSplitType; } }

		public int SplitAt { get { return mLocation; } }

		public void Correct( int location ) { 
			mLocation = location;
		}

		public TextRun<SplitProxyFactoryT, SplitPathT> Run { get { return mRun; } }

		[Flags()]
		public enum SplitType { 
			None = 0, Open = 1, Close = 2
		}

		private SplitType mSplitType;
		private int mLocation;
		private TextRun<SplitProxyFactoryT, SplitPathT> mRun;
		private TextLine<SplitProxyFactoryT, SplitPathT> mLine;
	}

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private List<Split<ProxyFactoryT, PathT>> mSplits = new List<Split<ProxyFactoryT, PathT>>();

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private StringBuilder mText = new StringBuilder();

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private HTMLExporter<ProxyFactoryT, PathT> mContext;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private TextRun<ProxyFactoryT, PathT>[] mRuns;

	/// <summary>
	/// Gap amounts not turned into space characters, collected for each segment.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private double mBadSpace;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private double mSpaceWidth;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private XmlWriter mWriter;

	/// <summary>
	/// Left edge of the current div. It starts at the first run's left and moves past each tab gap.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private double mLeft;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private double mRight;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private double mTop;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private double mBase;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private Font mTopFont;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private CssStyle<ProxyFactoryT, PathT> mTopStyle;

	/// <summary>
	/// The largest run Id, written as the div's z-index.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private uint mID;

	[DebuggerBrowsable( DebuggerBrowsableState.Never )]
	private StringBuilder mBuilder = new StringBuilder();
}}
