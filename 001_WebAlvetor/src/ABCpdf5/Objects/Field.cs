/*
 * Wraps one PDF form field kept in a native indirect object, reading and writing its properties
 * through get_Prop and set_Prop calls that are each followed by GC.KeepAlive, so the wrapper stays
 * alive until the native call returns. Child fields are found by asking the document catalog for
 * this field's ID. The answer is split into an ID array and a name array, and each ID is wrapped
 * as a Field inside a Fields collection. Stamping walks that child tree depth-first, stamping and
 * deleting the children before the parent. Options and Kids are cached lazily in the two fields
 * below.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using am = WebAlvetor.ABCpdf14.Internal.am;

namespace WebAlvetor.ABCpdf5.Objects
{
	/// <summary>
	/// A field in a PDF form.
	/// </summary>
	[Category("Component"), Description("A field in a PDF form.")]
	public class Field : IndirectObject
	{
		internal Field(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		
		/// <summary>
		/// Cache behind Kids, built on first access; StampKids resets it to null so the next read
		/// asks the catalog again.
		/// </summary>
		internal Fields mFields;
		/// <summary>
		/// Cache behind Options, filled on the first read and not cleared by any method here.
		/// </summary>
		internal string[] mOptions;
		
		/// <summary>
		/// The Value of the field.
		/// </summary>
		[Category("Settings"), Description("The value of the field.")]
		public string Value
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0)); }
			set
			{
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The type of the field.
		/// </summary>
		[Category("Settings"), Description("The type of the field.")]
		public FieldType FieldType
		{
			get 
			{
				string value = mIndirectObject.get_PropString(ObjectMethod.FieldType, 0);
				GC.KeepAlive(this);
				// Any value that is null or matches no case stays Unknown.
				FieldType fieldType = FieldType.Unknown;

				if (value != null)
				{
					// Switching on length and then first character picks at most one candidate
					// before the full string compare, so each value costs one comparison at most.
					switch(value.Length)
					{
						case 5:
							switch (value[0])
							{
								case 'R':
									if (value == am.bkj(1512980009)) fieldType = FieldType.Radio;
									break;
								case 'C':
									if (value == am.bkj(1512980005)) fieldType = FieldType.Combo;
									break;
							}
							break;
						case 4:
							switch (value[0])
							{
								case 'T':
									if (value == am.bkj(1512980017)) fieldType = FieldType.Text;
									break;
								case 'L':
									if (value == am.bkj(1512979980)) fieldType = FieldType.List;
									break;
							}
							break;
						case 10:
							if (value == am.bkj(1512980041)) fieldType = FieldType.Pushbutton;
							break;
						case 8:
							if (value == am.bkj(1512980062)) fieldType = FieldType.Checkbox;
							break;
						case 9:
							if (value == am.bkj(1512979995)) fieldType = FieldType.Signature;
							break;
					}
				}
				return fieldType;
			}
		}

		/// <summary>
		/// The possible values for this field.
		/// </summary>
		[Category("Settings"), Description("The possible values for this field.")]
		public string[] Options
		{
			get 
			{
				if (mOptions == null) mOptions = GetOptions();
				return mOptions;
			}
		}

		/// <summary>
		/// The fully qualified field name.
		/// </summary>
		[Category("Settings"), Description("The fully qualified field name.")]
		public string Name
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); }
		}

		/// <summary>
		/// The Page on which this field is located.
		/// </summary>
		[Category("Settings"), Description("The Page on which this field is located.")]
		public Page Page
		{
			get
			{
				ObjectSoup soup = mObjects;
				if (soup != null)
				{
					int ptr = XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
					return soup[ptr] as Page;
				}
				return null;
			}
		}

		/// <summary>
		/// The rectangle which defines the position and area of the field.
		/// </summary>
		[Category("Settings"), Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect
		{
			get
			{
				string str = XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0));
				return new XRect(str);
			}
		}

		/// <summary>
		/// All the children of this field.
		/// </summary>
		[Category("Settings"), Description("All the children of this field.")]
		public Fields Kids
		{
			get
			{
				if (mFields == null)
				{
					int id = ID;
					// An ID of zero gives an empty Fields with no catalog lookup; any other ID
					// reads the children through GetKids.
					mFields = (id == 0) ? new Fields(new Field[0], new string[0]) : GetKids(id, mObjects);
				}
				return mFields;
			}
		}

		/// <summary>
		/// Prepare document for drawing at the field location
		/// </summary>
		[Category("Settings"), Description("Prepare document for drawing at the field location.")]
		public bool Focus()
		{
			return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Focus, 0));
		}

		/// <summary>
		/// Stamp this field into the document.
		/// </summary>
		[Category("Settings"), Description("Stamp this field into the document.")]
		public void Stamp()
		{
			StampKids(0);
		}

		/// <summary>
		/// The partial field name.
		/// </summary>
		[Category("Settings"), Description("The partial field name.")]
		public string PartialName
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.PartialName, 0)); }
		}

		/// <summary>
		/// The format for this field.
		/// </summary>
		[Category("Settings"), Description("The format for this field.")]
		public string Format
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Format, 0)); }
		}

		/// <summary>
		/// Whether the field supports multiple selections.
		/// </summary>
		[Category("Settings"), Description("Whether the field supports multiple selections.")]
		public bool MultiSelect
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.MultiSelect, 0)); }
		}

		internal static Fields GetKids(int id, ObjectSoup soup)
		{
			int[] ids = null;
			string[] names = null;
			var catalog = soup != null ? soup.Catalog : null;
			// The catalog returns this field's children as one escaped string, which is split into
			// a parallel array of IDs and an array of names.
			Utilities.UnescapeStringToIntStringArray(catalog != null ? catalog.GetFieldString(id) : string.Empty, am.bkj(1512980081), out ids, out names);
			Field[] kids = new Field[ids.Length];
			for (int i = 0; i < ids.Length; i++)
			{
				NIndirectObject iobj = catalog.mObjects.GetObjectPtr(ids[i]);
				// An ID whose native pointer is null leaves a null slot in kids, which is why
				// StampKids checks each item for null.
				kids[i] = iobj.IsNull ? null : new Field(iobj, catalog.mObjects);
			}
			return new Fields(kids, names);
		}

		internal void StampKids(int depth)
		{
			// The depth limit bounds the recursion, so a very deep or looping kids chain stops at
			// 100 levels instead of overflowing the stack.
			if (depth > 100) return;
			int ptr = ID; if (ptr == 0) return;
			if (mFields == null) mFields = GetKids(ptr, mObjects);
			foreach (Field item in mFields)
			{
				if (item != null) item.StampKids(depth + 1);
			}
			// The children have now been stamped and deleted, so dropping the cache keeps Kids
			// from returning them later.
			mFields = null;
			StampSelf();
		}

		internal void StampSelf()
		{
			// Reading this property performs the stamp; its integer result is ignored, and the
			// field is then deleted from the document by ID.
			mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
			mObjects.Doc.Delete(ID);
			GC.KeepAlive(this);
		}

		internal string[] GetOptions()
		{
            string retVal = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
            // The options arrive as one escaped string, which is split into an array on the
            // separator given by the second argument.
            return Utilities.UnescapeStringToStringArray(retVal, am.bkj(1512964991));
		}
	}
}
