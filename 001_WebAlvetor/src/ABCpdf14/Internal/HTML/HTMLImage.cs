/*
 * Wraps a drawing that is rendered once to an image file in a given folder and then referenced
 * from an XML "image" element. Embed must run before Write, because Write builds the element's "a"
 * attribute from the file name that Embed produced. SetView only records a view rectangle for the
 * View properties to return, while Width and Height come from the drawing itself.
 */
namespace WebAlvetor.ABCpdf14.Internal.HTML
{
  using System;
  using System.Xml;
  using System.IO;

  /// <summary>
  /// A class for image objects.
  /// </summary>
  internal sealed class HTMLImage :
    IEmbeddedImage
  {
    private RenderDrawing    draw;
    private double           viewX;
    private double           viewY;
    private double           viewW;
    private double           viewH;
    /// <summary>
    /// Stays null until Embed runs, and once it is set Embed returns early, so the image is
    /// rendered and written at most once.
    /// </summary>
    private string           file; 
    private string           fileName;
    private string           folder;

    public HTMLImage(
      RenderDrawing inDrawing,
      string        inName,
      string        inFolder
      )
    {
      draw = inDrawing;
      folder = inFolder;
      fileName = inName;
    }

    /// <summary>
    /// The drawing is owned by this object: it is disposed here and the field cleared, so a second
    /// call does nothing.
    /// </summary>
    public void Dispose()
    {
      if (draw != null)
      {
        draw.Dispose();
        draw = null;
      }
    }

    public void Embed(
      in RenderImage.EncodeParam param
      )
    {
      if (file != null)
        return;

      using (RenderImage img = draw.Render(param.ProxyOptions, false))
      {
        file = this.fileName + img.GetFileExtension(param);

        // FileMode.Create overwrites any existing file of the same name in the folder.
        using (var f = new FileStream(Path.Combine(folder, file), FileMode.Create, FileAccess.Write))
          img.Write(f, param);
      }
    }

    public void Write(
      HashableImageBase inImageObj,
      XmlWriter         inWriter,
      string            folderUrl
      )
    {
      inWriter.WriteStartElement("image");
      // Six space-separated fields: the rectangle, the object id, then opacity. At an Alpha of
      // exactly 1.0 the last field is empty; otherwise opacity is Alpha times 100, so 0.5 gives
      // Alpha 0.5 and opacity 50.
      inWriter.WriteAttributeString("style", string.Format("{0} {1} {2} {3} {4} {5}",
        UserNumUtils.MakeString(inImageObj.RectX),
        UserNumUtils.MakeString(inImageObj.RectY),
        UserNumUtils.MakeString(inImageObj.RectWidth),
        UserNumUtils.MakeString(inImageObj.RectHeight),
        UserNumUtils.MakeString(inImageObj.Id),
        (inImageObj.Alpha ==  1.0) ? String.Empty : string.Format("Alpha:{0};css:opacity:{1}",
            UserNumUtils.MakeString(inImageObj.Alpha), UserNumUtils.MakeString(inImageObj.Alpha*100))
        ));
      inWriter.WriteAttributeString("a", folderUrl + File);
      inWriter.WriteAttributeString("id", inImageObj.Name);
      inWriter.WriteEndElement();
    }

    public void SetView(double x, double y, double width, double height)
    {
      viewX = x;
      viewY = y;
      viewW = width;
      viewH = height;
    }
    
    public double Width
    {
      get { return draw.Width; }
    }

    public double Height
    {
      get { return draw.Height; }
    }

    public double ViewX
    {
      get { return viewX; }
    }

    public double ViewY
    {
      get { return viewY; }
    }

    public double ViewWidth
    {
      get { return viewW; }
    }

    public double ViewHeight
    {
      get { return viewH; }
    }

    public string File
    {
      get { return System.IO.Path.GetFileName(file); }
    }
  }
}
