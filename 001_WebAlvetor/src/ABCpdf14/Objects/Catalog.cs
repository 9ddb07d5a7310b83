/*
 * Wraps the document catalog: Pages and Outline ask the native object for an object ID and look it
 * up in the shared object soup, Metadata reads and writes the catalog's dictionary entry directly,
 * and the field methods decode string properties returned by the native object. GetFonts scans
 * every object in the soup, while GetEmbeddedFiles walks the catalog's EmbeddedFiles name tree
 * through the recursive Extract helper to build a name-to-file-specification map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Objects {

	/// <summary>
	/// The Catalog for the document.
	/// </summary>
	[Category("Component"), Description("The Catalog for the document.")]
	public class Catalog : IndirectObject, System.IEquatable<Catalog> {

		internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects) {
		}

		/// <summary>
		/// Test whether the two Catalogs are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two Catalogs are the same.")]
		public bool Equals(Catalog other) { return base.Equals(other); }

		/// <summary>
		/// The root Pages Object.
		/// </summary>
		[Category("Settings"), Description("The root Pages Object.")]
		public Pages Pages {
			get {
				// With no object soup attached there is nothing to look an ID up in, so the getter
				// returns null rather than failing.
				if (mObjects != null)
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages;
				return null;
			}
		}

		/// <summary>
		/// The root Outline Object.
		/// </summary>
		[Category("Settings"), Description("The root Outline Object.")]
		public Outline Outline {
			get {
				if (mObjects != null)
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline;
				return null;
			}
		}

		/// <summary>
		/// Any document level Metadata.
		/// </summary>
		[Category("Settings"), Description("Any document level Metadata.")]
		public Metadata Metadata {
			get {
				return ResolveObj(Atom.GetItem(Atom, "Metadata")) as Metadata;
			}
			set {
				if (value != null) {
					// A RefAtom only makes sense inside the soup that owns the referenced object,
					// so metadata from another document is rejected with an exception.
					if ((object)value.Soup != (object)Soup)
						throw PDFException.Create("2018");
					Atom.SetItem(Atom, "Metadata", new RefAtom(value));
				}
				else {
					// Assigning null removes the Metadata entry instead of storing a null
					// reference.
					Atom.RemoveItem(Atom, "Metadata");
				}
			}
		}

		/// <summary>
		/// The names of all the eForm fields in the document.
		/// </summary>
		[Category("Settings"), Description("The names of all the eForm fields in the document.")]
		public string[] GetFieldNames() {
			string value = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
			// Keeps this object reachable until the native property call above has returned.
			GC.KeepAlive(this);
			// Repeated names are removed after splitting, so a name shared by several widgets
			// appears once.
			return Utilities.RemoveDuplicates(Utilities.UnescapeStringToStringArray(value, "_ab2pdfwc_"));
		}

		/// <summary>
		/// Get all the eForm fields in the document.
		/// </summary>
		[Category("Settings"), Description("Get all the eForm fields in the document.")]
		public IndirectObject[] GetFields() {
			string value = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
			GC.KeepAlive(this);
			return IndirectObject.MakeArray(Utilities.StringToIntArray(value), mObjects);
		}

		/// <summary>
		/// Perform whole document analysis of page contents.
		/// </summary>
		[Category("Settings"), Description("Perform whole document analysis of page contents.")]
		public void AnalyzeContent() {
			mIndirectObject.get_PropInt32(ObjectMethod.Analyze, 0);
			GC.KeepAlive(this);
		}

		internal void ClearContentAnalysis() {
			mIndirectObject.get_PropInt32(ObjectMethod.ClearAnalysis, 0);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Gets all the fonts in this document.
		/// </summary>
		[Category("Settings"), Description("Gets all the fonts in this document.")]
		public FontObject[] GetFonts() {
			List<FontObject> fontObjects = new List<FontObject>();
			ObjectType[] fontObjectTypes = { ObjectType.Font, ObjectType.FontDesc };
			// Every object in the soup is tested, so the cost grows with document size, not with
			// the number of fonts.
			for (int idx = 0; idx < mObjects.Count; idx++) {
				FontObject fontObject = mObjects.GetObjectOfType(idx, fontObjectTypes) as FontObject;
				if (fontObject != null)
					fontObjects.Add(fontObject);
			}
			return fontObjects.ToArray();
		}

		/// <summary>
		/// Gets all the embedded files in this document.
		/// </summary>
		[Category("Settings"), Description("Gets all the embedded files in this document.")]
		public IDictionary<string, FileSpecification> GetEmbeddedFiles() {
			Atom root = Resolve(Atom.GetItem(Atom, "Names"));
			Atom names = Resolve(Atom.GetItem(root, "EmbeddedFiles"));
			Dictionary<string, FileSpecification> result = new Dictionary<string, FileSpecification>();
			// The budget of 100 limits how deep Extract follows Kids; a missing Names or
			// EmbeddedFiles entry yields an empty dictionary.
			Extract(Doc.ObjectSoup, names, result, 100);
			return result;
		}

		void Extract(ObjectSoup soup, Atom item, Dictionary<string, FileSpecification> result, int recursion) {
			item = Resolve(item);
			// The budget is checked before decrementing, so calls receiving 100 down to 0 are
			// processed (101 levels) and a call receiving -1 stops.
			if (recursion-- < 0 || item == null || !(item is DictAtom))
				return;
			ArrayAtom kids = Resolve(Atom.GetItem(item, "Kids")) as ArrayAtom;
			// Kids are visited before this node's own Names, so on a duplicate key the later entry
			// overwrites the earlier one.
			if (kids != null)
				foreach (Atom kid in kids)
					Extract(soup, kid, result, recursion);
			ArrayAtom nameTree = Resolve(Atom.GetItem(item, "Names")) as ArrayAtom;
			if (nameTree != null) {
				// Names holds key/value pairs; with 5 elements count is 2 and the unpaired fifth
				// element is ignored.
				int count = nameTree.Count / 2;
				for (int i = 0; i < count; i++) {
					StringAtom atomName = Resolve(nameTree[i * 2 + 0]) as StringAtom;
					// The resolved object is disposed after use; only its ID is kept in the new
					// FileSpecification.
					using (IndirectObject fs = ResolveObj(nameTree[i * 2 + 1])) {
						// Pairs whose key is not a string or whose value does not resolve to an
						// object are skipped.
						if (atomName != null && fs != null)
							result[atomName.Text] = new FileSpecification(fs.ID, fs.Doc.ObjectSoup);
					}
				}
			}
		}


		internal string GetFieldString(int id) { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Fields, id)); }

	}
}
