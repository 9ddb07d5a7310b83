using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf6.Atoms;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// The Catalog for the document.
	/// </summary>
	[Category("Component"),Description("The Catalog for the document.")]
	public class Catalog : IndirectObject
	{
		internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		/// <summary>
		/// The root Pages Object.
		/// </summary>
		[Category("Settings"),Description("The root Pages Object.")]
		public Pages Pages
		{
			get 
			{ 
				if (mObjects != null)
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages;
				return null;
			}
		}

		/// <summary>
		/// The root Outline Object.
		/// </summary>
		[Category("Settings"),Description("The root Outline Object.")]
		public Outline Outline
		{
			get 
			{ 
				if (mObjects != null)
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline;
				return null;
			}
		}

		/// <summary>
		/// The names of all the eForm fields in the document.
		/// </summary>
		[Category("Settings"),Description("The names of all the eForm fields in the document.")]
		public string[] GetFieldNames()
		{
			// The names come back as one escaped string joined by the separator atom.
			string fieldNames = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(fieldNames, Atom.k_separator);
		}

		/// <summary>
		/// Get all the eForm fields in the document.
		/// </summary>
		[Category("Settings"),Description("Get all the eForm fields in the document.")]
		public IndirectObject[] GetFields()
		{
			string fieldIDs = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
			GC.KeepAlive(this);
			// Field IDs are resolved through the soup; IDs that do not resolve may leave null
			// entries.
			return IndirectObject.MakeArray(Utilities.StringToIntArray(fieldIDs), mObjects);
		}

		/// <summary>
		/// The id is passed as the property index to select which field's string to read.
		/// </summary>
		internal string GetFieldString(int id)
		{
			return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Fields, id));
		}
	}
}
