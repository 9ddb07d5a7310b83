using System;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.FlashEngine;
using PointF = System.Drawing.PointF;
#pragma warning disable CA1416
#nullable enable

namespace WebAlvetor.ABCpdf12.Internal {

	internal sealed class MessageReader {

		private nint ptr;
		private int end;
		private int off;

		public MessageReader(nint data, int size) {
			if (data == IntPtr.Zero || size <= 0)
				throw new RenderDeserializeException(ae.amy(-1438751508));
			ptr = data;
			end = size;
		}

		#region complex structures

		public ManagedCallback ReadCallbackData() {
			var userdata = ReadIntPtr();
			var onerror = ReadIntPtr();
			var ondispose = ReadIntPtr();
			var callback = ReadIntPtr();

			var result = new ManagedCallback(userdata, onerror, ondispose, callback);
			return result;
		}

		public ExporterRenderOptions ReadExporterRenderOptions() {
			var callback = ReadCallbackData();
			var flags = ReadInt32();

			var result = new ExporterRenderOptions(callback, flags);
			return result;
		}

		public XTransform ReadTransform() {
			var result = new XTransform(ReadDoubleArray(6));
			return result;
		}

		public XRect ReadXRect() {
			var xl = ReadDouble();
			var yb = ReadDouble();
			var xr = ReadDouble();
			var yt = ReadDouble();
			var result = XRect.FromLbwh(xl, yb, xr - xl, yt - yb);
			return result;
		}

		public PageInfo ReadPage() {
			var callback = ReadCallbackData();
			var xfm = ReadTransform();
			IndirectObject pageio = new NIndirectObject(ReadIntPtr());
			Page page = new Page(pageio, null);

			var result = new PageInfo(callback, xfm, page);
			return result;
		}

		public Font ReadFont() {
			var callback = ReadCallbackData();
			var fontGlyph = ReadIntPtr();
			var name = ReadStringAnsi();
			var fileName = ReadStringAnsi();
			var subsetPrefix = ReadStringAnsi();
			var embedded = ReadBoolean();
			var substituted = ReadBoolean();
			var fontType = (Font.TFontType) ReadByte();
			var fourByte = ReadBoolean();
			Stream? data = null;
			var dataSize = ReadInt32();
			if (dataSize > 0)
				data = ReadIndirectStream(dataSize);

			var result = new Font(callback, fontGlyph, name, fileName, subsetPrefix, embedded, substituted, fontType, fourByte, data);
			return result;
		}

		public TextObject ReadText() {
			var str = ReadSerializableString();
			var tm = ReadTransform();
			var text = ReadString();
			double[]? xadvances = null;
			var xadvancesLength = ReadInt32();
			if (xadvancesLength > 0)
				xadvances = ReadDoubleArray(xadvancesLength);
			double[]? yadvances = null;
			var yadvancesLength = ReadInt32();
			if (yadvancesLength > 0)
				yadvances = ReadDoubleArray(yadvancesLength);
			double[]? ascents = null;
			var ascentsLength = ReadInt32();
			if (ascentsLength > 0)
				ascents = ReadDoubleArray(ascentsLength);
			int[]? intervals = null;
			var intervalsLength = ReadInt32();
			if (intervalsLength > 0)
				intervals = ReadInt32Array(intervalsLength);
			int[]? mapping = null;
			var mappingLength = ReadInt32();
			if (mappingLength > 0)
				mapping = ReadInt32Array(mappingLength);
			var fontSize = ReadDouble();
			var extra = ReadInt32();
			var minXAdvance = ReadDouble();
			var minYAdvance = ReadDouble();
			var maxXAdvance = ReadDouble();
			var maxYAdvance = ReadDouble();
			var glyphs = ReadInt32();
			var xh = ReadDouble();
			var capHeight = ReadDouble();
			var mosaic = ReadBoolean();

			var result = new TextObject(str, tm, text, xadvances, yadvances, ascents, intervals, mapping, fontSize, extra, minXAdvance, minYAdvance, maxXAdvance, maxYAdvance, glyphs, xh, capHeight, mosaic);
			return result;
		}

		public PageLayout ReadPageLayout() {
			if (ReadBoolean()) {
				var x = ReadDouble();
				var y = ReadDouble();
				var width = ReadDouble();
				var height = ReadDouble();
				LayoutParagraph[]? paragraphs = null;
				var paragraphsLength = ReadInt32();
				if (paragraphsLength > 0) {
					paragraphs = new LayoutParagraph[paragraphsLength];
					for (var i = 0; i < paragraphsLength; i++) {
						paragraphs[i] = ReadParagraph();
					}
				}
				XRect[]? regions = null;
				var regionsLength = ReadInt32();
				if (regionsLength > 0) {
					regions = new XRect[regionsLength];
					for (var i = 0; i < regionsLength; i++) {
						regions[i] = ReadXRect();
					}
				}

				var result = new PageLayout(x, y, width, height, paragraphs, regions);
				return result;
			}
			return new PageLayout();
		}

		public LayoutParagraph ReadParagraph() {
			var align = (LayoutParagraph.AlignmentType) ReadByte();
			var direction = (LayoutParagraph.DirectionType) ReadByte();
			var baseLevel = ReadInt16();
			var explicitLevel = ReadBoolean();
			LayoutLine[]? lines = null;
			var linesLength = ReadInt32();
			if (linesLength > 0) {
				lines = new LayoutLine[linesLength];
				for (var i = 0; i < linesLength; i++) {
					lines[i] = ReadLine();
				}
			}

			var result = new LayoutParagraph(align, direction, baseLevel, explicitLevel, lines);
			return result;
		}

		public LayoutLine ReadLine() {
			var textLayoutInfoLength = ReadInt32();
			TextLayoutInfo[]? textLayoutInfo = null;
			if (textLayoutInfoLength > 0) {
				textLayoutInfo = new TextLayoutInfo[textLayoutInfoLength];
				for (var i = 0; i < textLayoutInfoLength; i++) {
					textLayoutInfo[i] = ReadTextLayoutInfo();
				}
			}
			GraphicalLayoutInfo[]? graphicalLayoutInfo = null;
			var graphicalLayoutInfoLength = ReadInt32();
			if (graphicalLayoutInfoLength > 0) {
				graphicalLayoutInfo = new GraphicalLayoutInfo[graphicalLayoutInfoLength];
				for (var i = 0; i < graphicalLayoutInfoLength; i++) {
					graphicalLayoutInfo[i] = ReadGraphicalLayoutInfo();
				}
			}

			var result = new LayoutLine(textLayoutInfo, graphicalLayoutInfo);
			return result;
		}

		public TextLayoutInfo ReadTextLayoutInfo() {
			var info = ReadSerializableString();
			var mode = (TextLayoutInfo.WriteModeType) ReadByte();
			var length = ReadInt32();
			var values = ReadDirectDoubleArray(length);

			var result = new TextLayoutInfo(info, mode, values);
			return result;
		}

		public GraphicalLayoutInfo ReadGraphicalLayoutInfo() {
			var info = ReadSerializableString();
			var tm = ReadTransform();
			var bounds = ReadXRect();

			var result = new GraphicalLayoutInfo(info, tm, bounds);
			return result;
		}

		public SerializableString ReadSerializableString() {
			var cb = ReadCallbackData();
			var str = ReadString();

			var result = new SerializableString(cb, str);
			return result;
		}

		public ColorSpace ReadColorSpace() {
			var cb = ReadCallbackData();

			var result = new ColorSpace(cb);
			return result;
		}

		public Color ReadColor() {
			var cb = ReadCallbackData();
			var cs = ReadColorSpace();
			var purpose = (ColorPurpose) ReadByte();

			var result = new Color(cb, cs, purpose);
			return result;
		}

		public BlendInfo ReadBlendInfo() {
			var fillAlpha = ReadDouble();
			var strokeAlpha = ReadDouble();
			var alpha = ReadDouble();
			var blend = (BlendMode) ReadByte();
			var softmaskid = ReadInt32();

			var result = new BlendInfo(fillAlpha, strokeAlpha, alpha, blend, softmaskid);
			return result;
		}

		public TransparencyGroup ReadTransparencyGroup() {
			var tgid = ReadInt32();
			var isolated = ReadBoolean();
			var knockout = ReadBoolean();
			var forSoftMask = ReadBoolean();
			var alphaFromShape = ReadBoolean();
			var backdrop = ReadColor();

			var result = new TransparencyGroup(tgid, isolated, knockout, forSoftMask, alphaFromShape, backdrop);
			return result;
		}

		public BrushInfo ReadBrush() {
			PatternBitmap? pattern = null;
			var type = ReadByte();
			if ((type & 1) == 1)
				pattern = ReadPatternBitmap();

			var result = new BrushInfo((BrushInfo.BrushType) type, pattern);
			return result;
		}

		public BitmapPixels ReadScanInfo() {
			var width = ReadInt32();
			var drawable = ReadBoolean();
			var stride = ReadInt32();
			var pixbuf = ReadIntPtr();

			var result = new BitmapPixels(width, drawable, stride, pixbuf);
			return result;
		}

		public ImageBitmap ReadImageData() {
			var xfm = ReadTransform();
			var width = ReadInt32();
			var height = ReadInt32();
			var device = ReadStringAnsi();
			var interpolate = ReadBoolean();
			var monochrome = ReadBoolean();
			BlendInfo? blend = null;
			BrushInfo? brush = null;
			var alpha = 1.0;
			var hasDetails = ReadBoolean();

			if (hasDetails) {
				blend = ReadBlendInfo();
				brush = ReadBrush();
				alpha = blend.Alpha;
			} else
				alpha = ReadDouble();

			var specifier = ReadColorSpace();
			var palette = ReadInt32();
			var bitmapPixels = ReadSerializableString();
			var callback = ReadCallbackData();
			if (hasDetails) {
				var result = new ImageBitmap(xfm, width, height, device, interpolate, monochrome, blend, brush, alpha, specifier, palette, bitmapPixels, callback);
				return result;
			} else {
				var result = new ImageBitmap(xfm, width, height, device, interpolate, monochrome, alpha, specifier, palette, bitmapPixels, callback);
				return result;
			}
		}

		public PatternBitmap ReadPatternBitmap() {
			var paint = ReadInt32();
			var tiling = ReadInt32();
			var xstep = ReadInt32();
			var ystep = ReadInt32();
			var xx = ReadDouble();
			var xy = ReadDouble();
			var yx = ReadDouble();
			var yy = ReadDouble();
			var subtype = ReadStringAnsi();
			var new_bitmapPixels = ReadScanInfo();

			var result = new PatternBitmap(paint, tiling, xstep, ystep, xx, xy, yx, yy, subtype, new_bitmapPixels);
			return result;
		}

		public PaletteRGBA ReadPalette() {
			var nent = ReadInt32();
			var depth = ReadInt32();
			var data = ReadByteArray(nent * depth);

			var result = new PaletteRGBA(nent, depth, data);
			return result;
		}

		public int ReadSoftMaskID() {
			var softmask = ReadInt32();
			return softmask;
		}

		public ClipRegion ReadRegion() {
			var isText = ReadBoolean();
			var paths = ReadInt16();
			var paths_data = ReadDirectByteArray(paths);
			var points = ReadDirectStructureArray<PointF>(paths);
			var x = ReadDouble();
			var y = ReadDouble();
			var width = ReadDouble();
			var height = ReadDouble();

			var bounds = XRect.FromLbwh(x, y, width, height);

			var types = Array.ConvertAll(paths_data, b => (ClipRegion.PointType)b);

			var result = new ClipRegion(isText, types, points, bounds);
			return result;
		}

		public StrokeInfo ReadStrokeInfo() {
			var tm = ReadTransform();
			var lineWidth = ReadDouble();
			var miterLimit = ReadDouble();
			var lineCap = (PathObject.LineCapType) ReadByte();
			var lineJoin = (PathObject.LineJoinType) ReadByte();
			var dashLength = ReadInt16();
			var dashPattern = ReadDirectDoubleArray(dashLength);
			var dashCycle = ReadDouble();
			var dashPhase = ReadDouble();
			var shapePhase = ReadDouble();

			var result = new StrokeInfo(tm, lineWidth, miterLimit, lineCap, lineJoin, dashPattern, dashCycle, dashPhase, shapePhase);
			return result;
		}

		public PathTessellation ReadGeometryInfo() {
			var type = ReadByte();
			PointF[]? points_points = null;
			var length = ReadInt32();
			if (length > 0)
				points_points = ReadDirectStructureArray<PointF>(length);
			int[]? indices_points = null;
			length = ReadInt32();
			if (length > 0)
				indices_points = ReadDirectInt32Array(length);
			var x = ReadDouble();
			var y = ReadDouble();
			var width = ReadDouble();
			var height = ReadDouble();
			var bounds = XRect.FromLbwh(x, y, width, height);
			var lineWidthMin = ReadBoolean();
			byte[]? types_points = null;
			length = ReadInt32();
			if (length > 0)
				types_points = ReadDirectByteArray(length);

			var result = new PathTessellation((PathObject.GeometryType)type, points_points, indices_points, bounds, lineWidthMin, types_points);
			return result;
		}

		public PathObject ReadPath() {
			var pathptr = ReadIntPtr();
			var tag = ReadIntPtr();
			var blend = ReadBlendInfo();
			var opflags = (PathObject.OperationFlags) ReadByte();
			BrushInfo? fill = null;
			if ((opflags & PathObject.OperationFlags.Fill) == PathObject.OperationFlags.Fill)
				fill = ReadBrush();
			StrokeInfo? strokeInfo = null;
			BrushInfo? stroke = null;
			if ((opflags & PathObject.OperationFlags.Stroke) == PathObject.OperationFlags.Stroke) {
				strokeInfo = ReadStrokeInfo();
				stroke = ReadBrush();
			}
			var info = ReadSerializableString();

			var result = new PathObject(pathptr, tag, blend, opflags, fill, strokeInfo, stroke, info);
			return result;
		}

		#endregion

		#region arrays

		#region native pointers

		internal static double[]? ReadDoubleArray(nint ptr) {
			var int32len = Int32Size();

			var tc = (TypeCode) SafeUtils.Marshal_ReadInt32(ptr, int32len);
			var ptr2 = Offset(ptr, int32len * 2);
			var count = SafeUtils.Marshal_ReadInt32(ptr);
			var result = ReadDoubleArray(tc, ptr2, count);
			return result;
		}

		#endregion

		public static MessageReader? ReadMessageReader(nint ptr) {
			var size = SafeUtils.Marshal_ReadInt32(ptr);
			if (size <= 0) {
				if (size < 0) throw new RenderDeserializeException("count negative");
				return null;
			}
			return new MessageReader(Offset(ptr, Int32Size()), size);
		}

		public static Stream? ReadIndirectStream(nint ptr) {
			var result = ReadIndirectStream(Offset(ptr, Int32Size()), SafeUtils.Marshal_ReadInt32(ptr));
			return result;
		}

		#endregion

		#region primitive types

		public bool ReadBoolean() {
			var result = ReadByte() != 0;
			return result;
		}
		public byte ReadByte() {
			if (off > end - 1)
				throw new RenderDeserializeException(ae.amy(-1438751707));
			var result = SafeUtils.Marshal_ReadByte(ptr, off);
			off += 1;
			return result;
		}
		public IntPtr ReadIntPtr() {
			var len = IntPtrSize();
			if (off > end - len)
				throw new RenderDeserializeException(ae.amy(-1438751707));
			var result = SafeUtils.Marshal_ReadIntPtr(ptr, off);
			off += len;
			return result;
		}
		public string? ReadString() {
			var len = IntPtrSize();
			if (off > end - len)
				throw new RenderDeserializeException(ae.amy(-1438751707));
			var result = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(ptr, off));
			off += len;
			return result;
		}
		public string? ReadStringAnsi() {
			var len = IntPtrSize();
			if (off > end - len)
				throw new RenderDeserializeException(ae.amy(-1438751707));
			var result = SafeUtils.Marshal_PtrToStringAnsi(SafeUtils.Marshal_ReadIntPtr(ptr, off));
			off += len;
			return result;
		}
		public string? ReadStringUTF8() {
			var len = IntPtrSize();
			if (off > end - len)
				throw new RenderDeserializeException(ae.amy(-1438751707));
			var ptr2 = SafeUtils.Marshal_ReadIntPtr(ptr, off);
			off += len;
			var result = Utilities.PtrToStringA(ptr2, System.Text.Encoding.UTF8);
			return result;
		}
		public double ReadDouble() {
			var len = DoubleSize();
			if (off > end - len)
				throw new RenderDeserializeException(ae.amy(-1438751707));
			var result = BitConverter.Int64BitsToDouble(SafeUtils.Marshal_ReadInt64(ptr, off));
			off += len;
			return result;
		}
		public short ReadInt16() {
			var len = Int16Size();
			if (off > end - len)
				throw new RenderDeserializeException(ae.amy(-1438751707));
			var result = SafeUtils.Marshal_ReadInt16(ptr, off);
			off += len;
			return result;
		}
		public int ReadInt32() {
			var len = Int32Size();
			if (off > end - len)
				throw new RenderDeserializeException(ae.amy(-1438751707));
			var result = SafeUtils.Marshal_ReadInt32(ptr, off);
			off += len;
			return result;
		}

		#endregion

		#region arrays

		public double[]? ReadDoubleArray(int count) {
			var type = ReadInt32();
			var ptr = ReadIntPtr();

			var result = ReadDoubleArray((TypeCode) type, ptr, count);
			return result;
		}

		public static double[]? ReadDoubleArray(TypeCode type, nint ptr, int count) {
			if (count < 0)
				throw new RenderDeserializeException("count negative");
			if (type == TypeCode.Single) {
				if (ptr == IntPtr.Zero)
					return null;
				var result = new double[count];
				if (count > 0) {
					const int BUFSIZE = 64;
					var single = new float[Math.Min(BUFSIZE, count)];
					var singleSize = SingleSize();
					var i = 0;
					int n;
					while (true) {
						n = Math.Min(single.Length, count - i);
						SafeUtils.Marshal_Copy(ptr, single, 0, n);
						for (int j = 0; j < n; j++)
							result[i++] = single[j];
						if (i >= count)
							break;
						ptr = Offset(ptr, singleSize * n);
					}
				}
				return result;
			}
			if (type == TypeCode.Double) {
				if (ptr == IntPtr.Zero)
					return null;
				var result = new double[count];
				SafeUtils.Marshal_Copy(ptr, result, 0, count);
				return result;
			}
			throw new RenderDeserializeException(ae.amy(-1438751644));
		}

		public int[]? ReadInt32Array() {
			var ptr = ReadIntPtr();

			var result = ReadInt32Array(Offset(ptr, Int32Size()), SafeUtils.Marshal_ReadInt32(ptr));
			return result;
		}
		public int[]? ReadInt32Array(int count) {
			var ptr = ReadIntPtr();

			var result = ReadInt32Array(ptr, count);
			return result;
		}

		public static int[]? ReadInt32Array(nint ptr) {
			var result = ReadInt32Array(Offset(ptr, Int32Size()), SafeUtils.Marshal_ReadInt32(ptr));
			return result;
		}
		public static int[]? ReadInt32Array(nint ptr, int count) {
			if (count < 0)
				throw new RenderDeserializeException("count negative");
			if (ptr == IntPtr.Zero)
				return null;
			var result = new int[count];
			SafeUtils.Marshal_Copy(ptr, result, 0, count);
			return result;
		}

		public byte[]? ReadByteArray() {
			var ptr = ReadIntPtr();

			var result = ReadByteArray(Offset(ptr, Int32Size()), SafeUtils.Marshal_ReadInt32(ptr));
			return result;
		}
		public byte[]? ReadByteArray(int count) {
			var ptr = ReadIntPtr();

			var result = ReadByteArray(ptr, count);
			return result;
		}

		public static byte[]? ReadByteArray(nint ptr) {
			var result = ReadByteArray(Offset(ptr, Int32Size()), SafeUtils.Marshal_ReadInt32(ptr));
			return result;
		}
		public static byte[]? ReadByteArray(nint ptr, int count) {
			if (count < 0)
				throw new RenderDeserializeException("count negative");
			if (ptr == IntPtr.Zero)
				return null;
			var result = new byte[count];
			SafeUtils.Marshal_Copy(ptr, result, 0, count);
			return result;
		}

		public string?[]? ReadStringArray() {
			var ptr = ReadIntPtr();

			var result = ReadStringArray(Offset(ptr, Int32Size()), SafeUtils.Marshal_ReadInt32(ptr));
			return result;
		}
		public string?[]? ReadStringArray(int count) {
			var ptr = ReadIntPtr();

			var result = ReadStringArray(ptr, count);
			return result;
		}

		public static string?[]? ReadStringArray(nint ptr) {
			var result = ReadStringArray(Offset(ptr, Int32Size()), SafeUtils.Marshal_ReadInt32(ptr));
			return result;
		}
		public static string?[]? ReadStringArray(nint ptr, int count) {
			if (count < 0)
				throw new RenderDeserializeException("count negative");
			if (ptr == IntPtr.Zero)
				return null;
			var len = IntPtrSize();
			var result = new string?[count];
			var offset = 0;
			for (var i = 0; i < count; i++) {
				result[i] = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(ptr, offset));
				offset += len;
			}
			return result;
		}

		public string?[]? ReadStringAnsiArray() {
			var ptr = ReadIntPtr();

			var result = ReadStringAnsiArray(Offset(ptr, Int32Size()), SafeUtils.Marshal_ReadInt32(ptr));
			return result;
		}
		public string?[]? ReadStringAnsiArray(int count) {
			var ptr = ReadIntPtr();

			var result = ReadStringAnsiArray(ptr, count);
			return result;
		}

		public static string?[]? ReadStringAnsiArray(nint ptr) {
			var result = ReadStringAnsiArray(Offset(ptr, Int32Size()), SafeUtils.Marshal_ReadInt32(ptr));
			return result;
		}
		public static string?[]? ReadStringAnsiArray(nint ptr, int count) {
			if (count < 0)
				throw new RenderDeserializeException("count negative");
			if (ptr == IntPtr.Zero)
				return null;
			var len = IntPtrSize();
			var result = new string?[count];
			var offset = 0;
			for (var i = 0; i < count; i++) {
				result[i] = SafeUtils.Marshal_PtrToStringAnsi(SafeUtils.Marshal_ReadIntPtr(ptr, offset));
				offset += len;
			}
			return result;
		}

		public double[] ReadDirectDoubleArray(int length) {
			if (length < 0) throw new RenderDeserializeException("length negative");

			var len = DoubleSize() * length;
			if (len > this.end || off > this.end - len)
				throw new RenderDeserializeException(ae.amy(-1438751707));
			var result = new double[length];
			SafeUtils.Marshal_Copy(Offset(this.ptr, off), result, 0, length);
			off += len;
			return result;
		}
		public int[] ReadDirectInt32Array(int length) {
			if (length < 0) throw new RenderDeserializeException("length negative");

			var len = Int32Size() * length;
			if (len > this.end || off > this.end - len)
				throw new RenderDeserializeException(ae.amy(-1438751707));
			var result = new int[length];
			SafeUtils.Marshal_Copy(Offset(this.ptr, off), result, 0, length);
			off += len;
			return result;
		}
		public byte[] ReadDirectByteArray(int length) {
			if (length < 0) throw new RenderDeserializeException("length negative");

			var len = length;
			if (len > this.end || off > this.end - len)
				throw new RenderDeserializeException(ae.amy(-1438751707));
			var result = new byte[length];
			SafeUtils.Marshal_Copy(Offset(this.ptr, off), result, 0, length);
			off += len;
			return result;
		}
		public T[] ReadDirectStructureArray<T>(int length) where T : struct {
			if (length < 0) throw new RenderDeserializeException("length negative");

			var size = Marshal.SizeOf(typeof(T));
			var len = size * length;
			if (len > this.end || off > this.end - len)
				throw new RenderDeserializeException(ae.amy(-1438751707));
			var result = new T[length];
			if (length > 0) {
				var o = off;
				for (var i = 0; i < length; i++) {
					result[i] = (T)SafeUtils.Marshal_PtrToStructure(Offset(this.ptr, o), typeof(T));
					o += size;
				}
				off = o;
			}
			return result;
		}

		#endregion

		#region utilities

		private Stream? ReadIndirectStream(int count) {
			if (count <= 0) {
				if (count < 0) throw new RenderDeserializeException("count negative");
				return null;
			}
			return ReadDirectStream(ReadIntPtr(), count);
		}
		private static Stream? ReadIndirectStream(nint ptr, int count) {
			if (count <= 0) {
				if (count < 0) throw new RenderDeserializeException("count negative");
				return null;
			}
			return ReadIndirectStreamNL(SafeUtils.Marshal_ReadIntPtr(ptr), count);
		}
		private static Stream? ReadDirectStream(nint dataptr, int count) {
			if (count <= 0) {
				if (count < 0) throw new RenderDeserializeException("count negative");
				return null;
			}
			return ReadIndirectStreamNL(dataptr, count);
		}
		private static Stream? ReadIndirectStreamNL(nint dataptr, int count) {
			return SafeUtils.NewReadPtrStream(dataptr, count);
		}

		private static nint Offset(nint ptr, int off) {
			return StaticMath.Offset(ptr, off);
		}

		private static int IntPtrSize() {
			return Marshal.SizeOf(typeof(IntPtr));
		}
		private static int Int16Size() {
			return Marshal.SizeOf(typeof(System.Int16));
		}
		private static int Int32Size() {
			return Marshal.SizeOf(typeof(System.Int32));
		}
		private static int SingleSize() {
			return Marshal.SizeOf(typeof(System.Single));
		}
		private static int DoubleSize() {
			return Marshal.SizeOf(typeof(System.Double));
		}

		#endregion
	}
}
