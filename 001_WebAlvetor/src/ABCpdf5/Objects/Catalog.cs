using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using am = WebAlvetor.ABCpdf14.Internal.am;

namespace WebAlvetor.ABCpdf5.Objects
{
	/// <summary>
	/// The Catalog for the document.
	/// </summary>
	[Category("Component"), Description("The Catalog for the document.")]
	public class Catalog : IndirectObject
	{
		internal Catalog(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		/// <summary>
		/// The root Pages Object.
		/// </summary>
		[Category("Settings"), Description("The root Pages Object.")]
		public Pages Pages
		{
			get
			{
				ObjectSoup soup = mObjects;
				if (soup != null)
				{
					// Resolves the Pages object by ID; a missing or mismatched object gives null.
					return soup[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages;
				}
				return null;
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
				ObjectSoup soup = mObjects;
				if (soup != null)
				{
					return soup[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline;
				}
				return null;
			}
		}

		/// <summary>
		/// The names of all the eForm fields in the document.
		/// </summary>
		[Category("Settings"), Description("The names of all the eForm fields in the document.")]
		public string[] GetFieldNames()
		{
            string retVal = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0);
			GC.KeepAlive(this);
            // The field names come back as one escaped string, split on a separator.
            return Utilities.UnescapeStringToStringArray(retVal, am.bkj(1512964991));
		}

		/// <summary>
		/// Get all the eForm fields in the document.
		/// </summary>
		[Category("Settings"), Description("Get all the eForm fields in the document.")]
		public IndirectObject[] GetFields()
		{
			string retVal = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0);
			GC.KeepAlive(this);
			// Field IDs come back as a string of integers converted to objects through the soup.
			return IndirectObject.MakeArray(Utilities.StringToIntArray(retVal), mObjects);
		}

		/// <summary>
		/// Returns the encoded child list for the given field ID, parsed by Field.GetKids.
		/// </summary>
		internal string GetFieldString(int id)
		{
			return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Fields, id));
		}
	}
}
