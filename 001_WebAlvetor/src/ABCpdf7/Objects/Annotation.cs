using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7.Objects
{
    /// <summary>
    /// Annotation encapsulates an Annotation.
    /// </summary>
    [Category("Component"),Description("An Annotation such as a text note or hyperlink.")]
    public class Annotation : IndirectObject
    {
        internal Annotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }
	
		// public
        /// <summary>
        /// The sub-type of Annotation.
        /// </summary>
        [Category("Settings"),Description("The sub-type of Annotation.")]
		public string SubType
		{
			// Every getter reads its value into a local before KeepAlive runs, so the wrapper
			// stays reachable until the native call has returned.
			get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.SubType, 0)); }
		}

        /// <summary>
        /// The visible text of the annotation.
        /// </summary>
        [Category("Settings"), Description("The visible text of the annotation.")]
        public string Contents
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Contents, 0)); }
        }

        /// <summary>
        /// The full name of any form field associated with this annotation.
        /// </summary>
        [Category("Settings"), Description("The full name of any form field associated with this annotation.")]
        public string FullName
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); }
        }

        /// <summary>
        /// The field type of any form field associated with this annotation.
        /// </summary>
        [Category("Settings"), Description("The field type of any form field associated with this annotation.")]
        public FieldType FieldType
        {
            // The field type is read from the native object. KeepAlive comes after that read so
            // the wrapper cannot be finalized while the read is still running.
            get { FieldType value = Field.GetFieldType(mIndirectObject); System.GC.KeepAlive(this); return value; }
        }

        /// <summary>
        /// The value of any form field associated with this annotation.
        /// </summary>
        [Category("Settings"), Description("The value of any form field associated with this annotation.")]
        public string FieldValue
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0)); }
            set { mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value); System.GC.KeepAlive(this); }
        }

        /// <summary>
        /// The possible values for any form field associated with this annotation.
        /// </summary>
        [Category("Settings"), Description("The possible values for any form field associated with this annotation.")]
        public string[] GetFieldOptions()
        {
            string value = mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
            System.GC.KeepAlive(this);
            // Options come back as one escaped string. It is split on "|" with escapes undone, so
            // an option that contains a bar stays whole.
            return Utilities.UnescapeStringToStringArray(value, "|");
        }

        /// <summary>
        /// The Page on which this annotation is located.
        /// </summary>
        [Category("Settings"),Description("The Page on which this annotation is located.")]
		public Page Page
		{
			get
			{
                // An annotation that is not held in a soup cannot resolve its page ID, so it
                // reports null rather than throwing.
                if (mObjects != null)
                {
                    // The page ID is looked up in the soup. If the ID is not a Page, for example 0
                    // or another object type, the "as" cast gives null.
                    return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page;
                }
                else
                {
                    return null;
                }
			}
		}

		/// <summary>
		/// The rectangle which defines the position and area of the annotation on the page.
		/// </summary>
		[Category("Settings"),Description("The rectangle which defines the position and area of the annotation on the page.")]
		public XRect Rect
		{
			// The rectangle comes back as a string and XRect parses it.
			get { return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0))); }
		}

        /// <summary>
        /// Update the Appearance Stream for this Annotation.
        /// </summary>
        [Category("Settings"), Description("Update the Appearance Stream for this Annotation.")]
        public void UpdateAppearance()
        {
            // Reading this property is what triggers the appearance rebuild. The returned value is
            // ignored.
            mIndirectObject.get_PropInt32(ObjectMethod.UpdateAppearance, 0);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// IDs become typed wrappers in the same order as inIDs.
        /// </summary>
        internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects)
        {
            return IndirectObject.MakeArray<Annotation>(inIDs, inObjects);
        }
    }
}
