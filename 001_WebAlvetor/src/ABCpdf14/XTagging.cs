/*
 * Writes marker text into page content for structure tags and holds the role and class maps that
 * go into the document catalog. Open pushes a Tag onto _stack and appends an opening marker to the
 * current page; Close checks the tag is innermost, appends a closing marker and pops it. Open,
 * Close and WriteRaw first call Commit. Commit binds _page to the document's current page and,
 * when that page changes, closes every open tag on the old page and reopens them on the new one,
 * so markers stay balanced per page. Finish demands an empty stack, then copies Roles and Classes
 * into the catalog's RoleMap and ClassMap.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Docling;
using WebAlvetor.ABCpdf14.Internal.Drawing;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Operations.Accessibility;

// Class to define, open and close tags.
// Example: var myTag = theDoc.Tagging.MakeBlock("Part"); theDoc.Tagging.Open(myTag);
namespace WebAlvetor.ABCpdf14
{
	using PdfTag = XTagging.Tag;
	public sealed class XTagging
	{
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Doc _doc;
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Page _page;
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal List<PdfTag> _stack;
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Structure _structure;
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal List<Focus> _focii = new List<Focus>();
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<string,string> _role_map;
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<string,Atom> _class_map;
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _pdf_ua = false;
		internal Internal.Docling.PdfTagData TagData;
		[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _auto_commit = true;

		// Declare instance private to make internal.
		private XTagging()
		{
		}

		/// <summary>
		/// Value-type record of a structure element and the page region it covers; Focus keeps one
		/// in a field, so its setters change that field in place.
		/// </summary>
		[System.Diagnostics.DebuggerDisplayAttribute("Page# {PageNumber} Bounds \"{Region.Bounds}\"")]
		internal struct FocusV
		{
			[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IStructureElementConstruct eleConstruct;

			public StructureElementElement Element;

			public int KidIndex;

			public string EleType;
			
			public int PageNumber;
			
			public RectRegionV Region;
			
			public bool NoMcids;
			
			public HashSet<string> OpaqueTypes;
			
			public ContentLocation EmptyLocation;

			public FocusV(StructureElementElement element, int pageNumber, in RectV rect)
			{
				Element = element;
				// KidIndex starts at the element's current kid count, 0 when it has no K entry,
				// i.e. just past its existing kids.
				KidIndex = element.EntryK != null ? element.EntryK.Count : 0;
				eleConstruct = null;
				EleType = element.EntryS;
				PageNumber=pageNumber;
				Region = new RectRegionV();
				Region.Assign(rect);
				NoMcids = false;
				OpaqueTypes = null;
				EmptyLocation = ContentLocation.Omit;
			}

			/// <summary>
			/// Here Element may still be null with the construct able to build it later; KidIndex
			/// stays 0 until RealizeElement sets it.
			/// </summary>
			public FocusV(StructureElementElement element, IStructureElementConstruct eleConstruct, int pageNumber, in RectV rect, ContentLocation emptyLocation=ContentLocation.Omit)
			{
				Element = element;
				KidIndex = 0;
				this.eleConstruct = eleConstruct;
				EleType = eleConstruct.EleType;
				PageNumber = pageNumber;
				Region = new RectRegionV();
				Region.Assign(rect);
				NoMcids = false;
				OpaqueTypes = null;
				EmptyLocation = emptyLocation;
			}

			public enum ContentLocation	{ Omit=0, AfterPrev=1, BeforeNext=2 }

			public interface IStructureElementConstruct
			{
				string EleType { get; }
				StructureElementElement Realize(Structure structr, StructureElementElement ele);
				bool Remove();
				PdfTagData.RefItemT DataRef { get; }
			}

			public bool IsNull
			{
				get
				{
					// Null only when there is neither an element nor a construct that could
					// produce one.
					return Element==null && eleConstruct==null;
				}
			}
			public bool Removable
			{
				get
				{
					return eleConstruct != null;
				}
			}
			public PdfTagData.RefItemT DataRef
			{
				get
				{
					// Without a construct a default RefItemT is returned.
					if (eleConstruct != null)
					return eleConstruct.DataRef;
					return new PdfTagData.RefItemT();
				}
			}
			public void RealizeElement(Structure structr)
			{
				// The construct's Realize runs even when Element is already set, but its result is
				// kept only when Element was null; KidIndex is then set to the new element's kid
				// count.
				var newEle = eleConstruct != null ? eleConstruct.Realize(structr, Element) : null;
				if (Element == null)
				{
					Element = newEle;
					KidIndex = (Element.EntryK != null) ? Element.EntryK.Count : 0;
				}
			}
			public bool RemoveElement()
			{
				// Removal needs an element, a construct and a successful Remove call; only then is
				// Element cleared, and the construct stays in place.
				if (Element == null || eleConstruct == null || !eleConstruct.Remove())
				{
					return false;
				}
				Element = null;
				return true;
			}
		}

		/// <summary>
		/// Public reference wrapper over a FocusV; every property reads or writes the wrapped
		/// struct.
		/// </summary>
		[System.Diagnostics.DebuggerDisplayAttribute("Page# {PageNumber} Rect \"{Bounds}\"")]
		public class Focus
		{
			[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private FocusV focusV;



			public Focus(StructureElementElement element, int pageNumber, XRect area)
				=> focusV = new FocusV(element, pageNumber, area.DirectRect.GetRectV());

			[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal FocusV V
			{
				get
				{
					return focusV;
				}
			}
				

			public StructureElementElement Tag
			{
				get
				{
					return focusV.Element;
				}
				set
				{
					focusV.Element = value;
				}
			}

			public int PageNumber
			{
				get
				{
					return focusV.PageNumber;
				}
				set
				{
					focusV.PageNumber = value;
				}
			}
			

			/// <summary>
			/// Get rebuilds an XRect from the region's bounding rectangle through XRect.FromLbwh;
			/// set replaces the whole region with the given rectangle.
			/// </summary>
			public XRect Bounds
			{
				get
				{
					RectV rect = focusV.Region.Bounds;
					return XRect.FromLbwh(rect.X, rect.Y, rect.Width, rect.Height);
				}

				set
				{
					focusV.Region.Assign(value.DirectRect.GetRectV());
				}
			}

			/// <summary>
			/// Inverse view of NoMcids: setting AddMcids to false stores NoMcids as true.
			/// </summary>
			public bool AddMcids
			{
				get
				{
					return !focusV.NoMcids;
				}
				set
				{
					focusV.NoMcids = !value;
				}
			}

			/// <summary>
			/// Null unless set; both FocusV constructors leave it null.
			/// </summary>
			public HashSet<string> OpaqueTypes
			{
				get
				{
					return focusV.OpaqueTypes;
				}
				set
				{
					focusV.OpaqueTypes = value;
				}
			}
		}

		/// <summary>
		/// Holder for a type name, ID, optional attribute dictionary and optional owning object;
		/// AppendBracketToPage reads all four when writing the opening marker.
		/// </summary>
		[System.Diagnostics.DebuggerDisplayAttribute ("{ID} {Type}")]
		public sealed class Tag
		{
			[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _Type;
			[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _ID;
			[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DictAtom _attrs;
			[System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IndirectObject _owner;

			// Declare instance private to make internal.
			private Tag()
			{
			}

			internal Tag(string type, int id)
			{
				Type=type;
				ID=id;
			}
			public string Type
			{
				get
				{
					return _Type;
				}

				set
				{
					_Type = value;
				}
			}
			public int ID
			{
				get
				{
					return _ID;
				}
				set
				{
					_ID = value;
				}
			}
			public DictAtom Attributes
			{
				get
				{
					return _attrs;
				}

				set
				{
					_attrs = value;
				}
			}
			public IndirectObject Object
			{
				get
				{
					return _owner;
				}

				set
				{
					_owner = value;
				}
			}
		}

		/// <summary>
		/// Clear creates the empty stack and maps, so a new instance is ready for Open.
		/// </summary>
		internal XTagging(Doc doc)
		{
			_doc = doc;
			Clear();
		}

		public Dictionary<string, string> Roles
		{
			get
			{
				return _role_map;
			}

			set { _role_map = value; }
		}

		public Dictionary<string, Atom> Classes
		{
			get
			{
				return _class_map;
			}

			set { _class_map = value; }
		}

		public bool MakePdfUAConformant
		{
			get
			{
				return _pdf_ua;
			}

			set { _pdf_ua = value; }
		}

		/// <summary>
		/// Resets page, stack, structure, maps and the PDF/UA flag, but leaves Focii and AutoCommit
		/// unchanged.
		/// </summary>
		internal void Clear()
		{
			_page=null;
			_stack = new List<PdfTag>();
			_structure=null;
			Roles= new();
			Classes = new();
			MakePdfUAConformant = false;
		}

		public Structure GetStructure()
		{
			if (_structure==null)
			{
				_structure=new Structure(_doc);
			}
			return _structure;
		}
		public List<Focus> Focii
		{
			get
			{
				return _focii;
			}
		}

		public Focus AddFocus(StructureElementElement element, XRect area)
		{
			// Records the document's current page number, not necessarily the page _page is bound
			// to.
			Focus focus = new Focus(element, _doc.PageNumber, area);
			Focii.Add(focus);
			return focus;
		}
		
		

		// Create a tag, does not write to the PDF, see Open and Close. Does not currently add the tag to the StructTreeRoot.
		public PdfTag MakeTag(string type)
		{
			return new PdfTag(type, NextID());
		}

		public PdfTag OpenClose(PdfTag tag)
		{
			// Open returns the same tag it pushed, so Close finds it on top and closes it straight
			// away.
			return Close(Open(tag));
		}

		public PdfTag OpenClose(string type)
		{
			// Opens one new tag of this type, then closes it after checking the innermost type
			// still matches.
			Open(new[] { type });
			return Close(new[] { type });
		}

		public PdfTag CloseOpen(PdfTag tag)
		{
			// Close must succeed on the innermost tag before the same Tag object, with the same
			// ID, is opened again.
			return Open(Close(tag));
		}

		public PdfTag CloseOpen(string type)
		{
			// Closes whatever is innermost with no type check; on an empty stack the index is -1
			// and the list access throws.
			Close(_stack[_stack.Count - 1]);
			return Open(new[] { type });
		}

		// Opens a part in the page contents. Nested calls are tracked using a private Stack.
		public PdfTag Open(PdfTag tag)
		{
			// Commit runs first so the opening marker lands on the document's current page.
			Commit();
			_stack.Add(tag);
			AppendBracketToPage(tag);
			return tag;
		}

		// Closes a part explicitly. Throws if the tag is not the innermost open tag.
		public PdfTag Close(PdfTag tag)
		{
			Commit();
			// The check is by reference, so a different Tag with the same type and ID still fails;
			// an empty stack throws on the index before the check.
			PdfTag check = _stack[_stack.Count - 1];
			if (check != tag)
			{
				throw new Exception (ASettings.GetPref ("odlBj"));
			}
			AppendTokenToPage (check);
			_stack.RemoveAt(_stack.Count - 1);
			return check;
		}

		// Opens the specified nested tags in order, returns last.
		public PdfTag Open(params string[] types)
		{
			// For types {"Sect","P"} this opens Sect and then P, leaving P innermost, and returns
			// P; an empty array returns null.
			Commit();
			PdfTag ret = null;
			foreach (var type in types)
			{
				ret = Open(new PdfTag(type, NextID()));
			}
			return ret;
		}

		// Closes the specified nested tags in order, returns last.
		public PdfTag Close(params string[] types)
		{
			Commit();
			PdfTag ret = null;
			foreach (var type in types)
			{
				// Types are matched innermost first, so Open("Sect","P") is undone by
				// Close("P","Sect"). A mismatch throws after the earlier tags in the list have
				// already been closed.
				ret = _stack[_stack.Count - 1];
				if (ret.Type != type)
				{
					throw new Exception (ASettings.GetPref ("odlBj"));
				}
				Close(ret);
			}
			return ret;
		}

		public void WriteRaw (string tag)
		{
			Commit();
			// The given text is wrapped between two preference strings and added as a page layer
			// without any escaping.
			_page.AddLayer(ASettings.GetPref ("odldj") + tag + ASettings.GetPref ("odMcj"));
		}

		internal void Finish()
		{
			Commit();
			// Any tag still open throws before the catalog is touched.
			if (_stack.Count != 0)
			{
				throw new Exception(ASettings.GetPref("odlGj"));
			}
			// Write any required configuration into the catalog.
			if (Classes.Count > 0 || Roles.Count>0)
			{
				// A new Structure over the document is made here rather than the cached
				// _structure, and CreateAsRequired is called before its maps are read.
				var structr = new Structure(_doc);
				structr.CreateAsRequired();

				AddClassMapEntries(structr);
				AddRoleMapEntries(structr);
			}
		}

		private void AddClassMapEntries(Structure structr)
		{
			foreach (var kvp in Classes)
			{
				// An existing key must resolve to the same text as the new value or an exception
				// is thrown. A matching entry is left as it is, and only absent keys are added,
				// using a Clone of the caller's Atom.
				var cm = (DictAtom)structr.RootTree.EntryClassMap.Atom;
				var curr = structr.Catalog.Resolve(cm[kvp.Key]);
				if (curr != null && curr.ToString() != structr.Catalog.Resolve(kvp.Value).ToString())
				{
					throw new Exception($"ClassMap Attribute \"{kvp.Key}\" conflicts with existing map type \"{curr}\" to \"{kvp.Value}\".");
				}

				if (curr == null)
				{
					cm[kvp.Key] = kvp.Value.Clone();
				}
			}
		}

		private void AddRoleMapEntries(Structure structr)
		{
			foreach (var kvp in Roles)
			{
				var rm = (DictAtom)structr.RootTree.EntryRoleMap.Atom;
				// Same rule for roles, compared by name. Mapping "Chapter" to "Sect" is accepted
				// when the RoleMap has no Chapter entry or already maps Chapter to Sect. It throws
				// when Chapter already maps to Part.
				var curr = rm[kvp.Key];
				if (curr != null && Atom.GetName(curr) != kvp.Value)
				{
					throw new Exception($"RoleMap \"{kvp.Key}\" conflicts with existing map type \"{Atom.GetName(curr)}\" to \"{kvp.Value}\".");
				}

				if (curr == null)
				{
					rm[kvp.Key] = new NameAtom(kvp.Value);
				}
			}
		}

		public bool AutoCommit
        {
            get
            {
                return _auto_commit;
            }
            set
            {
                _auto_commit = value;
            }
        }

        public void Commit()
        {
            // On the first call, a document with no page (Page is 0) gets one added, and _page is
            // bound to the current page object.
            if (_page == null)
            {
                if (_doc.Page == 0)
                {
                    _doc.Page = _doc.AddPage();
                }
                _page = (Page)_doc.ObjectSoup[_doc.Page];
            }
            else
            {
                // On a page change, open tags are closed innermost first on the old page, then
                // reopened outermost first on the new one. For a stack [Sect, P] the old page gets
                // two closing markers and the new page gets openings for Sect then P, with the
                // same IDs.
                if (_page.ID != _doc.Page)
                {
                    // Close currently opened tags on the current (old) page in reverse order:
                    for (int loop = _stack.Count - 1; loop >= 0; --loop)
                    {
                        AppendTokenToPage(_stack[loop]);
                    }

                    // Switch page:
                    _page = (Page)_doc.ObjectSoup[_doc.Page];

                    // Reopen the tags on the current page in correct order:
                    for (int loop = 0; loop < _stack.Count; ++loop)
                    {
                        AppendBracketToPage(_stack[loop]);
                    }
                }
            }
        }

		private int AppendBracketToPage (PdfTag tag)
		{
			// Adds "/Pg " plus the owner's object ID only when an owner is set.
			var obj = tag.Object != null ? "/Pg " + tag.Object.ID : string.Empty;
			var attr = tag.Attributes == null ? string.Empty : "/A " + tag.Attributes.ToString();
			// Attribute text of 1 to 199 characters has one preference string replaced by another
			// and its line breaks turned into spaces; longer text is written unchanged.
			if (attr.Length > 0 && attr.Length < 200)
			{
				attr = attr.Replace (ASettings.GetPref ("odMcj"), ASettings.GetPref ("odldj")).Replace ('\n', ' ').Replace ('\r', ' ');
			}
			// The marker joins a prefix, the encoded type name, a separator, the tag ID, the
			// optional Pg and A parts and a suffix, added as one page layer whose int result is
			// returned.
			return _page.AddLayer(ASettings.GetPref ("odsBj") + NameAtom.Encode(tag.Type) + ASettings.GetPref ("odrBj") + tag.ID + obj + attr + ASettings.GetPref ("oqRj"));
		}

		private int AppendTokenToPage (PdfTag tag)
		{
			// The closing marker text is the same for every tag; the tag argument plays no part in
			// it.
			return _page.AddLayer (ASettings.GetPref ("oqQj"));
		}

		private int NextID()
		{
			// Reads an integer from the document info of object 0 under a preference-named key;
			// MakeTag and Open(params string[]) take their tag IDs from here.
			return _doc.GetInfoInt(0, ASettings.GetPref ("oytj"));
		}
	}
}
