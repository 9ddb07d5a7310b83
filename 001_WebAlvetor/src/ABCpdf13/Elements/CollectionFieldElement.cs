using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.PdfWrite;
using WebAlvetor.ABCpdf13.Operators;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Typed wrapper over a collection field dictionary; Subtype and N are required.
	/// </summary>
	public class CollectionFieldElement : Element
	{
		public CollectionFieldElement() : base()
		{
		}

		public CollectionFieldElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(DoradusResourceManager.GetString("ABCpdf13.E_ArgumentIncorrectType"));
		}

		public CollectionFieldElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(DoradusResourceManager.GetString("ABCpdf13.E_ArgumentIncorrectType"));
		}

		public CollectionFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
		{
			if (options == CreationOptions.Indirect)
				this.Indirect = true;
			if (options == CreationOptions.Direct)
				this.Indirect = false;
			this.Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (this.Atom is DictAtom);
		}

		public override object Clone()
		{
			return Element.Clone<CollectionFieldElement>(this, this.Indirect);
		}

		/// <summary>
		/// Subtype and N are added to the base list of required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {"Subtype", "N"});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			// note: calling function relies on having nothing to fall through to here.
			if (entry == "Type") 
				return PDFVersion.PDF10; 
			if (entry == "Subtype") 
				return PDFVersion.PDF10; 
			if (entry == "N") 
				return PDFVersion.PDF10; 
			if (entry == "O") 
				return PDFVersion.PDF10; 
			if (entry == "V") 
				return PDFVersion.PDF10; 
			if (entry == "E") 
				return PDFVersion.PDF10; 
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);

				this.ValidationContext = validation;
				validation.Start("Type");

string entryType = this.EntryType;
switch (entryType)
{
case "CollectionField": break;
default: if (entryType!=null)validation.ReportIncorrectEntryValue(entryType); break;
}
				validation.Start("Subtype");
string entrySubtype = this.EntrySubtype;
// A missing Subtype is reported here; the null value then falls into the switch default, which
// skips it so it is not also reported as incorrect.
if (entrySubtype==null)validation.ReportMissingRequiredEntry();
switch (entrySubtype)
{
case "D": break;
case "S": break;
case "F": break;
case "N": break;
case "Desc":break;
case "ModDate": break;
case "CreationDate": break;
case "Size": break;
case "CompressedSize": break;
// Any Subtype outside the nine listed names is reported as an incorrect value.
default: if (entrySubtype!=null)validation.ReportIncorrectEntryValue(entrySubtype); break;
}
				validation.Start("N");
// Only the presence of N is checked; uniqueness across fields is not checked here.
if (this.EntryN == null)validation.ReportMissingRequiredEntry();
				validation.Start("O");
// O, V and E are read only so that a read failure is reported under the matching entry name.
int? d = this.EntryO;
				validation.Start("V");
bool? e = this.EntryV;
				validation.Start("E");
bool? f = this.EntryE;
			}
			catch(Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// - V10/0?  <see cref="Atoms.NameAtom"/> Corresponding Type: Name
		///
		/// (Required)
		/// The type of PDF object that this dictionary describes; must be CollectionField for a collection dictionary.
		/// </summary>
		public string EntryType
		{
			get { return this.GetName("Type"); }
			set { this.SetName("Type", value); }
		}

		/// <summary>
		/// - V10/0?  <see cref="Atoms.NameAtom"/> Corresponding Type: Name
		///
		/// (Required)
		/// The field might be visible as a selectable column in the display depending on resources available to the product.
		/// See the table below.
		/// </summary>
		public string EntrySubtype
		{
			get { return this.GetName("Subtype"); }
			set { this.SetName("Subtype", value); }
		}

		/// <summary>
		/// - V10/0?  <see cref="Atoms.TextAtom"/> Corresponding Type: Text String
		///
		/// (Required)
		/// The field name, used as the display label if SplitDisplay is false. Each field name must be unique within the collection.
		/// </summary>
		public string EntryN
		{
			get { return this.GetString("N"); }
			set { this.SetString("N", value); }
		}

		/// <summary>
		/// - V10/0?  <see cref="Atoms.NumberAtom"/> Corresponding Type: Integer Default Value: 0
		///
		/// (Optional)
		/// An ordinal number specifying the ordering of the fields when the collection is initially displayed.Fields are ordered
		/// with ascending ordinal values with the lowest number first. If two or more fields have the same ordinal value,
		/// they are sorted in schema order (hey are presented in the order specified by the array of field names in the collection schema
		/// dictionary). It is not necessary that the ordinal values be sequential. Ordinal values for which there are no fields are ignored.
		/// </summary>
		public int? EntryO
		{
			get { return this.GetNum("O"); }
			set { this.SetNum("O", value); }
		}

		/// <summary>
		/// - V10/0?  <see cref="Atoms.BooleanAtom"/> Corresponding Type: Boolean Default Value: true
		///
		/// (Optional)
		/// A flag specifying whether this field is initially visible in the UI.
		/// </summary>
		public bool? EntryV
		{
			get { return this.GetBool("V"); }
			set { this.SetBool("V", value); }
		}

		/// <summary>
		/// - V10/0?  <see cref="Atoms.BooleanAtom"/> Corresponding Type: Boolean Default Value: false
		///
		/// (Optional)
		/// A flag specifying whether the user may edit the value if it is displayed in the UI as a database view.
		/// </summary>
		public bool? EntryE
		{
			get { return this.GetBool("E"); }
			set { this.SetBool("E", value); }
		}
		public override void ClearCache()
		{
			base.ClearCache();

		}
	}
}
