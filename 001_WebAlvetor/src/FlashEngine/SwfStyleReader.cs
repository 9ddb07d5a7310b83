/*
 * Parses the shape and style records of SWF shape definition tags into lists of SwfPath objects.
 * The struct wraps a SwfBaseStyleReader, which drives the reading of style arrays, style bit
 * counts and edge records. A ConditionalReader subclass, chosen per DefineShape version, supplies
 * the parts that differ: how counts are encoded, how many bytes a color takes, and whether line
 * styles are plain width-and-color pairs or richer stroke records. Static helpers parse fill,
 * gradient, bitmap and line style records, and each adds the bytes it consumes to a running
 * outByteCount. PathEdgeSink collects the edges, groups them into paths and appends finished paths
 * to the caller's list.
 */
using am = WebAlvetor.ABCpdf14.am;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;
namespace WebAlvetor.FlashEngine{
  [StructLayout(LayoutKind.Auto)]
  internal partial struct SwfStyleReader: IDisposable{
    /// <summary>
    /// Holds the shared parsing state; TagReader and ByteCount below only forward to it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SwfBaseStyleReader<SwfFillStyle,SwfLineStyle> _baseReader;
    /// <summary>
    /// There is one lazily created instance per shape tag version, and each stays null until its
    /// matching property is first read.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DefineShapeReader _defineShapeReader;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DefineShape2Reader _defineShape2Reader;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DefineShape3Reader _defineShape3Reader;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DefineShape4Reader _defineShape4Reader;
    public SwfTagReader TagReader{
      get{return _baseReader.TagReader;}
      set{_baseReader.TagReader=value;}
    }
    public uint ByteCount{
      get{return _baseReader.ByteCount;}
      set{_baseReader.ByteCount=value;}
    }
    /// <summary>
    /// Created on first access and then reused. Because SwfStyleReader is a struct, the created
    /// reader is stored only in the copy whose getter ran.
    /// </summary>
    public ConditionalReader DefineShapeConditionalReader{get{
      if(_defineShapeReader==null)_defineShapeReader=new DefineShapeReader();
      return _defineShapeReader;
    }}
    public ConditionalReader DefineShape2ConditionalReader{get{
      if(_defineShape2Reader==null)_defineShape2Reader=new DefineShape2Reader();
      return _defineShape2Reader;
    }}
    public ConditionalReader DefineShape3ConditionalReader{get{
      if(_defineShape3Reader==null)_defineShape3Reader=new DefineShape3Reader();
      return _defineShape3Reader;
    }}
    public ConditionalReader DefineShape4ConditionalReader{get{
      if(_defineShape4Reader==null)_defineShape4Reader=new DefineShape4Reader();
      return _defineShape4Reader;
    }}
    /// <summary>
    /// Disposal and clearing are delegated entirely to the base reader; this struct owns no other
    /// resources.
    /// </summary>
    public void Dispose(){
      _baseReader.Dispose();
    }
    public void Clear(){
      _baseReader.Clear();
    }
    public string ReadShapeWithStyle(ref List<SwfPath> outV,ConditionalReader condReader){
      // The ?? chain reads style bit counts only when the style arrays were read without error;
      // otherwise the first error is passed on.
      string error=_baseReader.ReadStyleArrays(condReader)??_baseReader.ReadStyleBitCounts();
      if(error!=null)return error;
      // An existing list is cleared and reused rather than replaced, so the caller's reference
      // stays valid; a null argument gets a new list.
      if(outV==null)outV=new List<SwfPath>();
      else outV.Clear();
      return _baseReader.ReadEdgeArray(new PathEdgeSink(outV),condReader);
    }
    /// <summary>
    /// Reads a shape record that carries no style arrays of its own. Only the bit counts are read,
    /// and the base reader's styles are set to SwfFillStyle.Default before the edges are read.
    /// </summary>
    public string ReadShape(ref List<SwfPath> outV,ConditionalReader condReader){
      string error=_baseReader.ReadStyleBitCounts();
      if(error!=null)return error;
      _baseReader.SetStylesToDefault(SwfFillStyle.Default);
      if(outV==null)outV=new List<SwfPath>();
      else outV.Clear();
      return _baseReader.ReadEdgeArray(new PathEdgeSink(outV),condReader);
    }
    private static string ReadLineStyleArray(SwfTagReader reader,ref List<SwfLineStyle> outV,int count,ref uint outByteCount,ConditionalReader condReader){
      // Capacity is capped at 2048 so that a large declared count doesn't preallocate a huge list
      // up front; the list can still grow past the cap as records are added.
      int capacity=Math.Min(2048,count);
      if(outV==null)outV=new List<SwfLineStyle>(capacity);
      else{
        outV.Clear();
        if(outV.Capacity<capacity)outV.Capacity=capacity;
      }
      BitStream stream=reader.BaseStream;
      byte[] buffer=reader.Buffer;
      // Each record is a 2-byte width followed by a color of ColorByteCount bytes, either 3 or 4.
      int recordSize=2+condReader.ColorByteCount;
      // Records are read in batches of at most 8192 bytes. For example, with RGBA colors
      // recordSize is 6 and a batch holds 1365 records. A count of 3000 is then read as 1365, then
      // 1365, then a final 270 records, for 1620 bytes.
      int batchCount=Math.Min(8192/recordSize,count);
      int batchBytes=recordSize*batchCount;
      // A larger buffer is stored back on the reader so that later reads can reuse it.
      if(buffer.Length<batchBytes)reader.Buffer=buffer=new byte[batchBytes];
      while(true){
        // A short read stops parsing and returns am.bkj's value instead of null, leaving the
        // records read so far in the list.
        if(stream.Read(buffer,0,batchBytes)!=batchBytes)return am.bkj(1512685407);
        outByteCount+=(uint)batchBytes;
        for(int offset=0;offset<batchBytes;offset+=recordSize){
          var style=new SwfSimpleLineStyle();
          style.Width=BitStream.ToUInt16(buffer,offset);
          style.Color=condReader.ToColor(buffer,offset+2);
          outV.Add(style);
        }
        // After each full batch the remaining count shrinks, and the final batch is cut down to
        // what is left.
        if(count<=batchCount)break;
        count-=batchCount;
        if(count<batchCount){
          batchCount=count;
          batchBytes=recordSize*batchCount;
        }
      }
      return null;
    }
    /// <summary>
    /// Reads line styles as SwfStrokeStyle records one at a time, because each record's length
    /// depends on its flags. A record holds 2 width bytes and 2 flag bytes, an optional 2-byte
    /// miter limit, and then either a full fill style or a single color.
    /// </summary>
    private static string ReadStrokeStyleArray(SwfTagReader reader,ref List<SwfLineStyle> outV,int count,ref uint outByteCount,ConditionalReader condReader){
      int capacity=Math.Min(2048,count);
      if(outV==null)outV=new List<SwfLineStyle>(capacity);
      else{
        outV.Clear();
        if(outV.Capacity<capacity)outV.Capacity=capacity;
      }
      BitStream stream=reader.BaseStream;
      byte[] buffer=reader.Buffer;
      uint colorByteCount=(uint)condReader.ColorByteCount;
      for(int i=0;i<count;i++){
        // Assumes the reader's buffer already holds at least 4 bytes; unlike the other helpers,
        // this one never grows it.
        if(stream.Read(buffer,0,4)!=4)return am.bkj(1512685407);
        outByteCount+=4;
        var style=new SwfStrokeStyle();
        style.Width=BitStream.ToUInt16(buffer,0);
        style.StrokeFlags.RawUInt16=BitStream.ToUInt16(buffer,2);
        // When the Join field is nonzero, no miter limit bytes are read and MiterLimit is set with
        // FromUInt(3). The 2-byte value is read from the stream only when Join is zero.
        if(style.StrokeFlags.Join!=0)style.MiterLimit.FromUInt(3);
        else{
          if(!stream.ReadUInt16(buffer,ref style.MiterLimit.RawUInt16))return am.bkj(1512685407);
          outByteCount+=2;
        }
        // HasFill selects a full fill style record. Otherwise the plain stroke color is wrapped in
        // a solid fill, so FillStyle is set on every successful record.
        if(style.StrokeFlags.HasFill){
          string error=ReadFillStyle(reader,ref style.FillStyle,ref outByteCount,condReader);
          if(error!=null)return error;
        }else{
          var solid=new SwfSolidFillStyle();
          if(!condReader.ReadColor(reader,ref solid.Color))return am.bkj(1512685407);
          outByteCount+=colorByteCount;
          style.FillStyle=solid;
        }
        outV.Add(style);
      }
      return null;
    }
    /// <summary>
    /// Reads count fill styles in order. The first error stops the loop and is returned, and the
    /// list then holds only the styles read before it.
    /// </summary>
    private static string ReadFillStyleArray(SwfTagReader reader,ref List<SwfFillStyle> outV,int count,ref uint outByteCount,ConditionalReader condReader){
      int capacity=Math.Min(2048,count);
      if(outV==null)outV=new List<SwfFillStyle>();
      else{
        outV.Clear();
        if(outV.Capacity<capacity)outV.Capacity=capacity;
      }
      // One variable serves every record. This works because ReadFillStyle assigns a newly created
      // object on each success, so every list entry is a distinct instance.
      SwfFillStyle style=null;
      for(uint i=0;i<(uint)count;i++){
        string error=ReadFillStyle(reader,ref style,ref outByteCount,condReader);
        if(error!=null)return error;
        outV.Add(style);
      }
      return null;
    }
    /// <summary>
    /// Reads one fill style: a type byte picks the record layout, and on success outV is replaced
    /// with a new object of the matching class. On any failure outV keeps its previous value, since
    /// it is assigned only after the record has been read.
    /// </summary>
    private static string ReadFillStyle(SwfTagReader reader,ref SwfFillStyle outV,ref uint outByteCount,ConditionalReader condReader){
      byte typeByte=0;
      if(!reader.ReadByte(ref typeByte))return am.bkj(1512685407);
      outByteCount+=1;
      string error;
      switch((SwfFillStyleType)typeByte){
        case SwfFillStyleType.Solid:
          var solid=new SwfSolidFillStyle();
          if(!condReader.ReadColor(reader,ref solid.Color))return am.bkj(1512685407);
          outByteCount+=(uint)condReader.ColorByteCount;
          outV=solid;
          break;
        case SwfFillStyleType.LinearGradient:
          var linear=new SwfLinearGradientFillStyle();
          error=ReadGradient(reader,linear,ref outByteCount,condReader);
          if(error!=null)return error;
          outV=linear;
          break;
        case SwfFillStyleType.RadialGradient:
          var radial=new SwfRadialGradientFillStyle();
          error=ReadGradient(reader,radial,ref outByteCount,condReader);
          if(error!=null)return error;
          outV=radial;
          break;
        case SwfFillStyleType.FocalGradient:
          var focal=new SwfFocalGradientFillStyle();
          error=ReadGradient(reader,focal,ref outByteCount,condReader);
          if(error!=null)return error;
          // The focal point comes after the gradient records as a 2-byte Fixed16 value, and it is
          // stored on the style as its Float conversion.
          var focalPoint=default(Fixed16);
          if(!reader.ReadInt16(ref focalPoint.RawInt16))return am.bkj(1512685407);
          focal.FocalPoint=focalPoint.Float;
          outByteCount+=2;
          outV=focal;
          break;
        case SwfFillStyleType.AntiAliasedBitmapTile:
          var antiAliasedTile=new SwfAntiAliasedBitmapTileFillStyle();
          error=ReadBitmapFill(reader,antiAliasedTile,ref outByteCount);
          if(error!=null)return error;
          outV=antiAliasedTile;
          break;
        case SwfFillStyleType.AntiAliasedBitmap:
          var antiAliased=new SwfAntiAliasedBitmapFillStyle();
          error=ReadBitmapFill(reader,antiAliased,ref outByteCount);
          if(error!=null)return error;
          outV=antiAliased;
          break;
        case SwfFillStyleType.AliasedBitmapTile:
          var aliasedTile=new SwfAliasedBitmapTileFillStyle();
          error=ReadBitmapFill(reader,aliasedTile,ref outByteCount);
          if(error!=null)return error;
          outV=aliasedTile;
          break;
        case SwfFillStyleType.AliasedBitmap:
          var aliased=new SwfAliasedBitmapFillStyle();
          error=ReadBitmapFill(reader,aliased,ref outByteCount);
          if(error!=null)return error;
          outV=aliased;
          break;
        // An unknown type byte returns a different am.bkj code from the short-read cases; by then
        // the type byte has already been counted in outByteCount.
        default:
          return am.bkj(1512685322);
      }
      return null;
    }
    /// <summary>
    /// Reads a matrix, then one flags byte whose RecordCount gives the number of gradient stops,
    /// then that many records, each a 1-byte ratio followed by a color.
    /// </summary>
    private static string ReadGradient(SwfTagReader reader,SwfGradientFillStyle style,ref uint outByteCount,ConditionalReader condReader){
      var matrix=default(SwfMatrix);
      if(!reader.ReadSwfMatrix(ref matrix,ref outByteCount))return am.bkj(1512685407);
      style.Matrix=matrix;
      BitStream stream=reader.BaseStream;
      byte[] buffer=reader.Buffer;
      if(stream.Read(buffer,0,1)!=1)return am.bkj(1512685407);
      outByteCount+=1;
      style.GradientFlags.RawByte=buffer[0];
      uint recordCount=style.GradientFlags.RecordCount;
      // Zero records leaves Records null rather than an empty array, so code that reads the
      // gradient must handle null.
      if(recordCount==0)style.Records=null;
      else{
        int recordSize=1+condReader.ColorByteCount;
        // Example: with 4-byte RGBA colors and 3 records, recordSize is 5 and all 15 bytes are
        // read in a single call.
        int byteCount=recordSize*(int)recordCount;
        if(buffer.Length<byteCount)reader.Buffer=buffer=new byte[byteCount];
        if(stream.Read(buffer,0,byteCount)!=byteCount)return am.bkj(1512685407);
        outByteCount+=(uint)byteCount;
        var records=new SwfGradientRecord[recordCount];
        int offset=0;
        for(uint i=0;i<recordCount;i++,offset+=recordSize){
          records[i].Ratio=buffer[offset];
          records[i].Color=condReader.ToColor(buffer,offset+1);
        }
        style.Records=records;
      }
      return null;
    }
    /// <summary>
    /// Reads a 2-byte character id and a matrix. The id is resolved through MapDefinition, and the
    /// as cast leaves Character null when the result is not a SwfDefineBitsBaseTag.
    /// </summary>
    private static string ReadBitmapFill(SwfTagReader reader,SwfBitmapFillStyle style,ref uint outByteCount){
      ushort characterId=0;
      if(!reader.ReadUInt16(ref characterId))return am.bkj(1512685407);
      outByteCount+=2;
      style.Character=reader.MapDefinition(characterId) as SwfDefineBitsBaseTag;
      // ReadSwfMatrix adds its own bytes to outByteCount, so only the id's 2 bytes are counted
      // here.
      if(!reader.ReadSwfMatrix(ref style.Matrix,ref outByteCount))return am.bkj(1512685407);
      return null;
    }
    #region SwfStyleReader<SwfFillStyle,SwfLineStyle>.ConditionalReader
    /// <summary>
    /// Supplies the parts of style parsing that differ between DefineShape versions, and is exposed
    /// to the base reader as an IConditionalReader. Fill style arrays share a single
    /// implementation, which receives this instance so that colors are read with the version's
    /// color size.
    /// </summary>
    public abstract class ConditionalReader: SwfBaseStyleReader<SwfFillStyle,SwfLineStyle>.IConditionalReader{
      #region SwfBaseStyleReader<...>.ConditionalReader Members
      public abstract bool ReadCountUInt16(SwfTagReader reader,ref ushort outV,ref uint outByteCount);
      public abstract string ReadLineStyleArray(SwfTagReader reader,ref List<SwfLineStyle> outV,int count,ref uint outByteCount);
      public abstract int ColorByteCount{get;}
      public abstract Argb ToColor(byte[] buffer,int offset);
      public abstract bool ReadColor(SwfTagReader reader,ref Argb outV);
      #endregion
      #region SwfBaseStyleReader<...>.ConditionalReader New
      protected ConditionalReader(){
      }
      public string ReadFillStyleArray(SwfTagReader reader,ref List<SwfFillStyle> outV,int count,ref uint outByteCount){
        return SwfStyleReader.ReadFillStyleArray(reader,ref outV,count,ref outByteCount,this);
      }
      #endregion
    }
    #endregion
    /// <summary>
    /// Count fields are a single byte widened to ushort, and colors are 3-byte RGB.
    /// </summary>
    private sealed class DefineShapeReader: ConditionalReader{
      #region ConditionalReader Members
      public override bool ReadCountUInt16(SwfTagReader reader,ref ushort outV,ref uint outByteCount){
        // Only the one byte consumed is added to outByteCount.
        if(reader.ReadUInt16FromByte(ref outV)==false)return false;
        outByteCount+=1;
        return true;
      }
      public override string ReadLineStyleArray(SwfTagReader reader,ref List<SwfLineStyle> outV,int count,ref uint outByteCount){
        return SwfStyleReader.ReadLineStyleArray(reader,ref outV,count,ref outByteCount,this);
      }
      public override int ColorByteCount{get{
        return 3;//RGB
      }}
      public override Argb ToColor(byte[] buffer,int offset){
        return SwfTagReader.ToRgb(buffer,offset);
      }
      public override bool ReadColor(SwfTagReader reader,ref Argb outV){
        return reader.ReadRgb(ref outV);
      }
      #endregion
    }
    /// <summary>
    /// Same as the first version, except that counts go through ReadConditionalCountUInt16, which
    /// updates outByteCount itself.
    /// </summary>
    private sealed class DefineShape2Reader: ConditionalReader{
      #region ConditionalReader Members
      public override bool ReadCountUInt16(SwfTagReader reader,ref ushort outV,ref uint outByteCount){
        return reader.ReadConditionalCountUInt16(ref outV,ref outByteCount);
      }
      public override string ReadLineStyleArray(SwfTagReader reader,ref List<SwfLineStyle> outV,int count,ref uint outByteCount){
        return SwfStyleReader.ReadLineStyleArray(reader,ref outV,count,ref outByteCount,this);
      }
      public override int ColorByteCount{get{
        return 3;//RGB
      }}
      public override Argb ToColor(byte[] buffer,int offset){
        return SwfTagReader.ToRgb(buffer,offset);
      }
      public override bool ReadColor(SwfTagReader reader,ref Argb outV){
        return reader.ReadRgb(ref outV);
      }
      #endregion
    }
    /// <summary>
    /// Same count handling as the second version, but with 4-byte RGBA colors.
    /// </summary>
    private sealed class DefineShape3Reader: ConditionalReader{
      #region ConditionalReader Members
      public override bool ReadCountUInt16(SwfTagReader reader,ref ushort outV,ref uint outByteCount){
        return reader.ReadConditionalCountUInt16(ref outV,ref outByteCount);
      }
      public override string ReadLineStyleArray(SwfTagReader reader,ref List<SwfLineStyle> outV,int count,ref uint outByteCount){
        return SwfStyleReader.ReadLineStyleArray(reader,ref outV,count,ref outByteCount,this);
      }
      public override int ColorByteCount{get{
        return 4;//RGBA
      }}
      public override Argb ToColor(byte[] buffer,int offset){
        return SwfTagReader.ToRgba(buffer,offset);
      }
      public override bool ReadColor(SwfTagReader reader,ref Argb outV){
        return reader.ReadRgba(ref outV);
      }
      #endregion
    }
    /// <summary>
    /// Uses RGBA colors, and reads line styles as variable-length stroke records instead of fixed
    /// width-and-color pairs.
    /// </summary>
    private sealed class DefineShape4Reader: ConditionalReader{
      #region ConditionalReader Members
      public override bool ReadCountUInt16(SwfTagReader reader,ref ushort outV,ref uint outByteCount){
        return reader.ReadConditionalCountUInt16(ref outV,ref outByteCount);
      }
      public override string ReadLineStyleArray(SwfTagReader reader,ref List<SwfLineStyle> outV,int count,ref uint outByteCount){
        return SwfStyleReader.ReadStrokeStyleArray(reader,ref outV,count,ref outByteCount,this);
      }
      public override int ColorByteCount{get{
        return 4;//RGBA
      }}
      public override Argb ToColor(byte[] buffer,int offset){
        return SwfTagReader.ToRgba(buffer,offset);
      }
      public override bool ReadColor(SwfTagReader reader,ref Argb outV){
        return reader.ReadRgba(ref outV);
      }
      #endregion
    }
    #region IEdgeSink
    private sealed partial class PathEdgeSink: SwfBaseStyleReader<SwfFillStyle,SwfLineStyle>.IEdgeSink{
      /// <summary>
      /// Finished paths are appended to the list given here; the sink itself never clears it.
      /// </summary>
      public PathEdgeSink(List<SwfPath> outV){
        this.outV=outV;
      }
      private List<SwfPath> outV;
      private SwfPath path;
      /// <summary>
      /// Flushes the open path after trimming its edge list. A null path means nothing is open, so
      /// repeated calls add nothing more.
      /// </summary>
      public void Close(){
        if(path==null)return;
        path.Edges.TrimExcess();
        outV.Add(path);
        path=null;
      }
      private PointI prevPoint;
      private SwfStyle<SwfFillStyle,SwfLineStyle> prevStyle;
      /// <summary>
      /// Set by any style change; the style setters keep only this flag and discard the style
      /// object.
      /// </summary>
      private bool moveStyle;
      #region SwfBaseStyleReader<SwfFillStyle,SwfLineStyle>.IEdgeSink Members
      public bool IgnoreStyles{get{return false;}}
      public void SetFillStyle0(SwfFillStyle style){
        moveStyle=true;
      }
      public void SetFillStyle1(SwfFillStyle style){
        moveStyle=true;
      }
      public void SetLineStyle(SwfLineStyle style){
        moveStyle=true;
      }
      /// <summary>
      /// Edges store only their control and end points. The start point and style go to
      /// MovePathIfNecessary, and prevPoint keeps the end point for the next edge.
      /// </summary>
      public void AddCurve(SwfStyle<SwfFillStyle,SwfLineStyle> style,PointI startPoint,PointI controlPoint,PointI endPoint){
        MovePathIfNecessary(style,startPoint);
        var curve=new SwfPath.Curve();
        curve.ControlPoint=controlPoint;
        curve.EndPoint=prevPoint=endPoint;
        path.Edges.Add(curve);
      }
      /// <summary>
      /// Follows the same pattern as AddCurve, for a straight segment that stores only its end
      /// point.
      /// </summary>
      public void AddLine(SwfStyle<SwfFillStyle,SwfLineStyle> style,PointI startPoint,PointI endPoint){
        MovePathIfNecessary(style,startPoint);
        var line=new SwfPath.Line();
        line.EndPoint=prevPoint=endPoint;
        path.Edges.Add(line);
      }
      #endregion
    }
    #endregion
  }
}
