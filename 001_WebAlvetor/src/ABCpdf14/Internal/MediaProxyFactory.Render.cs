using System;
using System.Globalization;
using System.Text;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.FlashEngine;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal partial struct MediaProxyFactory
	{
		/// <summary>
		/// How a drawing paints its fill or its stroke.
		/// </summary>
		private enum PaintType
		{
			None,
			Solid,
			Pattern
		}

		/// <summary>
		/// The count starts at 1 for the creator; Release is true once, when the last reference
		/// goes, and no reference can be added after that.
		/// </summary>
		private partial struct RefCounter
		{
			public void Init()
			{
				_count = 1;
				_released = false;
			}

			public bool TryAddReference()
			{
				if (_released) return false;
				_count++;
				return true;
			}

			public bool Release()
			{
				if (_released || --_count > 0) return false;
				_released = true;
				return true;
			}
		}

		/// <summary>
		/// The field takes a reference on the new value before it lets go of its old one.
		/// </summary>
		private static void AssignCounted<T>(ref T field, T value) where T : class, IRefCounted
		{
			if (field == value) return;
			bool added = false, released = false;
			if (value != null && !value.TryAddReference(ref added))
			{
				throw new ObjectDisposedException(typeof(T).Name);
			}
			T old = field;
			field = value;
			if (old != null) old.RemoveReference(ref released);
		}

		private static void ReleaseCounted<T>(ref T field) where T : class, IRefCounted
		{
			if (field == null) return;
			bool released = false;
			T old = field;
			field = null;
			old.RemoveReference(ref released);
		}

		private sealed partial class MediaImageInput
		{
			public static void Assign(ref MediaImageInput field, MediaImageInput value) { AssignCounted(ref field, value); }

			public static void Release(ref MediaImageInput field) { ReleaseCounted(ref field); }

			/// <summary>
			/// The image read from a file or data; null for an input made from raw pixels (Param).
			/// </summary>
			public XImage GetImage()
			{
				return _image == null ? null : _image.Value;
			}

			bool IRefCounted.TryAddReference(ref bool added)
			{
				return added = _refCount.TryAddReference();
			}

			void IRefCounted.RemoveReference(ref bool released)
			{
				released = _refCount.Release();
				if (released) ReleaseResources();
			}

			private void ReleaseResources()
			{
				SharedHolder<XImage>.Release(ref _image);
			}
		}

		private sealed partial class MediaDrawingImage
		{
			public static void Assign(ref MediaDrawingImage field, MediaDrawingImage value) { AssignCounted(ref field, value); }

			public static void Release(ref MediaDrawingImage field) { ReleaseCounted(ref field); }

			public MediaDrawingImage AddRef()
			{
				bool added = false;
				if (!((IRefCounted)this).TryAddReference(ref added))
				{
					throw new ObjectDisposedException(nameof(MediaDrawingImage));
				}
				return this;
			}

			bool IRefCounted.TryAddReference(ref bool added)
			{
				return added = _refCount.TryAddReference();
			}

			void IRefCounted.RemoveReference(ref bool released)
			{
				released = _refCount.Release();
				if (released) ReleaseResources();
			}

			private void ReleaseResources()
			{
				DocHolder.Release(ref Holder);
			}
		}

		private sealed partial class MediaProxyOptions
		{
			/// <summary>
			/// The Doc that drawings are rendered into, made on first use and kept until Clear.
			/// </summary>
			public DocHolder GetDocHolder()
			{
				if (_currentDoc == null)
				{
					_currentDoc = new DocHolder(new Doc());
				}
				return _currentDoc;
			}
		}

		private sealed partial class MediaDrawing
		{
			private static NumberFormatInfo GetNumberFormat()
			{
				return NumberFormatInfo.InvariantInfo;
			}

			private static void WriteMatrix(StringBuilder c, MatrixD m)
			{
				c.AppendFormat(GetNumberFormat(), "{0} {1} {2} {3} {4} {5} cm\n", m.Matrix00, m.Matrix01, m.Matrix10, m.Matrix11, m.Matrix20, m.Matrix21);
			}

			/// <summary>
			/// Writes the figures of path as PDF path operators, y flipped against height. With
			/// filledOnly, figures that are not filled are left out. Returns whether any figure
			/// was written.
			/// </summary>
			private static bool WritePath(double height, StringBuilder c, MediaPath path, bool filledOnly)
			{
				if (path.Figures == null) return false;
				var writer = new PathWriter(height, c);
				bool any = false;
				foreach (MediaFigure fig in path.Figures)
				{
					if (filledOnly && !fig.IsFilled) continue;
					c.AppendFormat(GetNumberFormat(), "{0} {1} m\n", fig.StartPoint.X, height - fig.StartPoint.Y);
					PointD pt = fig.StartPoint;
					if (fig.Segments != null)
					{
						foreach (MediaSegment seg in fig.Segments)
						{
							WriteSegment(seg, pt, ref writer);
							pt = seg.EndPoint ?? pt;
						}
					}
					if (fig.IsClosed) c.Append("h\n");
					any = true;
				}
				return any;
			}

			private static void WriteSegment(MediaSegment seg, PointD pt, ref PathWriter writer)
			{
				switch (seg)
				{
				case MediaLineSegment line:
					writer.LineTo(line.Point);
					break;
				case MediaBezierSegment bezier:
					writer.BezierTo(bezier.Point1, bezier.Point2, bezier.Point3);
					break;
				case MediaQuadraticBezierSegment quad:
					quad.ToBezier(pt, writer);
					break;
				case MediaArcSegment arc:
					arc.ToBezier(pt, writer);
					break;
				case MediaPolyLineSegment poly:
					foreach (PointD p in poly.Points) writer.LineTo(p);
					break;
				case MediaPolyBezierSegment poly:
					for (int i = 0; i + 2 < poly.Points.Count; i += 3) writer.BezierTo(poly.Points[i], poly.Points[i + 1], poly.Points[i + 2]);
					break;
				case MediaPolyQuadraticBezierSegment poly:
					for (int i = 0; i + 1 < poly.Points.Count; i += 2)
					{
						MediaQuadraticBezierSegment.ToBezier(pt, poly.Points[i], poly.Points[i + 1], writer);
						pt = poly.Points[i + 1];
					}
					break;
				}
			}

			/// <summary>
			/// Adds objId to the resources of object id under kind and returns its name as the
			/// content refers to it.
			/// </summary>
			private static string AddResource(Doc doc, int id, string kind, string prefix, int objId)
			{
				string name = prefix + objId.ToString(CultureInfo.InvariantCulture);
				doc.SetInfo(id, "/Resources*/" + kind + "*/" + name + ":Ref", objId);
				return "/" + name;
			}

			private static string AddXObjectResource(Doc doc, int id, int objId) { return AddResource(doc, id, "XObject", "Xo", objId); }

			private static string AddPatternResource(Doc doc, int id, int objId) { return AddResource(doc, id, "Pattern", "Pa", objId); }

			private static string AddGraphicsStateResource(Doc doc, int id, int objId) { return AddResource(doc, id, "ExtGState", "Gs", objId); }

			/// <summary>
			/// Adds the raw pixels as an image XObject (8 bits a component; Bgr24/Bgra32, Gray8,
			/// Cmyk32, or 1-8 bit palette indices, expanded to RGB) and returns its ID. Alpha
			/// goes to a soft mask.
			/// </summary>
			private static int AddImage(Doc doc, in ImageInputParam param)
			{
				int comps = param.Palette != null || param.ColorSpace == ColorSpaceType.DeviceRGB ? 3 : param.ColorSpace == ColorSpaceType.DeviceCMYK ? 4 : 1;
				int bits = param.Palette == null ? 8 : param.Palette.Count <= 2 ? 1 : param.Palette.Count <= 4 ? 2 : param.Palette.Count <= 16 ? 4 : 8;
				bool alpha = param.HasAlpha && param.Palette == null && comps == 3;
				byte[] color = new byte[param.Width * param.Height * comps];
				byte[] mask = param.Palette != null || alpha ? new byte[param.Width * param.Height] : null;
				int n = 0;
				for (int y = 0; y < param.Height; y++)
				{
					int row = y * param.Stride;
					for (int x = 0; x < param.Width; x++, n++)
					{
						if (param.Palette != null)
						{
							int index = (param.Data[row + x * bits / 8] >> (8 - bits - x * bits % 8)) & ((1 << bits) - 1);
							Argb c = param.Palette.GetColor(index);
							color[n * 3] = c.R;
							color[n * 3 + 1] = c.G;
							color[n * 3 + 2] = c.B;
							mask[n] = c.A;
						}
						else if (comps == 3)
						{
							int p = row + x * (alpha ? 4 : 3);
							color[n * 3] = param.Data[p + 2];
							color[n * 3 + 1] = param.Data[p + 1];
							color[n * 3 + 2] = param.Data[p];
							if (alpha) mask[n] = param.Data[p + 3];
						}
						else
						{
							Array.Copy(param.Data, row + x * comps, color, n * comps, comps);
						}
					}
				}
				int id = NewImageObject(doc, param.Width, param.Height, comps == 3 ? "DeviceRGB" : comps == 4 ? "DeviceCMYK" : "DeviceGray", color);
				if (mask != null)
				{
					doc.SetInfo(id, "/SMask:Ref", NewImageObject(doc, param.Width, param.Height, "DeviceGray", mask));
				}
				return id;
			}

			private static int NewImageObject(Doc doc, int width, int height, string colorSpace, byte[] data)
			{
				var so = new StreamObject(doc.ObjectSoup, data);
				int id = so.ID;
				doc.SetInfo(id, "/Type:Name", "XObject");
				doc.SetInfo(id, "/Subtype:Name", "Image");
				doc.SetInfo(id, "/Width", width);
				doc.SetInfo(id, "/Height", height);
				doc.SetInfo(id, "/ColorSpace:Name", colorSpace);
				doc.SetInfo(id, "/BitsPerComponent", 8);
				so.Compress();
				return id;
			}

			/// <summary>
			/// Adds a tiling pattern that repeats the image at its size in path units (96 a inch),
			/// placed by matrix, and returns its ID.
			/// </summary>
			private static int AddPattern(Doc doc, MatrixD matrix, in ImageInputParam param)
			{
				NumberFormatInfo nfi = GetNumberFormat();
				int image = AddImage(doc, in param);
				double width = param.Width * 96.0 / param.Dpi, height = param.Height * 96.0 / param.Dpi;
				var so = new StreamObject(doc.ObjectSoup, Encoding.ASCII.GetBytes(string.Format(nfi, "q {0} 0 0 {1} 0 0 cm /Im Do Q", width, height)));
				int id = so.ID;
				doc.SetInfo(id, "/Type:Name", "Pattern");
				doc.SetInfo(id, "/PatternType", 1);
				doc.SetInfo(id, "/PaintType", 1);
				doc.SetInfo(id, "/TilingType", 1);
				doc.SetInfo(id, "/BBox", string.Format(nfi, "[0 0 {0} {1}]", width, height));
				doc.SetInfo(id, "/XStep", width);
				doc.SetInfo(id, "/YStep", height);
				doc.SetInfo(id, "/Resources*/XObject*/Im:Ref", image);
				if (matrix != null)
				{
					doc.SetInfo(id, "/Matrix", string.Format(nfi, "[{0} {1} {2} {3} {4} {5}]", matrix.Matrix00, matrix.Matrix01, matrix.Matrix10, matrix.Matrix11, matrix.Matrix20, matrix.Matrix21));
				}
				return id;
			}
		}
	}
}
