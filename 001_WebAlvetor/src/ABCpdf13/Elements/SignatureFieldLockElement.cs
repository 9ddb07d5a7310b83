using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Dictionary that specifies fields to be locked
	/// </summary>
	/// <remarks>
	/// <para>Use
	/// <see cref="Validate"/>
	/// and analysis of
	/// <see cref="Doc.Markup"/><c>.ValidateList.</c>
	/// <see cref="Report.Messages"/> to observe validation reports.</para>
	/// </remarks>

	public class SignatureFieldLockElement : Element
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string>	mEntryFields;
		
		/// <summary>Constructs a SignatureFieldLockElement.</summary>
		
		public SignatureFieldLockElement()
		{
			Indirect= true;
		}

		/// <summary>Constructors a SignatureFieldLockElement from an Atom.</summary>
		/// <param name="atom">Atom containing the  dictionary.</param>
		/// <param name="host">IndirectObject that owns the provided atom.</param>
		/// <exception cref="ArgumentException">If the provided atom is not an Dictionary.</exception>
		
		public SignatureFieldLockElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Constructors a SignatureFieldLockElement from an IndirectObject.</summary>
		/// <param name="obj">Indirect object containing the  dictionary.</param>
		/// <exception cref="ArgumentException">If the provided atom is not an Dictionary.</exception>
		
		public SignatureFieldLockElement(IndirectObject obj): this()
		{
			if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Creates a SignatureFieldLockElement associated with a Doc object.</summary>
		/// <param name="relation">Element or doc to associate this new element with.</param>
		/// <param name="options">Configures the new element.</param>
		/// <example>
		/// <code>
		/// String path= "C:\\ABCpdfNET Example Files\\In\\SignatureFieldLock_Entries.pdf";
		/// using(Doc theDoc= new Doc())
		/// {
		///		theDoc.Read(path);

		///		// Nothing interesting is present
		///		// so add appropriate structure first
		///		if(theDoc.Catalog.AcroForm == null) theDoc.Catalog.AcroForm= new AcroFormElement(theDoc);
		///		if(theDoc.Catalog.AcroForm.Fields == null) theDoc.Catalog.AcroForm.Fields= new List<FieldElement>();

		///		// Add signature field with seed value dictionary
		///		// and field lock dictionary attached

		///		// We need to know list size for later
		///		int theListSize= theDoc.Catalog.AcroForm.Fields.Count;

		///		// Use normal screen size pdf page
		///		theDoc.MediaBox.String= Doc.Letter;

		///		// Add a close box at page top right - prints/scales normally
		///		theDoc.FrameRect();
		///		theDoc.Rect.SetRect(theDoc.MediaBox);
		///		theDoc.Rect.Inset(10, 10);
		///		theDoc.Rect.Left= theDoc.Rect.Right - 35;
		///		theDoc.Rect.Bottom= theDoc.Rect.Top - 35;
		///		// Create a signature field on the page
		///		SignatureFieldElement sField= new SignatureFieldElement(theDoc);
		///		sField.EntryFT= "Sig";

		///		// Add a seed value dictionary element
		///		// with entries and values populated
		///		SignatureFieldSeedValueElement sFieldSV= new SignatureFieldSeedValueElement(theDoc);
		///		sFieldSV.EntryType= "SV";
		///		sFieldSV.EntryFilter= "Adobe.PPKLite";
		///		sFieldSV.EntrySubFilter= new List<string>(new string[] { "adbe.pkcs7.detached", });
		///		sFieldSV.EntryReasons= new List<string>(new string[] { "Manager approval.", "Officer approval." });
		///		// Must be absolute URL
		///		sFieldSV.EntryURL= "https://help.example/doc_rect.htm";

		///		// Other common available entries
		///		// ******************************************************
		///		// sFieldSV.EntryLegalAttestation= new List<string>(new string[] { "some text", });
		///		// sFieldSV.EntryMDP= new ChangePermissionsElement(theDoc);

		///		// Add a field lock dictionary element
		///		// with entries and values populated
		///		SignatureFieldLockElement sFieldL= new SignatureFieldLockElement(theDoc);
		///		sFieldL.EntryType= "SigFieldLock";
		///		sFieldL.EntryAction= "Include";
		///		sFieldL.EntryFields= new List<string>(new string[] { "TextField1", "TextField2" });

		///		// Attach element to pdf
		///		sFieldSV.EntryL= sFieldL;
		///		sField.EntrySV= sFieldSV;

		///		// Set visible print/scale content using page.Flatten
		///		theDoc.Page= theDoc.AddPage();
		///		theDoc.Color.String= "0 0 0";
		///		theDoc.FontSize= 14;
		///		// number of lines printed
		///		theDoc.AddText("Box one. With font size adjustment.\n\n\n\nBox two. With font size adjustment.");
		///		theDoc.FontSize= 24;
		///		// add an X at index ID0 in close box
		///		theDoc.AddText("X", "ID0");
		///		theDoc.Flatten();
		///		while(theDoc.Page != theDoc.PageCount)
		///			theDoc.Page= theDoc.AddPage();

		///		// Add signature field.
		///		// Can also set Signature Field visible
		///		// stuff like back color, border, style, etc here.
		///		theDoc.Catalog.AcroForm.Fields.Add(sField);

		///		// Save pdf form
		///		theDoc.Save(Doc.SpecialFolder.Desktop, "SigLockDict_out.pdf");
		/// 	theDoc.Clear();
		/// }
		/// </code>
		/// </example>

		public SignatureFieldLockElement(Element relation, CreationOptions options= CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect) Indirect= true;
			if(options == CreationOptions.Direct) Indirect= false;
			Create(relation.Host);
		}

		/// <summary>Fills this element.</summary>
		/// <param name="atom">Atom containing the  dictionary.</param>
		/// <param name="host">IndirectObject that owns the provided atom.</param>
		/// <returns>Success.</returns>
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>Clones this element.</summary>
		/// <returns>A new clone.</returns>
		
		public override object Clone()
		{
			return Element.Clone<SignatureFieldLockElement>(this, Indirect);
		}

		/// <summary>Finds all entries that are required for validation. Basically, what's missing.</summary>
		/// <remarks>EntryType is not required.</remarks>
		/// <param name="entries">List of strings to accept required entries.</param>
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] { "A", "Fields" });
		}

		/// <summary>Determines what PDF Version any given entry was introduced in.</summary>
		/// <param name="entry">Name of entry.</param>
		/// <returns>PDF version of entry.</returns>
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v= base.GetEntryVersion(entry);
			if(v != PDFVersion.Unknown) return v;

			switch(entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "A": return PDFVersion.PDF10;
				case "Fields": return PDFVersion.PDF10;
				case "P": return PDFVersion.PDF17Extension3;
			}

			return v;
		}

		/// <summary>Determines the internal consistancy of this element.</summary>
		/// <param name="validation">Centralized report manager.</param>
		
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext= validation;

				{//Type
				validation.Start("Type");
				String v= EntryType;
				if(v != "SigFieldLock" && v != null) validation.ReportIncorrectEntryValue(v);
				}//Type

				{//A
				validation.Start("A");
				String v= EntryAction;
				if(v == null) validation.ReportMissingRequiredEntry();
				if(v != "All" && v != "Exclude" && v != "Include" && v != null) validation.ReportIncorrectEntryValue(v);
				}//A

				{//Fields
				validation.Start("Fields");
				IList<String> v= EntryFields;
				if(v != null)
				{
					Int32 length= v.Count;
					try
					{
						mEntryFields.ValidationContext= ValidationContext;
						for(Int32 i= 0; i < length; i++)
						{
							String value= v[i];
						}
					}
					finally
					{
						mEntryFields.ValidationContext= null;
					}
				}
				}//Fields

				{//P
				validation.Start("P");
				Int32? v= EntryP;
				if(v < 1 && v != null) validation.ReportIncorrectEntryValue(v.ToString());
				if(v > 3 && v != null) validation.ReportIncorrectEntryValue(v.ToString());
				}//P
			}
			catch(Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext= null;
				validation.Finish(this);
			}
		}

		/// <summary>Property exposing the Type entry.</summary>
		
		public String EntryType
		{
			get{return GetName("Type");}
			set{SetName("Type", value);}
		}

		/// <summary>Property exposing the A entry.</summary>
		
		public String EntryAction
		{
			get{return GetName("A");}
			set{SetName("A", value);}
		}

		/// <summary>Property exposing the Fields entry.</summary>
		
		public IList<String> EntryFields
		{
			get
			{
				if(mEntryFields == null) mEntryFields= GetAtomicArrayElement<String>("Fields", false, AtomicTypes.Strings);
				return mEntryFields;
			}
			set{mEntryFields= SetAtomicArrayElement<String>("Fields", AtomicTypes.Strings, mEntryFields, value);}
		}

		/// <summary>Property exposing the P entry.</summary>
		
		public Int32? EntryP
		{
			get{return GetNum("P");}
			set{SetNum("P", value);}
		}

		/// <summary>Clears the entire structure tree of cached.</summary>
		
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryFields= null;
		}
	}
}
