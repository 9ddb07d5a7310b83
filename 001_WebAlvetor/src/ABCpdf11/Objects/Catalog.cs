/*
 * Exposes the document catalog. Pages, Outline and the eForm field queries go through property
 * calls on the underlying native indirect object, with GC.KeepAlive or XUtils.KeepAlive holding
 * the wrapper alive until each call returns. Metadata and embedded files are read directly from
 * the catalog dictionary's atoms. Embedded files come from a recursive, depth-limited walk of the
 * EmbeddedFiles name tree.
 */
namespace WebAlvetor.ABCpdf11.Objects
{
	using am=WebAlvetor.ABCpdf11.Atoms;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Collections;
	using WebAlvetor.ABCpdf11.Encryption;
	using WebAlvetor.ABCpdf11.Operations;
	using System.Xml.Serialization;
	using WebAlvetor.ABCpdf14.Internal;

	[
	Category("Component"),
	Description("The Catalog for the document.")
	]
	public class Catalog : IndirectObject, IEquatable<Catalog>
	{
		internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		[
		Category("Settings"),
		Description("Test whether the two Catalogs are the same.")
		]
		public bool Equals(Catalog other)
		{
			return base.Equals((IndirectObject) other);
		}

		[
		Category("Settings"),
		Description("The root Pages Object.")
		]
		public Pages Pages
		{
			get
			{
				if (this.mObjects != null)
				{
					// The native call yields an object ID that is looked up in the soup. The
					// as-cast gives null when that object is not a Pages, as does a missing soup.
					return this.mObjects[XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages;
				}
				return null;
			}
		}

		[
		Category("Settings"),
		Description("The root Outline Object.")
		]
		public Outline Outline
		{
			get
			{
				if (this.mObjects != null)
				{
					return this.mObjects[XUtils.KeepAlive(this, this.mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline;
				}
				return null;
			}
		}

		[
		Category("Settings"),
		Description("Any document level Metadata.")
		]
		public Metadata Metadata
		{
			get
			{
				// Null when the entry is absent or does not resolve to a Metadata object. The
				// setter stores an indirect reference rather than the object itself.
				return ResolveObj(Atom.GetItem(Atom, am.Names.Metadata)) as Metadata;
			}
			set
			{
				if (value != null)
				{
					Atom.SetItem(Atom, am.Names.Metadata, new RefAtom(value));
				}
				else
				{
					Atom.RemoveItem(Atom, ECB.UssacR(0x8E8958CBEC7AB5C4));
				}
			}
		}

		[
		Category("Settings"),
		Description("The names of all the eForm fields in the document.")
		]
		public string[] GetFieldNames()
		{
			string ret = this.mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
			GC.KeepAlive(this);
			// All names arrive as one escaped string, which is split into an array with duplicates
			// removed.
			return Utilities.RemoveDuplicates(Utilities.UnescapeStringToStringArray(ret, ECB.UssacR(0x8E8958CBEC7AB494)));
		}

		[
		Category("Settings"),
		Description("Get all the eForm fields in the document.")
		]
		public IndirectObject[] GetFields()
		{
			string ids = this.mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
			GC.KeepAlive(this);
			// The IDs string is parsed into ints and each is wrapped as an object from this soup.
			return IndirectObject.MakeArray(Utilities.StringToIntArray(ids), this.mObjects);
		}

		[
		Category("Settings"),
		Description("Perform whole document analysis of page contents.")
		]
		public void AnalyzeContent()
		{
			// Reading the property triggers the analysis; its value is discarded.
			this.mIndirectObject.get_PropInt32(ObjectMethod.Analyze, 0);
			GC.KeepAlive(this);
		}

		internal void ClearContentAnalysis()
		{
			this.mIndirectObject.get_PropInt32(ObjectMethod.ClearAnalysis, 0);
			GC.KeepAlive(this);
		}

		[
		Category("Settings"),
		Description("Gets all the fonts in this document.")
		]
		public FontObject[] GetFonts()
		{
			List<FontObject> ret = new List<FontObject>();

			ObjectType[] types = new ObjectType[] { ObjectType.Font, ObjectType.FontDesc };
			// Scans every soup index and keeps only entries of type Font or FontDesc that are
			// FontObject instances.
			for (int i = 0; i < this.mObjects.Count; i++)
			{
				FontObject font = this.mObjects.GetObjectOfType(i, types) as FontObject;
				if (font != null)
				{
					ret.Add(font);
				}
			}
			return ret.ToArray();
		}

		[
		Category("Settings"),
		Description("Gets all the embedded files in this document.")
		]
		public IDictionary<string, FileSpecification> GetEmbeddedFiles()
		{
			Atom names = this.Resolve(Atom.GetItem(this.Atom, am.Names.Names));
			Atom treeroot = this.Resolve(Atom.GetItem(names, am.Names.EmbeddedFiles));
			Dictionary<string, FileSpecification> ret = new Dictionary<string, FileSpecification>();
			// The depth limit of 100 bounds the recursion on deep or self-referencing name trees.
			GetEmbeddedFiles(this.Doc.ObjectSoup, treeroot, ret, 100);
			return ret;
		}

		void GetEmbeddedFiles(ObjectSoup soup, Atom root, Dictionary<string, FileSpecification> filemap, int maxdepth)
		{
			root = Resolve(root);
			// The check runs before the decrement. The root gets 100 and its children 99, so a
			// node k levels down is skipped only when 100 - k < 0, that is from level 101 onward.
			if (maxdepth-- < 0 || root == null || !(root is DictAtom)) return;
			ArrayAtom kids = Resolve(Atom.GetItem(root, am.Names.Kids)) as ArrayAtom;
			if (kids != null)
			{
				foreach (Atom kid in kids)
				{
					GetEmbeddedFiles(soup, kid, filemap, maxdepth);
				}
			}
			// Names alternates key and value. Integer division drops a trailing odd entry, so a
			// Count of 5 gives 2 pairs. A later duplicate key overwrites an earlier one, and each
			// value object is disposed after its ID is copied.
			ArrayAtom values = Resolve(Atom.GetItem(root, am.Names.Names)) as ArrayAtom;
			if (values != null)
			{
				int max = values.Count/2;
				for (int i=0; i<max; i++)
				{
					StringAtom keyAtom = Resolve(values[i * 2]) as StringAtom;
					using (IndirectObject val2 = this.ResolveObj(values[(i * 2) + 1]))
					{
						if (keyAtom != null && val2 != null)
							filemap[keyAtom.Text] = new FileSpecification(val2.ID, val2.Doc.ObjectSoup);
					}
				}
			}
		}

		internal string GetFieldString(int id)
		{
			// The id is passed as the property index, so the result depends on which field is
			// asked for.
			return XUtils.KeepAlive(this, this.mIndirectObject.get_PropString(ObjectMethod.Fields, id));
		}
	}
}
