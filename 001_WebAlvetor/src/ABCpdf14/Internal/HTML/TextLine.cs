/*
 * Turns a line of positioned PDF text runs into an HTML fragment and collects per-page JavaScript
 * that marks text layers visible. TextRun looks up the text object and CSS style for one layout
 * record and derives its page-space bounds, baseline and character pitches. TextLine takes an
 * array of runs, picks the most common style for an enclosing span, and rebuilds the line as
 * characters plus inferred spaces. It starts a new positioned div wherever a gap is too wide and
 * wraps restyled runs in nested spans. The fragment accumulates in a string builder read back
 * through XmlText, while Javascript buffers function bodies per page until Close writes them.
 */
namespace WebAlvetor.ABCpdf14.Internal.HTML
{
  using System.Text;
  using System;
  using System.Collections.Generic;
  using System.Xml;
  using System.IO;
  using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

  /// <summary>
  /// A class to encapsulate javascript.
  /// </summary>
  internal sealed class Javascript :
    IDisposable
  {
    /// <summary>
    /// Names written into the generated script: the init function by WriteHead and the startup
    /// function by WriteMain.
    /// </summary>
    private string                     mainFunction;
    private string                     functionPrefix;
    private string                     startupFunction;
    private TextWriter                 writer;
    /// <summary>
    /// Per-page lists of index expressions; the sorted key makes Close write the page functions in
    /// ascending page order.
    /// </summary>
    private SortedDictionary<uint,List<string>> functions = 
      new SortedDictionary<uint,List<string>>();

    public Javascript(
      TextWriter inWriter
      )
    {
      writer = inWriter;
      mainFunction = "doTextRender";
      functionPrefix = "doTextRun_";
      startupFunction = "doTextRender_Startup";
    }

    /// <summary>
    /// Flushes the buffered page functions before closing the writer. Dispose closes the writer
    /// without writing them, so only Close produces the page functions; both clear the writer, so a
    /// later call does nothing.
    /// </summary>
    public void Close()
    {
      if (writer != null)
      {
        WriteFunctions();
        writer.Close();
        writer = null;
      }
    }

    public void Dispose()
    {
      if (writer != null)
      {
        writer.Dispose();
        writer = null;
      }
    }

    private void WriteHead()
    {
      writer.WriteLine("function {0}()", mainFunction);
      writer.WriteLine('{');
      writer.WriteLine("doTextInit();");
      writer.WriteLine("fs_useSetTimeout = false;");
      writer.WriteLine("fs_useRect=false;");
      writer.WriteLine("}");
    }

    /// <summary>
    /// Emits a startup function that takes the layer index from the parent frame's fs_eonIndex when
    /// present (else 1), finds the element with id objCd&lt;page&gt;-&lt;index&gt;-0 and passes it
    /// to doTextRender_ShowLayer.
    /// </summary>
    private void WriteMain()
    {
      writer.WriteLine("function {0}(inPage, inForeGround, inTextStart)",
        startupFunction);
      writer.WriteLine('{');
      writer.WriteLine("var p, txt;");
      writer.WriteLine("if (parent && parent.fs_eonIndex)");
      writer.WriteLine(" p = parent.fs_eonIndex;");
      writer.WriteLine("else");
      writer.WriteLine(" p = 1;");
      writer.WriteLine("txt = document.getElementById('objCd' + inPage + '-' + p + '-0');");
      writer.WriteLine("doTextRender_ShowLayer(txt,inPage,p,0,inForeGround,inTextStart);");
      writer.WriteLine("}");
    }

    public void WriteUtilFunctions()
    {
      WriteHead();
      WriteMain();
    }

    private void WriteFunctions()
    {
      foreach (KeyValuePair<uint,List<string>> pair in functions)
      {
        // Each page gets one function named by GetFunctionForPage, whose body sets the INDEX_AVS
        // entry of txt[expression] to 'visible' for each added expression, in the order they were
        // added.
        writer.WriteLine("function {0}()", GetFunctionForPage(pair.Key));
        writer.WriteLine('{');
        List<string> strings = pair.Value;
        for (int i = 0; i < strings.Count; i++)
          writer.WriteLine("txt[{0}][INDEX_AVS]='visible';", strings[i]);
        writer.WriteLine("}");
      }
    }

    /// <summary>
    /// Strings are inserted verbatim as the txt index in that page's function; duplicates are kept
    /// and produce repeated lines.
    /// </summary>
    public void AddFunction(string inFunction, uint inPageNo)
    {
      List<string> strings;
      if (!functions.TryGetValue(inPageNo, out strings))
        functions.Add(inPageNo, strings = new List<string>());
      strings.Add(inFunction);
    }

    public string GetFunctionForPage(uint pageNo)
    {
      return string.Format("doTextRun_{0}", pageNo);
    }

    public string MainFunction
    {
      get { return mainFunction; }
    }

    public IDictionary<uint,List<string>> Functions
    {
      get { return functions; }
    }

    public TextWriter Writer
    {
      get { return writer; }
    }
  }

  /// <summary>
  /// A class to encapsulate html text objects.
  /// </summary>
  internal sealed class TextLine<ProxyFactoryT, PathT> :
    IDisposable 
  where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new()
  {
    private HTMLExporter<ProxyFactoryT, PathT> exporter;
    private TextRun<ProxyFactoryT, PathT>[]     runs;
    private StringBuilder                       text = 
      new StringBuilder();
    /// <summary>
    /// Accumulated horizontal slack that was not turned into spaces or line breaks; WriteLine
    /// spreads it over the line as letter-spacing and then resets it.
    /// </summary>
    private double                              spaceError;
    /// <summary>
    /// lastX1 is the left edge of the current div; lastX2 is the right edge of the previous run,
    /// from which the next gap is measured.
    /// </summary>
    private double                              lastX1;
    private double                              lastX2;
    private double                              spaceWidth;
    private XmlWriter                           writer;
    private StringBuilder                       xml = new StringBuilder();
    /// <summary>
    /// y1 and lastY2 are set from the first run and not changed by later runs, so every div top and
    /// baseline shift is measured against that run.
    /// </summary>
    private double                              y1;
    private double                              lastY2;
    private CssStyle<ProxyFactoryT, PathT>      style;
    private Exporters.Font                      font;
    /// <summary>
    /// Span open and close markers keyed to character positions in text, in the order they were
    /// added; WriteLine replays them while writing the text.
    /// </summary>
    private List<Intervention>                  interventions = new List<Intervention>();
    private uint                                id;

    /// <summary>
    /// Needs at least one run, since FindBestStyleAndFont reads runs[0]. The XML writer clones the
    /// exporter's settings but forces an unindented fragment with no declaration, so its output can
    /// be embedded in the exporter's document.
    /// </summary>
    public TextLine(HTMLExporter<ProxyFactoryT, PathT> inExporter, TextRun<ProxyFactoryT, PathT>[] inTextRuns)
    {
      exporter = inExporter;
      runs = inTextRuns;
      FindBestStyleAndFont();
      XmlWriterSettings settings = 
        inExporter.Writer.Settings == null ?
        new XmlWriterSettings() : inExporter.Writer.Settings.Clone();
      settings.Indent = false;
      settings.NewLineOnAttributes = false;
      settings.ConformanceLevel = ConformanceLevel.Fragment;
      settings.OmitXmlDeclaration = true;
      writer = XmlWriter.Create(xml, settings);
    }

    /// <summary>
    /// Only closes the writer; the builder keeps everything written so far.
    /// </summary>
    public void Dispose()
    {
      if (writer != null)
        writer.Close();
    }

    /// <summary>
    /// Output is one span holding a div for each visually separate piece of the line, with nested
    /// spans inside. A div is emitted whenever a wide gap breaks the line, and the WriteLine after
    /// the loop emits the last one.
    /// </summary>
    public void Write()
    {
      // ( some of ) the entire line uses the same font and style, so we store it at the enclosing element
      OpenSpan(style.Hash == exporter.DefaultPageStyle.Hash ? null : style, null);

      // This value lands on the enclosing span, because OpenSpan was passed no run and so wrote no
      // style attribute of its own.
      writer.WriteAttributeString("style", "text");
      for (int i = 0; i < runs.Length; i++)
        WriteTextRun(i);
      WriteLine();
      CloseSpan();
    }

    /// <summary>
    /// Leaves the element open, so every call needs a matching CloseSpan. A null inStyle writes no
    /// class, and the span inherits the enclosing style.
    /// </summary>
    public void OpenSpan(CssStyle<ProxyFactoryT, PathT> inStyle, TextRun<ProxyFactoryT, PathT> inRun)
    {
      writer.WriteStartElement("span");
      if (inStyle != null)
        writer.WriteAttributeString("cd", inStyle.ClassName);
      if (inRun != null)
      { 
        // Baseline shifts are rounded to whole pixels; a shift of 0 adds no style, so a run 2.4
        // units higher gives "vertical-align:2px;".
        double offset = Math.Round(lastY2 - inRun.Base, 0);
        if (offset != 0)
          writer.WriteAttributeString("style", string.Format("vertical-align:{0}px;", UserNumUtils.MakeString(offset)));
      }
    }

    public void CloseSpan()
    {
      writer.WriteFullEndElement();
    }

    /// <summary>
    /// Positions and space width are seeded from the first run. The chosen style is the one shared
    /// by the most runs, and id becomes the largest run Id.
    /// </summary>
    private void FindBestStyleAndFont()
    {
      // pick important info off first run (single style/font info)
      lastX1 = runs[0].Left;
      lastX2 = runs[0].Right;
      spaceWidth = runs[0].SpaceWidth;
      y1 = runs[0].Top;
      lastY2 = runs[0].Base;

      // track the most common style
      Dictionary<CssStyle<ProxyFactoryT, PathT>,List<TextRun<ProxyFactoryT, PathT>>> styles = new Dictionary<CssStyle<ProxyFactoryT, PathT>,List<TextRun<ProxyFactoryT, PathT>>>();
      foreach (TextRun<ProxyFactoryT, PathT> textRun in runs)
      {
        List<TextRun<ProxyFactoryT, PathT>> styleRuns;
        if (!styles.TryGetValue(textRun.Style, out styleRuns))
          styles.Add(textRun.Style, styleRuns = new List<TextRun<ProxyFactoryT, PathT>>());
        styleRuns.Add(textRun);
        if (textRun.Id > this.id)
          this.id = textRun.Id;
      }


      // set our styleinfo and font
      {
        // The strict comparison means a tie keeps whichever style dictionary enumeration yields
        // first; the font comes from the first run of the winning style.
        int max = 0;
        foreach (CssStyle<ProxyFactoryT, PathT> key in styles.Keys)
        {
          List<TextRun<ProxyFactoryT, PathT>> styleRuns = styles[key];
          if (styleRuns.Count > max)
          {
            style = key;
            font = styleRuns[0].Font;
            max = styleRuns.Count;
          }
        }
      }
    }

    /// <summary>
    /// Emits the accumulated text as one div and resets the text buffer, slack and markers; an
    /// empty buffer writes nothing.
    /// </summary>
    private void WriteLine()
    {
      if (text.Length == 0)
        return;

      int i;
      int strStart;
      int k;
      // When the only markers are an open at position 0 and its close at the end, the whole div is
      // one restyled run. The div then takes that run's top and class, and the text is written
      // without inner spans.
      TextRun<ProxyFactoryT, PathT> parent = interventions.Count == 2 && interventions[0].Index == 0 && interventions[1].Index == text.Length && interventions[0].MatchingType == interventions[1].Type ?
        interventions[0].Run : null;
      writer.WriteStartElement("div");
      {
        StringBuilder divStyle = new StringBuilder();

        divStyle.AppendFormat("top:{0}px;left:{1}px;font-size:{2}px;",
          UserNumUtils.MakeString(parent == null ? y1 : parent.Top),
          UserNumUtils.MakeString(lastX1),
          UserNumUtils.MakeString(id)
          );
        // Average slack per character, divided by the line style's font size to give em and
        // rounded to three decimals. Slack of 2.0 over 10 characters at size 20 gives 0.01em.
        double letSpace = text.Length == 0 ? 0.0 : Math.Round(1 / style.FontSize * (spaceError / text.Length), 3);
        if (letSpace != 0)
          divStyle.AppendFormat("letter-spacing:{0}em;",
            UserNumUtils.MakeString(letSpace));
        writer.WriteAttributeString("style", divStyle.ToString());
        if (parent != null && parent.Style.Hash != style.Hash)
          writer.WriteAttributeString("cd", parent.Style.ClassName);
      }

      if (interventions.Count == 0 || parent != null)
        AwareWriteString(writer, text.ToString()); // just one string
      else
      {
        i = 0;
        strStart = 0;
        // Walks the text and flushes the pending substring before each marker at that position, so
        // spans open and close at the right characters.
        for (k = 0; k < text.Length; k++)
        {
          while (i < interventions.Count && interventions[i].Index == k)
          {
            if (k > strStart)
            {
              AwareWriteString(writer, text.ToString().Substring(strStart, k - strStart));
              strStart = k;
            }
            interventions[i++].Do();
          }
        }
        AwareWriteString(writer, text.ToString().Substring(strStart));
        // Only a single marker sitting exactly at the end position is replayed here.
        if (i < interventions.Count && interventions[i].Index == text.Length)
          interventions[i++].Do();
      }

      writer.WriteFullEndElement();
      // lastX1 is left unchanged here; CompleteInserts sets it for the next div after calling this
      // method.
      text = new StringBuilder();
      spaceError = 0.0;
      interventions.Clear();
    }

    /// <summary>
    /// Resets the converter to left-to-right before each string, so every conversion starts from
    /// the same direction.
    /// </summary>
    private void AwareWriteString(XmlWriter inWriter, string str)
    {
      exporter.BidiConverter.CurrentDirection = Bidi.Direction.LeftToRight;
      inWriter.WriteString(exporter.BidiConverter.Convert(str));
    }

    private bool NewText(TextRun<ProxyFactoryT, PathT> run)
    {
      double x = run.Left - lastX2;
      return IsBreakingSpace(x);
    }

    /// <summary>
    /// A gap breaks the line when it is wider than four spaces, or wider than 4 if the space width
    /// is unknown. With a space width of 3, a gap of 13 breaks and a gap of 12 does not.
    /// </summary>
    private bool IsBreakingSpace(double delta)
    {
      return spaceWidth > 0 ?
        delta > spaceWidth * 4 : // break if more than four spaces
        delta > 4;
    }

    /// <summary>
    /// A breaking gap ends the current div and starts a new one at start plus delta. A smaller gap
    /// becomes whole spaces, with the rounding remainder added to spaceError: with a space width of
    /// 3, a delta of 7 adds 2 spaces and 1 of slack. When there is no space width, small gaps are
    /// dropped.
    /// </summary>
    private void CompleteInserts(double start, double delta, Intervention intervention)
    {
      if (delta <= 0)
        return;
      if (IsBreakingSpace(delta))
      {
        // An open span that crosses the break is split. If it opened at the current end it has no
        // text in this div, so it is removed; otherwise a closing marker is added at the end.
        // After WriteLine, the span is reopened at position 0 of the new div.
        if (intervention != null)
        {
          if (intervention.Index == text.Length)
            interventions.Remove(intervention);
          else
            interventions.Add(intervention.Copy(text.Length));
        }
        WriteLine();
        if (intervention != null)
        {
          intervention.Index = 0;
          interventions.Add(intervention);
        }
        lastX1 = start + delta;
      }
      else
      {
        // need to put in correct number of spaces
        if (spaceWidth == 0)
          return;
        int l = (int)Math.Round(delta / spaceWidth, 0);
        spaceError += delta - (spaceWidth * l);
        while (l-- > 0)
          this.text.Append(' ');
      }
    }

    private void WriteTextRun(int index)
    {
      TextRun<ProxyFactoryT, PathT> run = runs[index];
      int i;
      // Starts from the run's leading advance. For later runs, the gap from the previous run's
      // right edge is added, and the space width switches to this run's.
      double delta = run.Pitch(-1);
      if (index > 0) // only assume these were ok if already set
      {
        spaceWidth = run.SpaceWidth;
        delta += run.Left - lastX2;
      }
      if (delta > 0)
        CompleteInserts(lastX2, delta, null);

      // A different style hash, or a baseline that differs at four decimals, opens a nested span;
      // its closing partner is added after the run's characters.
      bool newStyle = run.Style.Hash != style.Hash;
      if (!newStyle) // check any elements that might not be in the hash
      {
        if (Math.Round(run.Base - lastY2, 4) != 0)
          newStyle = true;
      } 
      Intervention out_intervention = null;
      if (newStyle)
      {
        out_intervention = new Intervention(Intervention.AttrInfo.Open, this, run, text.Length);
        interventions.Add(out_intervention);
      }

      for (i = 0; i < run.Chars.Length; i++)
      {
        text.Append(run.Chars[i]);

        double pitch = run.Pitch(i);
        // When the next run starts before this run's right edge, the overlap is subtracted from
        // the last character's pitch so it is not turned into space.
        if (i == run.Chars.Length - 1 && index < runs.Length - 1)
        {
          double gap = runs[index + 1].Left - run.Right;
          if (gap < 0)
            pitch += gap;
        }

        // A pitch over half a space (or over 4 when the space width is unknown) is handled as a
        // gap after this character, placed at the run's left plus the width up to the character. A
        // smaller pitch only adds to spaceError.
        if (spaceWidth > 0 && pitch > spaceWidth / 2 || spaceWidth == 0 && pitch > 4)
          CompleteInserts(run.Left + run.WidthUpTo(i), pitch, out_intervention);
        else
          spaceError += pitch;
      }
      lastX2 = run.Right;

      if (out_intervention != null)
        interventions.Add(out_intervention.Copy(text.Length));
    }

    public uint Id
    {
      get { return id; }
    }

    public XmlWriter Writer
    {
      get { return writer; }
    }

    /// <summary>
    /// The writer buffers its output, so it is flushed before the builder is handed out.
    /// </summary>
    public StringBuilder XmlText
    {
      // updating xml directly this way means we may need to flush 
      get { writer.Flush();
            return xml; }
    }

    public CssStyle<ProxyFactoryT, PathT> Style
    {
      get { return style; }
    }

    /// <summary>
    /// A marker at a character index in the line's text; when WriteLine replays it, it opens a span
    /// for its run or closes the innermost open span.
    /// </summary>
    private sealed class Intervention
    {
      public enum AttrInfo
      {
        None = 0,
        Open = 1,
        Close = 2
      }

      private AttrInfo attr;
      private int index;
      private TextRun<ProxyFactoryT, PathT> run;
      private TextLine<ProxyFactoryT, PathT> textLine;
  
      public Intervention(TextLine<ProxyFactoryT, PathT> inParent, TextRun<ProxyFactoryT, PathT> inRun, int inIndex)
      {
        attr = AttrInfo.None;
        textLine = inParent;
        run = inRun;
        index = inIndex;
      }

      public Intervention(AttrInfo inAttr, TextLine<ProxyFactoryT, PathT> inParent, TextRun<ProxyFactoryT, PathT> inRun, int inIndex)
      {
        attr = inAttr;
        textLine = inParent;
        run = inRun;
        index = inIndex;
      }

      /// <summary>
      /// Builds the partner marker at inIndex: the copy of an open marker is a close, and the copy
      /// of any other marker does nothing when replayed.
      /// </summary>
      public Intervention Copy(int inIndex)
      {
        Intervention r = new Intervention(textLine, run, inIndex);
        r.attr = r.attr | this.MatchingType;
        return r;
      }

      public AttrInfo MatchingType
      {
        get 
        {
          return (this.attr & AttrInfo.Open) == AttrInfo.Open ?
            AttrInfo.Close : AttrInfo.None;
        }
      }

      /// <summary>
      /// An open marker writes a span with the run's class, only when its style hash differs from
      /// the line's, plus any baseline shift; a close marker ends the innermost span.
      /// </summary>
      public void Do()
      {
        if ((this.Type & AttrInfo.Open) == AttrInfo.Open)
          textLine.OpenSpan(run.Style.Hash == textLine.Style.Hash ? null : run.Style, run);
        else if ((this.Type & AttrInfo.Close) == AttrInfo.Close)
          textLine.CloseSpan();
      }

      public AttrInfo Type
      {
        get { return attr; }
      }

      public int Index
      {
        get { return index; }
        set { index = value; }
      }

      public TextRun<ProxyFactoryT, PathT> Run
      {
        get { return run; }
      }
    }
  }

  /// <summary>
  /// A class to encapsulate pdf textlines.
  /// </summary>
  internal sealed class TextRun<ProxyFactoryT, PathT> :
    IDisposable
    where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new()
  {
    private Exporters.TextLayoutInfo infoRun;
    private HTMLExporter<ProxyFactoryT, PathT> exporter;
    private HashableTextObject      obj;
    private CssStyle<ProxyFactoryT, PathT>  style;
    private FlashEngine.MatrixD     transform;
    private FlashEngine.RectD       bounds;
    private double                  baseline;
    private double                  width;
    private double                  size;

    /// <summary>
    /// Throws InvalidOperationException when the exporter has no text object or no style for the
    /// layout ID. The transform is the text matrix, including its translation, followed by the page
    /// transform, so bounds and baseline are in page space.
    /// </summary>
    public TextRun(Exporters.TextLayoutInfo inPdfRun, HTMLExporter<ProxyFactoryT, PathT> inExporter,
      FlashEngine.MatrixD inPageTransform) 
    {
      infoRun = inPdfRun;
      exporter = inExporter;
      obj = exporter.GetHashableObject(infoRun.LayoutID) as HashableTextObject;
      if (obj == null)
        throw new InvalidOperationException("No text object for this layout.");
      style = exporter.GetStyle(infoRun.LayoutID);
      if (style == null)
        throw new InvalidOperationException("No style for this layout.");
      transform = new FlashEngine.MatrixD(obj.Text.Matrix.mTrans, obj.Text.Matrix);
      transform.PostMultiply(inPageTransform);

      Initialize();
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// Sums each character's width less its matching advance and divides by 100, the same scaling
    /// that Pitch applies before multiplying by font size.
    /// </summary>
    private void SetWidths()
    {
      double[] advs = obj.Text.Advances;
      width = 0;
      for (int i = 0; i < NumChars; i++)
      {
        if (advs != null && i < advs.Length)
          width -= advs[i];
        width += obj.Text.Widths[i];
      }
      width /= 100;
    }

    /// <summary>
    /// Bounds are the box from zero to width and from descent to ascent, mapped through the
    /// transform; Left, Right, Top and Bottom read from it. The baseline is the transform's
    /// Matrix21 component.
    /// </summary>
    private void Initialize()
    {
      SetWidths();
      baseline = transform.Matrix21;
      transform.GetRectBounds(0, Font.Descent, width, Font.Ascent - Font.Descent, 
        out bounds.X, out bounds.Y, out bounds.Width, out bounds.Height);
    }

    public int NumChars
    {
      get { return obj.Text.Widths.Length; }
    }

    public string Chars
    {
      get { return obj.Text.Text; }
    }

    /// <summary>
    /// Spacing after character index: its width less the next advance, divided by 100, less its
    /// CharSizes entry, times font size. Width 500, no advance, CharSizes 4.8 and size 10 give (5 −
    /// 4.8) × 10 = 2. Index −1 yields only the negated first advance, and any other out-of-range
    /// index throws.
    /// </summary>
    public double Pitch(int index)
    {
      double pitch = 0;
      if (index >= 0 && index < NumChars)
        pitch += obj.Text.Widths[index];
      else if (index != -1)
        throw new System.ArgumentOutOfRangeException("index");
      double[] advs = obj.Text.Advances;
      if (advs != null && index + 1 < advs.Length)
        pitch -= advs[index+1];
      double p = (double)pitch / 100;
      if (index >= 0)
        p -= infoRun.CharSizes[index];
      return p * this.FontSize;
    }

    /// <summary>
    /// Offset of character index from the run's left edge: the widths less the following advances
    /// of the earlier characters, divided by 100, plus this character's CharSizes entry, times font
    /// size.
    /// </summary>
    public double WidthUpTo(int index)
    {
      if (index < 0 || index >= NumChars)
        throw new System.ArgumentOutOfRangeException("index");
      double pitch =  0;
      double[] advs = obj.Text.Advances;
      for (int i = 0; i < index; i++)
      {
        pitch += obj.Text.Widths[i];
        if (advs != null && i + 1 < advs.Length)
          pitch -= advs[i+1];
      }
      return ((double)pitch / 100 + infoRun.CharSizes[index]) * this.FontSize;
    }
   
    /// <summary>
    /// Cached once positive. A stored font size of 1 or less is replaced by the transform's YLen.
    /// </summary>
    public double FontSize
    {
      get
      {
        if (size > 0)
          return size;

        size = obj.Text.FontSize <= 1 ?
          transform.YLen() : (double)obj.Text.FontSize;
        return size;
      }
    }

    internal bool IsFill
    {
      get { return obj.Text.IsFill; }
    }

    internal bool IsOutline
    {
      get { return obj.Text.IsOutline; }
    }

    internal bool IsInvisible
    {
      get { return obj.Text.IsInvisible; }
    }

    /// <summary>
    /// The font's space width scaled to this run's size; TextLine uses it to turn gaps into spaces.
    /// </summary>
    public double SpaceWidth
    {
      get { return this.Font.SpaceWidth * this.FontSize; }
    }

    public double Left
    {
      get { return bounds.X; }
    }

    public double Right
    {
      get { return bounds.X + bounds.Width; }
    }

    public double Top
    {
      get { return bounds.Y; }
    }

    public double Bottom
    {
      get { return bounds.Y + bounds.Height; }
    }

    public double Base
    {
      get { return baseline; }
    }

    public Exporters.Font Font
    {
      get { return style.Font; }
    }

    public uint Id
    {
      get { return obj.Id; }
    }

    public CssStyle<ProxyFactoryT, PathT> Style
    {
      get { return style; }
    }

    public Exporters.TextLayoutInfo PdfRun
    {
      get { return infoRun; }
    }

    public Exporters.TextObject Text
    {
      get { return obj.Text; }
    }

    public FlashEngine.MatrixD Transform
    {
      get { return transform; }
    }
  }
}
