/*
 * Decodes a binary message from native memory by moving a cursor through a buffer of known length.
 * Each primitive read checks that enough bytes remain, reads at the cursor, then advances it. The
 * composite readers (pages, fonts, text, layout, colors, images, paths, clip regions) are
 * sequences of primitive reads, so their call order must match the order in which the fields were
 * written. Adding, removing or reordering one read shifts every field after it. Fixed-size values
 * sit inline, while strings, most arrays and streams are pointers to memory elsewhere. Static
 * helpers read length-prefixed blocks straight from a pointer without a cursor, and bad lengths or
 * overruns throw RenderDeserializeException.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Exporters;

namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>
    /// As a struct, every copy of a reader has its own cursor, so reading through a copy (for
    /// example one passed by value) does not advance the original.
    /// </summary>
    internal struct MessageReader
    {
        #region Private
        /// <summary>
        /// Base address of the message. Every read addresses it as base plus m_pBuffPos.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IntPtr m_pBuff;
        /// <summary>
        /// Total bytes available, fixed by the constructor. All bounds checks compare against it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int m_pBuffLen;
        /// <summary>
        /// Byte offset of the next unread field. It starts at 0, only moves forward, and each
        /// successful read advances it by the size of the field it consumed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int m_pBuffPos;

        /// <summary>
        /// A zero length returns null without consuming the pointer field, so the message holds no
        /// pointer for an empty stream. A negative length throws. Otherwise the next pointer-sized
        /// field is taken as the data address.
        /// </summary>
        private Stream ReadStream( int length )
        {
            if( length <= 0 )
            {
                if( length < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 356 ) );
                return null;
            }
            return ReadStream( ReadIntPtr(), length );
        }
        /// <summary>
        /// buff points at a pointer to the data rather than at the data, so one extra dereference
        /// is made before the stream is built.
        /// </summary>
        private static Stream ReadStreamIndirect( IntPtr buff, int length )
        {
            if( length <= 0 )
            {
                if( length < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 356 ) );
                return null;
            }
            return NewStream( SafeUtils.Marshal_ReadIntPtr( buff ), length );
        }
        /// <summary>
        /// Here pUnmanaged is already the data address. It shares the zero-gives-null and
        /// negative-throws rule of the other stream readers.
        /// </summary>
        private static Stream ReadStream( IntPtr pUnmanaged, int length )
        {
            if( length <= 0 )
            {
                if( length < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 356 ) );
                return null;
            }
            return NewStream( pUnmanaged, length );
        }
        /// <summary>
        /// All stream readers funnel through this one call to SafeUtils.NewReadPtrStream.
        /// </summary>
        private static Stream NewStream( IntPtr pUnmanaged, int length )
        {
            return SafeUtils.NewReadPtrStream( pUnmanaged, length );
        }

        /// <summary>
        /// The width comes from Marshal.SizeOf, so pointer fields are 4 bytes in a 32-bit process
        /// and 8 in a 64-bit one. The writer must use the same width.
        /// </summary>
        private static int SizeOfIntPtr()
        {
            return Marshal.SizeOf( typeof( IntPtr ) );
        }
        private static int SizeOfInt()
        {
            return Marshal.SizeOf( typeof( int ) );
        }
        private static int SizeOfDouble()
        {
            return Marshal.SizeOf( typeof( double ) );
        }
        #endregion

        #region Public
        /// <summary>
        /// A zero base pointer or a non-positive length throws, so every constructed reader covers
        /// at least one byte and starts at offset 0.
        /// </summary>
        public MessageReader( IntPtr data, int length )
        {
            m_pBuffPos = 0;
            if( data == IntPtr.Zero || length <= 0 )
                throw new RenderDeserializeException( Raw.Messages.GetString( 357 ) );
            m_pBuff = data;
            m_pBuffLen = length;
        }

        /// <summary>
        /// Four consecutive pointer fields in a fixed order, which is 32 bytes in a 64-bit process.
        /// Most composite readers start with or embed this block, so its size shifts everything
        /// after it.
        /// </summary>
        public ManagedCallback ReadCallbackData()
        {
            IntPtr pIM = ReadIntPtr();
            IntPtr pCS = ReadIntPtr();
            IntPtr pFA = ReadIntPtr();
            IntPtr pIF = ReadIntPtr();
            return new ManagedCallback( pIM, pCS, pFA, pIF );
        }

        /// <summary>
        /// The callback block followed by one Int32 flag word.
        /// </summary>
        public ExporterRenderOptions ReadExporterRenderOptions()
        {
            ManagedCallback _cbd = ReadCallbackData();
            int _flags = ReadInt32();
            return new ExporterRenderOptions( _cbd, _flags );
        }

        /// <summary>
        /// The six values are read through ReadDoubleArray. In the message they are therefore an
        /// Int32 type code and a pointer to six floats or doubles, not six inline doubles.
        /// </summary>
        public XTransform ReadTransform()
        {
            return new XTransform( ReadDoubleArray( 6 ) );
        }

        /// <summary>
        /// The stored order is left, bottom, right, top, and it is turned into left, bottom, width,
        /// height. For example, 10, 20, 110, 70 gives width 100 and height 50.
        /// </summary>
        public XRect ReadXRect()
        {
            double left = ReadDouble();
            double bottom = ReadDouble();
            double right = ReadDouble();
            double top = ReadDouble();
            return XRect.FromLbwh( left, bottom, right - left, top - bottom );
        }

        /// <summary>
        /// The callback block, the transform, then a pointer to the native page object, which is
        /// wrapped in an NIndirectObject.
        /// </summary>
        public PageInfo ReadPage()
        {
            ManagedCallback _cbd = ReadCallbackData();
            XTransform _ctm = ReadTransform();
            Objects.Page _p = new Objects.Page( new NIndirectObject( ReadIntPtr() ), null );
            return new PageInfo( _cbd, _ctm, _p );
        }

        /// <summary>
        /// The three names are ANSI strings stored as pointers. The font type is one byte cast to
        /// the enum as is, with no range check.
        /// </summary>
        public Font ReadFont()
        {
            ManagedCallback _cbd = ReadCallbackData();
            IntPtr _p = ReadIntPtr();
            string fontName = ReadStringAnsi();
            string canonicalFontName = ReadStringAnsi();
            string ext = ReadStringAnsi();
            bool symbolic = ReadBoolean();
            bool bold = ReadBoolean();
            Font.TFontType fontType = (Font.TFontType)ReadByte();
            bool embedded = ReadBoolean();
            Stream stm = null;
            // The stream pointer field exists only when this length is positive. With 0 or a
            // negative value nothing more is consumed and stm stays null.
            int len = ReadInt32();
            if( len > 0 ) stm = ReadStream( len );
            return new Font( _cbd, _p, fontName, canonicalFontName, ext, symbolic, bold, fontType, embedded, stm );
        }

        /// <summary>
        /// Each optional array is an Int32 count. Only when the count is positive do its fields
        /// follow: a type code and pointer for doubles, a pointer for ints. A zero or negative
        /// count leaves the array null.
        /// </summary>
        public TextObject ReadText()
        {
            SerializableString _p = this.ReadSerializableString();
            XTransform ctm = this.ReadTransform();
            string text = this.ReadString();
            double[] x = null;
            int nx = this.ReadInt32();
            if( nx > 0 ) x = this.ReadDoubleArray( nx );
            double[] y = null;
            int ny = this.ReadInt32();
            if( ny > 0 ) y = this.ReadDoubleArray( ny );
            double[] dx = null;
            int ndx = this.ReadInt32();
            if( ndx > 0 ) dx = this.ReadDoubleArray( ndx );
            int[] cids = null;
            int ncids = this.ReadInt32();
            if( ncids > 0 ) cids = this.ReadInt32Array( ncids );
            int[] gids = null;
            int ngids = this.ReadInt32();
            if( ngids > 0 ) gids = this.ReadInt32Array( ngids );
            double leftOffset = this.ReadDouble();
            int flags = this.ReadInt32();
            double h = this.ReadDouble();
            double descender = this.ReadDouble();
            double superscript = this.ReadDouble();
            double subscript = this.ReadDouble();
            int nChars = this.ReadInt32();
            double fontSize = this.ReadDouble();
            double fontStretch = this.ReadDouble();
            bool rendered = ReadBoolean();
            return new TextObject( _p, ctm, text, x, y, dx, cids, gids, leftOffset, flags, h, descender,
                superscript, subscript, nChars, fontSize, fontStretch, rendered );
        }

        /// <summary>
        /// A leading boolean tells whether a layout is present. If it is false, only that one byte
        /// is consumed and an empty PageLayout is returned.
        /// </summary>
        public PageLayout ReadPageLayout()
        {
            if( ReadBoolean() )
            {
                int i;
                double w = this.ReadDouble();
                double h = this.ReadDouble();
                double wb = this.ReadDouble();
                double bl = this.ReadDouble();
                LayoutParagraph[] paragraphs = null;
                // The paragraphs are read inline in nesting order: each paragraph carries its
                // lines, and each line carries its text and graphical entries, before the next
                // paragraph starts.
                int nParagraphs = this.ReadInt32();
                if( nParagraphs > 0 )
                {
                    paragraphs = new LayoutParagraph[ nParagraphs ];
                    for( i = 0; i < nParagraphs; i++ )
                        paragraphs[ i ] = ReadParagraph();
                }
                XRect[] drawnTexts = null;
                // The rectangles follow all the nested paragraph data, each as four inline
                // doubles.
                int nDrawnTexts = this.ReadInt32();
                if( nDrawnTexts > 0 )
                {
                    drawnTexts = new XRect[ nDrawnTexts ];
                    for( int j = 0; j < nDrawnTexts; j++ )
                        drawnTexts[ j ] = ReadXRect();
                }
                return new PageLayout( w, h, wb, bl, paragraphs, drawnTexts );
            }
            return new PageLayout();
        }

        /// <summary>
        /// Two enum bytes, an Int16 indent widened to int, a spacer flag, then an Int32 line count.
        /// A non-positive count leaves lines null.
        /// </summary>
        public LayoutParagraph ReadParagraph()
        {
            int i;
            LayoutParagraph.AlignmentType align = (LayoutParagraph.AlignmentType)ReadByte();
            LayoutParagraph.DirectionType dir = (LayoutParagraph.DirectionType)ReadByte();
            int indent = ReadInt16();
            bool isSpacer = ReadBoolean();
            LayoutLine[] lines = null;
            int nLines = this.ReadInt32();
            if( nLines > 0 )
            {
                lines = new LayoutLine[ nLines ];
                for( i = 0; i < nLines; i++ )
                    lines[ i ] = ReadLine();
            }
            return new LayoutParagraph( align, dir, indent, isSpacer, lines );
        }

        /// <summary>
        /// A line holds two counted lists read back to back, text entries first and then graphical
        /// entries. Each list stays null when its count is not positive.
        /// </summary>
        public LayoutLine ReadLine()
        {
            int i, n;
            TextLayoutInfo[] textInfo = null;
            GraphicalLayoutInfo[] graphicalInfo = null;
            n = this.ReadInt32();
            if( n > 0 )
            {
                textInfo = new TextLayoutInfo[ n ];
                for( i = 0; i < n; i++ )
                    textInfo[ i ] = ReadTextLayoutInfo();
            }
            n = this.ReadInt32();
            if( n > 0 )
            {
                graphicalInfo = new GraphicalLayoutInfo[ n ];
                for( i = 0; i < n; i++ )
                    graphicalInfo[ i ] = ReadGraphicalLayoutInfo();
            }
            return new LayoutLine( textInfo, graphicalInfo );
        }

        /// <summary>
        /// Unlike ReadText, the character values here lie inline in the buffer with no type code or
        /// pointer. A count of 0 gives an empty array rather than null, and a negative count
        /// throws.
        /// </summary>
        public TextLayoutInfo ReadTextLayoutInfo()
        {
            SerializableString _p = this.ReadSerializableString();
            TextLayoutInfo.WriteModeType wm = (TextLayoutInfo.WriteModeType)ReadByte();
            int n = this.ReadInt32();
            double[] chars = ReadDirectDoubleArray( n );
            return new TextLayoutInfo( _p, wm, chars );
        }

        /// <summary>
        /// The serializable string, the transform, then the bounds as four inline doubles.
        /// </summary>
        public GraphicalLayoutInfo ReadGraphicalLayoutInfo()
        {
            SerializableString _p = this.ReadSerializableString();
            XTransform ctm = ReadTransform();
            XRect bounds = ReadXRect();
            return new GraphicalLayoutInfo( _p, ctm, bounds );
        }

        /// <summary>
        /// The callback block followed by a pointer to a UTF-16 string.
        /// </summary>
        public SerializableString ReadSerializableString()
        {
            ManagedCallback _cbd = ReadCallbackData();
            string s = ReadString();
            return new SerializableString( _cbd, s );
        }

        public ColorSpace ReadColorSpace()
        {
            return new ColorSpace( ReadCallbackData() );
        }
        /// <summary>
        /// The color space is itself a callback block, so a color takes two blocks (eight pointers)
        /// plus one purpose byte.
        /// </summary>
        public Color ReadColor()
        {
            ManagedCallback _cbd = ReadCallbackData();
            ColorSpace _p = ReadColorSpace();
            ColorPurpose cp = (ColorPurpose)ReadByte();
            return new Color( _cbd, _p, cp );
        }

        /// <summary>
        /// A fixed 29 bytes: three doubles (24), one mode byte and one Int32 soft-mask ID.
        /// </summary>
        public BlendInfo ReadBlendInfo()
        {
            double alpha = ReadDouble();
            double strokeAlpha = ReadDouble();
            double shadingAlpha = ReadDouble();
            BlendMode mode = (BlendMode)ReadByte();
            int softMaskID = ReadInt32();
            return new BlendInfo( alpha, strokeAlpha, shadingAlpha, mode, softMaskID );
        }

        public TransparencyGroup ReadTransparencyGroup()
        {
            int softMaskID = ReadInt32();
            bool isolated = ReadBoolean();
            bool knockout = ReadBoolean();
            bool alpha = ReadBoolean();
            bool luminosity = ReadBoolean();
            Color backdrop = ReadColor();
            return new TransparencyGroup( softMaskID, isolated, knockout, alpha, luminosity, backdrop );
        }

        /// <summary>
        /// The low bit of the type byte signals that pattern data follows, and the whole byte, low
        /// bit included, becomes the BrushType. For example, type 3 reads a pattern and type 2 does
        /// not.
        /// </summary>
        public BrushInfo ReadBrush()
        {
            PatternBitmap patternData = null;
            byte type = ReadByte();
            if( ( type & 1 ) == 1 ) patternData = this.ReadPatternBitmap();
            return new BrushInfo( (BrushInfo.BrushType)type, patternData );
        }

        /// <summary>
        /// The scan data is kept as a raw pointer into native memory. No pixel bytes are read here.
        /// </summary>
        public BitmapPixels ReadScanInfo()
        {
            int sampleDepth = ReadInt32();
            bool subSample = ReadBoolean();
            int rowLen = ReadInt32();
            IntPtr scanData = ReadIntPtr();
            return new BitmapPixels( sampleDepth, subSample, rowLen, scanData );
        }

        /// <summary>
        /// The hasBrush flag decides the layout. With a brush, blend info and brush follow and
        /// alpha is taken from the blend info. Without one, a single alpha double is stored
        /// instead. Each case uses its own ImageBitmap constructor.
        /// </summary>
        public ImageBitmap ReadImageData()
        {
            BlendInfo blendInfo = null;
            double _alpha;
            XTransform ctm = ReadTransform();
            int width = ReadInt32();
            int height = ReadInt32();
            string ilFilter = ReadStringAnsi();
            bool isMask = ReadBoolean();
            bool isMarked = ReadBoolean();
            BrushInfo brush = null;
            bool hasBrush = ReadBoolean();
            if( hasBrush )
            {
                blendInfo = ReadBlendInfo();
                brush = ReadBrush();
                _alpha = blendInfo.Alpha;
            }
            else
            { _alpha = ReadDouble(); }
            ColorSpace profile = ReadColorSpace();
            int forceBpc = ReadInt32();
            SerializableString _p = ReadSerializableString();
            ManagedCallback _cbd = ReadCallbackData();
            if( hasBrush )
                return new ImageBitmap( ctm, width, height, ilFilter, isMask, isMarked, blendInfo, brush, _alpha,
                    profile, forceBpc, _p, _cbd );
            return new ImageBitmap( ctm, width, height, ilFilter, isMask,
                isMarked, _alpha, profile, forceBpc, _p, _cbd );
        }

        /// <summary>
        /// The four matrix entries are stored in the order 00, 10, 01, 11. The filter string and
        /// the scan info follow them.
        /// </summary>
        public PatternBitmap ReadPatternBitmap()
        {
            int nextId = this.ReadInt32();
            int srcWidth = this.ReadInt32();
            int srcHeight = this.ReadInt32();
            int angle = this.ReadInt32();
            double matrix00 = this.ReadDouble();
            double matrix10 = this.ReadDouble();
            double matrix01 = this.ReadDouble();
            double matrix11 = this.ReadDouble();
            string ilFilter = this.ReadStringAnsi();
            BitmapPixels _p = this.ReadScanInfo();

            return new PatternBitmap( nextId, srcWidth, srcHeight, angle, matrix00, matrix10, matrix01,
                matrix11, ilFilter, _p );
        }

        /// <summary>
        /// The byte count is bytesPerSample times nEntries, for example 4 * 256 = 1024. Those bytes
        /// are read through a pointer field, and a zero pointer gives a null palette.
        /// </summary>
        public PaletteRGBA ReadPalette()
        {
            int bytesPerSample = ReadInt32();
            int nEntries = ReadInt32();
            byte[] palette = ReadByteArray( bytesPerSample * nEntries );
            return new PaletteRGBA( bytesPerSample, nEntries, palette );
        }

        /// <summary>
        /// A soft-mask ID is a bare Int32 with no prefix.
        /// </summary>
        public int ReadSoftMaskID()
        {
            return ReadInt32();
        }

        public StrokeInfo ReadStrokeInfo()
        {
            XTransform ctm = ReadTransform();
            double width = ReadDouble();
            double miterLimit = ReadDouble();
            PathObject.LineCapType caps = (PathObject.LineCapType)ReadByte();
            PathObject.LineJoinType join = (PathObject.LineJoinType)ReadByte();
            // The dash count is an Int16, and the dash values follow inline, so a count of 0
            // yields an empty array.
            int nDashes = ReadInt16();
            double[] dashes = ReadDirectDoubleArray( nDashes );
            double dashOffset = ReadDouble();
            double flattenFlatness = ReadDouble();
            double smoothness = ReadDouble();
            return new StrokeInfo( ctm, width, miterLimit, caps, join, dashes, dashOffset, flattenFlatness, smoothness );
        }

        /// <summary>
        /// A tessellated path: the geometry type byte, the even-odd flag, the vertex count with
        /// the x and y of each vertex and one flag byte per vertex, the index count with the
        /// indices, then the bounds.
        /// </summary>
        public PathTessellation ReadGeometryInfo()
        {
            PathObject.GeometryType type = (PathObject.GeometryType)ReadByte();
            bool evenOdd = ReadBoolean();
            // The count is checked before it is doubled for the coordinate read and used to size
            // the vertex array.
            int count = ReadInt32();
            if( count < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 356 ) );
            // Coordinates are interleaved as x0, y0, x1, y1 and so on. A count of 3 reads six
            // values, and vertex 1 uses coords[2] and coords[3], narrowed to float.
            double[] coords = ReadDoubleArray( count * 2 );
            PointF[] vertices = new PointF[count];
            for( int i = 0; i < count; i++ )
                vertices[i] = new PointF( (float)coords[i * 2], (float)coords[i * 2 + 1] );
            byte[] flags = ReadByteArray( count );
            int indexCount = ReadInt32();
            int[] indices = ReadInt32Array( indexCount );
            // C# evaluates arguments left to right, so the bounds are still read after the
            // indices, matching the stored order.
            return new PathTessellation( type, vertices, indices, ReadXRect(), evenOdd, flags );
        }

        /// <summary>
        /// Layout: an Int64 length, then a pointer to the data; a zero length gives null.
        /// </summary>
        public static Stream ReadMemStream( IntPtr pUnmanaged )
        {
            // The Int64 length is at offset 0 and the data pointer is at offset 8.
            long length = SafeUtils.Marshal_ReadInt64( pUnmanaged );
            // Lengths above int.MaxValue throw here. A negative length is rejected inside
            // ReadStream, and zero gives null.
            if( length > int.MaxValue ) throw new RenderDeserializeException( Raw.Messages.GetString( 356 ) );
            return ReadStream( SafeUtils.Marshal_ReadIntPtr( pUnmanaged, 8 ), (int)length );
        }

        /// <summary>
        /// A clip region: the even-odd flag, the point count, one type byte per point, then the x
        /// and y of each point, then the bounds.
        /// </summary>
        public ClipRegion ReadRegion()
        {
            bool evenOdd = ReadBoolean();
            int count = ReadInt32();
            if( count < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 356 ) );
            // In a region the per-point type bytes come before the coordinates, which is the
            // opposite of ReadGeometryInfo.
            byte[] typeBytes = ReadByteArray( count );
            double[] coords = ReadDoubleArray( count * 2 );
            ClipRegion.PointType[] types = new ClipRegion.PointType[count];
            PointF[] points = new PointF[count];
            for( int i = 0; i < count; i++ )
            {
                types[i] = (ClipRegion.PointType)typeBytes[i];
                points[i] = new PointF( (float)coords[i * 2], (float)coords[i * 2 + 1] );
            }
            return new ClipRegion( evenOdd, types, points, ReadXRect() );
        }
        /// <summary>
        /// Two raw pointers, the blend info and an operation flag byte come first. The flag byte
        /// then decides which optional fields exist: a fill brush only when Fill is set, stroke
        /// info and a stroke brush only when Stroke is set. The content string always comes last.
        /// </summary>
        public PathObject ReadPath()
        {
            IntPtr path = ReadIntPtr();
            IntPtr text = ReadIntPtr();
            BlendInfo blendInfo = ReadBlendInfo();
            PathObject.OperationFlags flags = (PathObject.OperationFlags)ReadByte();
            BrushInfo fillBrush = null;
            if( ( flags & PathObject.OperationFlags.Fill ) == PathObject.OperationFlags.Fill )
                fillBrush = ReadBrush();
            StrokeInfo strokeInfo = null;
            BrushInfo strokeBrush = null;
            if( ( flags & PathObject.OperationFlags.Stroke ) == PathObject.OperationFlags.Stroke )
            {
                strokeInfo = ReadStrokeInfo();
                strokeBrush = ReadBrush();
            }
            SerializableString content = this.ReadSerializableString();
            return new PathObject( path, text, blendInfo, flags, fillBrush, strokeInfo, strokeBrush, content );
        }
        #endregion

        #region Static
        /// <summary>
        /// The block starts with an Int32 count at offset 0 and an Int32 type code at offset 4. The
        /// elements follow inline from offset 8, not behind a pointer.
        /// </summary>
        internal static double[] ReadDoubleArray( IntPtr pUnmanaged )
        {
            int sizeOfInt = SizeOfInt();
            return ReadDoubleArray( (TypeCode)SafeUtils.Marshal_ReadInt32( pUnmanaged, sizeOfInt ),
                IntPtr.Add( pUnmanaged, sizeOfInt * 2 ), SafeUtils.Marshal_ReadInt32( pUnmanaged ) );
        }
        /// <summary>
        /// An Int32 length prefix comes before the message body, and the new reader starts just
        /// after it. A length of zero returns null, and a negative length throws.
        /// </summary>
        public static MessageReader? ReadMessageReader( IntPtr pUnmanaged )
        {
            int len = SafeUtils.Marshal_ReadInt32( pUnmanaged );
            if( len <= 0 )
            {
                if( len < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 356 ) );
                return null;
            }
            return new MessageReader( IntPtr.Add( pUnmanaged, SizeOfInt() ), len );
        }
        /// <summary>
        /// An Int32 length sits at offset 0, followed by the pointer to the data.
        /// </summary>
        public static Stream ReadIndirectStream( IntPtr pUnmanaged )
        {
            return ReadStreamIndirect( IntPtr.Add( pUnmanaged, SizeOfInt() ), SafeUtils.Marshal_ReadInt32( pUnmanaged ) );
        }

        /// <summary>
        /// Any non-zero byte reads as true.
        /// </summary>
        public bool ReadBoolean()
        {
            return this.ReadByte() != 0;
        }

        /// <summary>
        /// The check requires at least one byte left. With a length of 10, position 9 reads the
        /// last byte and position 10 throws.
        /// </summary>
        public byte ReadByte()
        {
            if( m_pBuffPos > m_pBuffLen - 1 ) throw new RenderDeserializeException( Raw.Messages.GetString( 358 ) );
            byte i = SafeUtils.Marshal_ReadByte( m_pBuff, m_pBuffPos );
            m_pBuffPos++;
            return i;
        }

        /// <summary>
        /// Every fixed-size read uses the test pos &gt; length - size. With a 16-byte buffer and
        /// 8-byte pointers, position 8 succeeds and position 9 throws.
        /// </summary>
        public IntPtr ReadIntPtr()
        {
            int len = SizeOfIntPtr();
            if( m_pBuffPos > m_pBuffLen - len ) throw new RenderDeserializeException( Raw.Messages.GetString( 358 ) );
            IntPtr p = SafeUtils.Marshal_ReadIntPtr( m_pBuff, m_pBuffPos );
            m_pBuffPos += len;
            return p;
        }

        /// <summary>
        /// The field is a pointer to a UTF-16 string. The native memory is not released here,
        /// unlike in ReadStringAndFreeMarshalStr.
        /// </summary>
        public string ReadString()
        {
            int ptrSize = SizeOfIntPtr();
            if( m_pBuffPos > m_pBuffLen - ptrSize ) throw new RenderDeserializeException( Raw.Messages.GetString( 358 ) );
            string s = SafeUtils.Marshal_PtrToStringUni( SafeUtils.Marshal_ReadIntPtr( m_pBuff, m_pBuffPos ) );
            m_pBuffPos += ptrSize;
            return s;
        }
        public string ReadStringAnsi()
        {
            int ptrSize = SizeOfIntPtr();
            if( m_pBuffPos > m_pBuffLen - ptrSize ) throw new RenderDeserializeException( Raw.Messages.GetString( 358 ) );
            string s = SafeUtils.Marshal_PtrToStringAnsi( SafeUtils.Marshal_ReadIntPtr( m_pBuff, m_pBuffPos ) );
            m_pBuffPos += ptrSize;
            return s;
        }
        /// <summary>
        /// The cursor moves past the pointer before the conversion, so the position is already
        /// advanced if Utilities.PtrToStringUTF8 throws.
        /// </summary>
        public string ReadStringUTF8()
        {
            int ptrSize = SizeOfIntPtr();
            if( m_pBuffPos > m_pBuffLen - ptrSize ) throw new RenderDeserializeException( Raw.Messages.GetString( 358 ) );
            IntPtr p = SafeUtils.Marshal_ReadIntPtr( m_pBuff, m_pBuffPos );
            m_pBuffPos += ptrSize;
            return Utilities.PtrToStringUTF8( p );
        }
        /// <summary>
        /// The cursor advances even when the pointer is zero, and in that case null is returned.
        /// Otherwise the native string is released through SafeUtils.Marshal_FreeMarshalStr after
        /// conversion, so it must be used only for fields whose memory is handed over to this
        /// reader.
        /// </summary>
        public string ReadStringAndFreeMarshalStr()
        {
            int ptrSize = SizeOfIntPtr();
            if( m_pBuffPos > m_pBuffLen - ptrSize ) throw new RenderDeserializeException( Raw.Messages.GetString( 358 ) );
            IntPtr p = SafeUtils.Marshal_ReadIntPtr( m_pBuff, m_pBuffPos );
            m_pBuffPos += ptrSize;
            if( p == IntPtr.Zero ) return null;
            string s = SafeUtils.Marshal_PtrToStringUni( p );
            SafeUtils.Marshal_FreeMarshalStr( p );
            return s;
        }

        /// <summary>
        /// Eight bytes are read as an Int64 and reinterpreted bit for bit as a double.
        /// </summary>
        public double ReadDouble()
        {
            int len = SizeOfDouble();
            if( m_pBuffPos > m_pBuffLen - len ) throw new RenderDeserializeException( Raw.Messages.GetString( 358 ) );
            double d = BitConverter.Int64BitsToDouble( SafeUtils.Marshal_ReadInt64( m_pBuff, m_pBuffPos ) );
            m_pBuffPos += len;
            return d;
        }

        public short ReadInt16()
        {
            int len = Marshal.SizeOf( typeof( System.Int16 ) );
            if( m_pBuffPos > m_pBuffLen - len ) throw new RenderDeserializeException( Raw.Messages.GetString( 358 ) );
            short i = SafeUtils.Marshal_ReadInt16( m_pBuff, m_pBuffPos );
            m_pBuffPos += len;
            return i;
        }
        public int ReadInt32()
        {
            int len = SizeOfInt();
            if( m_pBuffPos > m_pBuffLen - len ) throw new RenderDeserializeException( Raw.Messages.GetString( 358 ) );
            int i = SafeUtils.Marshal_ReadInt32( m_pBuff, m_pBuffPos );
            m_pBuffPos += len;
            return i;
        }

        /// <summary>
        /// The element count comes from the caller. The message holds only an Int32 type code and a
        /// pointer.
        /// </summary>
        public double[] ReadDoubleArray( int count )
        {
            return ReadDoubleArray( (TypeCode)ReadInt32(), ReadIntPtr(), count );
        }
        /// <summary>
        /// A negative count throws before the type code is checked. Float data is copied in chunks
        /// of at most 64 through one reused buffer and widened to double. For count 150 the chunks
        /// are 64, 64 and 22, with the pointer advancing 256 bytes after each of the first two.
        /// Double data is copied in one block. A zero pointer gives null for either type, and any
        /// other type code throws.
        /// </summary>
        public static double[] ReadDoubleArray( TypeCode typeCode, IntPtr p, int count )
        {
            if( count < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 359 ) );
            switch( typeCode )
            {
                case TypeCode.Single:
                    {
                        if( p == IntPtr.Zero ) return null;
                        double[] da = new double[ count ];
                        if( count > 0 )
                        {
                            int len;
                            const int maxRead = 64;
                            float[] fa = new float[ Math.Min( maxRead, count ) ];
                            int i, j, nRead;
                            int pSz = Marshal.SizeOf( typeof( float ) );
                            j = 0;
                            for(; ; )
                            {
                                nRead = Math.Min( fa.Length, count - j );
                                SafeUtils.Marshal_Copy( p, fa, 0, nRead );
                                for( i = 0; i < nRead; i++ )
                                {
                                    da[ j ] = fa[ i ];
                                    j++;
                                }
                                if( j >= count ) break;
                                len = pSz * nRead;
                                p = IntPtr.Add( p, len );
                            }
                        }
                        return da;
                    }
                case TypeCode.Double:
                    {
                        if( p == IntPtr.Zero ) return null;
                        double[] da = new double[ count ];
                        SafeUtils.Marshal_Copy( p, da, 0, count );
                        return da;
                    }
            }
            throw new RenderDeserializeException( Raw.Messages.GetString( 355 ) );
        }
        /// <summary>
        /// The field points at a block whose first Int32 is the count, with the elements inline
        /// after it.
        /// </summary>
        public int[] ReadInt32Array() 
        {
            IntPtr p = ReadIntPtr();
            return ReadInt32Array( IntPtr.Add( p, SizeOfInt() ), SafeUtils.Marshal_ReadInt32( p ) );
        }
        public int[] ReadInt32Array( int count )
        {
            return ReadInt32Array( ReadIntPtr(), count );
        }
        public static int[] ReadInt32Array( IntPtr p )
        {
            return ReadInt32Array( IntPtr.Add( p, SizeOfInt() ), SafeUtils.Marshal_ReadInt32( p ) );
        }
        /// <summary>
        /// A negative count throws, and a zero pointer returns null. A zero count with a non-null
        /// pointer returns an empty array.
        /// </summary>
        public static int[] ReadInt32Array( IntPtr p, int count )
        {
            if( count < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 359 ) );
            if( p == IntPtr.Zero ) return null;
            int[] ia = new int[count];
            SafeUtils.Marshal_Copy( p, ia, 0, count );
            return ia;
        }
        /// <summary>
        /// The same layout as ReadInt32Array: a pointer to a counted block of bytes.
        /// </summary>
        public byte[] ReadByteArray()
        {
            IntPtr p = ReadIntPtr();
            return ReadByteArray( IntPtr.Add( p, SizeOfInt() ), SafeUtils.Marshal_ReadInt32( p ) );
        }
        public byte[] ReadByteArray( int count )
        {
            return ReadByteArray( ReadIntPtr(), count );
        }
        public static byte[] ReadByteArray( IntPtr p )
        {
            return ReadByteArray( IntPtr.Add( p, SizeOfInt() ), SafeUtils.Marshal_ReadInt32( p ) );
        }
        public static byte[] ReadByteArray( IntPtr p, int count )
        {
            if( count < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 359 ) );
            if( p == IntPtr.Zero ) return null;
            byte[] ia = new byte[count];
            SafeUtils.Marshal_Copy( p, ia, 0, count );
            return ia;
        }

        public string[] ReadStringArray()
        {
            IntPtr p = ReadIntPtr();
            return ReadStringArray( IntPtr.Add( p, SizeOfInt() ), SafeUtils.Marshal_ReadInt32( p ) );
        }
        public string[] ReadStringArray( int count )
        {
            return ReadStringArray( ReadIntPtr(), count );
        }
        public static string[] ReadStringArray( IntPtr p )
        {
            return ReadStringArray( IntPtr.Add( p, SizeOfInt() ), SafeUtils.Marshal_ReadInt32( p ) );
        }
        /// <summary>
        /// p points at count consecutive pointers, each to a UTF-16 string. inc steps by the
        /// pointer width, and a zero entry is passed to the conversion as is.
        /// </summary>
        public static string[] ReadStringArray( IntPtr p, int count )
        {
            if( count < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 359 ) );
            if( p == IntPtr.Zero ) return null;
            int sz = SizeOfIntPtr();
            string[] sa = new string[ count ];
            int inc = 0;
            for( int i = 0; i < count; i++ )
            {
                sa[ i ] = SafeUtils.Marshal_PtrToStringUni( SafeUtils.Marshal_ReadIntPtr( p, inc ) );
                inc += sz;
            }
            return sa;
        }
        public string[] ReadStringAnsiArray()
        {
            IntPtr p = ReadIntPtr();
            return ReadStringAnsiArray( IntPtr.Add( p, SizeOfInt() ), SafeUtils.Marshal_ReadInt32( p ) );
        }
        public string[] ReadStringAnsiArray( int count )
        {
            return ReadStringAnsiArray( ReadIntPtr(), count );
        }
        public static string[] ReadStringAnsiArray( IntPtr p )
        {
            return ReadStringAnsiArray( IntPtr.Add( p, SizeOfInt() ), SafeUtils.Marshal_ReadInt32( p ) );
        }
        /// <summary>
        /// The same walk as ReadStringArray, but each entry is converted as ANSI.
        /// </summary>
        public static string[] ReadStringAnsiArray( IntPtr p, int count )
        {
            if( count < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 359 ) );
            if( p == IntPtr.Zero ) return null;
            int sz = SizeOfIntPtr();
            string[] sa = new string[ count ];
            int inc = 0;
            for( int i = 0; i < count; i++ )
            {
                sa[ i ] = SafeUtils.Marshal_PtrToStringAnsi( SafeUtils.Marshal_ReadIntPtr( p, inc ) );
                inc += sz;
            }
            return sa;
        }

        /// <summary>
        /// The elements lie inline at the cursor. The read needs count * 8 bytes left, after which
        /// the cursor moves past them. For example, with a 40-byte buffer at position 8, a count of
        /// 4 uses 32 bytes and ends exactly at 40.
        /// </summary>
        public double[] ReadDirectDoubleArray( int count )
        {
            if( count < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 359 ) );
            int len = SizeOfDouble() * count;
            if( ( len > m_pBuffLen ) || ( m_pBuffPos > m_pBuffLen - len ) )
                throw new RenderDeserializeException( Raw.Messages.GetString( 358 ) );
            double[] da = new double[ count ];
            SafeUtils.Marshal_Copy( IntPtr.Add( m_pBuff, m_pBuffPos ), da, 0, count );
            m_pBuffPos += len;
            return da;
        }
        public int[] ReadDirectInt32Array( int count )
        {
            if( count < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 359 ) );
            int len = SizeOfInt() * count;
            if( ( len > m_pBuffLen ) || ( m_pBuffPos > m_pBuffLen - len ) )
                throw new RenderDeserializeException( Raw.Messages.GetString( 358 ) );
            int[] ia = new int[ count ];
            SafeUtils.Marshal_Copy( IntPtr.Add( m_pBuff, m_pBuffPos ), ia, 0, count );
            m_pBuffPos += len;
            return ia;
        }
        public byte[] ReadDirectByteArray( int count )
        {
            if( count < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 359 ) );
            int len = count;
            if( ( len > m_pBuffLen ) || ( m_pBuffPos > m_pBuffLen - len ) )
                throw new RenderDeserializeException( Raw.Messages.GetString( 358 ) );
            byte[] ia = new byte[count];
            SafeUtils.Marshal_Copy( IntPtr.Add( m_pBuff, m_pBuffPos ), ia, 0, count );
            m_pBuffPos += len;
            return ia;
        }
        /// <summary>
        /// Each element is unmarshalled separately at a stride of Marshal.SizeOf(T), and the cursor
        /// is updated only once all elements are read. A count of 0 returns an empty array and
        /// leaves the cursor unchanged.
        /// </summary>
        public T[] ReadDirectStructureArray<T>( int count ) where T : struct
        {
            if( count < 0 ) throw new RenderDeserializeException( Raw.Messages.GetString( 359 ) );
            int szT = Marshal.SizeOf( typeof( T ) );
            if( ( szT * count > m_pBuffLen ) || ( m_pBuffPos > m_pBuffLen - szT * count ) )
                throw new RenderDeserializeException( Raw.Messages.GetString( 358 ) );
            T[] ta = new T[ count ];
            if( count > 0 )
            {
                int offset = m_pBuffPos;
                for( int i = 0; i < count; i++ )
                {
                    ta[ i ] = (T)SafeUtils.Marshal_PtrToStructure( IntPtr.Add( m_pBuff, offset ), typeof( T ) );
                    offset += szT;
                }
                m_pBuffPos = offset;
            }
            return ta;
        }
        #endregion
    }
}
