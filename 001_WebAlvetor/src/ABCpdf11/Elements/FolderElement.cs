using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
#pragma warning disable CS1591
#pragma warning disable CS1587
#pragma warning disable CS1570

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	///	FolderElement wraps a Folder Dictionary.
	/// </summary>
    public class FolderElement : Element
	{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FolderElement mEntryParent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FolderElement mEntryChild;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FolderElement mEntryNext;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CollectionItemElement mEntryCI;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ImageXObjectElement mEntryThumb;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryFree;

		/// <summary>
		///	Constructor for FolderElement.
		/// </summary>
		public FolderElement() : base()
		{
			// Folders are indirect by default because other folders refer to them through Parent,
			// Child and Next.
			Indirect = true;
		}

		/// <summary>
		///	Constructor for FolderElement.
		/// </summary>
		/// <param name="atom">Atom containing a Folder Dictionary.</param>
		/// <param name="host">IndirectObject to contain converted atoms.</param>
		public FolderElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException("Atom must contain a valid Folder Dictionary.");
		}

		/// <summary>
		///	Constructor for FolderElement.
		/// </summary>
		/// <param name="obj">an IndirectObject.</param>
		public FolderElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new ArgumentException("IndirectObject must contain a valid Folder Dictionary.");
		}

		/// <summary>
		///	Constructor for FolderElement.
		/// </summary>
		/// <param name="relation">Element whose host will used.</param>
		/// <param name="options">CreationOptions specifying element placement</param>
		public FolderElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
            // Only an explicit Direct or Indirect option overrides the default; any other option
            // keeps the indirect setting.
            if(options==CreationOptions.Indirect)
                Indirect = true;
            if(options==CreationOptions.Direct)
                Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		///	Associates this elements with an  Atom and Indirect Object.
		/// </summary>
		/// <param name="atom">Atom containing a Folder Dictionary, or null to create from scratch.</param>
		/// <param name="host">IndirectObject to contain converted atoms and track cached elements, or null not to track.</param>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Any atom that is not a dictionary is rejected, so the constructors throw on it.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone() { return Clone<FolderElement>(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);			
			// CI, Desc, dates, Thumb and Free are optional and are left out of this list.
			entries.AddRange(new string[] { "ID", "Name", "Parent", "Child", "Next"} );			
		}	
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			// A version the base class knows wins; only entries the base leaves at
			// None are checked here.
			if (entryVersion != PDFVersion.None)
                return entryVersion;
		    switch (entry)
		    {
		        case "Type":
		        case "ID":
		        case "Name":
		        case "Parent":
		        case "Child":
		        case "Next":
		        case "CI":
		        case "Desc":
		        case "CreationDate":
		        case "ModDate":
		        case "Thumb":
		        case "Free":
		            // Every folder entry needs the extension level, so a document using any of
		            // them cannot be written as plain PDF 1.7.
		            entryVersion = PDFVersion.PDF17Extension3;
		            break;
		    }
			return entryVersion;
		}

        public override void Validate(Validation validation)
        {
			try
			{
				// A false return means this element is already being or has been validated, so
				// nothing is repeated; the finally block still calls Finish.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				string type;
				int i;
				validation.Start("Type");
				type = EntryType;
				// A missing Type is accepted; only a present value other than the folder type is
				// reported.
				if(type != Validation.KFolderType && type != null) 
					validation.ReportIncorrectEntryValue(type);
				validation.Start("ID");
				int? id = EntryID;
				if(!id.HasValue) validation.ReportMissingRequiredEntry();
				// A null ID compares false here, so a missing ID is reported once, as missing, and
				// not also as an incorrect value.
				if(id < 0) validation.ReportIncorrectEntryValue(id.ToString());
				validation.Start("Name");
				if(EntryName == null) validation.ReportMissingRequiredEntry();
				validation.Start("Parent");
				FolderElement parentValue = EntryParent;
				if(parentValue != null)
				{
					// Parent, Child, Next and Thumb must be indirect references, so a direct
					// dictionary here is reported rather than rejected.
					if(parentValue.Ref == null && ValidationContext != null) 
						ValidationContext.ReportNotIndirectObject();
					// Validation recurses into linked folders; validation.Start(this) returning
					// false at the top is what stops a Parent/Child cycle from looping forever.
					parentValue.Validate(validation);
				}
				validation.Start("Child");
				FolderElement childValue = EntryChild;
				if(childValue != null)
				{
					if(childValue.Ref == null && ValidationContext != null) 
						ValidationContext.ReportNotIndirectObject();
					childValue.Validate(validation);
				}
				validation.Start("Next");
				FolderElement nextValue = EntryNext;
				if(nextValue != null)
				{
					if(nextValue.Ref == null && ValidationContext != null) 
						ValidationContext.ReportNotIndirectObject();
					nextValue.Validate(validation);
				}
				validation.Start("CI");
				CollectionItemElement cIValue = EntryCI;
				if(cIValue != null) cIValue.Validate(validation);
				validation.Start("Desc");
				string descValue = EntryDesc;
				validation.Start("CreationDate");
				string creationDateValue = EntryCreationDate;
				validation.Start("ModDate");
				string modDateValue = EntryModDate;
				validation.Start("Thumb");
				ImageXObjectElement thumbValue = EntryThumb;
				if(thumbValue != null)
				{
					if(thumbValue.Ref == null && ValidationContext != null) 
						ValidationContext.ReportNotIndirectObject();
					thumbValue.Validate(validation);
				}
				validation.Start("Free");
				IList<double> freeValue = EntryFree;
				if(freeValue != null)
				{
					int count = freeValue.Count;
					try
					{
						// The array's own validation context is set only while its items are read,
						// so faults in individual numbers are reported against this entry; the
						// finally block clears it even if reading throws.
						mEntryFree.ValidationContext = ValidationContext;
						for(i = 0; i < count; i++)
							_ = freeValue[i];
					}
					finally { mEntryFree.ValidationContext = null; }				
				}
			}
			catch(Exception ex)
			{ 
				// Any exception while reading entries is recorded against this element instead of
				// aborting the whole document validation.
				validation.ReportException(this, ex); 
			}
			finally
			{ 
				// The context is cleared before Finish so later reads of this element outside
				// validation report nothing.
				ValidationContext = null;
				validation.Finish(this);	
			}
        }

        /// <summary>
        ///	Required Type
        /// (Name, Root only) The type of PDF object that this dictionary describes; 
        /// must be Folder for a Folder dictionary.
        /// </summary>
        public string EntryType
        {
            get {return GetName("Type");}
            set {SetName("Type", value);}
        }

        /// <summary>
        ///	Required Non-Zero Integer ID
        /// A unique integer identifier for this folder.
        /// </summary>
        public int? EntryID
        {
            get {return GetNum("ID");}
            set {SetNum("ID", value);}
        }

        /// <summary>
        ///	Required Text string Name
        /// The name of the folder.
        /// Do not include slashes in the folder name; slashes are reserved for use as path separators in URLs. 
        /// </summary>
        public string EntryName
        {
            get {return GetString("Name");}
            set {SetString("Name", value);}
        }

        /// <summary>
        ///	Optional Folder Dictionary Parent
        /// The optional parent folder for this folder. If the parent folder is an ancestor of the root folder 
        /// in a collection hierarchy, that folder should not use this entry. A root folder cannot have a Parent entry.
        /// </summary>
        public FolderElement EntryParent
        {
            get
            {
                // Parent, Child and Next are cached after the first lookup; ClearCache must run
                // when the underlying dictionary changes, or stale links are returned.
                mEntryParent ??= GetElement<FolderElement>("Parent", true, null);
                return mEntryParent;
            }
            // The setter replaces the cache with whatever SetElement returns, keeping the cache
            // and the dictionary in step.
            set { mEntryParent = SetElement("Parent", true, null, value); }
        }

        /// <summary>
        ///	Optional Folder Dictionary Child
        /// The optional child folder dictionary. If multiple child folders exist, this must point to the first.
        /// </summary>
        public FolderElement EntryChild
        {
            get
            {
                mEntryChild ??= GetElement<FolderElement>("Child", true, null);
                return mEntryChild;
            }
            set { mEntryChild = SetElement("Child", true, null, value); }
        }

        /// <summary>
        ///	Optional Folder Dictionary Next
        /// The next folder dictionary at the same level in the collection hierarchy if more than one child folder exists. 
        /// All child folders of a given folder must be descendants of the parent folder's first child folder entry 
        /// in a linked list of child folders.
        /// </summary>
        public FolderElement EntryNext
        {
            get
            {
                mEntryNext ??= GetElement<FolderElement>("Next", true, null);
                return mEntryNext;
            }
            set { mEntryNext = SetElement("Next", true, null, value); }
        }

        /// <summary>
        ///	Optional Collection Item CI
        /// The collection item Dictionary that describes this folder in the context of the UI or current viewer.
        /// </summary>
        public CollectionItemElement EntryCI
        {
            get
            {
                // CI is fetched without requiring an indirect object, unlike the folder links.
                mEntryCI ??= GetElement<CollectionItemElement>("CI", false, null);
                return mEntryCI;
            }
            set { mEntryCI = SetElement("CI", false, null, value); }
        }

        /// <summary>
        ///	Optional Text string Desc
        /// A description of the folder.
        /// </summary>
        public string EntryDesc
        {
            get {return GetString("Desc");}
            set {SetString("Desc", value);}
        }

        /// <summary>
        ///	Optional Text string CreationDate
        /// The date when the folder's contents were created. LRN syntax is required (see p. 591 and p. 8).
        /// </summary>
        public string EntryCreationDate
        {
            get {return GetString("CreationDate");}
            set {SetString("CreationDate", value);}
        }

        /// <summary>
        ///	Optional Text string ModDate
        /// The date when the folder's contents were last modified. LRN syntax is required (see p. 590 and p. 8).
        /// </summary>
        public string EntryModDate
        {
            get {return GetString("ModDate");}
            set {SetString("ModDate", value);}
        }

        /// <summary>
        ///	Optional Image XObject Thumb
        /// A sample image that can be used to represent the folder.
        /// </summary>
        public ImageXObjectElement EntryThumb
        {
            get
            {
                mEntryThumb ??= GetElement<ImageXObjectElement>("Thumb", true, null);
                return mEntryThumb;
            }
            set { mEntryThumb = SetElement("Thumb", true, null, value); }
        }

        /// <summary>
        ///	Optional Array of 4 numbers Free
        /// (PDF 1.7) An array specifying rectangles, expressed in the default user space, where the content in those areas 
        /// is preferably not overlaid by the collection UI; see "Collection User Interface" on page 752.
        /// </summary>
        public IList<double> EntryFree
        {
            get
            {
                // Free is read without forcing an indirect object, unlike Parent, Child, Next and
                // Thumb; the cached array is reused when the setter replaces its values.
                mEntryFree ??= GetAtomicArrayElement<double>("Free", false, AtomicTypes.Numbers);
                return mEntryFree;
            }
            set { mEntryFree = SetAtomicArrayElement("Free", AtomicTypes.Numbers, mEntryFree, value); }
        }

        /// <summary>
        /// Every cached element field must be reset here; a field added later and left out would
        /// survive a cache clear.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryParent = null;
            mEntryChild = null;
            mEntryNext = null;
            mEntryCI = null;
            mEntryThumb = null;
            mEntryFree = null;
        }
    }	
}
