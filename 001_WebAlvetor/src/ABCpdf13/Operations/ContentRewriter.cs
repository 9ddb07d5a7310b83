/*
 * Parses each page's marked-content XML into four index-aligned lists, then replays those entries
 * in document order through virtual hooks that subclasses override. Rewrite() goes through every
 * page in PageContents.PageXml, sets Doc.PageNumber to that page, fills the lists, and then walks
 * them. During the walk the indent level and the last rewritten index are kept separately for each
 * stream id. When the id changes, StreamChanging is called with the old and new ids parsed as
 * integers. The per-id dictionaries are created once per Rewrite() call, so they carry over from
 * one page to the next.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Operations {
    internal abstract class ContentRewriter {
        /// <summary>
        /// Because this constructor is private, subclasses must go through the two-argument
        /// constructor and supply contents.
        /// </summary>
        private ContentRewriter() { }
        public ContentRewriter(PageContents contents, HashSet<string> operatorsToSkip) {
            PageContents = contents;
            // The field is assigned before the check, so an instance is never built with null
            // contents.
            if(PageContents == null) throw PDFException.Transcode(new System.NullReferenceException(am.bkj(1512972541)), false);
            // A null set is allowed and means nothing is skipped.
            CommandsToSkip = operatorsToSkip;
        }

        public PageContents PageContents;
        public HashSet<string> CommandsToSkip;
        /// <summary>
        /// Each operator name in this set lowers IndentLevel by one before its entry is rewritten.
        /// </summary>
        public HashSet<string> IndentRightCommands;
        /// <summary>
        /// Each operator name in this set raises IndentLevel by one after its entry has been
        /// rewritten.
        /// </summary>
        public HashSet<string> IndentLeftCommands;
        public int IndentLevel;

        /// <summary>
        /// Holds the id value of the stream currently being replayed; null between pages.
        /// </summary>
        private string streamChanging;
        private int lastRewritten;
        /// <summary>
        /// Saved indent level for each stream id, restored when that id comes back.
        /// </summary>
        private Dictionary<string, int> indentLevel;
        private Dictionary<string, int> lastRewrittenForStream;
        /// <summary>
        /// These four lists are parallel: index i of each describes the same XML element, and id,
        /// offset or length may be null.
        /// </summary>
        private List<string> allCommands;
        private List<string> allIds;
        private List<string> allOffsets;
        private List<string> allLengths;

        /// <summary>
        /// Returns the live list for the page processed most recently, or null before Rewrite() has
        /// run.
        /// </summary>
        public List<string> Operators {
            get {
                return allCommands;
            }
        }

        public void Rewrite() {
            indentLevel = new Dictionary<string, int>();
            lastRewrittenForStream = new Dictionary<string, int>();
            foreach(var pageXmlData in PageContents.PageXml) {
                PageContents.Doc.PageNumber = pageXmlData.Key;
                getArraysFromMarkedContentList(PageContents.Doc, pageXmlData.Value.Svg);
                rewriteFromMarkedContentList(PageContents.Doc);
            }
        }

        /// <summary>
        /// Rebuilds the four lists from scratch for one page's XML. Elements whose name matches the
        /// tested value are passed over. Any other element is passed over when its first attribute
        /// is missing or empty.
        /// </summary>
        private void getArraysFromMarkedContentList(Doc doc, CompressibleString list) {
            allCommands = new List<string>();
            allIds = new List<string>();
            allOffsets = new List<string>();
            allLengths = new List<string>();
            System.IO.TextReader stringReader = null;
            XmlReader reader = null;
            try {
                stringReader = list.NewTextReader();
                XmlReaderSettings settings = new XmlReaderSettings();
                // Fragment conformance lets the text hold several top-level elements without a
                // single root.
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;
                reader = XmlReader.Create(stringReader, settings);
                while(reader.Read()) {
                    if(reader.Name.Equals(am.bkj(1512972496), StringComparison.InvariantCultureIgnoreCase)) {
                        if(reader.NodeType == XmlNodeType.Element) continue;
                        else if(reader.NodeType == XmlNodeType.EndElement) continue;
                    } else if(reader.NodeType == XmlNodeType.Element) {
                        string stream = reader.GetAttribute(am.bkj(1512972462));
                        if(stream == null || stream.Length == 0) continue;
                        string id = reader.GetAttribute(am.bkj(1512972475));
                        string offset = reader.GetAttribute(am.bkj(1512972430));
                        string length = reader.GetAttribute(am.bkj(1512972433));
                        allCommands.Add(stream);
                        allIds.Add(id);
                        allOffsets.Add(offset);
                        allLengths.Add(length);
                    } else if(reader.NodeType == XmlNodeType.EndElement) continue;
                }
            } finally {
                // The XmlReader is closed before the TextReader under it is disposed.
                if(reader != null) reader.Close();
                if(stringReader != null) stringReader.Dispose();
            }
        }

        /// <summary>
        /// Replays the collected entries. Skipped operators change neither the stream nor the
        /// indent. For example, with ids A, A, B, A: entries 0 and 1 rewrite A, entry 2 saves A's
        /// state and starts B at indent 0, and entry 3 restores A's saved state.
        /// </summary>
        private void rewriteFromMarkedContentList(Doc doc) {
            int top = allCommands.Count;
            for(int i = 0; i < top; i++) {
                string name = PageContents.GetCommand(allCommands[i]);
                if(CommandsToSkip == null || !CommandsToSkip.Contains(name)) {
                    if(IndentLeftCommands != null && IndentLeftCommands.Contains(name)) IndentLevel--;
                    string streamNameCheck = allIds[i];
                    if(streamNameCheck != this.streamChanging) {
                        if(this.streamChanging != null) {
                            indentLevel[this.streamChanging] = IndentLevel;
                            lastRewrittenForStream[this.streamChanging] = this.lastRewritten;
                        }
                        StreamChanging(this.streamChanging, streamNameCheck);
                        this.streamChanging = streamNameCheck;
                        // The null test comes first so that TryGetValue is never called with a
                        // null key, which Dictionary rejects. When no value was saved, the indent
                        // defaults to 0.
                        if(this.streamChanging == null || !indentLevel.TryGetValue(this.streamChanging, out IndentLevel)) IndentLevel = 0;
                        if(this.streamChanging == null || !lastRewrittenForStream.TryGetValue(this.streamChanging, out lastRewritten)) lastRewritten = -1;
                    }
                    // An entry is rewritten only when its index is past the last one rewritten for
                    // this stream id. The saved value persists across pages within the same
                    // Rewrite() call.
                    if(i > lastRewritten) {
                        lastRewritten = i;
                        Rewrite(doc, name, allCommands[i], allIds[i], allOffsets[i], allLengths[i]);
                        if(IndentRightCommands != null && IndentRightCommands.Contains(name)) IndentLevel++;
                    }
                }
            }

            // The state of the final stream is saved, and the hook is told the stream has ended. A
            // null new id arrives as 0.
            if(this.streamChanging != null) {
                indentLevel[this.streamChanging] = IndentLevel;
                lastRewrittenForStream[this.streamChanging] = this.lastRewritten;
            }
            StreamChanging(streamChanging, null);
            streamChanging = null;
        }

        /// <summary>
        /// A null or non-numeric id becomes 0, because TryParse leaves 0 in its output when it
        /// fails.
        /// </summary>
        private void StreamChanging(string oldID, string newID) {
            int oldIDInt = 0;
            int newIDInt = 0;
            if(oldID != null) Int32.TryParse(oldID, out oldIDInt);
            if(newID != null) Int32.TryParse(newID, out newIDInt);
            StreamChanging(oldIDInt, newIDInt);
        }

        public virtual void StreamChanging(int oldID, int newID) { }

        /// <summary>
        /// Parses id, offset and length, using 0 when parsing fails. The raw operator value goes
        /// into the integer overload's command parameter and the resolved name goes into its op
        /// parameter.
        /// </summary>
        public virtual void Rewrite(Doc doc, string command, string op, string id, string offset, string length) {
            int idInt = 0;
            int offsetInt = 0;
            int lengthInt = 0;
            Int32.TryParse(id, out idInt);
            Int32.TryParse(offset, out offsetInt);
            Int32.TryParse(length, out lengthInt);
            Rewrite(doc, op, command, idInt, offsetInt, lengthInt);
        }

        /// <summary>
        /// Default hook that does nothing; subclasses override it to act on each entry.
        /// </summary>
        public virtual void Rewrite(Doc doc, string command, string op, int id, int offset, int length) { }
    }

}
