/*
 * Gives access to the document root. Pages and Outline are found by looking up stored object IDs
 * in the soup, form field names and IDs are read as single strings and turned into arrays, and
 * AnalyzeContent triggers work by reading a property. GetFonts does not use the catalog's own
 * data; it scans every object in the soup.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using System.Collections.Generic;
using am = WebAlvetor.ABCpdf14.am;

namespace WebAlvetor.ABCpdf8.Objects
{
	[Category("Component"), Description("The Catalog for the document.")] 
	public class Catalog : IndirectObject
	{
		internal Catalog(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, (ObjectSoup)objects)
		{  
		}

		[Category("Settings"), Description("The root Pages Object.")] 
		public Pages Pages
		{
			get 
			{
				// Null when there is no soup, or when the object at the stored ID is not of the
				// expected type.
				if (mObjects!=null) return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages; 
				return null;
			}
		}

		[Category("Settings"), Description("The root Outline Object.")] 
		public Outline Outline
		{
			get 
			{
				if (mObjects!=null) return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline; 
				return null;
			}
		}

		[Category("Settings"), Description("The names of all the eForm fields in the document.")] 
		public string[] GetFieldNames()
		{
			string val=mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
			GC.KeepAlive(this);
			// Split with the same second argument as Annotation.GetFieldOptions.
			return Utilities.UnescapeStringToStringArray(val, am.bkj(1512964991)); 
		}

		[Category("Settings"), Description("Get all the eForm fields in the document.")] 
		public IndirectObject[] GetFields()
		{
			string val=mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
			GC.KeepAlive(this);
			// The ID list is parsed and the objects are returned as IndirectObject values.
			return IndirectObject.MakeArray(Utilities.StringToIntArray(val), mObjects); 
		}

		[Category("Settings"), Description("Perform whole document analysis of page contents.")] 
		public void AnalyzeContent()
		{
			mIndirectObject.get_PropInt32(ObjectMethod.Analyze, 0); 
			GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Gets all the fonts in this document.")] 
		public FontObject[] GetFonts()
		{
			List<FontObject> list=new List<FontObject>();
			// The foreach needs mObjects to be set and collects fonts from the whole soup.
			foreach (IndirectObject obj in mObjects)
			{
				if (obj is FontObject) list.Add((FontObject)obj);
			}
			return list.ToArray();
		}
		internal string GetFieldString(int id) // returns a single field string
		{
			// The id is passed as the index argument, so one call yields one field's string.
			return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Fields, id));
		}
	}
}
