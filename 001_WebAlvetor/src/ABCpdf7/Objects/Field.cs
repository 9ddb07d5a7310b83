using System;
using System.ComponentModel;
using System.Collections.Generic;

using AM = WebAlvetor.ABCpdf14.Internal.Attributes;
using U = WebAlvetor.ABCpdf14.Internal.Utilities;
using W = WebAlvetor.ABCpdf14.Internal.WorkQueue;
using X = WebAlvetor.ABCpdf14.Internal.XUtils;

using O = WebAlvetor.ABCpdf14.Internal.ObjectMethod;

namespace WebAlvetor.ABCpdf7.Objects
{
	/// <summary>
	/// A field in a PDF form.
	/// </summary>
	[Category("Component"), Description("A field in a PDF form.")]
	public class Field : IndirectObject {

		// internal
		internal Fields mFields;
		/// <summary>
		/// Filled lazily on the first read of Options and then reused, so later changes to the
		/// underlying field options are not seen.
		/// </summary>
		internal string[] mOptions;

		//-----------------------------------------------------------------------
		// internal
		//-----------------------------------------------------------------------

		internal Field(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects): base(inIndirectObject, objects) {

		}


		//-----------------------------------------------------------------------
		// public
		//-----------------------------------------------------------------------

		/// <summary>
		/// The value of the field.
		/// </summary>
		[Category("Settings"), Description("The value of the field.")]
		public string Value { 
			// X.KeepAlive keeps this wrapper reachable until the native call returns, so the
			// native object cannot be finalized mid-call.
			get { return X.KeepAlive(this, mIndirectObject.get_PropString(O.FieldValue, 0)); }
			set {
				mIndirectObject.set_PropString(O.FieldValue, 0, value);
				// Keeps this wrapper alive until the native setter has finished with
				// mIndirectObject.
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The type of the field.
		/// </summary>
		[Category("Settings"), Description("The type of the field.")]
		public FieldType FieldType {  get { 
			FieldType result = GetFieldType(mIndirectObject);
			GC.KeepAlive(this);
			return result;
		} }

		/// <summary>
		/// The possible values for this field.
		/// </summary>
		[Category("Settings"), Description("The possible values for this field.")]
		public string[] Options { 
			get { 
				if (mOptions == null) {
					// Cached after the first call; callers share the same array instance.
					mOptions = GetOptions();
				}
				return mOptions;
			}
		}

		/// <summary>
		/// The fully qualified field name.
		/// </summary>
		[Category("Settings"), Description("The fully qualified field name.")]
		public string Name { get { return X.KeepAlive(this, mIndirectObject.get_PropString(O.FullName, 0)); } }

		/// <summary>
		/// The Page on which this field is located.
		/// </summary>
		[Category("Settings"), Description("The Page on which this field is located.")]
		public Page Page { get { return mObjects == null ? null : mObjects[PageID] as Page; } }

		/// <summary>
		/// The ID of the Page on which this field is located.
		/// </summary>
		[Category("Settings"), Description("The ID of the Page on which this field is located.")]
		public virtual int PageID { get { return X.KeepAlive(this, mIndirectObject.get_PropInt32(O.Page, 0)); } }

		/// <summary>
		/// The rectangle which defines the position and area of the annotation on the page.
		/// </summary>
		[Category("Settings"), Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect { get { return new XRect(X.KeepAlive(this, mIndirectObject.get_PropString(O.Rect,0))); } }

		/// <summary>
		/// All the children of this field.
		/// </summary>
		[Category("Settings"), Description("All the children of this field.")]
		public Fields Kids {
			get {
				if (mFields == null) {
					int id = ID;
					// An ID of zero means there is no backing object, so an empty list is used
					// instead of asking the catalog.
					mFields = id == 0 ? new Fields(new Field[0], new string[0]) : GetKids(id, mObjects);
				}
				return mFields;
			}
		}

		/// <summary>
		/// Prepare document for drawing at the field location.
		/// </summary>
		/// <returns>True if the field was focused, or false if no matching page can be found.</returns>
		[Category("Settings"), Description("Prepare document for drawing at the field location.")]
		public bool Focus() {
			return X.KeepAlive(this, mIndirectObject.get_PropBool(O.Focus, 0));
		}

		/// <summary>
		/// Stamp this field into the document.
		/// </summary>
		[Category("Settings"), Description("Stamp this field into the document.")]
		public void Stamp() {
			StampKids(0);
		}

		/// <summary>
		/// The partial field name.
		/// </summary>
		[Category("Settings"), Description("The partial field name.")]
		public string PartialName { get { return X.KeepAlive(this,mIndirectObject.get_PropString(O.PartialName,0)); } }

		/// <summary>
		/// The format for this field.
		/// </summary>
		[Category("Settings"), Description("The format for this field.")]
		public string Format { get { return X.KeepAlive(this, mIndirectObject.get_PropString(O.Format, 0)); } }

		/// <summary>
		/// Whether the field supports multiple selections.
		/// </summary>
		[Category("Settings"), Description("Whether the field supports multiple selections.")]
		public bool MultiSelect { get { return X.KeepAlive(this, mIndirectObject.get_PropBool(O.MultiSelect, 0)); } }

		//-----------------------------------------------------------------------
		// internal
		//-----------------------------------------------------------------------

		internal static Fields GetKids(int id, ObjectSoup soup) {			
			// Builds one Field per kid ID from the catalog's escaped kid string; names come back
			// alongside and are indexed in the same order.
			int k;
			Catalog catalog = soup == null ? null : soup.Catalog;
			string fieldKids = catalog == null ? string.Empty : catalog.GetFieldString(id);
			int[] kidArray;
			string[] names = null;
			U.UnescapeStringToIntStringArray(fieldKids, ps.s2(2393), out kidArray, out names);
			Field[] result = new Field[kidArray.Length];
			for (k = 0; k < kidArray.Length; k++) {
				// This dereferences catalog, so it relies on a non-empty kid list only arising
				// when soup and its Catalog exist.
				WebAlvetor.ABCpdf14.Internal.NIndirectObject iObject = catalog.mObjects.GetObjectPtr(kidArray[k]);
				// A missing object keeps its slot as null, so indexes still line up with names;
				// callers must skip null entries.
				if (iObject.IsNull) {
					result[k] = null;
				} else if (GetFieldType(iObject) == FieldType.Signature) {
					result[k] = new Signature(iObject, catalog.mObjects);
				} else {
					result[k] = new Field(iObject, catalog.mObjects);
				}
			}
			return new Fields(result, names);
		}

		internal static FieldType GetFieldType(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject) {
			FieldType result = FieldType.Unknown;
			string fieldType = inIndirectObject.get_PropString(O.FieldType, 0);
			if (fieldType != null) {
				// Switches on length and then the first letter first, so most non-matching types
				// are rejected before any full string comparison.
				switch (fieldType.Length) {
				case 5:
					if (fieldType[0] == 'C') {
						if (fieldType == ps.s2(2381)) {
							result = FieldType.Combo;
						}
					} else if (fieldType[0] == 'R') {
						if (fieldType == ps.s2(2357)) {
							result = FieldType.Radio;
						}
					}
					break;
				case 4:
					if (fieldType[0] == 'L') {
						if (fieldType == ps.s2(2332)) {
							result = FieldType.List;
						}
					} else if (fieldType[0] == 'T') {
						if (fieldType == ps.s2(2367)) {
							result = FieldType.Text;
						}
					}
					break;
				case 10:
					if (fieldType == ps.s2(2457)) {
						result = FieldType.Pushbutton;
					}
					break;
				case 8:
					if (fieldType == ps.s2(2399)) {
						result = FieldType.Checkbox;
					}
					break;
				case 9:
					if (fieldType == ps.s2(2344)) {
						result = FieldType.Signature;
					}
					break;
				default:
					break;
				}
			}
			// Unknown is returned for null or any unrecognised type string.
			return result;
		}

		internal void StampKids(int depth) {
			// Caps recursion at 100 levels so a cyclic or very deep kid tree cannot overflow the
			// stack.
			if (depth > 100) {
				return;
			}
			int id = ID;
			if (id == 0) {
				// no actual object exists
				return;
			}
			// Reuses kids already loaded by the Kids property, if any.
			if (mFields == null) {
				mFields = GetKids(id, mObjects);
			}
			// Children are stamped before the parent, because stamping the parent deletes it from
			// the document.
			foreach (Field child in mFields) {
				if (child != null) {
					child.StampKids(depth + 1);
				}
			}
			// The cached kid list is dropped since its objects have just been stamped and deleted.
			mFields = null;
			StampSelf();
		}

		internal void StampSelf() {
			// Reading the Stamp property is what performs the stamp; the returned value is not
			// used.
			mIndirectObject.get_PropInt32(O.Stamp, 0);
			// The field object is deleted once its appearance has been stamped into the page.
			mObjects.Doc.Delete(ID);
			GC.KeepAlive(this);
		}

		internal string[] GetOptions() {
			string options = mIndirectObject.get_PropString(O.FieldOptions, 0);
			GC.KeepAlive(this);
			return U.UnescapeStringToStringArray(options, ps.s2(2336));
		}
	}
}
