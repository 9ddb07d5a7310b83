/*
 * Exposes a PDF annotation held in an ObjectSoup by reading and writing properties of the wrapped
 * mIndirectObject, each chosen by an ObjectMethod value with index 0. Getters pass their result
 * through XUtils.KeepAlive, and setters and actions call GC.KeepAlive afterwards, so the wrapper
 * stays reachable until the underlying call has returned. Page resolves a stored object ID through
 * mObjects. UpdateAppearance and Stamp do their work by reading a property and ignoring the
 * result.
 */
using System;
using System.IO;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using am = WebAlvetor.ABCpdf14.am;

namespace WebAlvetor.ABCpdf8.Objects
{
	[Category("Component"), Description("An Annotation such as a text note or hyperlink.")] 
	public class Annotation : IndirectObject
	{
		internal Annotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, (ObjectSoup)objects)
		{  
		}

		[Category("Settings"), Description("The sub-type of Annotation.")] 
		public string SubType
		{
			get 
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.SubType, 0)); 
			}
		}

		[Category("Settings"), Description("The visible text of the annotation.")] 
		public string Contents
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Contents, 0)); 
			}
		}

		[Category("Settings"), Description("The full name of any form field associated with this annotation.")] 
		public string FullName
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FullName, 0)); 
			}
		}

		[Category("Settings"), Description("The field type of any form field associated with this annotation.")] 
		public FieldType FieldType
		{
			get
			{
				// FieldType is worked out by Field.GetFieldType from the same underlying object,
				// not by a property read.
				FieldType res=WebAlvetor.ABCpdf8.Objects.Field.GetFieldType(mIndirectObject);
				GC.KeepAlive(this);
				return res;
			}
		}

		[Category("Settings"), Description("The value of any form field associated with this annotation.")] 
		public string FieldValue
		{
			get
			{
				return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.FieldValue, 0)); 
			}
			set
			{
				mIndirectObject.set_PropString(ObjectMethod.FieldValue, 0, value); 
				GC.KeepAlive(this);
			}
		}

		[Category("Settings"), Description("The possible values for any form field associated with this annotation.")] 
		public string[] GetFieldOptions()
		{
			string val=mIndirectObject.get_PropString(ObjectMethod.FieldOptions, 0);
			GC.KeepAlive(this);
			// The options arrive as one string and are split into an array by
			// UnescapeStringToStringArray.
			return Utilities.UnescapeStringToStringArray(val, am.bkj(1512964991)); 
		}

		[Category("Settings"), Description("The Page on which this annotation is located.")] 
		public Page Page
		{
			get 
			{
				// Returns null when there is no soup, or when the object at the stored ID is not a
				// Page.
				if (mObjects!=null) return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0))] as Page; 
				return null;
			}
		}

		[Category("Settings"), Description("The rectangle which defines the position and area of the annotation on the page.")] 
		public XRect Rect
		{
			get 
			{ 
				// The rectangle is read as text and parsed by XRect's string constructor.
				return new XRect(XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Rect, 0)));
			}
		}

		[Category("Settings"), Description("Update the Appearance Stream for this Annotation.")] 
		public void UpdateAppearance()
		{
			mIndirectObject.get_PropInt32(ObjectMethod.UpdateAppearance, 0); 
			GC.KeepAlive(this);
		}
		
		[Category("Settings"), Description("Stamp this Annotation into the page.")] 
		public void Stamp()
		{
			// The steps run in this order: stamp, then detach, then delete the annotation from the
			// document by its ID. The last step needs mObjects and its Doc to be set.
			mIndirectObject.get_PropInt32(ObjectMethod.Stamp, 0);
			mIndirectObject.get_PropInt32(ObjectMethod.Detach, 0);
			mObjects.Doc.Delete(this.ID); 
			GC.KeepAlive(this);
		}

		internal static Annotation[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return IndirectObject.MakeArray<Annotation>(inIDs, inObjects); } 
	}
}
