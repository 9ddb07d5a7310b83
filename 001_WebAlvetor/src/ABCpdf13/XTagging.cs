/*
 * Writes PDF marked-content tags into page content and collects structure class and role
 * definitions for one document. Open pushes a tag onto a stack and adds a BDC layer to the current
 * page. Close checks that the tag is on top, adds EMC and pops it. Every Open and Close first
 * calls SyncPage, which moves the open tags onto whatever page the document has made current.
 * Finish requires an empty stack and then merges Classes and Roles into the document's structure
 * tree.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations.Accessibility;
using WebAlvetor.ABCpdf14.Internal.Drawing;

namespace WebAlvetor.ABCpdf13;

internal sealed class XTagging {

	[DebuggerDisplay("Page# {PageNumber} Rect \"{Rect}\"")]
	internal struct Focus {
		public StructureElementElement Element;
		public int KidIndex;
		public int PageNumber;
		public RectV Rect;
		public Focus(StructureElementElement element, int pageNumber, in RectV rect) {
			Element = element;
			// KidIndex is the element's current kid count, so later content goes after the
			// existing kids; a null EntryK counts as 0.
			KidIndex = element.EntryK != null ? element.EntryK.Count : 0;
			PageNumber = pageNumber;
			Rect = rect;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Doc _doc;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Page _page = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal List<Tag> _stack = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Structure _structure = null;

	/// <summary>
	/// Assign adds one entry per call, so the same element can appear several times with different
	/// pages or rects.
	/// </summary>
	internal List<Focus> Focii = new();

	private Dictionary<string, string> _roles;
	private Dictionary<string, Atom> _classes;

	private XTagging() {
	}

	internal XTagging(Doc doc) {
		_doc = doc;
		// Clear leaves an empty tag stack and empty Roles and Classes, so Finish has nothing to
		// write until they are filled.
		Clear();
	}

	public Dictionary<string, string> Roles { get => _roles; set => _roles = value; }
	public Dictionary<string, Atom> Classes { get => _classes; set => _classes = value; }

	internal void Clear() {
		_page = null;
		_stack = new();
		_structure = null;
		Roles = new();
		Classes = new();
	}

	internal Structure GetStructure() {
		if (_structure == null) {
			_structure = new(_doc);
		}
		return _structure;
	}

	/// <summary>
	/// Records the element with the document's current page number and the area's rect, then
	/// returns the element unchanged so calls can be chained.
	/// </summary>
	internal StructureElementElement Assign(StructureElementElement element, XRect area) {
		RectV rect = area.DirectRect.GetRectV();
		Focii.Add(new Focus(element, _doc.PageNumber, in rect));
		return element;
	}

	public Tag MakeTag(string type) =>
		new(type, NextTagID());

	public Tag OpenClose(Tag tag) =>
		Close(Open(tag));

	public Tag OpenClose(string type) {
		Open(type);
		return Close(type);
	}

	public Tag CloseOpen(Tag tag) =>
		Open(Close(tag));

	public Tag CloseOpen(string type) {
		// Closes whatever tag is on top, without checking its type, before opening the new one; an
		// empty stack makes the index throw.
		Close(_stack[^1]);
		return Open(type);
	}

	public Tag Open(Tag tag) {
		SyncPage();
		_stack.Add(tag);
		WriteBeginTag(tag);
		return tag;
	}

	public Tag Close(Tag tag) {
		SyncPage();
		Tag last = _stack[^1];
		// Tags compare by reference, so closing any tag other than the innermost open one throws.
		if (last != tag) throw new("Tag mismatch");
		WriteEndTag(last);
		_stack.RemoveAt(_stack.Count - 1);
		return last;
	}

	/// <summary>
	/// Each type nests inside the previous one, and the innermost tag is returned; an empty list
	/// returns null.
	/// </summary>
	public Tag Open(params string[] types) {
		SyncPage();
		Tag result = null;
		foreach (var type in types) {
			result = Open(new Tag(type, NextTagID()));
		}
		return result;
	}

	/// <summary>
	/// Types must be given innermost first: after Open("Table", "TR"), call Close("TR", "Table").
	/// </summary>
	public Tag Close(params string[] types) {
		SyncPage();
		Tag result = null;
		foreach (var type in types) {
			result = _stack[^1];
			if (result.Type != type) throw new("Tag mismatch");
			Close(result);
		}
		return result;
	}

	internal void Finish() {
		SyncPage();
		// Every Open needs a matching Close before Finish.
		if (_stack.Count != 0) throw new("Tag mismatch (unclosed tags)");
		if (Classes.Count > 0 || Roles.Count > 0) {
			var doc = new Structure(_doc);
			doc.CreateAsRequired();
			WriteClasses(doc);
			WriteRoles(doc);
		}
	}

	private void WriteClasses(Structure a) {

		// write class definitions
		foreach (var k in Classes) {
			var classMap = (DictAtom)a.RootTree.EntryClassMap.Atom;
			// Definitions are compared by their resolved string form: a matching existing entry is
			// kept, a different one throws, and a missing one is added as a clone.
			var existing = a.Catalog.Resolve(classMap[k.Key]);
			if (existing != null && existing.ToString() != a.Catalog.Resolve(k.Value).ToString()) throw new($"Class '{k.Key}' has conflicting definition ('{existing}' vs '{k.Value}')");
			if (existing == null) {
				classMap[k.Key] = k.Value.Clone();
			}
		}
	}

	private void WriteRoles(Structure a) {

		// write role mappings
		foreach (var k in Roles) {
			var roleMap = (DictAtom)a.RootTree.EntryRoleMap.Atom;
			var existing = roleMap[k.Key];
			// Roles are compared by name, so re-adding the same mapping is harmless, but a
			// different target throws.
			if (existing != null && Atom.GetName(existing) != k.Value) throw new($"Role mapping for '{k.Key}' has conflicting definition ('{Atom.GetName(existing)}' vs '{k.Value}')");
			if (existing == null) {
				roleMap[k.Key] = new NameAtom(k.Value);
			}
		}
	}

	private void SyncPage() {
		if (_page == null) {
			// Page 0 means there is no current page, so one is added before tagging starts.
			if (_doc.Page == 0) {
				_doc.Page = _doc.AddPage();
			}
			_page = (Page)_doc.ObjectSoup[_doc.Page];
		} else if (_page.ID != _doc.Page) {

			// deactivate old tags
			for (int i = _stack.Count - 1; i >= 0; i--) {
				WriteEndTag(_stack[i]);
			}

			// restore new tags
			_page = (Page)_doc.ObjectSoup[_doc.Page];
			for (int i = 0, ii = _stack.Count; i < ii; i++) {
				WriteBeginTag(_stack[i]);
			}

		}
	}

	private int WriteBeginTag(Tag a) {
		string id = a.Object != null ? $" Id={a.Object.ID}" : string.Empty;
		string attributes = a.Attributes == null ? string.Empty : " Attributes=\"" + a.Attributes.ToString();
		// Only non-empty attribute text shorter than 200 characters is flattened; both escaped \n
		// sequences and real CR or LF characters become spaces.
		if (attributes.Length > 0 && attributes.Length < 200) {

			// keep short attributes on a single line
			attributes = attributes.Replace(@"\n", @" ").Replace('\n', ' ').Replace('\r', ' ');
		}
		// MCID is the tag's ID, and Id is added only when an object is attached: ID 5 with object
		// 12 gives <</MCID 5 Id=12 >>.
		return _page.AddLayer($"/MCF {NameAtom.Encode(a.Type)} <</MCID {a.ID}{id}{attributes} >> BDC");
	}

	private int WriteEndTag(Tag a) =>
		_page.AddLayer("EMC");

	/// <summary>
	/// The counter is stored in the document info, so IDs rise by one on each call and are unique
	/// across all pages.
	/// </summary>
	private int NextTagID() {
		int id = _doc.GetInfoInt(0, "@META-TagMaxID");
		_doc.SetInfo(0, "@META-TagMaxID", id + 1);
		return id;
	}

	[DebuggerDisplay("{ID} {Type}")]
	public sealed class Tag {

		private Tag() { }

		internal Tag(string type, int id) {
			Type = type;
			ID = id;
		}

		public string Type { get; set; }
		public int ID { get; set; }
		public DictAtom Attributes { get; set; }
		public IndirectObject Object { get; set; }
	}
}
