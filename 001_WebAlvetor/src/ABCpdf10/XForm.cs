/*
 * Gives form-level access to a Doc's interactive fields. It lazily builds and caches the top-level
 * field list, and Stamp and Refresh clear that cache. The formatting and appearance settings are
 * stored as document info on object 0. The indexer resolves dotted full names by walking down from
 * the top-level fields through each field's kids.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10 {
[Category("Component")]
[Description("XForm Class.")]
public class XForm
{
    internal XForm(Doc inDoc) {
        mDoc = inDoc;
    }

    [Category("Settings"), Description("All top level fields in the form.")]
    public virtual WebAlvetor.ABCpdf10.Objects.Fields Fields
    {
        get {
            if(mFields == null) {
                // A null parent asks for the top-level fields. The list stays cached until Stamp
                // or Refresh sets mFields back to null.
                mFields = WebAlvetor.ABCpdf10.Objects.Field.GetKidsAsFields(null, mDoc.ObjectSoup);
            }
            return mFields;
        }
    }

    [Category("Settings"), Description("Whether values should be formatted before insertion into fields.")]
    public virtual Boolean FormatFields {
        // These settings live in document info on object 0 under fixed keys, not in fields of this
        // class.
        get { return mDoc.GetInfoBool(0, "FormFieldFormat"); }
        set { mDoc.SetInfo(0, "FormFieldFormat", value); }
    }

    [Category("Settings"), Description("The format provider for formatting dates and times.")]
    public virtual System.IFormatProvider DateTimeFormat {
        get { return mDoc.mFormDateTimeFormat; }
        set { mDoc.SetFormDateTimeFormat(value); }
    }
    
    [Category("Settings"), Description("Whether field appearances should be pre-generated.")]
    public virtual Boolean GenerateAppearances {
        get { return mDoc.GetInfoBool(0, "GenerateAppearances"); }
        set { mDoc.SetInfo(0, "GenerateAppearances", value); }
    }

    [Category("Settings"), Description("Whether the viewer should automatically regenerate field appearances.")]
    public virtual Boolean NeedAppearances {
        get { return mDoc.GetInfoBool(0, "NeedAppearances"); }
        set { mDoc.SetInfo(0, "NeedAppearances", value); }
    }
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Doc mDoc;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal WebAlvetor.ABCpdf10.Objects.Fields mFields;

    [Category("Settings"), Description("The full names of all the fields in the document.")]
    public string[] GetFieldNames() {
        return mDoc.ObjectSoup.Catalog.GetFieldNames();
    }

    [Category("Settings"), Description("Returns a particular field referenced by full name.")]
    public Field this[string name] {
        get {
            Field result = null;
            // Each dot moves one level down. For "a.b.c", "a" is looked up in the top-level
            // Fields, then "b" in a's Kids, then "c" in b's Kids. A missing part stops the walk
            // and returns null.
            string[] allNames = name.Split('.');
            for(int nameIndex = 0; nameIndex < allNames.Length; nameIndex++) {
                result = (nameIndex == 0 ? this.Fields[allNames[nameIndex]] : result.Kids[allNames[nameIndex]]);
                if(result == null) break;
            }
            return result;
        }
    }
        
    [Category("Settings"), Description("Stamp all fields into the document.")]
    public void Stamp() {
    	int root = mDoc.Root;
    	// Reads the GenerateAppearances info on the root object and discards the value before any
    	// field is stamped.
    	mDoc.GetInfo(root, "GenerateAppearances");
        foreach(Object field in this.Fields) {
            if(field != null) ((Field)field).Stamp();
        }
        // Stamping changes the fields, so the cache is dropped and the next Fields access rebuilds
        // it from the document.
        mFields = null;
    }

    [Category("Settings"), Description("Refresh and reload the document fields.")]
    public void Refresh() {
        mFields = null;
    }

    [Category("Settings"), Description("Make fields unique across pages, duplicating fields if necessary.")]
    public void MakeFieldsUnique() {
        MakeFieldsUnique(null);
    }
    [Category("Settings"), Description("Make fields unique across pages, duplicating fields if necessary.")]
    public void MakeFieldsUnique(string token) {
        // A null token falls back to the fixed prefix "XFA-Fo-Doc-".
        mDoc.mDoc.MakeFieldsUnique(token ?? "XFA-Fo-Doc-");
        GC.KeepAlive(mDoc);
    }

    [Category("Operation"), Description("Add a particular type of resource.")]
    public string AddResource(IndirectObject resource, string type, string name) {
        Catalog catalog = mDoc.ObjectSoup.Catalog;
        // Adds the resource under the "AcroForm.DR" entry of the document catalog and returns the
        // value from AddResourceInternal.
        return catalog.AddResourceInternal(catalog, resource, "AcroForm.DR", type, name);
    }
}
}
