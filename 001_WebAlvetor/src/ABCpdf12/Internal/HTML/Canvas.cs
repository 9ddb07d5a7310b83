/*
 * Turns a run of path objects into script drawing commands plus one XML element that refers to
 * them. The constructor scans the slice starting at offset and covering count entries of the
 * shared list once, to get the union of the rectangles that have area and the largest Id. Write
 * then registers a script function with the exporter and emits fill and stroke commands for each
 * object in list order. Last, it writes the element, sized from that union. WriteRegion emits
 * geometry relative to the union's top-left corner. All script text passes through
 * WriteIndentedLine, whose tab depth is the mIndent counter that the two WriteIndent overloads
 * raise and lower in pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.ProxyObjects;

namespace WebAlvetor.ABCpdf12.Internal.HTML {
  internal sealed class Canvas <ProxyFactoryT, PathT> where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new() {
    /// <summary>
    /// Current tab depth for script output; it is instance state shared by Write and every helper,
    /// so each opening WriteIndent(w, text) must be matched by one closing WriteIndent(w) or later
    /// lines shift.
    /// </summary>
    private int mIndent;
    private IList<PathObject<ProxyFactoryT, PathT>> mPathObjs;
    private int mOffset;
    private int mCount;
    /// <summary>
    /// Starts as the default rectangle and stays that way if no object in the slice has area.
    /// </summary>
    private RectD mRect;
    /// <summary>
    /// Starts at zero, so a slice whose Ids are all zero reports zero.
    /// </summary>
    private uint mMaxId;
    private string mFileName;
    
    /// <summary>
    /// The slice must lie inside the list: offset plus count may not exceed pathObjs.Count, or the
    /// indexer throws; an object without area still takes part in the Id maximum.
    /// </summary>
    public Canvas(IList<PathObject<ProxyFactoryT, PathT>> pathObjs, int offset, int count, string fileRoot) {
      mPathObjs = pathObjs;
      mOffset = offset;
      mCount = count;
      for (int a = 0; a < mCount; a++) {
        PathObject<ProxyFactoryT, PathT> atdO = mPathObjs[mOffset + a];
        if (atdO.Rect.HasArea) {
          // The first object with area replaces the starting rectangle instead of being merged
          // with it, so the empty default never enters the union.
          if (!mRect.HasArea) {
            mRect = atdO.Rect;
          } else {
            mRect.Union(atdO.Rect);
          }
        }
        if (atdO.Id > mMaxId) {
          mMaxId = atdO.Id;
        }
      }
      mFileName = fileRoot;
    }
    
    public void Write(HTMLExporter <ProxyFactoryT, PathT> exporter) {
      Javascript js = exporter.JsWriter;
      TextWriter tw;
      XmlWriter xw = exporter.Writer;
      int b;
      // Both identifiers end in the exporter's running counter, so every canvas written by the
      // same exporter gets distinct names, and the function name is derived from the canvas name.
      string canvasId = StringTable.Decode(-1438666791) + exporter.NextUniqueCounter().ToString();
      string functionId = StringTable.Decode(-1438666806) + canvasId;
      js.AddFunction(functionId, exporter.PageNumber);
      tw = js.Writer;
      // Depth goes 1 here, 2 and 3 after the two opening WriteIndent calls, then back to 2, 1 and
      // finally 0 after the loop.
      ++mIndent;
      WriteIndent(tw, StringTable.Decode(-1438666767) + functionId + StringTable.Decode(-1438666783));
      WriteIndentedLine(tw, StringTable.Decode(-1438666986) + canvasId + StringTable.Decode(-1438666949));
      WriteIndent(tw, StringTable.Decode(-1438666962));
      WriteIndentedLine(tw, StringTable.Decode(-1438666935));
      ProxyFactoryT mediaFactor = new ProxyFactoryT();
      // For each object its fill commands are written before its stroke commands, and objects
      // follow list order.
      for (b = 0; b < mCount; b++) {
        PathObject<ProxyFactoryT, PathT> atdO = mPathObjs[mOffset + b];
        WriteSegmentFill(mediaFactor, tw, atdO);
        WriteSegmentStroke(mediaFactor, tw, atdO);
      }
      // These two closing calls balance the two opening WriteIndent calls above.
      WriteIndent(tw);
      WriteIndent(tw);
      WriteIndentedLine(tw, string.Empty);
      --mIndent;
      xw.WriteStartElement(StringTable.Decode(-1438667106));
      xw.WriteAttributeString(StringTable.Decode(-1438965690), canvasId);
      // The size is clamped to at least 1 so an empty slice still yields a positive size; a
      // zero-width union gives width 1 and a scaled width of about 1.333.
      double width = Math.Max(1.0, mRect.Width);
      double height = Math.Max(1.0, mRect.Height);
      // This attribute packs the union's X and Y, the clamped unscaled width and height, and the
      // largest Id into one formatted string.
      xw.WriteAttributeString(StringTable.Decode(-1438667133), string.Format(StringTable.Decode(-1438667081), new object[]{UserNumUtils.MakeString(mRect.X), UserNumUtils.MakeString(mRect.Y), UserNumUtils.MakeString(width), UserNumUtils.MakeString(height), UserNumUtils.MakeString(mMaxId)}));
      xw.WriteAttributeString(StringTable.Decode(-1438667038), UserNumUtils.MakeString(width96(width)));
      xw.WriteAttributeString(StringTable.Decode(-1438667242), UserNumUtils.MakeString(width96(height)));
      xw.WriteString(StringTable.Decode(-1438667237));
      // Forces a separate end tag rather than a self-closing element.
      xw.WriteFullEndElement();
    }
    
    /// <summary>
    /// Scales by 96/72, so 72 becomes 96 and 36 becomes 48; every coordinate, width and height sent
    /// to the script goes through it.
    /// </summary>
    private static double width96(double value) {
      return value * 96.0 / 72.0;
    }
    
    /// <summary>
    /// Writes nothing for unfilled objects. A fill pattern opens a nested block around the image
    /// and region commands and closes it afterwards. A plain fill writes one colour line with R, G,
    /// B and Opacity before the region.
    /// </summary>
    private void WriteSegmentFill(ProxyFactoryT mediaFactroy, TextWriter text, PathObject<ProxyFactoryT, PathT> pathObj) {
      if (!pathObj.Filled) {
        return;
      }
      if (pathObj.FillPattern != null) {
        // The double cast through object is needed because the pattern's static type is generic;
        // anything that is not an HTMLImage throws InvalidCastException here.
        HTMLImage image = (HTMLImage) (object) pathObj.FillPattern;
        WriteIndentedLine(text, StringTable.Decode(-1438667177));
        WriteIndentedLine(text, string.Format(StringTable.Decode(-1438667148), mFileName.Replace(StringTable.Decode(-1438668396), StringTable.Decode(-1438668388)), image.File));
        WriteIndent(text, StringTable.Decode(-1438668411));
        double imageWidth = width96(image.Width);
        double imageHeight = width96(image.Height);
        // The longer sizing block is taken when scaling changes the image size or any view offset
        // or view size is nonzero; only an image with zero width and height and no view values
        // gets the single short line.
        if (imageWidth != image.Width || imageHeight != image.Height || image.ViewX != 0 || image.ViewY != 0 || image.ViewWidth != 0 || image.ViewHeight != 0) {
          string width = UserNumUtils.MakeString(imageWidth);
          string height = UserNumUtils.MakeString(imageHeight);
          WriteIndentedLine(text, StringTable.Decode(-1438668381));
          // A nonzero view width widens the pattern, e.g. Width 72 and ViewWidth 18 give
          // width96(90) = 120 instead of 96; height works the same way.
          WriteIndentedLine(text, string.Format(StringTable.Decode(-1438668291), image.ViewWidth == 0 ? width : UserNumUtils.MakeString(width96(image.Width + image.ViewWidth))));
          WriteIndentedLine(text, string.Format(StringTable.Decode(-1438668528), image.ViewHeight == 0 ? height : UserNumUtils.MakeString(width96(image.Height + image.ViewHeight))));
          WriteIndentedLine(text, StringTable.Decode(-1438668492));
          // The offset form adds the scaled ViewX and ViewY before width and height; otherwise
          // only width and height are written.
          if (image.ViewX != 0 || image.ViewY != 0 || image.ViewWidth != 0 || image.ViewHeight != 0) {
            WriteIndentedLine(text, string.Format(StringTable.Decode(-1438668453), new object[]{UserNumUtils.MakeString(width96(image.ViewX)), UserNumUtils.MakeString(width96(image.ViewY)), width, height}));
          } else {
            WriteIndentedLine(text, string.Format(StringTable.Decode(-1438668650), width, height));
          }
          WriteIndentedLine(text, StringTable.Decode(-1438668615));
        } else {
          WriteIndentedLine(text, StringTable.Decode(-1438668560));
        }
        WriteIndentedLine(text, StringTable.Decode(-1438668789));
        // fill is true and stroke false, so the region ends with a fill command only.
        mediaFactroy.HTMLCanvasWriteRegion(this, text, pathObj, true, false);
        WriteIndent(text);
      } else {
        Argb color = pathObj.FillColor.Value;
        WriteIndentedLine(text, string.Format(StringTable.Decode(-1438668753), new object[]{UserNumUtils.MakeString(color.R), UserNumUtils.MakeString(color.G), UserNumUtils.MakeString(color.B), UserNumUtils.MakeString(pathObj.Opacity)}));
        mediaFactroy.HTMLCanvasWriteRegion(this, text, pathObj, true, false);
      }
    }
    
    /// <summary>
    /// Stroke settings are written only when StrokeInfo exists; the pattern or colour and the
    /// region follow whether or not it does. Unlike fill patterns, stroke patterns get no view or
    /// sizing lines.
    /// </summary>
    private void WriteSegmentStroke(ProxyFactoryT mediaFactroy, TextWriter text, PathObject<ProxyFactoryT, PathT> pathObj) {
      if (!pathObj.Stroked) {
        return;
      }
      StrokeInfo si = pathObj.StrokeInfo;
      if (si != null) {
        // Line width and miter limit are both scaled by 96/72, e.g. a width of 1.5 becomes 2.
        WriteIndentedLine(text, string.Format(StringTable.Decode(-1438668674), UserNumUtils.MakeString(width96(pathObj.LineWidth))));
        WriteIndentedLine(text, string.Format(StringTable.Decode(-1438667883), expo(pathObj)));
        WriteIndentedLine(text, string.Format(StringTable.Decode(-1438667896), join(pathObj)));
        WriteIndentedLine(text, string.Format(StringTable.Decode(-1438667860), UserNumUtils.MakeString(width96(si.MiterLimit))));
      }
      if (pathObj.StrokePattern != null) {
        HTMLImage image = (HTMLImage) (object) pathObj.StrokePattern;
        WriteIndentedLine(text, StringTable.Decode(-1438667840));
        WriteIndentedLine(text, string.Format(StringTable.Decode(-1438667148), mFileName.Replace(StringTable.Decode(-1438668396), StringTable.Decode(-1438668388)), image.File));
        WriteIndent(text, StringTable.Decode(-1438667793));
        WriteIndentedLine(text, StringTable.Decode(-1438668021));
        WriteIndentedLine(text, StringTable.Decode(-1438667968));
        // stroke is true and fill false, so a filled and stroked object has its whole path written
        // twice, once per call.
        mediaFactroy.HTMLCanvasWriteRegion(this, text, pathObj, false, true);
        WriteIndent(text);
      } else {
        Argb color = pathObj.StrokeColor.Value;
        WriteIndentedLine(text, string.Format(StringTable.Decode(-1438667934), new object[]{UserNumUtils.MakeString(color.R), UserNumUtils.MakeString(color.G), UserNumUtils.MakeString(color.B), UserNumUtils.MakeString(pathObj.Opacity)}));
        mediaFactroy.HTMLCanvasWriteRegion(this, text, pathObj, false, true);
      }
    }
    
    /// <summary>
    /// Maps the line cap to a string-table entry; any value not listed falls through default to the
    /// Butt entry.
    /// </summary>
    private static string expo(PathObject<ProxyFactoryT, PathT> pathObj) {
      switch (pathObj.StrokeInfo.LineCap) {
        default:
        case PathObject.LineCapType.Butt:
          return StringTable.Decode(-1438668109);
        case PathObject.LineCapType.Square:
          return StringTable.Decode(-1438668122);
        case PathObject.LineCapType.Round:
          return StringTable.Decode(-1438668117);
      }
    }
    
    /// <summary>
    /// Maps the line join; unlisted values fall back to the Miter entry, and Round uses the same
    /// entry as the Round cap.
    /// </summary>
    private static string join(PathObject<ProxyFactoryT, PathT> pathObj) {
      switch (pathObj.StrokeInfo.LineJoin) {
        case PathObject.LineJoinType.Bevel:
          return StringTable.Decode(-1438668065);
        default:
        case PathObject.LineJoinType.Miter:
          return StringTable.Decode(-1438668093);
        case PathObject.LineJoinType.Round:
          return StringTable.Decode(-1438668117);
      }
    }
    
    /// <summary>
    /// Emits one path for a single object: a begin line, a start point per figure, one command per
    /// segment, a close line for closed figures, then a fill command when fill is set and a stroke
    /// command when stroke is set.
    /// </summary>
    public void WriteRegion <FactoryT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT> (ProxyFactoryT mediaFactroy, TextWriter text, PathObject<ProxyFactoryT, PathT> pathObj, bool fill, bool stroke) 
      where FactoryT : IMediaFactory<PathT, FigureT, SegmentT, LineSegmentT, PolyLineSegmentT, BezierSegmentT, PolyBezierSegmentT, QuadraticBezierSegmentT, PolyQuadraticBezierSegmentT, ArcSegmentT, FigureListT, SegmentListT, PointListT>, new ()
      where FigureListT : IList<FigureT> 
      where SegmentListT : IList<SegmentT> 
      where PointListT : IList<PointD> 
    {
      WriteIndentedLine(text, StringTable.Decode(-1438668041));
      // The offset moves the object's coordinates so they are relative to the canvas union; with
      // union X 100, object X 130 and a point at X 5, the written value is width96(35), about
      // 46.67.
      double x = pathObj.Rect.X - mRect.X;
      double y = pathObj.Rect.Y - mRect.Y;
      FactoryT factory = new FactoryT();
      FigureListT figureList = factory.GetFigures(pathObj.Geometry.Geometry);
      foreach (FigureT figure in figureList) {
        PointD startPoint = factory.GetStartPoint(figure);
        WriteIndentedLine(text, string.Format(StringTable.Decode(-1438668050), UserNumUtils.MakeString(width96(x + startPoint.X)), UserNumUtils.MakeString(width96(y + startPoint.Y))));
        // The figure list is passed along with the figure because the factory resolves segments
        // through it; segment points are read the same way through the segment list.
        SegmentListT segments = factory.GetSegments(figureList, figure);
        foreach (SegmentT segment in segments) {
          LineSegmentT ls;
          if (factory.IsLineSegment(segment, out ls)) {
            PointD pt = factory.GetPoint(ls);
            WriteIndentedLine(text, string.Format(StringTable.Decode(-1438668283), UserNumUtils.MakeString(width96(x + pt.X)), UserNumUtils.MakeString(width96(y + pt.Y))));
          } else {
            BezierSegmentT bs;
            if (factory.IsBezierSegment(segment, out bs)) {
              PointD pt1 = factory.GetPoint1(bs);
              PointD pt2 = factory.GetPoint2(bs);
              PointD pt3 = factory.GetPoint3(bs);
              WriteIndentedLine(text, string.Format(StringTable.Decode(-1438668232), new object[]{UserNumUtils.MakeString(width96(x + pt1.X)), UserNumUtils.MakeString(width96(y + pt1.Y)), UserNumUtils.MakeString(width96(x + pt2.X)), UserNumUtils.MakeString(width96(y + pt2.Y)), UserNumUtils.MakeString(width96(x + pt3.X)), UserNumUtils.MakeString(width96(y + pt3.Y))}));
            } else {
              PolyLineSegmentT pls;
              if (factory.IsPolyLineSegment(segment, out pls)) {
                PointListT points = factory.GetPoints(segments, pls);
                foreach (PointD pt in points) {
                  WriteIndentedLine(text, string.Format(StringTable.Decode(-1438668283), UserNumUtils.MakeString(width96(x + pt.X)), UserNumUtils.MakeString(width96(y + pt.Y))));
                }
              } else {
                PolyBezierSegmentT pbs;
                if (factory.IsPolyBezierSegment(segment, out pbs)) {
                  PointListT points = factory.GetPoints(segments, pbs);
                  int a = 0;
                  // Points are taken in groups of three, so the count must be a multiple of three
                  // or points[a + 1] or points[a + 2] goes out of range.
                  for (a = 0; a < points.Count; a += 3) {
                    PointD pt1 = points[a];
                    PointD pt2 = points[a + 1];
                    PointD pt3 = points[a + 2];
                    WriteIndentedLine(text, string.Format(StringTable.Decode(-1438668232), new object[]{UserNumUtils.MakeString(width96(x + pt1.X)), UserNumUtils.MakeString(width96(y + pt1.Y)), UserNumUtils.MakeString(width96(x + pt2.X)), UserNumUtils.MakeString(width96(y + pt2.Y)), UserNumUtils.MakeString(width96(x + pt3.X)), UserNumUtils.MakeString(width96(y + pt3.Y))}));
                  }
                } else {
                  // Any segment kind other than line, Bezier, polyline or poly-Bezier, including
                  // arc and quadratic kinds, ends here and aborts the whole output.
                  throw new InvalidOperationException(StringTable.Decode(-1438668170));
                }
              }
            }
          }
        }
        if (factory.GetIsClosed(figure)) {
          WriteIndentedLine(text, StringTable.Decode(-1438668183));
        }
      }
      // EvenOdd chooses between two fill rule entries.
      if (fill) {
        WriteIndentedLine(text, pathObj.EvenOdd ? StringTable.Decode(-1438673502) : StringTable.Decode(-1438673536));
      }
      if (stroke) {
        WriteIndentedLine(text, StringTable.Decode(-1438673468));
      }
    }
    
    /// <summary>
    /// Writes the opening text plus a suffix at the current depth, then deepens the indent for the
    /// lines inside.
    /// </summary>
    private void WriteIndent(TextWriter w, string text) {
      WriteIndentedLine(w, text + StringTable.Decode(-1438971930));
      mIndent++;
    }
    
    /// <summary>
    /// Lowers the depth first so the closing line lines up with its opening line.
    /// </summary>
    private void WriteIndent(TextWriter w) {
      mIndent--;
      WriteIndentedLine(w, StringTable.Decode(-1438917268));
    }
    
    /// <summary>
    /// Writes one tab per level of mIndent; a zero or negative depth writes no tabs.
    /// </summary>
    private void WriteIndentedLine(TextWriter w, string text) {
      for (int a = 0; a < mIndent; a++) {
        w.Write('\t');
      }
      w.WriteLine(text);
    }
  }
}
