using System;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// Represents a PDF Form Field.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("A field in a PDF form.")]
	public class Field : IndirectObject
	{
		/// <summary>
		/// Cache of the child fields, built on first use by Kids or StampKids; StampKids clears it
		/// after stamping.
		/// </summary>
		internal Fields mFields;
		/// <summary>
		/// Cache of the option list, filled on first read of Options and never refreshed
		/// afterwards.
		/// </summary>
		internal string[] mOptions;

		internal Field(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Gets or Sets the value of the Field.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The value of the field.")]
		public string Value
		{
			get
			{
				string val = mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0);
				// KeepAlive holds this wrapper until the native call has returned, so the
				// finalizer cannot free the native object mid-call.
				return XUtils.KeepAlive(this, val);
			}
			set
			{
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets the <see cref="FieldType"/> of a field.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The type of the field.")]
		public FieldType FieldType
		{
			get
			{
				FieldType val = GetFieldType(mIndirectObject);
				GC.KeepAlive(this);
				return val;
			}
		}

		/// <summary>
		/// Gets an array of possible values for this field.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The possible values for this field.")]
		public string[] Options
		{
			get
			{
				// Options are read from the native object only once; later changes to the field's
				// options are not seen.
				if (mOptions == null)
				{
					mOptions = GetOptions();
				}

				return mOptions;
			}
		}

		/// <summary>
		/// Gets the fully qualified Name of the Field.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The fully qualified field name.")]
		public string Name
		{
			get
			{
				string val = mIndirectObject.get_PropString(ObjectMethod.FullName, 0);
				return XUtils.KeepAlive(this, val);
			}
		}

		/// <summary>
		/// Page object on which this field is located.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The Page on which this field is located.")]
		public Page Page
		{
			get
			{
				// A field built without an object soup has no page lookup, so it reports no page.
				if (mObjects == null)
				{
					return null;
				}

				int pageId = XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
				// The native call returns an object ID; the cast yields null if that ID is not a
				// Page.
				return mObjects[pageId] as Page;
			}
		}

		/// <summary>
		/// The rectangle which defines the position and area of the field on the page.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect
		{
			get
			{
				string val = mIndirectObject.get_PropString(ObjectMethod.Rect, 0);
				return new XRect(XUtils.KeepAlive(this, val));
			}
		}

		/// <summary>
		/// If the field contains sub-fields, then return them.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("All the children of this field.")]
		public Fields Kids
		{
			get
			{
				if (mFields == null)
				{
					int id = ID;

					// An ID of zero means the object is not in a document, so it gets an empty,
					// read-only collection.
					if (id == 0)
					{
						mFields = new Fields(new Field[0], new string[0]);
					}
					else
					{
						mFields = GetKids(id, mObjects);
					}
				}

				return mFields;
			}
		}

		/// <summary>
		/// Locates the page of this field and then centers the field location on the page.
		/// </summary>
		/// <returns>true if the page is loaded.</returns>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Prepare document for drawing at the field location.")]
		public bool Focus()
		{
			bool val = mIndirectObject.get_PropBool(ObjectMethod.Focus, 0);
			return XUtils.KeepAlive(this, val);
		}

		/// <summary>
		/// Stamp a field into the document, together with any sub-fields, after which the field will be removed from the form.
		/// The result will be a non-interactive form field, which can no longer be edited.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Stamp this field into the document.")]
		public void Stamp()
		{
			// Depth starts at zero; StampKids stops descending past a depth of 100.
			StampKids(0);
		}

		/// <summary>
		/// Gets the partial Name of the Field.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The partial field name.")]
		public string PartialName
		{
			get
			{
				string val = mIndirectObject.get_PropString(ObjectMethod.PartialName, 0);
				return XUtils.KeepAlive(this, val);
			}
		}

		/// <summary>
		/// Gets the Format of a field.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The format for this field.")]
		public string Format
		{
			get
			{
				string val = mIndirectObject.get_PropString(ObjectMethod.Format, 0);
				return XUtils.KeepAlive(this, val);
			}
		}

		/// <summary>
		/// Gets whether the Field supports multiple selections.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether the field supports multiple selections.")]
		public bool MultiSelect
		{
			get
			{
				bool val = mIndirectObject.get_PropBool(ObjectMethod.MultiSelect, 0);
				return XUtils.KeepAlive(this, val);
			}
		}

		internal static Fields GetKids(int id, ObjectSoup soup)
		{
			// With no soup or catalog, the field string is empty, so no kids are parsed.
			Catalog catalog = soup == null ? null : soup.Catalog;

			Utilities.UnescapeStringToIntStringArray(catalog == null ? string.Empty : catalog.GetFieldString(id), "/Kids[:1-41:]", out int[] ids, out string[] names);

			Field[] fields = new Field[ids.Length];

			for (int i = 0; i < ids.Length; i++)
			{
				// Only reached when ids is non-empty, which needs a catalog, so catalog is not
				// null here.
				NIndirectObject wrap = catalog.mObjects.GetObjectPtr(ids[i]);

				// Unresolved IDs stay as null entries, so the collection keeps its count; callers
				// must skip nulls.
				if (wrap.IsNull)
				{
					fields[i] = null;
				}
				else if (GetFieldType(wrap) == FieldType.Signature)
				{
					fields[i] = new Signature(wrap, catalog.mObjects);
				}
				else
				{
					fields[i] = new Field(wrap, catalog.mObjects);
				}
			}

			return new Fields(fields, names);
		}

		internal static FieldType GetFieldType(NIndirectObject inIndirectObject)
		{
			var type = inIndirectObject.get_PropString(ObjectMethod.FieldType, 0);

			FieldType ret = FieldType.Unknown;

			// Any type string not listed here, including null, maps to FieldType.Unknown.
			switch (type)
			{
				case "Pushbutton":
					ret = FieldType.Pushbutton;
					break;
				case "Checkbox":
					ret = FieldType.Checkbox;
					break;
				case "Radio":
					ret = FieldType.Radio;
					break;
				case "Text":
					ret = FieldType.Text;
					break;
				case "List":
					ret = FieldType.List;
					break;
				// The native type name "Choice" maps to the Combo value.
				case "Choice":
					ret = FieldType.Combo;
					break;
				case "Signature":
					ret = FieldType.Signature;
					break;
			}

			return ret;
		}

		internal void StampKids(int depth)
		{
			// Limits recursion, so a cyclic or very deep Kids tree cannot overflow the stack.
			if (depth > 100)
			{
				return;
			}

			int id = ID;

			if (id == 0)
			{
				return;
			}

			if (mFields == null)
			{
				mFields = GetKids(id, mObjects);
			}

			// Children are stamped before the parent, because stamping the parent deletes it from
			// the document.
			foreach (Field field in mFields)
			{
				if (field != null)
				{
					field.StampKids(depth + 1);
				}
			}
			// The cached kids now refer to deleted objects, so the cache is dropped.
			mFields = null;

			StampSelf();
		}

		internal void StampSelf()
		{
			// The native Stamp call is made only for its side effect; the returned number is
			// ignored.
			mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
			// The field object is deleted after its appearance has been stamped, which removes it
			// from the form.
			mObjects.Doc.Delete(ID);
			GC.KeepAlive(this);
		}

		internal string[] GetOptions()
		{
			string val = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);

			GC.KeepAlive(this);

			return Utilities.UnescapeStringToStringArray(val, "/Value[,:2-17:]");
		}
	}
}
