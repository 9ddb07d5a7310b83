/*
 * Wraps a PDF slideshow dictionary as a typed element and exposes its Type, S, Resources and
 * StartResource entries as properties that read from and write to that dictionary. The
 * constructors either bind to an existing atom or indirect object, throwing ArgumentException if
 * binding fails, or create a new dictionary in the host of a related element. EntryResources is
 * cached in a field that ClearCache drops. Validate checks the same four required entries that
 * GetRequiredEntries lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class SlideshowElement : Element
	{	
		public SlideshowElement() : base()
		{
		}
		
		public SlideshowElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(Local.GetString("exAtomAssign"));
		}
		
		public SlideshowElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Local.GetString("exAtomAssign"));
		}
		
		public SlideshowElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default changes neither branch, so Indirect keeps whatever value it
			// already has when Create runs.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}		
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Binding succeeds only if the base accepts the atom and the element's Atom is a
			// DictAtom; otherwise the atom-and-host constructor throws.
			return base.Assign(atom, host) && Atom is DictAtom;
		}	
		
		public override object Clone()
		{
			return Clone<SlideshowElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			
			entries.AddRange(new string[] {"Type", "S", "Resources", "StartResource"});
		}
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			// A nonzero result means the base class owns the entry, so its version wins. The four
			// slideshow entries report PDF 1.4, and any other name reports Unknown.
			if (ver != 0) return ver;
		
			switch (entry)
			{
				case "Type":
				case "S":
				case "Resources":
				case "StartResource":
					return PDFVersion.PDF14;
				default: 
					return PDFVersion.Unknown;
			}
		}
		
		public override void Validate(Validation validation)
		{		
			try
			{
				// Returning here still runs the finally block, so Finish is called even for an
				// element that was not validated.
				if (!validation.Start(this)) return;		
				
				base.Validate(validation);
				
				ValidationContext = validation;
				
				//Type
				
				validation.Start("Type");

				string type = EntryType;
				
				// The missing check and the wrong-value check exclude each other through the null
				// test, so each entry gets at most one report; for example, a Type of "Foo" yields
				// only an incorrect-value report.
				if (type == null)
					validation.ReportMissingRequiredEntry();
				if (type != "Rendition" && type != null) 
					validation.ReportIncorrectEntryValue(type); //ISO3200-2:2020, 13.4.2, Table 402, Required
				
				//Subtype
				
				validation.Start("S");
				
				string subtype = EntrySubtype;
				
				if (subtype == null)
					validation.ReportMissingRequiredEntry();
				if (subtype != "SLD" && subtype != null) 
					validation.ReportIncorrectEntryValue(subtype); //ISO3200-2:2020, 13.4.2, Table 402, Required
				
				//Resources

				validation.Start("Resources");

				var resources = EntryResources;
				
				if (resources == null)
					validation.ReportMissingRequiredEntry();
				
				// Nested validation runs only when the tree exists, so a missing Resources
				// produces just the missing-entry report.
				if (resources != null) resources.Validate(validation);
				
				//StartResource

				validation.Start("StartResource");

				if (EntryStartResource == null)
					validation.ReportMissingRequiredEntry();					
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally
			{
				// Clearing the context here keeps it from outliving this call, even after an
				// exception that the catch block has reported.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// (Required) The type of rendition that the dictionary represents, shall be Rendition for a rendition dictionary.
		/// </summary>
		public string EntryType
		{ 
			get { return GetName("Type"); } 
			set { SetName("Type", value); } 
		}
		/// <summary>
		/// (Required) A name identifying the rendition’s technique; shall be SLD for a slideshow dictionary.
		/// </summary>
		public string EntrySubtype
		{ 
			get { return GetName("S"); } 
			set { SetName("S", value); } 
		}
		/// <summary>
		/// (Required) A dictionary defining the set of named resources, such as named destinations and named JavaScript actions, that the slideshow may reference.
		/// </summary>
		public NameTreeNodeElement<Element> EntryResources
		{ 
			get 
			{ 
				if (mEntryResources == null)
				{
					mEntryResources = GetElement<NameTreeNodeElement<Element>>("Resources");
					// The factory is cleared once, when the tree is first loaded into the cache; a
					// tree assigned through the setter does not pass through this step.
					if (mEntryResources != null) mEntryResources.ElementFactory = null;
				}
				return mEntryResources;
			}
			set { mEntryResources = SetElement<NameTreeNodeElement<Element>>("Resources", false, null, value); } 
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryResources;
		/// <summary>
		/// (Required) The name of the initial resource to render.
		/// </summary>
		public string EntryStartResource
		{ 
			get { return GetString("StartResource"); } 
			set { SetString("StartResource", value); } 
		}
		
		public override void ClearCache()
		{
			base.ClearCache();
			
			// Dropping the cached tree makes the next EntryResources read reload it from the
			// dictionary. The string entries are read fresh on every access, so they need no
			// reset.
			mEntryResources = null;
		}
	}
}
