/*
 * Builds parsed content arrays for PDF pages and for the content streams reachable from them:
 * annotation appearance streams, form XObjects named by Do and pattern streams named by scn/SCN.
 * The AddPages overloads and AddContentStream feed _addPage, _addAnnotation and _addContentStream,
 * and these all end in _addIndirect. _addIndirect stores the array under its owner and follows the
 * references it finds back through _addContentStream. The _completed set of object IDs stops any
 * object from being handled twice, which also ends cycles. Settings are read during traversal, so
 * they must be set before the Add calls. Failures are written to Log instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Operations {
  /// <summary>
  /// Object to add one or more pages and associated content objects to <see cref="Contents" />.
  /// </summary>
  [System.ComponentModel.Category("Component")]
  [System.ComponentModel.Description("Object to extract content stream arrays from one or more pages and related objects.")]
  unsafe public sealed class ContentStreamOperation {
    /// <summary>
    /// IDs of every page, annotation and content stream already taken up; shared by all Add calls
    /// on this instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    HashSet<int> _completed = new HashSet<int>();
    /// <summary>
    /// Passed to PageContentUtilities.PageNeedsDeInline for each page and kept for the life of the
    /// instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    HashSet<int> _annotsSnapshot = new HashSet<int>();
    /// <summary>
    /// Makes preflight run at most once per instance, however many Add calls are made.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool _didPreflight;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Doc _doc;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Dictionary<IndirectObject, ArrayAtom> _arrayAtoms = new Dictionary<IndirectObject, ArrayAtom>();
    /// <summary>
    /// Per-owner offset and layer data. _sequence below caches the entry used last, so repeated
    /// lookups for one owner skip the dictionary.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Dictionary<IndirectObject, Sequence> _sequences = new Dictionary<IndirectObject, Sequence>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Sequence _sequence;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool _externalizeImages;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool _preflight;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool _includeAnnotations;
    /// <summary>
    /// Maps each visited annotation to the appearance streams found for it; an annotation without
    /// appearances gets an empty list.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Dictionary<Annotation,List<StreamObject>> _pages2Aps=new Dictionary<Annotation,List<StreamObject>>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool _updateAPs;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool _includeFormXObjects;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool _includePatterns;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool _includeOffsets;
    /// <summary>
    /// AP entries examined for each annotation, in this order: normal, rollover and down
    /// appearances.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    string[] _apTypesList = new string[] { "N", "R", "D" };

    /// <summary>
    /// Invoked once _addIndirect has stored an owner's array and followed its form XObjects and
    /// patterns, so nested streams are reported before the stream that uses them. It is not invoked
    /// when the array could not be built.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Action<IndirectObject> OnAdded;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    StringBuilder _logText;

    ContentStreamOperation() {
    }

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    /// <param name="doc">Document for which to extract data.</param>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Contents constructor.")]
    public ContentStreamOperation(Doc doc) {
      if (doc == null) {
        throw PDFException.Transcode(new ArgumentNullException("Arg_DocMissing"), true);
      }
      this._doc = doc;

      // IncludeOffsets is not set here and so starts false.
      ExternalizeImages = false;
      Preflight = true;
      IncludeAnnotations = true;
      UpdateAnnotationAppearances = true;
      IncludeFormXObjects = true;
      IncludePatterns = true;
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Doc Doc {
      get {
        return _doc;
      }
    }
    /// <summary>
    /// Specifies whether images and masks should be externalized.
    /// </summary>
    public bool ExternalizeImages {
      get {
        return _externalizeImages;
      }
      set {
        _externalizeImages = value;
      }
    }
    /// <summary>
    /// Specifies whether objects should be preflighted (resolved and expanded) to aid in indirect object detection.
    /// </summary>
    public bool Preflight {
      get {
        return _preflight;
      }
      set {
        _preflight = value;
      }
    }
    /// <summary>
    /// Specifies whether annotations should be included.
    /// </summary>
    public bool IncludeAnnotations {
      get {
        return _includeAnnotations;
      }
      set {
        _includeAnnotations = value;
      }
    }
    /// <summary>
    /// When true, updates annotation appearance.
    /// </summary>
    public bool UpdateAnnotationAppearances {
      get {
        return _updateAPs;
      }
      set {
        _updateAPs = value;
      }
    }
    /// <summary>
    /// When true, includes objects referenced in FormXObject resource dictionaries.
    /// </summary>
    public bool IncludeFormXObjects {
      get {
        return _includeFormXObjects;
      }
      set {
        _includeFormXObjects = value;
      }
    }
    /// <summary>
    /// When true, includes objects referenced in Pattern dictionaries.
    /// </summary>
    public bool IncludePatterns {
      get {
        return _includePatterns;
      }
      set {
        _includePatterns = value;
      }
    }
    /// <summary>
    /// When true, includes StreamID and character offsets for content operations.
    /// </summary>
    public bool IncludeOffsets {
      get {
        return _includeOffsets;
      }
      set {
        _includeOffsets = value;
      }
    }
    /// <summary>
    /// Gets a dictionary of available ArrayAtoms.
    /// </summary>
    /// <remarks>Dictionary key is owning indirect object.</remarks>
    public IDictionary<IndirectObject, ArrayAtom> ArrayAtoms {
      get {
        return _arrayAtoms;
      }
    }
    /// <summary>
    /// Forgets the stored array and offset data for owner, including the cached _sequence. The
    /// owner's ID stays in the completed set, so later Add calls will not rebuild it.
    /// </summary>
    internal void RemoveOwner(IndirectObject owner) {
      ArrayAtoms.Remove(owner);
      _sequences.Remove(owner);
      if (_sequence != null && _sequence.Owner == owner) {
        _sequence = null;
      }
    }
    /// <summary>
    /// Returns the owner's Sequence, creating and registering an empty one on first request, and
    /// caches it as _sequence.
    /// </summary>
    Sequence _getSequence(IndirectObject owner) {
      if (_sequence != null && _sequence.Owner == owner) {
        return _sequence;
      }
      Sequence s = null;
      _sequences.TryGetValue(owner, out s);
      if (s == null) {
        s = new Sequence();
        s.Owner = owner;
        _sequences[owner] = s;
      }
      _sequence = s;
      return s;
    }
    /// <summary>
    /// Get dictionary of available annotation appearance streams.
    /// </summary>
    /// <remarks>Dictionary key is an annotation.</remarks>
    public IDictionary<Annotation, List<StreamObject>> AnnotationAPs {
      get {
        return _pages2Aps;
      }
    }
    /// <summary>
    /// Defines the set of appearance states through which the stream is initially traversed.
    /// </summary>
    internal string[] AppearanceTypes {
      get {
        return _apTypesList;
      }
      set {
        _apTypesList = value;
      }
    }
    /// <summary>
    /// Gets or sets a log object.
    /// </summary>
    public StringBuilder Log {
      get {
        return _logText;
      }
      set {
        _logText = value;
      }
    }

    /// <summary>
    /// Extract content arrays for pages specified in <see cref="Doc.PageCount" />.
    /// </summary>
    public void AddPages() {
      // A document with no pages is a no-op rather than an error.
      int count = this.Doc.PageCount;
      if (count > 0) {
        AddPages(1, count);
      }
    }

    /// <summary>
    /// Extract content array for specified page.
    /// </summary>
    public void AddPages(int pageNumber) {
      if (pageNumber < 1 || pageNumber > this.Doc.PageCount) {
        throw PDFException.Transcode(new ArgumentOutOfRangeException("Arg_PageNumberOutOfRange", pageNumber, "Arg_PagesMissing"), true);
      }
      AddPages(pageNumber, pageNumber);
    }

    /// <summary>
    /// Extract content arrays for specified page and layers.
    /// </summary>
    public void AddPages(int pageNumber, StreamObject[] layers) {
      if (pageNumber < 1 || pageNumber > this.Doc.PageCount) {
        throw PDFException.Transcode(new ArgumentOutOfRangeException("Arg_PageNumberOutOfRange", pageNumber, "Arg_PagesMissing"), true);
      }
      // The given layers replace the page's own layer list. If the page was already handled,
      // nothing happens.
      _addPages(pageNumber, pageNumber, layers);
    }

    /// <summary>
    /// Extract content arrays for specified pages.
    /// </summary>
    /// <param name="startPageNumber">First page from which to extract content arrays.</param>
    /// <param name="endPageNumber">Last page from which to extract content arrays.</param>
    public void AddPages(int startPageNumber, int endPageNumber) {
      int count = this.Doc.PageCount;
      if (startPageNumber < 1 || startPageNumber > count) {
        throw PDFException.Transcode(new ArgumentOutOfRangeException("Arg_StartPageNumberOutOfRange", startPageNumber, "Arg_PagesMissing"), true);
      }
      if (endPageNumber < startPageNumber || endPageNumber > count) {
        throw PDFException.Transcode(new ArgumentOutOfRangeException("Arg_EndPageNumberOutOfRange", endPageNumber, "Arg_ReferToPageCount"), true);
      }
      _addPages(startPageNumber, endPageNumber, null);
    }
    /// <summary>
    /// Determines if an indirect object has already been included.
    /// </summary>
    public bool Seen(IndirectObject io) {
      // Covers pages, annotations and content streams taken up so far, matched by object ID.
      return _completed.Contains(io.ID);
    }
    /// <summary>
    /// Extract content array for a stream object.
    /// </summary>
    public void AddContentStream(StreamObject stream) {
      _addContentStream(stream);
    }

    /// <summary>
    /// Maps an offset in an owner's content text to the stream that holds it, and requires
    /// IncludeOffsets. For an owner that is not a page, the owner itself is the stream (null if it
    /// is not one) and the offset is unchanged.
    /// </summary>
    public Tuple<StreamObject, int> GetStreamAndOffset(IndirectObject owner, int offset, int length) {
      if (!IncludeOffsets) {
        throw new Exception();
      }
      if (!(owner is Page)) {
        return new Tuple<StreamObject, int>(owner as StreamObject, offset);
      }
      var sq = _getSequence(owner);
      int start = 0;
      // Page offsets run over the layers one after another, and each layer starts one past the
      // previous extent. Example: Lengths [100, 50] gives layer 0 the range 0 to 99 and gives
      // layer 1 a start of 101 with extent 151. Offset 120 with length 10 therefore returns layer
      // 1 at offset 19.
      for (int i = 0; i < sq.Lengths.Length; i++) {
        int extent = start + sq.Lengths[i];
        if (offset < extent) {
          // A range running past the end of its layer throws, as does an offset beyond every
          // layer.
          if (offset + length > extent) {
            throw new Exception();
          }
          return new Tuple<StreamObject, int>(sq.Layers[i], offset - start);
        }
        start = extent + 1;
      }
      throw new Exception();
    }

    /// <summary>
    /// Returns the start and length of an operator together with its operands in the owner's
    /// content text. Offsets is indexed like the array, so the span runs from the first operand's
    /// offset to the end of the operator's text. Example: for 1 0 0 RG at index 3 with 3 operands,
    /// start is Offsets[0] and the end is Offsets[3] + 2. Offsets exist only if IncludeOffsets was
    /// on when the array was built.
    /// </summary>
    public Tuple<int, int> GetPositionAndLength(IndirectObject owner, ArrayAtom array, int index) {
      var sq = _getSequence(owner);
      var op = (OpAtom)array[index];
      int nparams = OpAtom.GetParameters(array, index).Length;
      int start = sq.Offsets[index - nparams];
      int end = sq.Offsets[index] + op.Text.Length;
      return new Tuple<int, int>(start, end - start);
    }
    void _addPages(int startPageNumber, int endPageNumber, StreamObject[] contentHint) {
      // Preflight runs over the whole document before the first page is processed.
      if (Preflight && !_didPreflight) {
        _didPreflight = true;
        PageContentUtilities.DoPreflight(this.Doc);
      }
      for (int pageNumber = startPageNumber; pageNumber <= endPageNumber; pageNumber++) {
        // PageNumber is set first so that Doc.Page refers to this page, whose object is then
        // fetched from the soup. Doc is left on the last page of the range.
        this.Doc.PageNumber = pageNumber;
        Page pg = (Page)this.Doc.ObjectSoup[this.Doc.Page];
        _addPage(pg, contentHint);
      }
    }

    void _addPage(Page pg, StreamObject[] contentHint) {
      // The page is marked done before any work, so a page whose content fails is not retried by
      // later calls.
      if (pg == null || _completed.Contains(pg.ID)) {
        return;
      }
      _completed.Add(pg.ID);
      // With ExternalizeImages on, pages that PageNeedsDeInline reports are DeInlined before their
      // content is parsed.
      if (ExternalizeImages && PageContentUtilities.PageNeedsDeInline(pg, IncludeAnnotations, _annotsSnapshot)) {
        pg.DeInline(true);
      }
      try {
        if (contentHint == null) {
          contentHint = pg.GetLayers();
        }
        _addIndirect(pg, null, contentHint);
        // Layers and their lengths are kept so that GetStreamAndOffset can map page-wide offsets
        // back to a single layer.
        if (IncludeOffsets) {
          var sq = _getSequence(pg);
          sq.Layers = contentHint;
          sq.Lengths = pg.GetContentDataLengths(contentHint);
        }
      } catch (Exception ex) {
        _log(string.Format("Warning: failed to get content data for page {0} ({1}).", pg.ID, ex.Message));
      }
      // Annotations are still visited if the page content failed above.
      if (!IncludeAnnotations) {
        return;
      }
      foreach (Annotation a in pg.GetAnnotations()) {
        _addAnnotation(a);
      }
    }
    void _addAnnotation(Annotation a) {
      if (a == null || _completed.Contains(a.ID)) {
        return;
      }
      _completed.Add(a.ID);

      List<StreamObject> appearanceStreams = new List<StreamObject>();
      // Registered before the AP lookup, so annotations with no appearance still appear in
      // AnnotationAPs with an empty list.
      _pages2Aps[a] = appearanceStreams;
      Atom ap = a.Resolve(Atom.GetItem(a.Atom, "AP"));
      // With no AP entry and UpdateAnnotationAppearances on, an appearance is generated once and
      // the entry is read again. If there is still none, the annotation adds nothing.
      if (ap == null && UpdateAnnotationAppearances) {
        a.UpdateAppearance();
        ap = a.Resolve(Atom.GetItem(a.Atom, "AP"));
      }
      if (ap == null) {
        return;
      }

      foreach (string apType in AppearanceTypes) {
        Atom atomApTypeCand = Atom.GetItem(ap, apType);
        // An AP entry is either a stream itself or a dictionary of named states, each of them a
        // stream. Every stream found is both parsed and recorded for the annotation, and a state
        // that does not resolve to a stream is logged.
        StreamObject apStream = a.ResolveObj(atomApTypeCand) as StreamObject;
        if (apStream != null) {
          _addAnnotationContent(apStream);
          appearanceStreams.Add(apStream);
        } else {
          DictAtom states = a.Resolve(atomApTypeCand) as DictAtom;
          if (states != null) {
            foreach (KeyValuePair<string, Atom> item in states) {
              apStream = a.ResolveObj(item.Value) as StreamObject;
              if (apStream == null) {
                _log(string.Format("Warning: AP {0} {1} missing.", a.ID, item.Key));
              } else {
                _addAnnotationContent(apStream);
                appearanceStreams.Add(apStream);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// This helper and _addContentStreamData only forward to _addContentStream.
    /// </summary>
    void _addAnnotationContent(StreamObject o) {
      _addContentStream(o);
    }

    void _addContentStreamData(StreamObject o) {
      _addContentStream(o);
    }

    void _addContentStream(StreamObject o) {
      // Null and already-handled streams are ignored. The stream is its own owner, and only its
      // single layer is parsed.
      if (o == null || _completed.Contains(o.ID)) {
        return;
      }
      _completed.Add(o.ID);
      _addIndirect(o, o, null);
    }
    /// <summary>
    /// Builds the content array for owner from contentHint alone when it is given, otherwise from
    /// the layers, and also collects atom offsets when IncludeOffsets is on. If parsing throws, the
    /// message is logged and nothing is stored for the owner.
    /// </summary>
    void _addIndirect(IndirectObject owner, StreamObject contentHint, StreamObject[] layersHint) {
      ArrayAtom contentArray;
      IList<int> offsetsData = null;
      try {
        if (contentHint != null) {
          contentArray = IncludeOffsets ? ArrayAtom.FromContentLayer(contentHint, out offsetsData) : ArrayAtom.FromContentLayer(contentHint);
        } else {
          contentArray = IncludeOffsets ? ArrayAtom.FromContentLayers(layersHint, out offsetsData) : ArrayAtom.FromContentLayers(layersHint);
        }
      } catch (Exception ex) {
        _log(ex.Message);
        return;
      }
      var sq = _getSequence(owner);
      _arrayAtoms[owner] = contentArray;
      sq.Array = contentArray;
      sq.Offsets = offsetsData;

      if (IncludeFormXObjects) {
        var xobjects = new HashSet<string>();
        // Names come from Do operands and are resolved as XObject resources. Only form XObjects
        // among the results are followed.
        var gsCmds = OpAtom.Find(contentArray, "Do");
        for (int mi = 0; mi < gsCmds.Count; mi++) {
          var gsparams = OpAtom.GetParameters(contentArray, gsCmds[mi].Item2);
          if (gsparams == null) {
            _log(string.Format("Warning: Do arguments {1} missing from stream {0}.", owner.ID, gsCmds[mi].Item2));
            continue;
          }
          // The first operand is taken as the XObject name.
          xobjects.Add(((NameAtom)gsparams[0]).Text);
        }
        if (xobjects.Count > 0) {
          var xs = new Dictionary<string, Atom>();
          // All XObject resources visible to the owner are gathered into xs by name, then looked
          // up for each name used.
          owner.GetResourcesByType(owner.ID, "XObject", false, false, false, true, new HashSet<int>(), null, xs);
          foreach (string name in xobjects) {
            Atom xs_x = null;
            xs.TryGetValue(name, out xs_x);
            IndirectObject gsxo = owner.ResolveObj(xs_x);
            // Names that do not resolve to a stream are logged; streams that are not form XObjects
            // are passed over silently.
            if (gsxo == null || !(gsxo is StreamObject)) {
              _log(string.Format("Warning: name {1} missing from stream {0}.", owner.ID, name));
              continue;
            }
            if (gsxo is FormXObject) {
              // Followed through _addContentStream, so nested forms are handled depth first and
              // the completed set stops loops.
              _addAnnotationContent((StreamObject)gsxo);
            }
          }
        }


      }

      //find all patterns - scn
      {
        if (IncludePatterns) {
          var pattern = new HashSet<string>();
          var pCmds = OpAtom.Find(contentArray, "scn", "SCN");
          for (int mi = 0; mi < pCmds.Count; mi++) {
            // The operand just before scn/SCN. A number means a plain colour, not a pattern, so it
            // is ignored. Anything other than a name is logged.
            Atom pparam = pCmds[mi].Item2 > 0 ? contentArray[pCmds[mi].Item2 - 1] : null;
            if (pparam is NumAtom) {
              continue;
            }
            if ((!(pparam is NameAtom))) {
              _log(string.Format("Warning: pattern arguments {1} missing from stream {0}.", owner.ID, pCmds[mi].Item2));
              continue;
            }
            pattern.Add(((NameAtom)pparam).Text);
          }
          if (pattern.Count > 0) {
            var pts = new Dictionary<string, Atom>();
            owner.GetResourcesByType(owner.ID, "Pattern", false, false, false, true, new HashSet<int>(), null, pts);
            foreach (string name in pattern) {
              Atom pts_p2 = null;
              pts.TryGetValue(name, out pts_p2);
              IndirectObject pto = owner.ResolveObj(pts_p2);
              if (pto == null) {
                _log(string.Format("Warning: name {1} missing from stream {0}.", owner.ID, name));
                continue;
              }
              // Patterns that are not streams are passed over without a log entry. A stream
              // lacking PatternType is logged and not followed.
              if (!(pto is StreamObject)) {
                continue;
              }
              if (Atom.GetItem(pto.Atom, "PatternType") == null) {
                _log(string.Format("Warning: unrecognized object referenced by name {1} in stream {0}.", owner.ID, name));
                continue;
              }
              _addContentStreamData((StreamObject)pto);
            }
          }
        }
        if (OnAdded != null) {
          OnAdded(owner);
        }
      }
    }
    /// <summary>
    /// Log is created on first use unless the caller supplied one, and each message takes its own
    /// line.
    /// </summary>
    void _log(string message) {
      if (Log == null) {
        Log = new StringBuilder();
      }
      Log.AppendLine(message);
    }
    /// <summary>
    /// Offset data for one owner. Array and Offsets are set for each owner whose array was built,
    /// with Offsets left null when IncludeOffsets is off. Layers and Lengths are set only for
    /// pages, and only with IncludeOffsets on.
    /// </summary>
    internal class Sequence {
      IndirectObject _owner;
      ArrayAtom _array;
      IList<int> _offsets;
      StreamObject[] _layers;
      int[] _lengths;
      public Sequence() {
      }
      public IndirectObject Owner {
        get {
          return _owner;
        }
        set {
          _owner = value;
        }
      }
      public ArrayAtom Array {
        get {
          return _array;
        }
        set {
          _array = value;
        }
      }
      public IList<int> Offsets {
        get {
          return _offsets;
        }
        set {
          _offsets = value;
        }
      }
      public StreamObject[] Layers {
        get {
          return _layers;
        }
        set {
          _layers = value;
        }
      }
      public int[] Lengths {
        get {
          return _lengths;
        }
        set {
          _lengths = value;
        }
      }
    }
  }
}
