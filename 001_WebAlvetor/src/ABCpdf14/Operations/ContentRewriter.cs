/*
 * Walks the operator records that each page's content XML lists and passes each operator to
 * overridable Rewrite methods, one page at a time. _parse fills four index-aligned lists from the
 * XML elements. _rewrite then walks those lists, skipping listed commands and tracking an indent
 * level. The indent level and the index of the last handled operator are kept per stream id across
 * pages. StreamChanging is raised whenever the stream id changes, and once more with a new id of 0
 * after each page.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Operations {
  unsafe internal abstract class ContentRewriter {
    public PageContents PageContents;
    public HashSet<string> CommandsToSkip;
    public HashSet<string> IndentRightCommands;
    public HashSet<string> IndentLeftCommands;
    public int IndentLevel;
    string _lastid;
    int _lastoperatorid;
    /// <summary>
    /// Indent level saved for each stream id when that stream is left, and restored when it is met
    /// again.
    /// </summary>
    Dictionary<string, int> _indentlevels;
    /// <summary>
    /// Index of the last operator handled in each stream id; operators at or below it are not
    /// rewritten again when the stream resumes.
    /// </summary>
    Dictionary<string, int> _lastids;
    /// <summary>
    /// _operators, _ids, _offsets and _lengths are parallel, so entry i of each describes the same
    /// operator; a missing attribute is stored as null.
    /// </summary>
    List<string> _operators;
    List<string> _ids;
    List<string> _offsets;
    List<string> _lengths;
    ContentRewriter() {
    }
    /// <summary>
    /// Throws when contents is null. operatorsToSkip may be null, and then no command is skipped.
    /// </summary>
    public ContentRewriter(PageContents contents, HashSet<string> operatorsToSkip) {
      this.PageContents = contents;
      if (this.PageContents == null) {
        throw PDFException.Transcode(new NullReferenceException("Arg_PageContentsMissing"), true);
      }
      this.CommandsToSkip = operatorsToSkip;
    }
    public List<string> Operators {
      get {
        return this._operators;
      }
    }
    public void Rewrite() {
      // These are created once per call, not once per page, so a stream id that appears on several
      // pages keeps its indent level and position.
      _indentlevels = new Dictionary<string, int>();
      _lastids = new Dictionary<string, int>();
      foreach (KeyValuePair<int, global::WebAlvetor.ABCpdf14.Operations.PageContents.PageXmlData> pageXml in this.PageContents.PageXml) {
        // Set before parsing so that Doc's current page matches the data the Rewrite overrides
        // receive.
        this.PageContents.Doc.PageNumber = pageXml.Key;
        _parse(this.PageContents.Doc, pageXml.Value.Svg);
        _rewrite(this.PageContents.Doc);
      }
    }
    void _parse(Doc doc, CompressibleString xml) {
      _operators = new List<string>();
      _ids = new List<string>();
      _offsets = new List<string>();
      _lengths = new List<string>();
      System.IO.TextReader rdr = null;
      XmlReader xmlRdr = null;
      try {
        rdr = xml.NewTextReader();
        XmlReaderSettings rdrSettings = new XmlReaderSettings();
        // Fragment level lets the data hold several top-level elements.
        rdrSettings.ConformanceLevel = ConformanceLevel.Fragment;
        rdrSettings.IgnoreWhitespace = true;
        rdrSettings.IgnoreComments = true;
        xmlRdr = XmlReader.Create(rdr, rdrSettings);
        while (xmlRdr.Read()) {
          // ContentData wrapper elements carry no operator and are passed over, both start and end
          // tags.
          if (xmlRdr.Name.Equals("ContentData", StringComparison.InvariantCultureIgnoreCase)) {
            continue;
          }
          switch (xmlRdr.NodeType) {
            case XmlNodeType.Element: {
                string op = xmlRdr.GetAttribute("op");
                // Only elements with a non-empty op attribute become entries; other elements are
                // ignored.
                if ((op != null) && (op.Length > 0)) {
                  string id = xmlRdr.GetAttribute("id");
                  string offset = xmlRdr.GetAttribute("offset");
                  string length = xmlRdr.GetAttribute("length");
                  _operators.Add(op);
                  _ids.Add(id);
                  _offsets.Add(offset);
                  _lengths.Add(length);
                }
                break;
              }
            case XmlNodeType.EndElement: {
                continue;
              }
          }
        }
      } finally {
        if (xmlRdr != null) {
          xmlRdr.Close();
        }
        if (rdr != null) {
          rdr.Dispose();
        }
      }
    }
    void _rewrite(Doc doc) {
      int count = _operators.Count;
      for (int i = 0; i < count; i++) {
        // The command name comes from the operator text via PageContents.GetCommand, and the skip
        // and indent sets are matched against it.
        string command = PageContents.GetCommand(_operators[i]);
        if (CommandsToSkip != null && CommandsToSkip.Contains(command)) {
          continue;
        }
        // The level drops before the operator is handled, so a closing command sits at the outer
        // level. The matching rise below comes after, so only the following operators are
        // indented.
        if (IndentLeftCommands != null && IndentLeftCommands.Contains(command)) {
          IndentLevel--;
        }
        string id = _ids[i];
        // On a stream change, the old stream's state is stored and the new stream's state is
        // restored. A stream with no stored state resets to indent 0 and last index -1.
        if (id != _lastid) {
          if (_lastid != null) {
            _indentlevels[_lastid] = IndentLevel;
            _lastids[_lastid] = _lastoperatorid;
          }
          _streamChanging(_lastid, id);
          _lastid = id;
          if (_lastid == null || !_indentlevels.TryGetValue(_lastid, out IndentLevel)) {
            IndentLevel = 0;
          }
          if (_lastid == null || !_lastids.TryGetValue(_lastid, out _lastoperatorid)) {
            _lastoperatorid = -1;
          }
        }

        // Example: if stream 7 stopped at index 12 and resumes here at i = 10, operators 10 to 12
        // are passed over and handling continues at 13.
        if (i <= _lastoperatorid) {
          continue;
        }
        _lastoperatorid = i;

        Rewrite(doc, command, _operators[i], _ids[i], _offsets[i], _lengths[i]);

        if (IndentRightCommands != null && IndentRightCommands.Contains(command)) {
          IndentLevel++;
        }
      }
      // The last stream's state is saved too, so a stream met again on a later page resumes.
      if (_lastid != null) {
        _indentlevels[_lastid] = IndentLevel;
        _lastids[_lastid] = _lastoperatorid;
      }
      // Ends the page's last stream with a new id of 0. _lastid is then cleared so the next page
      // begins with a stream change.
      _streamChanging(_lastid, null);
      _lastid = null;
    }

    void _streamChanging(string oldID, string newID) {
      // Ids that are null or not integers are passed on as 0.
      int ioldID = 0;
      int inewID = 0;
      if (oldID != null) {
        int.TryParse(oldID, out ioldID);
      }
      if (newID != null) {
        int.TryParse(newID, out inewID);
      }
      StreamChanging(ioldID, inewID);
    }

    /// <summary>
    /// Called when a change in StreamID occurs.
    /// </summary>
    public virtual void StreamChanging(int oldID, int newID) {
    }
    /// <summary>
    /// Converts the string attributes to integers, using 0 for any that are missing or unparsable,
    /// and forwards them to the integer overload. The integer overload does nothing unless
    /// overridden.
    /// </summary>
    public virtual void Rewrite(Doc doc, string command, string op, string id, string offset, string length) {
      int i_id = 0;
      int i_offset = 0;
      int i_length = 0;
      int.TryParse(id, out i_id);
      int.TryParse(offset, out i_offset);
      int.TryParse(length, out i_length);
      Rewrite(doc, op, command, i_id, i_offset, i_length);
    }
    public virtual void Rewrite(Doc doc, string command, string op, int id, int offset, int length) {
    }
  }
}
