using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf9.Internal;
using WebAlvetor.ABCpdf9.Operations;
using WebAlvetor.ABCpdf9.Operations.Encoding;
using WebAlvetor.ABCpdf9.Objects.Text;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9.Objects
{
	/// <summary>A multistyled text object appearing on a page.</summary>
	[Category("Component"), Description("A multistyled text object appearing on a page.")]
	public class TextLayer : Layer
	{
        /// <summary>
        /// Lazily cached from the native object. Null means the value has not been read yet.
        /// </summary>
        [ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] internal int? mCharacters = null;
		[ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] internal string mFullText = null;
        [ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] internal int? mTextStart = null;
        [ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] internal int? mTextNext = null;
        [ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] internal TextOperation mTextOp = null;
        /// <summary>
        /// Never assigned in this file.
        /// </summary>
        [ DebuggerBrowsable ( DebuggerBrowsableState.Never ) ] internal System.Collections.Generic.IList<TextFragment> mTextFragments = null;

		internal TextLayer(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		/// <summary>The number of characters appearing on the page.</summary>
		[ Category ( "Settings" ), Description ( "The number of characters appearing on the page." ) ]
		public int Characters 
		{ 
			get 
			{ 
				var characters = mCharacters;
				if ( characters == null )
				{
					// Cached after the first read, so later native changes are not seen through
					// this property.
					mCharacters = characters = mIndirectObject.get_PropInt32(ObjectMethod.Characters, 0);
					GC.KeepAlive ( this );
				}
				return characters.Value;
			} 
		}

		/// <summary>The number of lines appearing on the page.</summary>
		[ Category ( "Settings" ), Description ( "The number of lines appearing on the page." ) ]
		public int Lines
		{
			// Not cached. Each access reads the native value again.
			get { return XUtils.KeepAlive ( this, mIndirectObject.get_PropInt32(ObjectMethod.Lines, 0) ); }
		}

		/// <summary>Whether the text had to be truncated.</summary>
		[ Category ( "Settings" ), Description ( "Whether the text had to be truncated." ) ]
		public bool Truncated
		{
			get { return XUtils.KeepAlive ( this, mIndirectObject.get_PropBool(ObjectMethod.Truncated, 0) ); }
		}

		/// <summary>The previous text object in the text chain.</summary>
		[ Category ( "Settings" ), Description ( "The previous text object in the text chain." ) ]
		public TextLayer Previous 
		{
			get 
			{
                var objects = mObjects;
				// A layer with no previous link yields null, either because the lookup fails or
				// because the object is not a TextLayer.
				return objects == null ? null : objects [ XUtils.KeepAlive ( this, mIndirectObject.get_PropInt32 ( ObjectMethod.Previous, 0 ) ) ] as TextLayer;
		    }
        }

        /// <summary>Whether the text had to be truncated.</summary>
        [ Category ( "Settings" ), Description ( "Whether the text had to be truncated." ) ]
        public XPoint EndPos
        {
            // The native value is returned as a string and parsed into an XPoint.
            get { return new XPoint ( XUtils.KeepAlive ( this , mIndirectObject.get_PropString ( ObjectMethod.EndPos, 0 ) ) ); }
        }

        /// <summary>The full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain.</summary>
		[ Category ( "Settings" ), Description ( "The full text provided in the initial call to AddHtml or AddText. This text is shared between all the items in a chain." ) ]
		public string FullText
		{
			get
			{
				var fullText = mFullText;
				if ( fullText == null )
				{
					// Cached after the first read. The text is shared by every item in the chain.
					mFullText = fullText = mIndirectObject.get_PropString (ObjectMethod.FullText, 0);
					GC.KeepAlive ( this );
                }
				return fullText;
			}
		}

        /// <summary>The offset to the first character (in the full text) to be drawn onto this layer.</summary>
		[ Category ( "Settings" ), Description ( "The offset to the first character (in the full text) to be drawn onto this layer." ) ]
		public int TextStart
		{
			get 
			{ 
				var textStart = mTextStart;
				if ( textStart == null )
				{
					mTextStart = textStart = mIndirectObject.get_PropInt32 (ObjectMethod.TextStart, 0);
					GC.KeepAlive ( this );
                }
				return textStart.Value;
            }
        }

        /// <summary>The offset to the last character (in the full text) to be drawn onto this layer.</summary>
		[ Category ( "Settings" ), Description ( "The offset to the last character (in the full text) to be drawn onto this layer." ) ]
		public int TextEnd
		{
			// This is one past the last character drawn. For example, TextStart 10 with 5
			// characters gives 15.
			get { return TextStart + Characters; }
		}

        /// <summary>The offset to the character (in the full text) which will be drawn at the start of the next item in the chain.</summary>
		[ Category ( "Settings" ), Description ( "The offset to the character (in the full text) which will be drawn at the start of the next item in the chain." ) ]
		public int TextNext
		{
			get
			{
				var textNext = mTextNext;
				if ( textNext == null )
				{
					mTextNext = textNext = mIndirectObject.get_PropInt32(ObjectMethod.TextNext, 0);
					GC.KeepAlive ( this );
				}
				return textNext.Value;
			}

			[ SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "null reference exceptions are expected here" ) ]
			set
			{
				var textNext = mTextNext;
				// The native write happens only when the value is unknown or has changed. The
				// cache is updated only after the write succeeds.
				if ( textNext == null || textNext.Value != value ) 
				{
					mIndirectObject.set_PropInt32 ( ObjectMethod.TextNext, 0, value ); 
					GC.KeepAlive ( this );
					mTextNext = value;
				}
			}
		}

		internal new static TextLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return IndirectObject.MakeArray<TextLayer>(inIDs, inObjects); }
	}
}
