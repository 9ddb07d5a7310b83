/*
 * Wraps one font met during export and drives native font operations on it through a shared
 * callback: converting or subsetting replaces the held font stream, substituting records a
 * replacement font file and new names, and loading metrics fills the glyph and line measurements.
 * Each native call locks the callback's SyncRoot, runs a numbered function and decodes the reply
 * from the callback's memory pool before the lock is released. The instance owns its Stream,
 * disposing it when a new one replaces it and on Dispose. A substitute font file can be reopened
 * as a stream, and its glyph widths are looked up by name and cached.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;
using System.IO;

namespace WebAlvetor.ABCpdf14.Exporters
{
    internal sealed class Font : IDisposable
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TFontType m_fontType;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string m_nameInUse;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IntPtr m_identity;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string m_fullName;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string m_name;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string m_familyName;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string m_substituteFont;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int m_substituteFontCollectionIndex;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int[] m_substituteFontCoords;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.IO.Stream m_stream;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool m_isBold;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool m_isItalic;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool m_isEmbeddable;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool m_isSubset;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool m_isSubstituted;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool m_isConverted;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private double m_defaultGlyphWidth;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private double m_missingGlyphWidth;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private double m_spaceWidth;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private double m_ascender;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private double m_descender;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private double m_ascent;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private double m_descent;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private double m_lineGap;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private double m_baselineDistance;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ManagedCallback m_callback;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int[] m_cachedWidths;

        /// <summary>
        /// The stream passed in becomes owned by this instance and is disposed in Dispose or when
        /// Convert or Subset replace it.
        /// </summary>
        internal Font(ManagedCallback callback, IntPtr identity, string fullName, string name, string familyName, bool bold, bool italic, TFontType fontType, bool isEmbeddable, System.IO.Stream stream)
        {
            m_callback = callback;
            FontType = fontType;
            Identity = identity;
            FullName = fullName;
            Name = name;
            FamilyName = familyName;
            Bold = bold;
            Italic = italic;
            IsEmbeddable = isEmbeddable;
            Stream = stream;
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only a Dispose call with disposing true releases the Stream; with false nothing is
        /// freed. GC.KeepAlive keeps the instance reachable until this method ends.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && Stream != null)
            {
                Stream.Dispose();
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Native function 1 leaves an indirect stream reference in the pool; when a stream comes
        /// back it replaces the current one and IsConverted is set. A null result leaves Stream and
        /// IsConverted unchanged and returns false.
        /// </summary>
        public bool Convert()
        {
            System.IO.Stream stream;
            lock (m_callback.SyncRoot)
            {
                m_callback.ExecuteNativeFunc(1);
                stream = MessageReader.ReadIndirectStream(m_callback.MemoryPoolPtr);
            }
            if (stream != null)
            {
                // The previous stream is owned here, so it is disposed before being dropped.
                if (Stream != null) { Stream.Dispose(); }
                Stream = stream;
                IsConverted = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decodes the reply of native function 2 in a fixed order: substituted flag, substitute
        /// file name, collection index, coordinate count and values, then the new Name and
        /// FamilyName as UTF-8. Reordering any read misaligns every later field.
        /// </summary>
        public bool Substitute()
        {
            lock (m_callback.SyncRoot)
            {
                m_callback.ExecuteNativeFunc(2);
                MessageReader? msgreader = MessageReader.ReadMessageReader(m_callback.MemoryPoolPtr);
                if (msgreader != null)
                {
                    MessageReader reader = msgreader.GetValueOrDefault();
                    IsSubstituted = reader.ReadBoolean();
                    SubstituteFont = reader.ReadStringAndFreeMarshalStr();
                    SubstituteFontCollectionIndex = reader.ReadInt32();
                    int cnt = reader.ReadInt32();
                    // A count of zero or less stores null rather than an empty array, which
                    // NewSubstituteFontStream treats the same as no coordinates.
                    SubstituteFontCoords = cnt <= 0 ? null : reader.ReadInt32Array(cnt);
                    Name = reader.ReadStringUTF8();
                    FamilyName = reader.ReadStringUTF8();
                }
                else
                {
                    return false;
                }
            }
            // Success means a non-empty substitute file name; IsSubstituted has already been set
            // from the reply even when this returns false.
            return SubstituteFont == null ? false : SubstituteFont.Length > 0;
        }

        /// <summary>
        /// Same pattern as Convert using native function 3, marking IsSubset instead.
        /// </summary>
        public bool Subset()
        {
            System.IO.Stream stream;
            lock (m_callback.SyncRoot)
            {
                m_callback.ExecuteNativeFunc(3);
                stream = MessageReader.ReadIndirectStream(m_callback.MemoryPoolPtr);
            }
            if (stream != null)
            {
                if (Stream != null) { Stream.Dispose(); }
                Stream = stream;
                IsSubset = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads nine doubles from the reply of native function 4 in the order default glyph width,
        /// missing glyph width, space width, line gap, baseline distance, ascender, descender,
        /// ascent, descent; this order differs from the property declarations and has to match the
        /// reply layout. Without a reply every metric keeps its previous value.
        /// </summary>
        public bool LoadMetrics()
        {
            lock (m_callback.SyncRoot)
            {
                m_callback.ExecuteNativeFunc(4);
                MessageReader? msgreader = MessageReader.ReadMessageReader(m_callback.MemoryPoolPtr);
                if (msgreader != null)
                {
                    MessageReader reader = msgreader.GetValueOrDefault();
                    DefaultGlyphWidth = reader.ReadDouble();
                    MissingGlyphWidth = reader.ReadDouble();
                    SpaceWidth = reader.ReadDouble();
                    LineGap = reader.ReadDouble();
                    BaselineDistance = reader.ReadDouble();
                    Ascender = reader.ReadDouble();
                    Descender = reader.ReadDouble();
                    Ascent = reader.ReadDouble();
                    Descent = reader.ReadDouble();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens the file named by SubstituteFont, which Substitute must have filled. With no
        /// collection index and no coordinates the file is opened directly; otherwise native
        /// function 5 builds the font data in memory from the file name, collection index and
        /// coordinates.
        /// </summary>
        internal System.IO.Stream NewSubstituteFontStream()
        {
            if (SubstituteFontCollectionIndex < 0 && (SubstituteFontCoords == null || SubstituteFontCoords.Length == 0))
            { // Common case - non collection or OpenType collection
                // FileMode.Open throws FileNotFoundException when the file is absent; the caller
                // owns and must dispose the returned stream.
                return new System.IO.FileStream(SubstituteFont, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            }

            System.IO.Stream stream = null;
            // Pool offsets depend on pointer size: with 8-byte pointers the filename pointer is at
            // 0, the index at 8, the coordinate count at 12, the coordinate pointer at 16 and the
            // reply at 24 (8*2 + 4*2); with 4-byte pointers these are 0, 4, 8, 12 and 16.
            int ptrSize = Marshal.SizeOf(typeof(IntPtr));
            int intSize = Marshal.SizeOf(typeof(int));
            int longSize = Marshal.SizeOf(typeof(long));

            System.Runtime.InteropServices.GCHandle gcFilename = default(GCHandle), gcCoords = default(GCHandle);
            IntPtr coords = IntPtr.Zero;

            try
            {
                // Pinning keeps the string and the array at fixed addresses while native code
                // reads them through the pointers written to the pool; the finally block frees
                // both handles even if the native call throws.
                gcFilename = SafeUtils.GCHandle_Alloc(SubstituteFont, GCHandleType.Pinned);
                IntPtr filename = SafeUtils.GCHandle_AddrOfPinnedObject(ref gcFilename);

                if (!(SubstituteFontCoords == null || SubstituteFontCoords.Length == 0))
                {
                    gcCoords = SafeUtils.GCHandle_Alloc(SubstituteFontCoords, GCHandleType.Pinned);
                    coords = SafeUtils.GCHandle_AddrOfPinnedObject(ref gcCoords);
                }

                lock (m_callback.SyncRoot)
                {
                    SafeUtils.Marshal_WriteIntPtr(m_callback.MemoryPoolPtr, filename);
                    SafeUtils.Marshal_WriteInt32(m_callback.MemoryPoolPtr, ptrSize, SubstituteFontCollectionIndex);
                    // Without coordinates a zero count is sent alongside a zero pointer.
                    SafeUtils.Marshal_WriteInt32(m_callback.MemoryPoolPtr, ptrSize + intSize, coords == IntPtr.Zero ? 0 : SubstituteFontCoords.Length);
                    SafeUtils.Marshal_WriteIntPtr(m_callback.MemoryPoolPtr, ptrSize + intSize * 2, coords);

                    int retOffset = ptrSize * 2 + intSize * 2;
                    // The reply area, an Int64 followed by a pointer, is zeroed before the call so
                    // contents left by earlier calls are not read back as a result.
                    SafeUtils.Marshal_WriteInt64(m_callback.MemoryPoolPtr, retOffset, 0L);
                    SafeUtils.Marshal_WriteIntPtr(m_callback.MemoryPoolPtr, retOffset + longSize, IntPtr.Zero);

                    m_callback.ExecuteNativeFunc(5);

                    // The reply is read from retOffset, past all input fields.
                    stream = MessageReader.ReadMemStream(IntPtr.Add(m_callback.MemoryPoolPtr, retOffset));
                }
            }
            finally
            {
                if (gcCoords.IsAllocated) { SafeUtils.GCHandle_Free(ref gcCoords); }
                if (gcFilename.IsAllocated) { SafeUtils.GCHandle_Free(ref gcFilename); }
            }

            // A missing or zero-length result is closed and reported as InvalidDataException, with
            // the font Name in the message when one is known.
            if (stream == null || stream.Length <= 0)
            {
                if (stream != null) { stream.Close(); }
                throw new System.IO.InvalidDataException(string.IsNullOrEmpty(Name) ? am.bkj(1513040250) : (am.bkj(1513040260) + Name + am.bkj(1512971238)));
            }
            return stream;
        }

        /// <summary>
        /// Only for a substituted font, looks fonts up by the current Name (the one Substitute
        /// wrote), takes the first match and caches its Widths. If nothing is found the cache stays
        /// null and the lookup runs again on the next call.
        /// </summary>
        private int[] GetSubstituteWidths()
        {
            if (m_cachedWidths == null && IsSubstituted)
            {
                XFont[] fonts = XFont.FindByName(Name);
                if (fonts != null && fonts.Length > 0)
                {
                    XFont font = fonts[0];
                    m_cachedWidths = font.Widths;
                }
            }
            return m_cachedWidths;
        }

        public enum TFontType : byte
        {
            Undefined = 0,
            Type0 = 1,
            Type1 = 2,
            MMType1 = 3,
            TrueType = 4,
            Type3 = 5,
            OpenType = 6
        }

        public TFontType FontType
        {
            get
            {
                return m_fontType;
            }
            private set
            {
                m_fontType = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal string NameInUse
        {
            get
            {
                return m_nameInUse;
            }

            set
            {
                m_nameInUse = value;
            }
        }

        /// <summary>
        /// Pointer given at construction and only handed back; this class never dereferences it.
        /// </summary>
        public IntPtr Identity
        {
            get
            {
                return m_identity;
            }
            private set
            {
                m_identity = value;
            }
        }

        public string FullName
        {
            get
            {
                return m_fullName;
            }
            private set
            {
                m_fullName = value;
            }
        }

        /// <summary>
        /// Overwritten by Substitute with the name from the native reply, and used by
        /// GetSubstituteWidths and in the NewSubstituteFontStream error message.
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
            private set
            {
                m_name = value;
            }
        }

        public string FamilyName
        {
            get
            {
                return m_familyName;
            }
            private set
            {
                m_familyName = value;
            }
        }

        public string SubstituteFont
        {
            get
            {
                return m_substituteFont;
            }
            private set
            {
                m_substituteFont = value;
            }
        }

        /// <summary>
        /// A negative value together with no coordinates makes NewSubstituteFontStream open the
        /// file directly instead of calling native function 5.
        /// </summary>
        public int SubstituteFontCollectionIndex
        {
            get
            {
                return m_substituteFontCollectionIndex;
            }
            private set
            {
                m_substituteFontCollectionIndex = value;
            }
        }

        public int[] SubstituteFontCoords
        {
            get
            {
                return m_substituteFontCoords;
            }
            private set
            {
                m_substituteFontCoords = value;
            }
        }

        /// <summary>
        /// Replaced by Convert and Subset, which dispose the previous stream, and disposed by
        /// Dispose.
        /// </summary>
        public System.IO.Stream Stream
        {
            get
            {
                return m_stream;
            }
            private set
            {
                m_stream = value;
            }
        }

        public bool Bold
        {
            get
            {
                return m_isBold;
            }
            private set
            {
                m_isBold = value;
            }
        }

        public bool Italic
        {
            get
            {
                return m_isItalic;
            }
            private set
            {
                m_isItalic = value;
            }
        }

        public bool IsEmbeddable
        {
            get
            {
                return m_isEmbeddable;
            }
            private set
            {
                m_isEmbeddable = value;
            }
        }

        public bool IsSubset
        {
            get
            {
                return m_isSubset;
            }
            private set
            {
                m_isSubset = value;
            }
        }

        public bool IsSubstituted
        {
            get
            {
                return m_isSubstituted;
            }
            private set
            {
                m_isSubstituted = value;
            }
        }

        public bool IsConverted
        {
            get
            {
                return m_isConverted;
            }
            private set
            {
                m_isConverted = value;
            }
        }

        public double DefaultGlyphWidth
        {
            get
            {
                return m_defaultGlyphWidth;
            }
            private set
            {
                m_defaultGlyphWidth = value;
            }
        }

        public double MissingGlyphWidth
        {
            get
            {
                return m_missingGlyphWidth;
            }
            private set
            {
                m_missingGlyphWidth = value;
            }
        }

        public double SpaceWidth
        {
            get
            {
                return m_spaceWidth;
            }
            private set
            {
                m_spaceWidth = value;
            }
        }

        public double Ascender
        {
            get
            {
                return m_ascender;
            }
            private set
            {
                m_ascender = value;
            }
        }

        public double Descender
        {
            get
            {
                return m_descender;
            }
            private set
            {
                m_descender = value;
            }
        }

        public double Ascent
        {
            get
            {
                return m_ascent;
            }
            private set
            {
                m_ascent = value;
            }
        }

        public double Descent
        {
            get
            {
                return m_descent;
            }
            private set
            {
                m_descent = value;
            }
        }

        public double LineGap
        {
            get
            {
                return m_lineGap;
            }
            private set
            {
                m_lineGap = value;
            }
        }

        public double BaselineDistance
        {
            get
            {
                return m_baselineDistance;
            }
            private set
            {
                m_baselineDistance = value;
            }
        }

        /// <summary>
        /// Sum of two loaded metrics, e.g. a Descender of -0.2 and a LineGap of 0.1 give -0.1; both
        /// stay zero until LoadMetrics succeeds.
        /// </summary>
        public double BaselineDescent
        {
            get
            {
                return Descender + LineGap;
            }
        }

        /// <summary>
        /// Null unless the font was substituted and a font matching its Name is found.
        /// </summary>
        public int[] SubstituteWidths
        {
            get
            {
                return GetSubstituteWidths();
            }
        }
    }
}
