/*
 * Wraps the document catalog and reaches the rest of the document from it. The root Pages and
 * Outline objects are resolved from stored IDs through the object soup, while form-field names,
 * field objects and per-field strings are read as strings from mIndirectObject and converted.
 * Calls on mIndirectObject keep the wrapper reachable with XUtils.KeepAlive or GC.KeepAlive, and
 * font discovery scans every object in the soup instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf9;


namespace WebAlvetor.ABCpdf9.Objects
{
    [Category("Component")]
    [Description("The Catalog for the document.")]
    public class Catalog : IndirectObject
    {
        internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        [Category("Settings")]
        [Description("The root Pages Object.")]
        public Pages Pages
        {
            get
            {
                // Returns null when there is no soup, or when the stored ID does not name a Pages
                // object; the Outline getter below works the same way.
                if (mObjects != null)
                {
                    return mObjects[XUtils.KeepAlive(this,
                                                     mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages;
                }
                return null;
            }
        }

        [Category("Settings")]
        [Description("The root Outline Object.")]
        public Outline Outline
        {
            get
            {
                if (mObjects != null)
                {
                    return mObjects[XUtils.KeepAlive(this,
                                                     mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline;
                }
                return null;
            }
        }

        [Category("Settings")]
        [Description("The names of all the eForm fields in the document.")]
        public String[] GetFieldNames()
        {
            string names;
            names = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);

            GC.KeepAlive(this);
            // The names arrive as one escaped, comma-separated string. After splitting, duplicates
            // are removed, so a name listed more than once appears only once.
            return Utilities.RemoveDuplicates(Utilities.UnescapeStringToStringArray(names, ","));
        }

        [Category("Settings")]
        [Description("Get all the eForm fields in the document.")]
        public IndirectObject[] GetFields()
        {
            string data;
            data = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);

            GC.KeepAlive(this);
            // Field IDs are parsed from the returned string and resolved through the soup into
            // their wrapper objects.
            return IndirectObject.MakeArray(Utilities.StringToIntArray(data), mObjects);

        }

        [Category("Settings")]
        [Description("Perform whole document analysis of page contents.")]
        public void AnalyzeContent()
        {
            // Analysis is triggered by reading a property whose result is discarded.
            mIndirectObject.get_PropInt32(ObjectMethod.Analyze, 0);

            GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("Gets all the fonts in this document.")]
        public FontObject[] GetFonts()
        {
            List<FontObject> fonts = new List<FontObject>();
            // Walks every object in the soup and keeps those that are FontObject, in the soup's
            // enumeration order.
            foreach (IndirectObject io in mObjects)
            {
                if (io is FontObject)
                {
                    fonts.Add((FontObject)io);
                }
            }
            return fonts.ToArray();
        }

        internal String GetFieldString(int id)
        {
            // The field ID is passed as the index argument of the Fields property.
            return XUtils.KeepAlive(this,
                                    mIndirectObject.get_PropString(ObjectMethod.Fields, id));
        }
    }
}
