/*
 * Supplies the MediaPath flavour of the proxy factory. Geometry calls are forwarded to generic
 * path, canvas and VML helpers with one fixed set of Media* type arguments, and shape tests
 * compare rectangles or bounding boxes. DrawGeometry and DrawImage capture paint, stroke or image
 * state in a MediaDrawing. Its Render builds a drawing object on a new page of a document, taken
 * from the options or from an earlier rendering, and returns a MediaRenderImage that points at
 * that page and object. A MediaRenderImage later rasterises that page for hash data or encoded
 * output, and documents, images and renderings are shared through reference-counted holders.
 */
#region Using directives

using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Exporters;

using WebAlvetor.FlashEngine;

using WebAlvetor.ABCpdf13.Internal.HTML;
using WebAlvetor.ABCpdf13.Internal.Office;

using MediaPath=WebAlvetor.ABCpdf13.Internal.MediaPath;



#endregion

#pragma warning restore 1591
namespace WebAlvetor.ABCpdf13.Internal {
    internal partial struct MediaProxyFactory : ProxyObjects.IProxyFactory<MediaProxyFactory,MediaPath> {

        /// <summary>
        /// Builds a MediaPath from a clip region by passing the fixed Media* figure, segment and
        /// notifying-list types to the generic path factory; the overload below does the same for a
        /// tessellation.
        /// </summary>
        public MediaPath GeometryProxyCreatePath(ClipRegion region,MatrixD matrix,ProxyObjects.GeometryProxyBase.PointCallback getPoint){
            return ProxyObjects.GeometryProxy<MediaProxyFactory,MediaPath>.PathFactory<MediaFactory,MediaFigure,MediaSegment,MediaLineSegment,MediaPolyLineSegment,MediaBezierSegment,MediaPolyBezierSegment,MediaQuadraticBezierSegment,MediaPolyQuadraticBezierSegment,MediaArcSegment,NotifyList<MediaFigure,IList<MediaFigure>,MediaNotifyFigureChanged>,NotifyList<MediaSegment,IList<MediaSegment>,MediaNotifySegmentChanged>,NotifyList<PointD,IList<PointD>,MediaNotifyPointChanged>>.CreatePath(region,matrix,getPoint);
        }

        public MediaPath GeometryProxyCreatePath(PathTessellation geo,MatrixD matrix,ProxyObjects.GeometryProxyBase.PointCallback getPoint){
            return ProxyObjects.GeometryProxy<MediaProxyFactory,MediaPath>.PathFactory<MediaFactory,MediaFigure,MediaSegment,MediaLineSegment,MediaPolyLineSegment,MediaBezierSegment,MediaPolyBezierSegment,MediaQuadraticBezierSegment,MediaPolyQuadraticBezierSegment,MediaArcSegment,NotifyList<MediaFigure,IList<MediaFigure>,MediaNotifyFigureChanged>,NotifyList<MediaSegment,IList<MediaSegment>,MediaNotifySegmentChanged>,NotifyList<PointD,IList<PointD>,MediaNotifyPointChanged>>.CreatePath(geo,matrix,getPoint);
        }

        /// <summary>
        /// Writes the path object's region to the HTML canvas output, passing this factory and the
        /// same Media* type set so the canvas can walk MediaPath figures and segments.
        /// </summary>
        public void HTMLCanvasWriteRegion(Canvas<MediaProxyFactory,MediaPath> canvas,TextWriter writer,PathObject<MediaProxyFactory,MediaPath> pathObj,bool fill,bool stroke){
            canvas.WriteRegion<MediaFactory,MediaFigure,MediaSegment,MediaLineSegment,MediaPolyLineSegment,MediaBezierSegment,MediaPolyBezierSegment,MediaQuadraticBezierSegment,MediaPolyQuadraticBezierSegment,MediaArcSegment,NotifyList<MediaFigure,IList<MediaFigure>,MediaNotifyFigureChanged>,NotifyList<MediaSegment,IList<MediaSegment>,MediaNotifySegmentChanged>,NotifyList<PointD,IList<PointD>,MediaNotifyPointChanged>>(this,writer,pathObj,fill,stroke);
        }

        /// <summary>
        /// Produces the VML path string for a MediaPath after applying the matrix, through the
        /// generic drawing-path helper.
        /// </summary>
        public string OfficeDrawingCreateVMLPath(MediaPath path,MatrixD matrix){
            return DrawingPath<MediaProxyFactory,MediaPath>.CreateVMLPath<MediaFactory,MediaFigure,MediaSegment,MediaLineSegment,MediaPolyLineSegment,MediaBezierSegment,MediaPolyBezierSegment,MediaQuadraticBezierSegment,MediaPolyQuadraticBezierSegment,MediaArcSegment,NotifyList<MediaFigure,IList<MediaFigure>,MediaNotifyFigureChanged>,NotifyList<MediaSegment,IList<MediaSegment>,MediaNotifySegmentChanged>,NotifyList<PointD,IList<PointD>,MediaNotifyPointChanged>>(path,matrix);
        }

        /// <summary>
        /// HasValue only checks for null; the other accessors dereference the path directly, so
        /// callers need a non-null path. AppendAbbreviated writes into the builder and returns null
        /// rather than a string.
        /// </summary>
        public bool          HasValue(MediaPath path              )          { return                           (      path!=null); }
        public MediaFillRule GetFillRule(MediaPath path              )          { return                           (      path.FillRule); }
        public void          SetFillRule(MediaPath path,MediaFillRule v)      {                                         path.FillRule=v; }
        public RectD         GetBounds(  MediaPath path              )          { return                           (      path.GetBounds()); }
        public string        AppendAbbreviated(MediaPath path,StringBuilder builder,string prefix){     path.AppendAbbreviated(builder,prefix); return null; }
        /// <summary>
        /// TransformedGeometry returns a new path from the generic factory, and Intersect narrows
        /// the given geometry by the path, both with the same Media* type set.
        /// </summary>
        public MediaPath     TransformedGeometry(MediaPath path,MatrixD matrix){ return                           (      ProxyObjects.GeometryProxy<MediaProxyFactory,MediaPath>.PathFactory<MediaFactory,MediaFigure,MediaSegment,MediaLineSegment,MediaPolyLineSegment,MediaBezierSegment,MediaPolyBezierSegment,MediaQuadraticBezierSegment,MediaPolyQuadraticBezierSegment,MediaArcSegment,NotifyList<MediaFigure,IList<MediaFigure>,MediaNotifyFigureChanged>,NotifyList<MediaSegment,IList<MediaSegment>,MediaNotifySegmentChanged>,NotifyList<PointD,IList<PointD>,MediaNotifyPointChanged>>.TransformedGeometry(path,matrix)); }
        public void          Intersect(ProxyObjects.GeometryProxy<MediaProxyFactory,MediaPath> geometry,MediaPath path){ ProxyObjects.GeometryProxy<MediaProxyFactory,MediaPath>.PathFactory<MediaFactory,MediaFigure,MediaSegment,MediaLineSegment,MediaPolyLineSegment,MediaBezierSegment,MediaPolyBezierSegment,MediaQuadraticBezierSegment,MediaPolyQuadraticBezierSegment,MediaArcSegment,NotifyList<MediaFigure,IList<MediaFigure>,MediaNotifyFigureChanged>,NotifyList<MediaSegment,IList<MediaSegment>,MediaNotifySegmentChanged>,NotifyList<PointD,IList<PointD>,MediaNotifyPointChanged>>.Intersect(geometry,path); }

        /// <summary>
        /// Classifies how the fill of path0 relates to path1. Each path contributes the rectangle
        /// from TryGetRect when that succeeds, else its bounding box. Containment is reported only
        /// when the outer shape's box is its TryGetRect rectangle, since a plain bounding box can
        /// hold points the fill misses.
        /// </summary>
        public MediaIntersectionDetail FillContainsWithDetail(MediaPath path0,MediaPath path1){
            RectD rb1,rb2;
            rb1=new RectD();
            rb2=new RectD();
            bool pr1=path0.TryGetRect(ref rb1,false);
            bool pr2=path1.TryGetRect(ref rb2,false);
            if(!pr1){ rb1=path0.GetBounds(); }
            if(!pr2){ rb2=path1.GetBounds(); }
            // Boxes that do not overlap on either axis cannot share any fill. The tests use <=, so
            // boxes that merely touch, such as (0,0,10,10) and (10,0,5,5) where 10<=10, are not
            // treated as empty.
            if(!(rb1.X<=rb2.X+rb2.Width) || !(rb2.X<=rb1.X+rb1.Width) || !(rb1.Y<=rb2.Y+rb2.Height) || !(rb2.Y<=rb1.Y+rb1.Height)){
                return MediaIntersectionDetail.Empty;
            }
            // Example: a path0 rectangle (0,0,10,10) and a path1 box (2,2,3,3) give FullyContains,
            // because 0<=2, 0<=2, 10>=5 and 10>=5.
            if(pr1 && rb1.X<=rb2.X && rb1.Y<=rb2.Y && rb1.X+rb1.Width>=rb2.X+rb2.Width && rb1.Y+rb1.Height>=rb2.Y+rb2.Height){
                return MediaIntersectionDetail.FullyContains;
            }
            if(pr2 && rb1.X>=rb2.X && rb1.Y>=rb2.Y && rb1.X+rb1.Width<=rb2.X+rb2.Width && rb1.Y+rb1.Height<=rb2.Y+rb2.Height){
                return MediaIntersectionDetail.FullyInside;
            }
            // Past the containment tests the boxes overlap; only two exact rectangles prove that
            // their fills meet, so any other mix is left as NotCalculated.
            if(rb1.X<=rb2.X+rb2.Width && rb2.X<=rb1.X+rb1.Width && rb1.Y<=rb2.Y+rb2.Height && rb2.Y<=rb1.Y+rb1.Height){
                return (pr1 && pr2)?MediaIntersectionDetail.Intersects:MediaIntersectionDetail.NotCalculated;
            }
            return MediaIntersectionDetail.Empty;
        }

        /// <summary>
        /// Same classification against a plain rectangle, which counts as exact on its side.
        /// </summary>
        public MediaIntersectionDetail FillContainsWithDetail(MediaPath path,RectD rect){
            RectD rb1,rb2;
            rb1=new RectD();
            bool pr1=path.TryGetRect(ref rb1,false);
            if(!pr1){ rb1=path.GetBounds(); }
            rb2=rect;
            if(!(rb1.X<=rb2.X+rb2.Width) || !(rb2.X<=rb1.X+rb1.Width) || !(rb1.Y<=rb2.Y+rb2.Height) || !(rb2.Y<=rb1.Y+rb1.Height)){
                return MediaIntersectionDetail.Empty;
            }
            if(pr1 && rb1.X<=rb2.X && rb1.Y<=rb2.Y && rb1.X+rb1.Width>=rb2.X+rb2.Width && rb1.Y+rb1.Height>=rb2.Y+rb2.Height){
                return MediaIntersectionDetail.FullyContains;
            }
            // FullyInside needs no TryGetRect result here: if the path's bounding box lies within
            // the exact rectangle, every point of the path does too.
            if(rb1.X>=rb2.X && rb1.Y>=rb2.Y && rb1.X+rb1.Width<=rb2.X+rb2.Width && rb1.Y+rb1.Height<=rb2.Y+rb2.Height){
                return MediaIntersectionDetail.FullyInside;
            }
            if(rb1.X<=rb2.X+rb2.Width && rb2.X<=rb1.X+rb1.Width && rb1.Y<=rb2.Y+rb2.Height && rb2.Y<=rb1.Y+rb1.Height){
                // Overlap counts as Intersects only when the path itself gave a rectangle; a
                // bounding-box overlap alone gives NotCalculated.
                return (pr1)?MediaIntersectionDetail.Intersects:MediaIntersectionDetail.NotCalculated;
            }
            return MediaIntersectionDetail.Empty;
        }



        /// <summary>
        /// Each call returns fresh options; Render casts the options it receives to
        /// MediaProxyOptions, so options used with this factory must come from here.
        /// </summary>
        public static ProxyObjects.ProxyOptions NewOptions(){
            return new MediaProxyOptions();
        }

        /// <summary>
        /// Sizes the drawing from the path bounds, grown by the line width on every side when
        /// stroking, and shifts the path so the grown box starts at the origin. Example: bounds
        /// (5,5,10.2,4) with LineWidth 1 become (4,4,12.2,6), so w=13, h=6 and the offset is
        /// (-4,-4).
        /// </summary>
        public RenderDrawingClipped<MediaPath> DrawGeometry(double opacity,BrushInfo fillBrush,Argb fillColor,BrushInfo strokeBrush,Argb strokeColor,StrokeInfo strokeInfo,MediaPath path){
            RectD rb1=path.GetBounds();
            if(strokeInfo!=null && strokeInfo.LineWidth>0){
                rb1.X-=strokeInfo.LineWidth;
                rb1.Y-=strokeInfo.LineWidth;
                rb1.Width+=strokeInfo.LineWidth*2;
                rb1.Height+=strokeInfo.LineWidth*2;
            }
            // Each side is rounded up and kept at no less than 3 pixels, so an empty or hairline
            // path still gets a usable surface.
            int w=Math.Max(3,(int)Math.Ceiling(rb1.Width));
            int h=Math.Max(3,(int)Math.Ceiling(rb1.Height));
            var drawing=new MediaDrawing(new RectD(0,0,w,h),w,h,-rb1.X,-rb1.Y,path);
            // A null brush leaves that kind at its default None, which Render treats as not
            // painting that part.
            if(fillBrush!=null){
                if(fillBrush.TypeOfBrush==BrushInfo.BrushType.Pattern){
                    drawing.FillKind=PaintKind.Pattern;
                    drawing.FillPattern=ProxyObjects.BitmapProxy.GetImageInputParam(fillBrush.Pattern);
                } else {
                    drawing.FillKind=PaintKind.Color;
                    drawing.FillColor=fillColor;
                }
                // The single opacity applies to both fill and stroke; Render later multiplies it
                // by each colour's alpha.
                drawing.FillOpacity=opacity;
            }
            // Stroke settings are copied from strokeInfo whenever a stroke brush is given, so
            // strokeInfo must be non-null in that case.
            if(strokeBrush!=null){
                if(strokeBrush.TypeOfBrush==BrushInfo.BrushType.Pattern){
                    drawing.StrokeKind=PaintKind.Pattern;
                    drawing.StrokePattern=ProxyObjects.BitmapProxy.GetImageInputParam(strokeBrush.Pattern);
                } else {
                    drawing.StrokeKind=PaintKind.Color;
                    drawing.StrokeColor=strokeColor;
                }
                drawing.StrokeOpacity=opacity;
                drawing.LineWidth=strokeInfo.LineWidth;
                drawing.MiterLimit=strokeInfo.MiterLimit;
                drawing.LineCap=strokeInfo.LineCap;
                drawing.LineJoin=strokeInfo.LineJoin;
                drawing.DashArray=strokeInfo.DashArray;
                drawing.DashPhase=strokeInfo.DashPhase;
                drawing.Flatness=strokeInfo.Flatness;
                drawing.Smoothness=strokeInfo.Smoothness;
            }
            return drawing;
        }

        /// <summary>
        /// Loads encoded image bytes; only Png and Jpeg pick a read module, and other types pass
        /// null options. Png input is flagged Transparent, which later steers output toward PNG.
        /// </summary>
        public ImageInput NewImageInput(TextureImageType imageType,byte[] data){
            XReadOptions readOptions=null;
            MediaImageInputFlags inputFlags=MediaImageInputFlags.None;
            switch(imageType){
                case TextureImageType.Png:  readOptions=new XReadOptions{ ReadModule=ReadModuleType.Png };  inputFlags=MediaImageInputFlags.Transparent; break;
                case TextureImageType.Jpeg: readOptions=new XReadOptions{ ReadModule=ReadModuleType.Jpeg }; break;
            }
            XImage image=new XImage();
            // If loading fails the new image is disposed before the exception is rethrown, so its
            // resources are not left behind.
            try{ image.SetDataUnmanaged(data,readOptions); }catch{ image.Dispose(); throw; }
            return new MediaImageInput(image,inputFlags);
        }

        /// <summary>
        /// Same as the byte overload, but reads the image from a file path.
        /// </summary>
        public ImageInput NewImageInput(TextureImageType imageType,string path){
            XReadOptions readOptions=null;
            MediaImageInputFlags inputFlags=MediaImageInputFlags.None;
            switch(imageType){
                case TextureImageType.Png:  readOptions=new XReadOptions{ ReadModule=ReadModuleType.Png };  inputFlags=MediaImageInputFlags.Transparent; break;
                case TextureImageType.Jpeg: readOptions=new XReadOptions{ ReadModule=ReadModuleType.Jpeg }; break;
            }
            XImage image=new XImage();
            try{ image.SetFileUnmanaged(path,readOptions); }catch{ image.Dispose(); throw; }
            return new MediaImageInput(image,inputFlags);
        }

        /// <summary>
        /// Wraps an image parameter block without loading an image; Render adds such images through
        /// AddImage.
        /// </summary>
        public ImageInput NewImageInput(in ProxyObjects.ImageInputParam param){
            return new MediaImageInput(in param);
        }

        /// <summary>
        /// The drawing is sized in the image's pixels and placed in rect; the cast means the input
        /// must come from this factory's NewImageInput.
        /// </summary>
        public RenderDrawingClipped<MediaPath> DrawImage(ImageInput image,RectD rect){
            return new MediaDrawing(rect,(MediaImageInput)image);
        }

        /// <summary>
        /// The interface member forwards to the public overload.
        /// </summary>
        ImageInput ProxyObjects.IProxyFactory<MediaProxyFactory,MediaPath>.NewImageInput(in ProxyObjects.ImageInputParam param){ return NewImageInput(in param); }



        private sealed partial class MediaDrawing : RenderDrawingClipped<MediaPath> {

            /// <summary>
            /// Receives path segments and appends them as text with the Y axis flipped against the
            /// given height. Example: height 100 and point (10,30) are written as 10 and 70.
            /// </summary>
            internal struct PathSink : MediaSegment.ISegmentSink {
                private System.Globalization.NumberFormatInfo _format;
                private double _height;
                private System.Text.StringBuilder _builder;

                public PathSink(double height,System.Text.StringBuilder builder){
                    // Uses the same number format as Render, so coordinates and other numbers
                    // share one style.
                    _format=MediaProxyFactory.MediaDrawing.GetNumberFormat();
                    _height=height;
                    _builder=builder;
                }

                /// <summary>
                /// Returning true lets the segment walk continue.
                /// </summary>
                public bool LineTo(PointD point){
                    _builder.AppendFormat(_format,am.ayj(2018929627),point.X,_height-point.Y);
                    return true;
                }

                /// <summary>
                /// Each of the three Bezier points gets the same Y flip as LineTo.
                /// </summary>
                public bool BezierTo(PointD control1,PointD control2,PointD end){
                    _builder.AppendFormat(_format,am.ayj(2018929271),control1.X,_height-control1.Y,control2.X,_height-control2.Y,end.X,_height-end.Y);
                    return true;
                }


            }

            /// <summary>
            /// _offsetX and _offsetY move the path into the drawing's local origin, and Render adds
            /// them as a translation. _path is the shape painted with the public paint fields,
            /// while _image and _rendered hold the source when the drawing shows a bitmap or an
            /// earlier rendering.
            /// </summary>
            private System.Double _offsetX;
            private System.Double _offsetY;
            private MediaPath _path;
            public PaintKind FillKind;
            public PaintKind StrokeKind;
            public Argb FillColor;
            public Argb StrokeColor;
            public ProxyObjects.ImageInputParam FillPattern;
            public ProxyObjects.ImageInputParam StrokePattern;
            public System.Double FillOpacity;
            public System.Double StrokeOpacity;
            public System.Double LineWidth;
            public System.Double MiterLimit;
            public PathObject.LineCapType LineCap;
            public PathObject.LineJoinType LineJoin;
            public System.Double[] DashArray;
            public System.Double DashPhase;
            public System.Double Flatness;
            public System.Double Smoothness;
            /// <summary>
            /// _image and _rendered are reference-counted and are set only through Assign, so
            /// Dispose can drop them with Release.
            /// </summary>
            private MediaImageInput _image;
            private MediaRenderImage _rendered;


            /// <summary>
            /// Path drawing built by DrawGeometry; the caller fills in the paint fields after
            /// construction.
            /// </summary>
            public MediaDrawing(RectD bounds,Int32 width,Int32 height,Double offsetX,Double offsetY,MediaPath path) : base(bounds,width,height){
                _offsetX=offsetX;
                _offsetY=offsetY;
                _path=path;
            }

            /// <summary>
            /// Image drawing; takes a counted reference to the input and inherits its flags.
            /// </summary>
            public MediaDrawing(RectD bounds,MediaImageInput image):base(bounds,image.PixelWidth,image.PixelHeight){
                MediaProxyFactory.MediaImageInput.Assign(ref _image,image);
                _flags=image.Flags;
            }

            /// <summary>
            /// Wraps an existing rendering with a counted reference, so it can be clipped or
            /// transformed again without redrawing its content.
            /// </summary>
            public MediaDrawing(RectD bounds,MediaRenderImage rendered,MediaImageInputFlags flags) : base(bounds,rendered.PixelWidth,rendered.PixelHeight){
                MediaProxyFactory.MediaRenderImage.Assign(ref _rendered,rendered);
                _flags=flags;
            }

            /// <summary>
            /// Releases only the counted references; the path and paint fields own nothing.
            /// </summary>
            public override void Dispose(){
                MediaProxyFactory.MediaImageInput.Release(ref _image);
                MediaProxyFactory.MediaRenderImage.Release(ref _rendered);
            }

            public override PointD Offset => new PointD(_offsetX,_offsetY);

            /// <summary>
            /// Produces one drawing object on a new page of a shared document and returns a
            /// rendering that names that page and object. The content text is built in this order:
            /// base scale, clip path, placement matrix, then the image, prior rendering or painted
            /// path, and finally a bounding box and a page item that draws the object.
            /// </summary>
            protected override RenderImageClipped<MediaPath> Render(ProxyObjects.ProxyOptions options,Int32 pixelWidth,Int32 pixelHeight,Double dpi,Boolean returnBounds){
                MediaPath path=_clip;
                Int32 width=_width,height=_height;
                MatrixD combined;
                // Bitmap-based drawings resolve clip and matrices through ApplyMatrices, which may
                // change width, height and path; path drawings use their matrix as it is.
                if(_rendered!=null || _image!=null){
                    combined=ApplyMatrices<MediaProxyFactory,MediaPath>(returnBounds,ref width,ref height,ref path);
                    // With no transform to apply, an earlier rendering is reused directly: with an
                    // added reference, or, when the flags differ, as a copy that shares the same
                    // document object.
                    if(combined==null && _rendered!=null){
                        if(_rendered.InputFlags!=_flags){ return new MediaRenderImage(_rendered,_flags); }
                        return _rendered.AddRef();
                    }
                } else {
                    combined=_matrix;
                }
                // A requested pixel size overrides the drawing's own only when both parts are
                // non-zero.
                if(pixelWidth!=0 && pixelHeight!=0){ width=pixelWidth; height=pixelHeight; }
                // A prior rendering keeps using its own document so its object id stays valid;
                // otherwise the options supply the document.
                MediaProxyFactory.DocHolder doct=(_rendered!=null)?_rendered.Document:((MediaProxyOptions)options).GetDocHolder();
                Doc doc=doct.Value;
                // The page size is in 72-per-inch units: 200 pixels at 96 dpi give 150.
                doc.MediaBox.SetRect(0,0,width*72.0/dpi,height*72.0/dpi);
                Int32 doci=doc.AddPage();
                doc.Page=doci;
                Int32 pao=doc.AddObject(am.ayj(2018584536));
                // Adding an object returns 0 on failure, which becomes an exception; the same
                // check guards each id created below.
                if(pao==0){ throw PDFException.Create(am.ayj(2018584251)); }
                NumberFormatInfo cultureInfo=GetNumberFormat();
                StringBuilder stream=new StringBuilder();
                MatrixD matrixC,matrixB;
                // 0.75 is 72/96, mapping the 96-per-inch coordinates used below onto the
                // 72-per-inch page; it is skipped for a prior rendering, whose content already
                // sits in page units.
                matrixB=new MatrixD(0.75,0.0,0.0,0.75,0.0,0.0);
                if(_rendered==null){
                    WriteMatrix(stream,matrixB);
                }
                // clipMax is the page height in 96-per-inch units and is the value Y coordinates
                // are flipped against; height 200 at 192 dpi gives 100.
                Double clipMax=(height*96.0/dpi);
                // The clip outline is written before any painting and ended by one of two strings
                // chosen by the path's fill rule.
                if(path!=null && WritePath(clipMax,stream,path,false)){ stream.Append((path.FillRule==MediaFillRule.Nonzero)?am.ayj(2018929530):am.ayj(2018929478)); }
                matrixC=matrixB;
                // matrixC starts as the same object as matrixB. Without an offset it becomes the
                // combined matrix, which may be null; with an offset and no combined matrix,
                // matrixB itself is reset to that translation; otherwise the combined matrix is
                // copied into it and the offset added.
                if(_offsetX==0 && _offsetY==0){
                    matrixC=combined;
                } else if(combined==null){
                    matrixC.ResetTranslate(_offsetX,_offsetY);
                } else {
                    combined.CopyTo(matrixC);
                    matrixC.Translate(_offsetX,_offsetY);
                }
                if(matrixC!=null){
                    WriteMatrix(stream,matrixC);
                }
                String ss;
                RectD result;
                if(_rendered!=null){
                    // A prior rendering is drawn by reference to its object, and the box stored on
                    // that object gives the result edges.
                    ss=AddXObjectResource(doc,pao,_rendered.ObjectId);
                    stream.Append(ss+am.ayj(2018928049));
                    result.X=doc.GetInfoDouble(_rendered.ObjectId,am.ayj(2018584290));
                    result.Y=doc.GetInfoDouble(_rendered.ObjectId,am.ayj(2018584311));
                    result.Width=doc.GetInfoDouble(_rendered.ObjectId,am.ayj(2018584264));
                    result.Height=doc.GetInfoDouble(_rendered.ObjectId,am.ayj(2018584285));
                } else if(_image!=null){
                    Double imageWidth,imageHeight;
                    Int32 imageId;
                    XImage image=_image.GetImage();
                    // A loaded image is added directly and sized in 96-per-inch units from its
                    // resolution when it has one: 300 pixels at 150 per inch give 192. A
                    // parameter-only image is sized from its own Width, Height and Dpi the same
                    // way.
                    if(image!=null){
                        imageId=doc.AddImageObject(image,(_image.Flags&MediaImageInputFlags.Transparent)!=0,true,true);
                        if(imageId==0){ throw PDFException.Create(am.ayj(2018582830)); }
                        if(image.HasRealRes){
                            imageWidth=(image.Width*96.0/image.HRes);
                            imageHeight=(image.Height*96.0/image.VRes);
                        } else {
                            imageWidth=image.Width;
                            imageHeight=image.Height;
                        }
                    } else {
                        imageId=AddImage(doc,_image.Param);
                        imageWidth=(_image.Param.Width*96.0/_image.Param.Dpi);
                        imageHeight=(_image.Param.Height*96.0/_image.Param.Dpi);
                    }
                    ss=AddXObjectResource(doc,pao,imageId);
                    stream.AppendFormat(cultureInfo,am.ayj(2018582800),imageWidth,imageHeight,ss);
                    // From here on, result holds left, top, right and bottom edges rather than a
                    // width and height.
                    result.X=0;
                    result.Y=0;
                    result.Width=imageWidth;
                    result.Height=imageHeight;
                } else {
                    // A path with neither fill nor stroke writes nothing and leaves an empty
                    // result.
                    if(_path!=null && (FillKind!=PaintKind.None || StrokeKind!=PaintKind.None)){
                        Double fillOpacity=FillOpacity;
                        if(FillKind==PaintKind.Color){
                            // The colour's alpha scales the opacity: 0.8 with alpha 128 gives
                            // about 0.40.
                            if(FillColor.A<255){ fillOpacity=fillOpacity*FillColor.A/255.0; }
                            stream.AppendFormat(cultureInfo,am.ayj(2018928890),FillColor.R/255.0,FillColor.G/255.0,FillColor.B/255.0,am.ayj(2018778783));
                        } else if(FillKind==PaintKind.Pattern){
                            ss=AddPatternResource(doc,pao,AddPattern(doc,matrixC,in FillPattern));
                            stream.AppendFormat(am.ayj(2018582850),ss);
                        } else {
                            // With no fill, the fill opacity is forced to 1 so it cannot trigger
                            // the opacity state below.
                            fillOpacity=1;
                        }
                        Double strokeOpacity=StrokeOpacity;
                        // Stroke colour, pattern and opacity follow the same rules as the fill.
                        if(StrokeKind==PaintKind.Color){
                            if(StrokeColor.A<255){ strokeOpacity=strokeOpacity*StrokeColor.A/255.0; }
                            stream.AppendFormat(cultureInfo,am.ayj(2018928890),StrokeColor.R/255.0,StrokeColor.G/255.0,StrokeColor.B/255.0,am.ayj(2018778772));
                        } else if(StrokeKind==PaintKind.Pattern){
                            ss=AddPatternResource(doc,pao,AddPattern(doc,matrixC,in StrokePattern));
                            stream.AppendFormat(am.ayj(2018582878),ss);
                        } else {
                            strokeOpacity=1;
                        }
                        // Each stroke setting is written only when it differs from 1 for width,
                        // Butt for caps, Miter for joins, 10 for the miter limit and 1 for
                        // flatness.
                        if(StrokeKind!=PaintKind.None){
                            if(LineWidth!=1.0){ stream.AppendFormat(cultureInfo,am.ayj(2018928866),LineWidth,am.ayj(2018832637)); }
                            if(LineCap!=PathObject.LineCapType.Butt){
                                // Caps and joins become integer codes, Round 1 and Square or Bevel
                                // 2; any other value writes 0.
                                Int32 lc=0;
                                switch(LineCap){
                                    case PathObject.LineCapType.Round:  lc=1; break;
                                    case PathObject.LineCapType.Square: lc=2; break;
                                }
                                stream.AppendFormat(cultureInfo,am.ayj(2018928866),lc,am.ayj(2018832581));
                            }
                            if(LineJoin!=PathObject.LineJoinType.Miter){
                                Int32 lj=0;
                                switch(LineJoin){
                                    case PathObject.LineJoinType.Round: lj=1; break;
                                    case PathObject.LineJoinType.Bevel: lj=2; break;
                                }
                                stream.AppendFormat(cultureInfo,am.ayj(2018928866),lj,am.ayj(2018832589));
                            }
                            if(MiterLimit!=10.0){ stream.AppendFormat(cultureInfo,am.ayj(2018928866),MiterLimit,am.ayj(2018795979)); }
                            if(DashArray!=null && DashArray.Length>0){
                                // The first dash length uses one format and later ones another,
                                // and the phase follows the list.
                                for(Int32 i=0;i<DashArray.Length;i++){ stream.AppendFormat(cultureInfo,(i<=0)?am.ayj(2018927970):am.ayj(2018927991),DashArray[i]); }
                                stream.AppendFormat(cultureInfo,am.ayj(2018927944),DashPhase);
                            }
                            if(Flatness!=1.0){ stream.AppendFormat(cultureInfo,am.ayj(2018928866),Flatness,am.ayj(2018832605)); }
                        }
                        // Opacity below 1 needs a separate state object that holds only the values
                        // below 1; it is registered as a resource and selected before painting.
                        if(fillOpacity<1.0 || strokeOpacity<1.0){
                            Int32 to=doc.AddObject(am.ayj(2018582970));
                            if(to==0){ throw PDFException.Create(am.ayj(2018582935)); }
                            if(fillOpacity<1.0){ doc.SetInfo(to,am.ayj(2018582999),fillOpacity); }
                            if(strokeOpacity<1.0){ doc.SetInfo(to,am.ayj(2018582565),strokeOpacity); }
                            ss=AddGraphicsStateResource(doc,pao,to);
                            stream.Append(ss+am.ayj(2018843695));
                        }
                        // WritePath is told whether the path is fill-only. The paint operator
                        // depends on the mix: fill only with the fill rule, stroke only, or fill
                        // and stroke with the fill rule.
                        if(WritePath(clipMax,stream,_path,StrokeKind==PaintKind.None)){
                            stream.Append((StrokeKind==PaintKind.None)?((_path.FillRule==MediaFillRule.Nonzero)?am.ayj(2018929503):am.ayj(2018929577)):(FillKind==PaintKind.None)?am.ayj(2018929586):(_path.FillRule==MediaFillRule.Nonzero)?am.ayj(2018582588):am.ayj(2018582579));
                            // Bounds become edges with Y flipped against clipMax: (10,20,30,40)
                            // with clipMax 100 gives left 10, right 40, top 40 and bottom 80.
                            result=_path.GetBounds();
                            result.Width+=result.X;
                            Double top=result.Y;
                            result.Y=clipMax-(result.Y+result.Height);
                            result.Height=clipMax-top;
                            if(StrokeKind!=PaintKind.None){
                                // The stroke margin is five times the line width, at least 5;
                                // width 2 gives 10. Right and bottom are moved outward too,
                                // because they are edges now.
                                Double pad=Math.Max(1,Math.Abs(LineWidth))*5;
                                result.X-=pad;
                                result.Y-=pad;
                                result.Width+=pad;
                                result.Height+=pad;
                            }
                        } else {
                            result=new RectD();
                        }
                    } else {
                        result=new RectD();
                    }
                }
                doc.SetInfo(pao,am.ayj(2018838924),stream.ToString());
                // A box is stored only when one axis has extent and a finite far edge. It is
                // mapped back through the inverse of the placement matrix, or scaled by 4/3 when
                // there is no matrix; 4/3 undoes the 0.75 base scale for freshly drawn content.
                if((result.X!=result.Width && StaticMath.DoubleIsFinite(result.Width)) || (result.Y!=result.Height && StaticMath.DoubleIsFinite(result.Height))){
                    if(matrixC!=null){
                        // matrixB serves as scratch space for the inverse; when matrixC is another
                        // object, its values are copied in first.
                        if(!ReferenceEquals(matrixB,matrixC)){ matrixC.CopyTo(matrixB); }
                        matrixB.Invert();
                        if(_rendered==null){ matrixB.PostScale(1.3333333333333333,1.3333333333333333); }
                        matrixB.GetRectBounds(result.X,result.Y,result.Width-result.X,result.Height-result.Y,out result.X,out result.Y,out result.Width,out result.Height);
                        result.Width+=result.X;
                        result.Height+=result.Y;
                    } else if(_rendered==null){
                        result.X*=1.3333333333333333;
                        result.Y*=1.3333333333333333;
                        result.Width*=1.3333333333333333;
                        result.Height*=1.3333333333333333;
                    }
                    doc.SetInfo(pao,am.ayj(2018582534),String.Format(cultureInfo,am.ayj(2018582553),result.X,result.Y,result.Width,result.Height));
                }
                // A page item is created and given content that draws the new object through a
                // resource name, so rasterising the page shows this drawing.
                Int32 oid=doc.FillRect();
                if(oid==0){ throw PDFException.Create(am.ayj(2018582607)); }
                ss=AddXObjectResource(doc,doci,pao);
                doc.SetInfo(oid,am.ayj(2018838924),ss+am.ayj(2018928049));
                // The output is marked Transparent, with Lossless cleared, when it was not already
                // and there is a clip path, a painted path, or a matrix with a non-zero
                // off-diagonal term and a non-zero diagonal term. A 90 degree rotation has zero
                // diagonal terms and does not pass the matrix test; a 45 degree rotation does.
                MediaImageInputFlags flags=((_flags&MediaImageInputFlags.Transparent)==0 && (path!=null || (_path!=null && (FillKind!=PaintKind.None || StrokeKind!=PaintKind.None)) || (_matrix!=null && (!StaticMath.DoubleIsZero(_matrix.Matrix01) || !StaticMath.DoubleIsZero(_matrix.Matrix10)) && (!StaticMath.DoubleIsZero(_matrix.Matrix00) || !StaticMath.DoubleIsZero(_matrix.Matrix11)))))?MediaImageInputFlags.Transparent|(_flags&~MediaImageInputFlags.Lossless):_flags;
                MediaRenderImage bop=new MediaRenderImage(width,height,dpi,doct,doci,pao,flags);
                // An untransformed image rendering is cached so later calls can return it
                // directly.
                if(_image!=null && combined==null){
                    MediaProxyFactory.MediaRenderImage.Assign(ref _rendered,bop);
                }
                return bop;
            }
        }

        private sealed partial class MediaImageInput : ImageInput, MediaProxyFactory.IRefCounted {
            /// <summary>
            /// Holds either a loaded image in a shared holder or only a parameter block; PixelWidth
            /// and PixelHeight read whichever is present.
            /// </summary>
            private MediaProxyFactory.Lifetime _lifetime;
            private MediaProxyFactory.SharedResource<XImage> _image;
            public readonly ProxyObjects.ImageInputParam Param;
            public readonly MediaImageInputFlags Flags;

            public MediaImageInput(XImage image,MediaImageInputFlags inputFlags){
                _lifetime.Init();
                _image=new MediaProxyFactory.SharedResource<XImage>(image);
                Flags=inputFlags;
            }

            /// <summary>
            /// Param is stored and its flags are read from a local copy; no image is loaded, so
            /// _image stays null.
            /// </summary>
            public MediaImageInput(in ProxyObjects.ImageInputParam param){
                _lifetime.Init();
                Param=param;
                ProxyObjects.ImageInputParam copy=param;
                Flags=copy.InputFlags;
            }

            /// <summary>
            /// Resources are freed only when the lifetime counter reports the last release.
            /// </summary>
            public override void Dispose(){
                if(_lifetime.Release()){ this.ReleaseResources(); }
            }

            public override System.Int32 PixelWidth{
                get { return ((_image==null)?Param.Width:_image.Value.Width); }
            }

            public override System.Int32 PixelHeight{
                get { return ((_image==null)?Param.Height:_image.Value.Height); }
            }
        }

        /// <summary>
        /// Shares one document between options and renderings through the reference-counted base.
        /// </summary>
        private sealed class DocHolder : MediaProxyFactory.SharedResource<WebAlvetor.ABCpdf13.Doc> {
            public System.Int32 Index;

            public DocHolder(WebAlvetor.ABCpdf13.Doc doc):base(doc){ }
        }

        private sealed partial class MediaProxyOptions : ProxyObjects.ProxyOptions {
            /// <summary>
            /// _docs and _current hold document holders that Clear disposes.
            /// </summary>
            private System.Collections.Generic.List<MediaProxyFactory.DocHolder> _docs;
            private MediaProxyFactory.DocHolder _current;

            public MediaProxyOptions(){
                _docs=new System.Collections.Generic.List<MediaProxyFactory.DocHolder>();
            }

            public override void Dispose(){
                Clear();
            }

            /// <summary>
            /// Disposes the current holder, then every listed holder from last to first, and
            /// empties the list; a second Clear finds nothing left.
            /// </summary>
            public override void Clear(){
                if(_current!=null){ _current.Dispose(); _current=null; }
                if(_docs!=null){
                    System.Int32 li=_docs.Count;
                    while(li>0){ li--;
                        _docs[li].Dispose();
                    }
                    _docs.Clear();
                }
            }

            /// <summary>
            /// Accepts every requested colour space by returning the argument unchanged.
            /// </summary>
            public override ProxyObjects.ColorSpaces GetSupportedCSs(ProxyObjects.ColorSpaces spaces){ return spaces; }
        }

        /// <summary>
        /// Counts references to one disposable value. The count starts at 1 for the creator, Assign
        /// adds one and Release removes one, and the value is disposed when the count reaches zero.
        /// </summary>
        private class SharedResource<T> : System.IDisposable where T:class,System.IDisposable {
            private System.Int32 _refCount;
            public T Value;
            public SharedResource(T value){
                _refCount=1;
                Value=value;
            }

            /// <summary>
            /// Dispose frees the value directly whatever the count, so shared owners go through
            /// Release instead.
            /// </summary>
            public void Dispose(){
                if(Value!=null){ Value.Dispose(); }
            }

            private void DropReference(ref System.Boolean disposed){
                if((--_refCount)<=0){
                    disposed=true;
                    Dispose();
                }
            }

            /// <summary>
            /// Drops one reference; the caller's field is set to null only when that drop disposed
            /// the value, and the finally does this even if disposing throws.
            /// </summary>
            public static void Release<THolder>(ref THolder holder) where THolder:MediaProxyFactory.SharedResource<T> {
                if(holder==null){ return; }
                System.Boolean disposed=false;
                try{ holder.DropReference(ref disposed);
                } finally { if(disposed){ holder=null; } }
            }

            /// <summary>
            /// Points target at source, dropping target's old reference and adding one to source.
            /// Example: target A and source B, each with count 1, leave A disposed, B at 2 and
            /// target set to B. Assigning the same object does nothing, and a null source clears
            /// target.
            /// </summary>
            public static void Assign<THolder>(ref THolder target,THolder source) where THolder:MediaProxyFactory.SharedResource<T> {
                if(target==source){ return; }
                System.Boolean released=false,added=false;
                try{
                    if(target!=null){ target.DropReference(ref released); }
                    if(source!=null){ source._refCount++; added=true; }
                } finally {
                    if(added){ target=source; } else if(released || source==null){ target=null; }
                }
            }
        }

        private sealed partial class MediaRenderImage : RenderImageClipped<MediaPath>, MediaProxyFactory.IRefCounted {
            /// <summary>
            /// Refers to a page and a drawing object inside a shared document, plus the pixel size
            /// and dpi needed to rasterise them again.
            /// </summary>
            private MediaProxyFactory.Lifetime _lifetime;
            private System.Int32 _pixelWidth;
            private System.Int32 _pixelHeight;
            public readonly System.Double Dpi;
            public MediaProxyFactory.DocHolder Document;
            public readonly System.Int32 PageId;
            public readonly System.Int32 ObjectId;
            /// <summary>
            /// Takes its own counted reference to the document holder through Assign rather than
            /// storing it directly.
            /// </summary>
            public MediaRenderImage(Int32 w,Int32 h,Double d,DocHolder k,Int32 i,Int32 o,MediaImageInputFlags f):base(f){
                _lifetime.Init();
                _pixelWidth=w;_pixelHeight=h;Dpi=d;
                MediaProxyFactory.SharedResource<Doc>.Assign<DocHolder>(ref Document,k);
                PageId=i;
                ObjectId=o;
            }

            /// <summary>
            /// Copies location, size and dpi from another rendering and adds a document reference;
            /// only the flags differ.
            /// </summary>
            public MediaRenderImage(MediaRenderImage source,MediaImageInputFlags flags):base(flags){
                _lifetime.Init();
                _pixelWidth=source._pixelWidth; _pixelHeight=source._pixelHeight;
                MediaProxyFactory.SharedResource<Doc>.Assign<DocHolder>(ref Document,source.Document);
                PageId=source.PageId; ObjectId=source.ObjectId;
                Dpi=source.Dpi;
            }

            public override void Dispose(){
                if(_lifetime.Release()){ ReleaseResources(); }
            }

            public override System.Int32 PixelWidth => _pixelWidth;

            public override System.Int32 PixelHeight => _pixelHeight;

            /// <summary>
            /// An explicit type wins. Otherwise transparent content gives Png, and content not
            /// marked Lossless gives Jpeg below quality 100. Example: no flags and quality 90 give
            /// Jpeg, while quality 100 gives Png.
            /// </summary>
            public override MediaImageType GetImageType(in RenderImage.EncodeParam param){
                if(param.ImageType!=null){ return param.ImageType.Value; }
                if((InputFlags&MediaImageInputFlags.Transparent)!=0){ return MediaImageType.Png; }
                if((InputFlags&MediaImageInputFlags.Lossless)==0 && param.Quality<100){ return MediaImageType.Jpeg; }
                return MediaImageType.Png;
            }

            /// <summary>
            /// Rasterises the page over its media box at the stored dpi with a fixed quality of 75
            /// and the format identifier Write uses for Jpeg, so the hash bytes do not depend on
            /// the caller's quality.
            /// </summary>
            public override System.Byte[] GetDataForHash(){
                Doc doc=Document.Value;
                doc.Page=PageId;
                doc.Rect.SetRect(doc.MediaBox);
                doc.Rendering.DotsPerInch=Dpi;
                doc.Rendering.SaveQuality=75;
                return doc.Rendering.GetData(am.ayj(2018830271));
            }

            /// <summary>
            /// Wrapping this rendering in a drawing lets it be clipped or transformed without
            /// redrawing its source.
            /// </summary>
            public override RenderDrawingClipped<MediaPath> ToDrawing()=> new MediaDrawing(new RectD(0,0,_pixelWidth,_pixelHeight),this,InputFlags);

            /// <summary>
            /// Selects the page and media box on every call, because the document is shared and its
            /// current page may have changed. Jpeg output uses the requested quality, and the other
            /// format saves at 100.
            /// </summary>
            public override void Write(Stream output,in RenderImage.EncodeParam param){
                Doc doc=Document.Value;
                doc.Page=PageId;
                doc.Rect.SetRect(doc.MediaBox);
                doc.Rendering.DotsPerInch=Dpi;
                String format;
                if(GetImageType(in param)==MediaImageType.Jpeg){
                    format=am.ayj(2018830271);
                    doc.Rendering.SaveQuality=param.Quality;
                } else {
                    format=am.ayj(2018830312);
                    doc.Rendering.SaveQuality=100;
                }
                doc.Rendering.Save(format, output);
            }

       }

        private partial struct Lifetime {
            /// <summary>
            /// Counter and flag behind the Init and Release calls that MediaImageInput and
            /// MediaRenderImage make.
            /// </summary>
            private System.Int32 _count;
            private System.Boolean _disposed;
        }

        /// <summary>
        /// None means that part is not painted, Color uses the Argb field and Pattern uses the
        /// image parameter.
        /// </summary>
        private enum PaintKind {
            None,
            Color,
            Pattern
        }

        /// <summary>
        /// Reference operations that report through ref flags whether a reference was dropped or
        /// added.
        /// </summary>
        private interface IRefCounted {
            System.Boolean ReleaseReference(ref System.Boolean released);
            void AddReference(ref System.Boolean added);
        }
    }
}
