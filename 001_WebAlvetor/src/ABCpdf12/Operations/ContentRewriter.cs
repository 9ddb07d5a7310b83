/*
 * Serves as a base for classes that replay a page's content operators one by one. Rewrite reads
 * each page's XML markup, collecting, for every element with an operator attribute, that operator
 * plus its stream id, offset and length. It then passes them in order to the virtual Rewrite
 * overloads. For each stream it keeps the indent level and the last list index handled, so
 * switching streams restores their state, and StreamChanging is called at each switch.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Operations {
	internal abstract class ContentRewriter {
		public HashSet<string> CommandsToSkip;
		public HashSet<string> IndentRightCommands;
		public HashSet<string> IndentLeftCommands;
		public int IndentLevel;
		public PageContents PageContents;
		//
		private string _streamID;
		private int _lastStreamOffset;
		private Dictionary<string, int> _streamIndents;
		private Dictionary<string, int> _streamOffset;
		private List<string> _ops;
		private List<string> _xml_id;
		private List<string> _xml_offset;
		private List<string> _xml_length;

		private ContentRewriter() {
		}

		public ContentRewriter(PageContents contents, HashSet<string> operatorsToSkip) {
			PageContents = contents;
			// A null contents object is rejected at construction, since every rewrite reads pages
			// from it.
			if (PageContents == null) throw PDFException.Transcode(new NullReferenceException(am.bkj(1512972541)), false);
			CommandsToSkip = operatorsToSkip;
		}

		public List<string> Operators {
			get {
				return _ops;
			}
		}

		public void Rewrite() {
			// Saved stream state is reset once per call, not per page, so a stream id seen on an
			// earlier page resumes from its saved index and indent.
			_streamIndents = new Dictionary<string, int>();
			_streamOffset = new Dictionary<string, int>();
			foreach (var kvp in PageContents.PageXml) {
				PageContents.Doc.PageNumber = kvp.Key;
				Rewrite(PageContents.Doc, kvp.Value.Svg);
				Rewrite(PageContents.Doc);
			}
		}

		private void Rewrite(Doc doc, CompressibleString cs) {
			_ops = new List<string>();
			_xml_id = new List<string>();
			_xml_offset = new List<string>();
			_xml_length = new List<string>();
			System.IO.TextReader reader = null;
			XmlReader r = null;
			try {
				reader = cs.NewTextReader();
				XmlReaderSettings s = new XmlReaderSettings();
				// Fragment conformance lets the markup hold several top-level elements.
				s.ConformanceLevel = ConformanceLevel.Fragment;
				s.IgnoreWhitespace = true;
				s.IgnoreComments = true;
				r = XmlReader.Create(reader, s);

				while (r.Read()) {
					string name = r.Name;
					// Start and end tags with this name are skipped, and other node types with it
					// add nothing either.
					if (name.Equals(am.bkj(1512972496), StringComparison.InvariantCultureIgnoreCase)) {
						if (r.NodeType == XmlNodeType.Element) continue;
						if (r.NodeType == XmlNodeType.EndElement) continue;
					}
					else {
						switch (r.NodeType) {
						default: continue;
						case XmlNodeType.Element:
							string cnn = r.GetAttribute(am.bkj(1512972462));
							// Elements without a non-empty operator attribute are not recorded;
							// the other three attributes may be null.
							if (cnn == null || cnn.Length == 0) continue;
							string sid = r.GetAttribute(am.bkj(1512972475));
							string soff = r.GetAttribute(am.bkj(1512972430));
							string slen = r.GetAttribute(am.bkj(1512972433));
							_ops.Add(cnn);
							_xml_id.Add(sid);
							_xml_offset.Add(soff);
							_xml_length.Add(slen);
							break;
						case XmlNodeType.Text:
						case XmlNodeType.Comment:
							continue;
						}
					}
				}
			}
			finally {
				if (r != null) r.Close();
				if (reader != null) reader.Dispose();
			}
		}

		private void Rewrite(Doc docB) {
			int c = _ops.Count;
			for (int i = 0; i < c; i++) {
				string command = PageContents.GetCommand(_ops[i]);
				// Skipped commands change neither the indent nor the stream tracking.
				if (CommandsToSkip != null && CommandsToSkip.Contains(command)) continue;
				if (IndentLeftCommands != null && IndentLeftCommands.Contains(command)) IndentLevel--;
			
				string thisStreamID = _xml_id[i];
				// On a stream change, the old stream's indent and last index are saved and the new
				// stream's are restored, or set to 0 and -1 if it has none.
				if (thisStreamID != _streamID) {
					if (_streamID != null) {
						_streamIndents[_streamID] = IndentLevel;
						_streamOffset[_streamID] = _lastStreamOffset;
					}
					StreamChanging(_streamID, thisStreamID);
					_streamID = thisStreamID;
					if (_streamID == null || !_streamIndents.TryGetValue(_streamID, out IndentLevel)) IndentLevel = 0;
					if (_streamID == null || !_streamOffset.TryGetValue(_streamID, out _lastStreamOffset)) _lastStreamOffset = -1;
				}

				// Only list positions past the saved index are forwarded, so each position is
				// handled once per stream.
				if (i > _lastStreamOffset) {
					_lastStreamOffset = i;
					Rewrite(docB, command, _ops[i], _xml_id[i], _xml_offset[i], _xml_length[i]);
					if (IndentRightCommands != null && IndentRightCommands.Contains(command)) IndentLevel++;
				}
			}
			if (_streamID != null) {
				_streamIndents[_streamID] = IndentLevel;
				_streamOffset[_streamID] = _lastStreamOffset;
			}
			// A final StreamChanging to 0 marks the end of the page.
			StreamChanging(_streamID, null);
			_streamID = null;
		}

		private void StreamChanging(string oldID, string newID) {
			int oi = 0, ni = 0;
			// Null or non-numeric ids become 0.
			if (oldID != null) Int32.TryParse(oldID, out oi);
			if (newID != null) Int32.TryParse(newID, out ni);
			StreamChanging(oi, ni);
		}

		public virtual void StreamChanging(int oldID, int newID) {
		}

		public virtual void Rewrite(Doc doc, string command, string op, string id, string offset, string length) {
			int idr = 0, offr = 0, lenr = 0;
			// Failed parses leave the value at 0.
			Int32.TryParse(id, out idr);
			Int32.TryParse(offset, out offr);
			Int32.TryParse(length, out lenr);
			Rewrite(doc, op, command, idr, offr, lenr);
		}

		public virtual void Rewrite(Doc doc, string command, string op, int id, int offset, int length) { }
	}

}
