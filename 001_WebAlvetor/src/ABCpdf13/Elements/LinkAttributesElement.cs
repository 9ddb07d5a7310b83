/*
 * Wraps a link attributes dictionary built on AttributesElement, with two entries: EntryID read as
 * a string and EntryS read as a name. Assign accepts only a dictionary atom, and GetEntryVersion
 * marks both entries as AdobeUndocumented. Validate reads the two entries without checking their
 * values, so the only thing it can report for them is an exception thrown while reading. Neither
 * entry is cached, so every get and set goes straight to the dictionary.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	#region Public Classes

	/// <include file='XmlReference.xml' path='references/class[@name="LinkAttributesElement"]/*'/>
	public class LinkAttributesElement : AttributesElement
	{
		#region Public Methods

		/// <include file='XmlReference.xml' path='references/method[@name="LinkAttributesElementMeta_LinkAttributesElement_None"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LinkAttributesElementMeta_LinkAttributesElement_None"]/example'/>
		public LinkAttributesElement()
		{
		}

		/// <include file='XmlReference.xml' path='references/method[@name="LinkAttributesElementMeta_LinkAttributesElement_Atom_IndirectObject"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LinkAttributesElementMeta_LinkAttributesElement_Atom_IndirectObject"]/example'/>
        public LinkAttributesElement(Atom atom, IndirectObject host) : this()
		{
			// The overridden Assign below runs here, so an atom that is not a dictionary makes
			// this constructor throw ArgumentException.
			if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <include file='XmlReference.xml' path='references/method[@name="LinkAttributesElementMeta_LinkAttributesElement_IndirectObject"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LinkAttributesElementMeta_LinkAttributesElement_IndirectObject"]/example'/>
        public LinkAttributesElement(IndirectObject obj) : this()
		{
			// A failed Assign on the indirect object throws instead of returning an unusable
			// element.
			if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <include file='XmlReference.xml' path='references/method[@name="LinkAttributesElementMeta_LinkAttributesElement_Element_CreationOptions"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LinkAttributesElementMeta_LinkAttributesElement_Element_CreationOptions"]/example'/>
		public LinkAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// The parameterless constructor does not touch Indirect, so with
			// CreationOptions.Default the base default applies.
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the relation's host, so relation must not be null.
			Create(relation.Host);
		}

		/// <include file='XmlReference.xml' path='references/method[@name="LinkAttributesElement_Assign_Atom_IndirectObject"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LinkAttributesElement_Assign_Atom_IndirectObject"]/example'/>
		public override bool Assign(Atom atom, IndirectObject? host)
		{
			// The type test runs only after base.Assign succeeds. A failed base assignment
			// short-circuits to false, and a non-dictionary atom also returns false.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
        #endregion

        #region Protected Methods

		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries the base class knows keep the base version; only the two keys below are
			// added.
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.None)
				return version;
			// These are the keys read by EntryID and EntryS. Both map to AdobeUndocumented, and
			// any other entry unknown to the base returns None.
			if(entry == am.bkj(1512997238) || entry == am.bkj(1512988249))
				return PDFVersion.AdobeUndocumented;
			return PDFVersion.None;
		}

		/// <include file='XmlReference.xml' path='references/method[@name="LinkAttributesElementMeta_Validate"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LinkAttributesElementMeta_Validate"]/example'/>
		public override void Validate(Validation validation)
		{
			try 
			{
				// An early return still runs the finally block, which calls Finish and clears
				// ValidationContext.
				if(!validation.Start(this)) return;

				base.Validate(validation);

				ValidationContext = validation;

				// ID The id of the group the link is in.
				validation.Start(am.bkj(1512997238));
				// The value is read but not checked; only an exception thrown while reading it
				// reaches ReportException.
				string? eID = EntryID;

				// S The style of the link preferred by the producer of the document.
				validation.Start(am.bkj(1512988249));
				// S is read as a name, unlike ID, which is read as a string, and no allowed-value
				// check follows.
				string? eS = EntryS;
			}
			catch(Exception e)
			{
				// A failure is reported against this element and is not rethrown.
				validation.ReportException(this, e);
			}
			finally 
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Public Properties
		/// <include file='XmlReference.xml' path='references/property[@name="LinkAttributesElementMeta_EntryID"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="LinkAttributesElementMeta_EntryID"]/example'/>
		public string? EntryID
		{
			// Because nothing is cached, this class needs no ClearCache override.
			get {return GetString(am.bkj(1512997238));}
			set {SetString(am.bkj(1512997238), value);}
		}
		
		/// <include file='XmlReference.xml' path='references/property[@name="LinkAttributesElementMeta_EntryS"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="LinkAttributesElementMeta_EntryS"]/example'/>
		public string? EntryS
		{
			get {return GetName(am.bkj(1512988249));}
			set {SetName(am.bkj(1512988249), value);}
		}
		#endregion
	}
	#endregion
}
