/*
 * Represents one font reported by native code and drives follow-up native operations on it through
 * a shared ManagedCallback. The constructor records identity, names, style flags, type,
 * embeddability and a font data stream, which this object then owns and disposes. Convert, Subset,
 * Substitute and LoadMetrics each run one native function by index while holding the callback's
 * SyncRoot, then decode the reply from its memory pool with MessageReader. Convert and Subset swap
 * in a new stream, Substitute rewrites the names, and LoadMetrics fills the metric fields.
 * SubstituteWidths then looks widths up by the Name that Substitute may have rewritten.
 */
using System;
using System.IO;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Exporters
{
	internal sealed class Font : IDisposable
	{
		/// <summary>
		/// Values count up from Undefined = 0 in declaration order (Type0 = 1 through OpenType =
		/// 6), so inserting or reordering members shifts every later value.
		/// </summary>
		public enum TFontType : byte
		{
			Undefined = 0x00,
			Type0,
			Type1,
			MMType1,
			TrueType,
			Type3,
			OpenType
		};

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Font.TFontType mFontType;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String mNameInUse;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private IntPtr mIdentity;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String mFullName;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String mName;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String mFamilyName;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private String mSubstituteFont;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Stream mStream;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Boolean mBold;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Boolean mItalic;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Boolean mIsEmbeddable;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Boolean mIsSubset;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Boolean mIsSubstituted;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Boolean mIsConverted;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mDefaultGlyphWidth;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mMissingGlyphWidth;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mSpaceWidth;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mAscender;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mDescender;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mAscent;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mDescent;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mLineGap;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mBaselineDistance;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ManagedCallback mCallback;

		/// <summary>
		/// Cache for SubstWidths; it stays null until a lookup finds a matching XFont.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Int32[] mSubstituteWidths;

		internal Font(ManagedCallback callback, IntPtr pIdentity, String fullname, String name, String family, Boolean bold, Boolean italic, Font.TFontType fontType, Boolean canEmbed, Stream stream)
		{
			mCallback = callback;
			setIdentity(pIdentity);
			setFullName(fullname);
			setName(name);
			setFamilyName(family);
			setBold(bold);
			setItalic(italic);
			setFontType(fontType);
			setCanEmbed(canEmbed);
			setStream(stream);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// With disposing false nothing is released; GC.KeepAlive keeps this instance reachable
		/// until the method has finished.
		/// </summary>
		private void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				if (Stream != null)
				{
					Stream.Dispose();
				}
			}
			GC.KeepAlive(this);
		}

		public Boolean Convert()
		{
			Stream stream = null;

			// Other code that locks the same SyncRoot cannot run a native call between this call
			// and the read of its reply.
			lock (mCallback.SyncRoot)
			{
				mCallback.ExecuteNativeFunc(1);
				stream = MessageReader.ReadIndirectStream(mCallback.MemoryPoolPtr);
			}

			// When there is no reply, the current stream and IsConverted are left as they were and
			// false is returned. Otherwise the old stream is disposed before the new one takes its
			// place, and this object owns the new stream.
			if (stream != null)
			{
				if (Stream != null)
				{
					Stream.Dispose();
				}
				setStream(stream);
				setIsConverted(true);
				return true;
			}
			return false;
		}

		public Boolean Substitute()
		{
			lock (mCallback.SyncRoot)
			{
				mCallback.ExecuteNativeFunc(2);
				MessageReader mr = MessageReader.ReadMessageReader(mCallback.MemoryPoolPtr);
				// With no reply nothing is changed and false is returned.
				if (mr == null)
					return false;
				// Fields must be read in this order: a flag, then the substitute font name, the
				// new Name and the new FamilyName, all as UTF-8 strings. The new Name is what
				// SubstWidths later looks up.
				setIsSubstituted(mr.ReadBoolean());
				setSubstituteFont(mr.ReadStringUTF8());
				setName(mr.ReadStringUTF8());
				setFamilyName(mr.ReadStringUTF8());
			}
			// The result depends on the substitute name alone, not on IsSubstituted: a null or
			// zero-length name gives false even when the flag was set true.
			return (SubstituteFont != null && SubstituteFont.Length > 0);
		}

		public Boolean Subset()
		{
			Stream stream = null;

			lock (mCallback.SyncRoot)
			{
				mCallback.ExecuteNativeFunc(3);
				stream = MessageReader.ReadIndirectStream(mCallback.MemoryPoolPtr);
			}

			// Same replacement rule as Convert: on success the old stream is disposed and IsSubset
			// is set; with no reply nothing changes.
			if (stream != null)
			{
				if (Stream != null)
				{
					Stream.Dispose();
				}
				setStream(stream);
				setIsSubset(true);
				return true;
			}
			return false;
		}

		public Boolean LoadMetrics()
		{
			lock (mCallback.SyncRoot)
			{
				mCallback.ExecuteNativeFunc(4);
				MessageReader mr = MessageReader.ReadMessageReader(mCallback.MemoryPoolPtr);
				if (mr != null)
				{
					// The reply holds nine doubles read in this exact order, which differs from
					// the field order: line gap and baseline distance come before ascender,
					// descender, ascent and descent.
					setDefaultGlyphWidth(mr.ReadDouble());
					setMissingGlyphWidth(mr.ReadDouble());
					setSpaceWidth(mr.ReadDouble());
					setLineGap(mr.ReadDouble());
					setBaselineDistance(mr.ReadDouble());
					setAscender(mr.ReadDouble());
					setDescender(mr.ReadDouble());
					setAscent(mr.ReadDouble());
					setDescent(mr.ReadDouble());
					return true;
				}
			}
			// Returned when the reply is missing; the metric fields then keep their previous
			// values, which are zero for a fresh instance.
			return false;
		}

		/// <summary>
		/// Widths are looked up only once IsSubstituted is true, and only from the first XFont
		/// matching Name. A successful lookup is cached and returned unchanged from then on, even
		/// if Name changes later. When no font matches, null is returned and the lookup runs again
		/// on the next call.
		/// </summary>
		private Int32[] SubstWidths()
		{
			if (mSubstituteWidths == null && IsSubstituted)
			{
				XFont[] fonts = XFont.FindByName(Name);
				if (fonts != null && fonts.Length > 0)
				{
					XFont xfont = fonts[0];
					mSubstituteWidths = xfont.Widths;
				}
			}
			return mSubstituteWidths;
		}

		public Font.TFontType FontType
		{
			get
			{
				return mFontType;
			}
		}

		private void setFontType(Font.TFontType value)
		{
			mFontType = value;
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal String NameInUse
		{
			get
			{
				return mNameInUse;
			}
			set
			{
				mNameInUse = value;
			}
		}

		public IntPtr Identity
		{
			get
			{
				return mIdentity;
			}
		}

		private void setIdentity(IntPtr value)
		{
			mIdentity = value;
		}

		public String FullName
		{
			get
			{
				return mFullName;
			}
		}

		private void setFullName(String value)
		{
			mFullName = value;
		}

		public String Name
		{
			get
			{
				return mName;
			}
		}

		private void setName(String value)
		{
			mName = value;
		}

		public String FamilyName
		{
			get
			{
				return mFamilyName;
			}
		}

		private void setFamilyName(String value)
		{
			mFamilyName = value;
		}

		public String SubstituteFont
		{
			get
			{
				return mSubstituteFont;
			}
		}

		private void setSubstituteFont(String value)
		{
			mSubstituteFont = value;
		}

		public Stream Stream
		{
			get
			{
				return mStream;
			}
		}

		private void setStream(Stream value)
		{
			mStream = value;
		}

		public Boolean Bold
		{
			get
			{
				return mBold;
			}
		}

		private void setBold(Boolean value)
		{
			mBold = value;
		}

		public Boolean Italic
		{
			get
			{
				return mItalic;
			}
		}

		private void setItalic(Boolean value)
		{
			mItalic = value;
		}

		public Boolean IsEmbeddable
		{
			get
			{
				return mIsEmbeddable;
			}
		}

		private void setCanEmbed(Boolean value)
		{
			mIsEmbeddable = value;
		}

		public Boolean IsSubset
		{
			get
			{
				return mIsSubset;
			}
		}

		private void setIsSubset(Boolean value)
		{
			mIsSubset = value;
		}

		public Boolean IsSubstituted
		{
			get
			{
				return mIsSubstituted;
			}
		}

		private void setIsSubstituted(Boolean value)
		{
			mIsSubstituted = value;
		}

		public Boolean IsConverted
		{
			get
			{
				return mIsConverted;
			}
		}

		private void setIsConverted(Boolean value)
		{
			mIsConverted = value;
		}

		public double DefaultGlyphWidth
		{
			get
			{
				return mDefaultGlyphWidth;
			}
		}

		private void setDefaultGlyphWidth(double value)
		{
			mDefaultGlyphWidth = value;
		}

		public double MissingGlyphWidth
		{
			get
			{
				return mMissingGlyphWidth;
			}
		}

		private void setMissingGlyphWidth(double value)
		{
			mMissingGlyphWidth = value;
		}

		public double SpaceWidth
		{
			get
			{
				return mSpaceWidth;
			}
		}

		private void setSpaceWidth(double value)
		{
			mSpaceWidth = value;
		}

		public double Ascender
		{
			get
			{
				return mAscender;
			}
		}

		private void setAscender(double value)
		{
			mAscender = value;
		}

		public double Descender
		{
			get
			{
				return mDescender;
			}
		}

		private void setDescender(double value)
		{
			mDescender = value;
		}

		public double Ascent
		{
			get
			{
				return mAscent;
			}
		}

		private void setAscent(double value)
		{
			mAscent = value;
		}

		public double Descent
		{
			get
			{
				return mDescent;
			}
		}

		private void setDescent(double value)
		{
			mDescent = value;
		}

		public double LineGap
		{
			get
			{
				return mLineGap;
			}
		}

		private void setLineGap(double value)
		{
			mLineGap = value;
		}

		public double BaselineDistance
		{
			get
			{
				return mBaselineDistance;
			}
		}

		private void setBaselineDistance(double value)
		{
			mBaselineDistance = value;
		}

		/// <summary>
		/// Sums the two loaded metrics: for example, Descender 210 and LineGap 40 give 250. Both
		/// are zero until LoadMetrics succeeds.
		/// </summary>
		public double BaselineDescent
		{
			get
			{
				return Descender + LineGap;
			}
		}

		/// <summary>
		/// Null unless the font has been substituted and a font named Name was found; see
		/// SubstWidths.
		/// </summary>
		public Int32[] SubstituteWidths
		{
			get
			{
				return SubstWidths();
			}
		}
	}
}
