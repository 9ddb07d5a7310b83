using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using am = WebAlvetor.ABCpdf14.Internal.am;

namespace WebAlvetor.ABCpdf5.Objects
{
	/// <summary>
	/// An Annotation.
	/// </summary>
	[Category("Component"), Description("An Annotation such as a text note or hyperlink.")]
	public class Annotation : IndirectObject
	{
		internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		/// <summary>
		/// The sub-type of Annotation.
		/// </summary>
		[Category("Settings"), Description("The sub-type of Annotation.")]
		public string SubType
		{
			// GC.KeepAlive-style wrapper keeps this wrapper reachable until the native read
			// returns, so a finalizer cannot release the underlying object mid-call.
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.SubType, 0)); }
		}

		/// <summary>
		/// The Contents of the Annotation.
		/// </summary>
		[Category("Settings"), Description("The visible text of the annotation.")]
		public string Contents
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Contents, 0)); }
		}

		/// <summary>
		/// The full name of any field associated with this annotation.
		/// </summary>
		[Category("Settings"), Description("The full name of any form field associated with this annotation.")]
		public string FullName
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); }
		}

		/// <summary>
		/// The field type of any field associated with this annotation.
		/// </summary>
		[Category("Settings"), Description("The field type of any form field associated with this annotation.")]
		public string FieldType
		{
			get 
			{
				string retVal = mIndirectObject.get_PropString(ObjectMethod.FieldType, 0); 
				GC.KeepAlive(this);
				return retVal;
			}
		}

		/// <summary>
		/// The Value of the associated field.
		/// </summary>
		[Category("Settings"), Description("The value of any form field associated with this annotation.")]
		public string FieldValue
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0)); }
			set
			{
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value);
				GC.KeepAlive(this);
			}
		}

        /// <summary>
		/// The possible values for the associated field.
		/// </summary>
		[Category("Settings"), Description("The possible values for any form field associated with this annotation.")]
        public string[] GetFieldOptions()
        {
            string retVal = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
            return Utilities.UnescapeStringToStringArray(retVal, am.bkj(1512964991));
        }
	
		/// <summary>
		/// The Page on which this annotation is located.
		/// </summary>
		[Category("Settings"), Description("The Page on which this annotation is located.")]
		public Page Page
		{
			get
			{
				ObjectSoup soup = mObjects;
				if (soup != null)
				{
					// A missing or non-page reference yields null through the "as" cast rather
					// than an exception.
					int ptr = XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0));
					return soup[ptr] as Page;
				}
				return null;
			}
		}

		/// <summary>
		/// The rectangle which defines the position and area of the annotation.
		/// </summary>
		[Category("Settings"), Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect
		{
			get
			{
				// The rectangle arrives as a string and is parsed by XRect.
				string str = XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0));
				return new XRect(str);
			}
		}

		/// <summary>
		/// Entries for IDs that do not resolve to an Annotation are produced by the shared generic
		/// helper.
		/// </summary>
		internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Annotation>(inIDs, inObjects);
		}
	}
}
