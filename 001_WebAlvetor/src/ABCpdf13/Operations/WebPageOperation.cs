using System;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations {
  /// <summary>
  /// Operation for reading a web page into a document.
  /// </summary>
  public class WebPageOperation {
    public WebPageOperation() {
      this.Doc = new Doc();
    }
    /// <summary>
    /// The Doc the document is stored in.
    /// </summary>
    public Doc Doc {
      get {
        return _xdoc;
      }
      set {
        _xdoc = value;
      }
    }
    /// <summary>
    /// True if structure should be added to the document.
    /// </summary>
    public bool Tagged {
      get {
        return _tagged;
      }
      set {
        _tagged = value;
      }
    }
    /// <summary>
    /// True if an outline should be added to the document.
    /// </summary>
    public bool Outline {
      get {
        return _outline;
      }
      set {
        _outline = value;
      }
    }
    /// <summary>
    /// HTML to place at the top of each page.  Add &lt;style type="text/css"&gt;@page { size: A3 landscape; margin: 2in } &lt;/style&gt to control the header height.
    /// </summary>
    public string HeaderHtml {
      get {
        return _headerHtml;
      }
      set {
        _headerHtml = value;
      }
    }
    /// <summary>
    /// HTML to place at the bottom of each page. Add &lt;style type="text/css"&gt;@page { size: A3 landscape; margin: 2in } &lt;/style&gt to control the header height.
    /// </summary>
    public string FooterHtml {
      get {
        return _footerHtml;
      }
      set {
        _footerHtml = value;
      }
    }
    /// <summary>
    /// True if BBoxes should be added structure elements using heuristics. This will set the BBox, Means=Heuristics and Alt attributes. Requires ReadHtml.
    /// </summary>
    public bool FixBBoxes {
      get {
        return _fixBBoxes;
      }
      set {
        _fixBBoxes = value;
      }
    }

    /// <summary>
    /// True if orphaned figures should be changed to placeholders. Requires ReadHtml.
    /// </summary>
    public bool FixFigures {
      get {
        return _fixFigures;
      }
      set {
        _fixFigures = value;
      }
    }

    /// <summary>
    /// Read a URL to the supplied Doc.
    /// </summary>
    public void ReadUrl(string url) {
      PrepareRead();
      Doc.AddImageUrl(url);
      FinishRead();
    }

    /// <summary>
    /// Read HTML to the supplied Doc.
    /// </summary>

    public void ReadHtml(string html) {
      PrepareRead();
      Doc.AddImageHtml(html);
      FinishRead();
    }

    private void PrepareRead() {
      // An instance reads only once. _go is set before validation, so a second read throws even if
      // the first one failed validation.
      if (_go) {
        throw new System.Exception("Page has already been read.");
      }
      //  Validation
      _go = true;
      // These are cleared before any check, so a failed validation leaves them reset rather than
      // as the caller set them.
      Doc.HtmlOptions.Margins = null;
      Doc.HtmlOptions.AllPages = false;

      EngineType engine = Doc.HtmlOptions.Engine;
      if (engine == EngineType.Default || engine == EngineType.MSHtml || engine == EngineType.WebKit) {
        throw new System.Exception("Web Page Operation is only supported by the WebKit engine, not the `" + Doc.HtmlOptions.Engine + "` engine. Consider using `Doc.HtmlOptions.Engine = EngineType.WebKit;` (Windows only).");
      }
      bool haveFooter = !string.IsNullOrWhiteSpace(this.FooterHtml);
      bool haveHeader = !string.IsNullOrWhiteSpace(this.HeaderHtml);
      // Margins are the gaps between Doc.Rect and the MediaBox. A 0 0 612 792 MediaBox with a 36
      // 72 576 720 Rect gives top 72, bottom 72, left 36, right 36.
      WebAlvetor.ABCpdf14.Internal.Margins margins = new WebAlvetor.ABCpdf14.Internal.Margins();
      margins.Top = Doc.MediaBox.Top - Doc.Rect.Top;
      margins.Bottom = Doc.Rect.Bottom - Doc.MediaBox.Bottom;
      margins.Left = Doc.Rect.Left - Doc.MediaBox.Left;
      margins.Right = Doc.MediaBox.Right - Doc.Rect.Right;
      // A header or footer needs a band to sit in, so the matching margin must be at least
      // HalfEpsilon.
      if (haveFooter && margins.Bottom < WebAlvetor.ABCpdf13.Atoms.PDFLimits.HalfEpsilon) {
        throw new System.Exception("When specifying a footer, the page height inside the MediaBox needs to be smaller than the MediaBox height by an amount equal to the footer height.");
      }
      if (haveHeader && margins.Top < WebAlvetor.ABCpdf13.Atoms.PDFLimits.HalfEpsilon) {
        throw new System.Exception("When specifying a header, the page height inside the MediaBox needs to be smaller than the MediaBox height by an amount equal to the header height.");
      }
      // A Rect reaching outside the MediaBox yields a negative margin and is rejected.
      if (margins.Top < 0) {
        throw new System.Exception("Top Margin Cannot be less than zero.");
      }
      if (margins.Left < 0) {
        throw new System.Exception("Left Margin Cannot be less than zero.");
      }
      if (margins.Bottom < 0) {
        throw new System.Exception("Bottom Margin Cannot be less than zero.");
      }
      if (margins.Right < 0) {
        throw new System.Exception("Right Margin Cannot be less than zero.");
      }
      // All-zero margins become null. FinishRead then skips artifact marking entirely.
      if (margins.AreZero) {
        margins = null;
      }
      _margins = margins;

      //  Adjust
      Doc.HtmlOptions.Margins = margins;
      // These settings override whatever the caller set, including a fixed browser width of 800.
      Doc.HtmlOptions.AllPages = true;
      Doc.HtmlOptions.Tagged = Tagged;
      Doc.HtmlOptions.Outline = Outline;
      Doc.HtmlOptions.Header = HeaderHtml;
      Doc.HtmlOptions.Footer = FooterHtml;
      Doc.HtmlOptions.BrowserWidth = 800;
    }

    private void FinishRead() {
      //  Operations
      if (Tagged && FixBBoxes) {
        Figurizer.AddBBoxes(Doc);
      }
      if (Tagged && FixFigures) {
        this.ConvertFigureTables();
      }
      if (Outline) {
        // The visited set stops the recursion on a bookmark that is reached twice or through a
        // cycle.
        FixBookmarkParents(this.Doc, this.Doc.Bookmark, new System.Collections.Generic.HashSet<int>());
      }
      if (_margins == null) return;

      //  adjust page box
      XRect headart = null;
      XRect footart = null;
      if (!string.IsNullOrWhiteSpace(HeaderHtml)) {
        headart = this.Doc.MediaBox.Clone();
        headart.Bottom = headart.Top - _margins.Top;
      }
      if (!string.IsNullOrWhiteSpace(FooterHtml)) {
        footart = this.Doc.MediaBox.Clone();
        footart.Top = footart.Bottom + _margins.Bottom;
      }
      // Margins alone, with no header or footer, leave nothing to mark.
      if (headart == null && footart == null) {
        return;
      }
      Artifacter artifacter = new Artifacter();
      for (int i = 0; i < Doc.PageCount; i++) {
        // Each page is made current in turn to reach its page object. The page number is reset to
        // 1 afterwards.
        Doc.PageNumber = i + 1;
        WebAlvetor.ABCpdf13.Objects.Page page = (WebAlvetor.ABCpdf13.Objects.Page)Doc.ObjectSoup[Doc.Page];
        artifacter.Scan(page, headart, footart);
      }
      Doc.PageNumber = 1;
    }

    /// <summary>
    /// Merges each TD whose parent is a TD. If the children's combined box has area, some child has
    /// an Alt, and every Alt matches the one just before it, the parent takes the box, Block placement
    /// and the last Alt. The children then lose their Alt and are demoted TD to Div and Div to
    /// Span. Otherwise the parent becomes a Div.
    /// </summary>
    private void ConvertFigureTables() {
      Accessibility.Structure structure = new Accessibility.Structure(Doc);
      System.Collections.Generic.List<WebAlvetor.ABCpdf13.Elements.StructureElementElement> tds = structure.FindElementsByType("TD");
      for (int i = 0; i < tds.Count; i++) {
        WebAlvetor.ABCpdf13.Elements.StructureElementElement td = (WebAlvetor.ABCpdf13.Elements.StructureElementElement)tds[i];
        // Earlier iterations retype elements, so an entry found as TD may no longer be one.
        if (td.EntryS != "TD") continue;
        WebAlvetor.ABCpdf13.Elements.StructureElementElement p = td.EntryP as WebAlvetor.ABCpdf13.Elements.StructureElementElement;
        if (p == null || p.EntryS != "TD" || p.EntryK == null) continue;
        XRect r = new XRect();
        bool allgood = true;
        string alt = null;
        // Only structure element kids count; other kid kinds contribute no box or Alt.
        System.Collections.Generic.List<WebAlvetor.ABCpdf13.Elements.StructureElementElement> kids = new System.Collections.Generic.List<WebAlvetor.ABCpdf13.Elements.StructureElementElement>();
        foreach (WebAlvetor.ABCpdf13.Elements.Element k in p.EntryK) {
          WebAlvetor.ABCpdf13.Elements.StructureElementElement kid = k as WebAlvetor.ABCpdf13.Elements.StructureElementElement;
          if (kid != null) {
            kids.Add(kid);
          }
        }
        foreach (WebAlvetor.ABCpdf13.Elements.StructureElementElement child in kids) {
          r.Union(child.GetBBox());
          if (child.EntryAlt != null) {
            if (alt != null && child.EntryAlt != alt) {
              allgood = false;
            }
            alt = child.EntryAlt;
          }
        }
        if (r.HasArea && allgood && alt != null) {
          WebAlvetor.ABCpdf13.Elements.StructureElementElement e = p.SetBBox(r);
          e.EntryPlacement = "Block";
          p.EntryAlt = alt;
          foreach (WebAlvetor.ABCpdf13.Elements.StructureElementElement child in kids) {
            child.EntryAlt = null;
            if (child.EntryS == "TD") {
              child.EntryS = "Div";
            } else if (child.EntryS == "Div") {
              child.EntryS = "Span";
            }
          }
        } else {
          p.EntryS = "Div";
        }
      }
    }

    private static void FixBookmarkParents(Doc doc, Bookmark b, System.Collections.Generic.HashSet<int> set) {
      if (b != null) {
        if (set.Contains(b.ID)) {
          return;
        }
        set.Add(b.ID);
        foreach (Bookmark kid in b) {
          // The object casts force a reference comparison. Any kid whose Parent is not this
          // bookmark gets its Parent entry pointed at b.
          if ((object)kid.Parent != (object)b) {
            WebAlvetor.ABCpdf13.Atoms.Atom.SetItem(kid.Atom, WebAlvetor.ABCpdf13.Objects.KnownNames.Parent, new WebAlvetor.ABCpdf13.Atoms.RefAtom(b));
          }
          WebPageOperation.FixBookmarkParents(doc, kid, set);
        }
      }
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Doc _xdoc;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool _tagged;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool _outline;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _headerHtml = string.Empty;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _footerHtml = string.Empty;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private WebAlvetor.ABCpdf14.Internal.Margins _margins;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool _go;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool _fixBBoxes = true;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool _fixFigures = true;

  }
}
