using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf6.Atoms;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// An Annotation such as a text note or hyperlink.
	/// </summary>
	[Category("Component"),Description("An Annotation such as a text note or hyperlink.")]
	public class Annotation : IndirectObject
	{
		internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)  {}

		/// <summary>
		/// The sub-type of Annotation.
		/// </summary>
		[Category("Settings"),Description("The sub-type of Annotation.")]
		public string SubType
		{
			// GC.KeepAlive-style wrapper keeps this wrapper reachable until the native call
			// returns, so its finalizer cannot release the native object mid-call.
			get {return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.SubType, 0)); }
		}

		/// <summary>
		/// The visible text of the annotation.
		/// </summary>
		[Category("Settings"),Description("The visible text of the annotation.")]
		public string Contents
		{
			get {return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Contents, 0));}
		}

		/// <summary>
		/// The full name of any form field associated with this annotation.
		/// </summary>
		[Category("Settings"),Description("The full name of any form field associated with this annotation.")]
		public string FullName
		{
			get {return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0));}
		}


		/// <summary>
		/// The field type of any form field associated with this annotation.
		/// </summary>
		[Category("Settings"),Description("The field type of any form field associated with this annotation.")]
		public FieldType FieldType
		{
			// The keep-alive sits after the native read so this object stays reachable until the
			// field type has been fetched.
			get {FieldType fld = Field.GetFieldType(mIndirectObject);GC.KeepAlive(this); return fld;}
		}

		/// <summary>
		/// The value of any form field associated with this annotation.
		/// </summary>
		[Category("Settings"),Description("The value of any form field associated with this annotation.")]
		public string FieldValue
		{
			get {return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0));}
			set 
			{
				// The value is written before GC.KeepAlive so the wrapper cannot be collected
				// while the native setter runs.
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value); 
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The possible values for any form field associated with this annotation.
		/// </summary>
		[Category("Settings"),Description("The possible values for any form field associated with this annotation.")]
		public string[] GetFieldOptions()
		{
			// The options come back as one escaped string joined by the separator atom and are
			// split into an array here.
			string pickText = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(pickText, Atom.k_separator);
		}

		/// <summary>
		/// The Page on which this annotation is located.
		/// </summary>
		[Category("Settings"),Description("The Page on which this annotation is located.")]
		public Page Page
		{
			get 
			{
				// Without an object soup there is nothing to resolve the page ID against, so null
				// is returned.
				if (mObjects != null)
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page;
				return null;
			}
		}

		/// <summary>
		/// The rectangle which defines the position and area of the annotation on the page. 
		/// </summary>
		[Category("Settings"),Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect
		{
			get {return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));}
		}

		/// <summary>
		/// Update the Appearance Stream for this Annotation.
		/// </summary>
		[Category("Settings"),Description("Update the Appearance Stream for this Annotation.")]
		public void UpdateAppearance()
		{
			// Reading this property is what triggers the appearance update; the returned integer
			// is ignored.
			mIndirectObject.get_PropInt32(ObjectMethod.UpdateAppearance, 0);
			GC.KeepAlive(this);
		}

		internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Annotation>(inIDs, inObjects);
		}
	}
}
