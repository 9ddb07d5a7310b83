/*
 * Exposes the document catalog. The root Pages and Outline objects are found by reading their IDs
 * from the native catalog and looking them up in the object soup; the result is null when there is
 * no soup or when the object has another type. Form fields come back as one native string: either
 * '|'-separated names split by Utilities.UnescapeStringToStringArray, or IDs parsed to integers
 * and resolved to objects in the soup.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf7.Objects
{
    /// <summary>
    /// Catalog encapsulates a document Catalog.
    /// </summary>
    [Category("Component"), Description("The Catalog for the document.")]
    public class Catalog : IndirectObject
    {

        internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// The root Pages Object.
        /// </summary>
        [Category("Settings"), Description("The root Pages Object.")]
        public Pages Pages
        {
            get
            {
                if (mObjects != null)
                {
                    // The as cast returns null instead of throwing when the ID resolves to
                    // something other than Pages.
                    return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The root Outline Object.
        /// </summary>
        [Category("Settings"), Description("The root Outline Object.")]
        public Outline Outline
        {
            get
            {
                if (mObjects != null)
                {
                    return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The names of all the eForm fields in the document.
        /// </summary>
        [Category("Settings"), Description("The names of all the eForm fields in the document.")]
        public string[] GetFieldNames()
        {
            string temp = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
            System.GC.KeepAlive(this);
            return Utilities.UnescapeStringToStringArray(temp, "|");
        }

        /// <summary>
        /// Get all the eForm fields in the document.
        /// </summary>
        [Category("Settings"), Description("Get all the eForm fields in the document.")]
        public IndirectObject[] GetFields()
        {
            string temp = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
            System.GC.KeepAlive(this);
            // The IDs are resolved against this catalog's soup into generic IndirectObject
            // wrappers.
            return IndirectObject.MakeArray(Utilities.StringToIntArray(temp), this.mObjects);
        }

        internal string GetFieldString(int id)
        {
            // The field ID travels in the index argument of the native property call, so one
            // property returns the string for any field.
            return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Fields, id));
        }
    }
}
