using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// ReferenceElement class wrapper.
	/// </summary>
	public class ReferenceElement : Element
	{	
		/// <summary>
		/// Initializes a new instance of the <see cref="ReferenceElement"/> class.
		/// </summary>
		public ReferenceElement () : base () {}
		/// <summary>
		/// Initializes a new instance of the <see cref="ReferenceElement"/> class. Associate this Element with an existing Atom.
		/// </summary>
		/// <param name="atom">The native PDF specification dictionary that this element encapsulates.</param>
		/// <param name="host">The owner of the contents of this <b>Dictionary</b>.</param> 
		public ReferenceElement (Atom atom, IndirectObject host) : this () 
		{ 
			if (!Assign (atom, host)) 
				throw new ArgumentException (IndirectObject.kAssignArgumentError);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ReferenceElement"/> class. Associate this Element with an object.
		/// </summary>
		/// <param name="obj">An indirect object that this element encapsulates.</param>
		public ReferenceElement (IndirectObject obj) : this () 
		{ 
			if (!Assign (obj)) 
				throw new ArgumentException (IndirectObject.kIndirectConstructArgumentError);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ReferenceElement"/> class. Associate this Element with a hosting object.
		/// </summary>
		/// <param name="relation">Another <see cref="Element"/> residing in the object soup that will embed this Element.</param>
		/// <param name="options">Indirectly associate this element or not.</param>
		public ReferenceElement (Element relation, CreationOptions options = CreationOptions.Default) : this ()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create (relation.Host); 
		}
		/// <summary>Fills in the Element with the provided atom.</summary>
		/// <param name="atom">The native PDF specification dictionary.</param>
		/// <param name="host">The owner of the contents of this <b>DictAtom</b>.</param> 
		/// <returns>True if it was assigned successfully.</returns>
		public override bool Assign (Atom atom, IndirectObject host)
		{
			// Assignment also fails unless the atom is a dictionary, so the atom constructors
			// throw for any other kind of atom.
			return base.Assign (atom, host) && Atom is DictAtom;
		}
		/// <summary>Clones the Element, but not the underlying PDF Object inside.</summary>
		/// <returns>Returns a copy of the Element.</returns>
		public override object Clone ()
		{
			return Clone<ReferenceElement>(this, Indirect);
		}
		/// <summary>Adds required entries.</summary>
		/// <param name="entries"></param>
		internal override void GetRequiredEntries (List<string> entries)
		{
			base.GetRequiredEntries (entries);
			entries.AddRange (new string[] {kF, kPage});
		}
		/// <summary>Return the PDF version associated with this entry</summary>
		/// <param name="entry"></param>
		public override PDFVersion GetEntryVersion (string entry)
		{
			PDFVersion pdfVersion = base.GetEntryVersion (entry);
			if (pdfVersion != PDFVersion.None) return pdfVersion;
			switch (entry)
			{
				case kF: pdfVersion = PDFVersion.PDF10; break;
				case kPage: pdfVersion = PDFVersion.PDF10; break;
				case kID: pdfVersion = PDFVersion.PDF10; break;
			}
			return pdfVersion;
		}
		/// <summary>Tests whether the element is a well formed PDF/X element.</summary>
		/// <param name="validation"></param>
		public override void Validate (Validation validation)
		{
			try 
			{
				if (!validation.Start (this))
					return;
				base.Validate (validation);
				ValidationContext = validation;
				
				validation.Start (kF);
				FileSpecificationElement entryF = EntryF;
				if (entryF == null)
					validation.ReportMissingRequiredEntry ();
				if (entryF != null)
					entryF.Validate (validation);
				
				validation.Start (kPage);
				Element page = EntryPage;
				if (page == null)
					validation.ReportMissingRequiredEntry ();
				// Page may be a number or a string; the value is read only so that a failure
				// surfaces in the catch below.
				if (page != null && page.Atom is NumAtom)
				{
					_ = ((NumAtom)page.Atom).Num;
				}
				if (page != null && page.Atom is StringAtom)
				{
					_ = ((StringAtom)page.Atom).Text;
				}
					
				validation.Start (kID);
				IList<string> entryID = EntryID;
				if (entryID != null)
				{
					int cnt = entryID.Count;
					// ID is expected to hold exactly two strings; any other count is reported.
					if (cnt != 2)
						validation.ReportIncorrectNumberOfEntries (2, cnt);
					try
					{
						mEntryID.ValidationContext = ValidationContext;
						for (int n = 0 ; n < cnt ; n++)
						{
							_ = entryID [n];
						}
					}
					finally
					{
						mEntryID.ValidationContext = null;
					}
				}
			}
			catch (Exception ex) { validation.ReportException (this, ex); }
			finally { ValidationContext = null; validation.Finish (this); }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		/// <summary>F entry.</summary>
		/// <value>
		///   <para>(Required) The file specification for the target with respect to which the reference is specified.</para>
		/// </value>
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
					mEntryF = GetElement<FileSpecificationElement> (kF, false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement> (kF, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected Element mEntryPage;
		/// <summary>Page entry.</summary>
		public Element EntryPage
		{
			get
			{
				if (mEntryPage == null)
				{
					Atom atom0 = DictAtom [kPage];
					// The entry is resolved to test its type, but the element wraps the unresolved
					// atom so an indirect reference is kept.
					Atom atomN = Host.Resolve (atom0);
					if (atomN != null)
					{
						// Only number or string values are cached; any other kind of value leaves
						// the getter returning null.
						if (atomN is NumAtom)
							mEntryPage = new Element (atom0, Host);
						else if (atomN is StringAtom)
							mEntryPage = new Element (atom0, Host);
					}
				}
				return mEntryPage;
			}
			set
			{
				// Every non-null value is stored the same way with the autodetect factory; null
				// removes the entry.
				if (value != null && value.Atom is NumAtom)
					mEntryPage = SetElement<Element> (kPage, false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryPage = SetElement<Element> (kPage, false, ElementFactories.AutodetectFactory, value);
				else if (value != null)
					mEntryPage = SetElement<Element> (kPage, false, ElementFactories.AutodetectFactory, value);
				else
					mEntryPage = SetElement<Element> (kPage, false, null, null);
			}
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		/// <summary>ID entry.</summary>
		/// <value>
		///   <para>(Optional) The file identifiers for the referenced file.</para>
		/// </value>
		public IList<string> EntryID
		{
			get
			{
				if (mEntryID == null)
					mEntryID = GetAtomicArrayElement<string> (ReferenceElement.kID, false, AtomicTypes.Strings);
				return mEntryID;
			}
			set
			{
				mEntryID = SetAtomicArrayElement (ReferenceElement.kID, AtomicTypes.Strings, mEntryID, value);
			}
		}
		/// <summary>Resets the cache, forcing a re-parse of the associated atom [in the case of Elements in a soups].</summary>
		public override void ClearCache ()
		{
			base.ClearCache ();
			// All three cached wrappers are dropped so the next access re-reads the dictionary.
			mEntryF = null;
			mEntryPage = null;
			mEntryID = null;
		}
	}
}
