using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// The catalog object.
	/// </summary>
	[Category("Component")]
	[Description("The Catalog for the document.")]
	public class Catalog : IndirectObject, IEquatable<Catalog>
	{
		internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Test whether the two Catalogs are the same.
		/// </summary>
		/// <param name="other">The Catalog to compare this Catalog to.</param>
		/// <returns>True if they are the same, False if they are not.</returns>
		[Category("Settings")]
		[Description("Test whether the two Catalogs are the same.")]
		public bool Equals(Catalog other)
		{
			return base.Equals((IndirectObject)other);
		}

		/// <summary>
		/// The Pages Object at the root of the Page tree structure.
		/// </summary>
		/// <value>The Pages Object.</value>
		[Category("Settings")]
		[Description("The root Pages Object.")]
		public Pages Pages
		{
			get
			{
				if (mObjects != null)
				{
					// The native call returns an object ID; KeepAlive holds this wrapper alive
					// across that call before the soup lookup. The result is null when the object
					// is not a Pages.
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages;
				}
				return null;
			}
		}

		/// <summary>
		/// The root Outline/Bookmark Object.
		/// </summary>
		/// <value>An Outline Object.</value>
		[Category("Settings")]
		[Description("The root Outline Object.")]
		public Outline Outline
		{
			get
			{
				if (mObjects != null)
				{
					// Same pattern as Pages: returns null when the ID does not map to an Outline.
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline;
				}
				return null;
			}
		}

		/// <summary>
		/// Get or set the document Metadata for the catalog.
		/// </summary>
		/// <value>A Metadata Object or null.</value>
		[Category("Settings")]
		[Description("Any document level Metadata.")]
		public Metadata Metadata
		{
			get
			{
				return this.ResolveObj(Atom.GetItem(base.Atom, am.bkj(1512990833))) as Metadata;
			}
			set
			{
				if (value != null)
				{
					// The metadata object must belong to this document's soup, because only a
					// reference to it is stored here.
					if (value.Soup != base.Soup)
					{
						throw PDFException.Create(am.bkj(1513034970));
					}
					Atom.SetItem(base.Atom, am.bkj(1512990833), new RefAtom(value));
				}
				else
				{
					// Setting null removes the entry entirely rather than storing a null value.
					Atom.RemoveItem(base.Atom, am.bkj(1512990833));
				}
			}
		}

		/// <summary>
		/// Returns an array of unique eForm field names in the document. Call this function after the form's field objects have been loaded.
		/// </summary>
		/// <returns>An array of strings containing unique field names.</returns>
		[Category("Settings")]
		[Description("The names of all the eForm fields in the document.")]
		public string[] GetFieldNames()
		{
			// KeepAlive after the native call keeps this wrapper, and so its native object,
			// reachable until the property read has returned.
			string inAString = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
			System.GC.KeepAlive(this);
			// Duplicate names are removed after unescaping, so each field name appears once.
			return Utilities.RemoveDuplicates(Utilities.UnescapeStringToStringArray(inAString, am.bkj(1512964991)));
		}

		/// <summary>
		/// Returns an array of eForm field objects in the document. Call this function after the form's field objects have been loaded.
		/// </summary>
		[Category("Settings")]
		[Description("Get all the eForm fields in the document.")]
		public IndirectObject[] GetFields()
		{
			string inAString = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
			System.GC.KeepAlive(this);
			return IndirectObject.MakeArray(Utilities.StringToIntArray(inAString), mObjects);
		}

		/// <summary>
		/// Analyze the catalog's page contents.
		/// </summary>
		[Category("Settings")]
		[Description("Perform whole document analysis of page contents.")]
		public void AnalyzeContent()
		{
			// The property read is used only for its side effect of running the analysis; its
			// result is discarded.
			mIndirectObject.get_PropInt32(ObjectMethod.Analyze, 0);
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Clear the catalog's page content analysis
		/// </summary>
		internal void ClearContentAnalysis()
		{
			mIndirectObject.get_PropInt32(ObjectMethod.ClearAnalysis, 0);
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Get all the font objects in this document.
		/// </summary>
		/// <returns>An array of font objects.</returns>
		[Category("Settings")]
		[Description("Gets all the fonts in this document.")]
		public FontObject[] GetFonts()
		{
			List<FontObject> list = new List<FontObject>();
			ObjectType[] inTypes = new ObjectType[2]
			{
				ObjectType.Font,
				ObjectType.FontDesc
			};
			// Scans every object in the soup, so the cost grows with document size; only objects
			// that resolve to FontObject are kept.
			for (int i = 0; i < mObjects.Count; i++)
			{
				if (mObjects.GetObjectOfType(i, inTypes) is FontObject item)
				{
					list.Add(item);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Get all the names and file specifications in the Names-EmbeddedFiles tree.
		/// </summary>
		/// <returns>A dictionary of all the names and file specifications in the EmbeddedFiles name tree.</returns>
		[Category("Settings")]
		[Description("Gets all the embedded files in this document.")]
		public IDictionary<string, FileSpecification> GetEmbeddedFiles()
		{
			// Each step resolves references, so an indirect names dictionary or tree root is
			// followed before lookup.
			Atom item = Resolve(Atom.GetItem(Atom, am.bkj(1512965828)));
			Atom node = Resolve(Atom.GetItem(item, am.bkj(1512965840)));
			Dictionary<string, FileSpecification> dictionary = new Dictionary<string, FileSpecification>();
			// The walk starts with a depth budget of 100 levels.
			GetEmbeddedFilesFromNode(Doc.ObjectSoup, node, dictionary, 100);
			return dictionary;
		}

		private void GetEmbeddedFilesFromNode(ObjectSoup soup, Atom node, Dictionary<string, FileSpecification> files, int level)
		{
			node = Resolve(node);
			// The level guard bounds recursion depth to the starting value (100 from
			// GetEmbeddedFiles), so a cyclic or very deep tree stops instead of overflowing the
			// stack; non-dictionary or null nodes are skipped.
			if (level-- < 0 || node == null || !(node is DictAtom))
			{
				return;
			}
			// Child nodes are walked before this node's own pairs, so a name found here overwrites
			// the same name found in a child.
			if (Resolve(Atom.GetItem(node, am.bkj(1512965796))) is ArrayAtom arrayAtom)
			{
				foreach (Atom item in arrayAtom)
				{
					GetEmbeddedFilesFromNode(soup, item, files, level);
				}
			}
			if (Resolve(Atom.GetItem(node, am.bkj(1512965828))) is ArrayAtom arrayAtom2)
			{
				// The array holds alternating name and object entries; an odd trailing entry is
				// ignored, e.g. 5 items give 2 pairs.
				int num = arrayAtom2.Count / 2;
				for (int i = 0; i < num; i++)
				{
					StringAtom stringAtom = Resolve(arrayAtom2[i * 2]) as StringAtom;
					using IndirectObject indirectObject = ResolveObj(arrayAtom2[i * 2 + 1]);
					if (stringAtom == null || indirectObject == null)
					{
						continue;
					}
					// Assigning by key means a duplicate name keeps the last file specification
					// seen rather than throwing.
					files[stringAtom.Text] = new FileSpecification(indirectObject.ID, indirectObject.Doc.ObjectSoup);
				}
			}
		}

		internal string GetFieldString(int id)
		{
			string inAString = mIndirectObject.get_PropString(ObjectMethod.Fields, id);
			System.GC.KeepAlive(this);
			return inAString;
		}
	}
}
