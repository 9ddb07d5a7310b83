using System;
using System.Linq;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a related files dictionary.
	/// </summary>
	public class RelatedFileSetElement : Element
	{
		#region contructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RelatedFileSetElement"/> class.
		/// </summary>
		public RelatedFileSetElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RelatedFileSetElement"/> class.
		/// </summary>
		/// <param name="atom">The underlying atom.</param>
		/// <param name="host">The host.</param>
		/// <exception cref="ArgumentException">Unable to create object using specified objifnormation.</exception>
		public RelatedFileSetElement(Atom atom, IndirectObject host) : this()
		{
			// The message passed to the exception is stored encoded and decoded here through
			// Utils.FromBase64.
			if (!Assign(atom, host)) { throw new ArgumentException(am._("VW5hYmxlIHRvIGNyZWF0ZSBvYmplY3QgdXNpbmcgc3BlY2lmaWVkIG9iamVjdCBpbmZvcm1hdGlvbi4=")); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RelatedFileSetElement"/> class.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <exception cref="ArgumentException">Unable to create object using specified objifnormation.</exception>
		public RelatedFileSetElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException(am._("VW5hYmxlIHRvIGNyZWF0ZSBvYmplY3QgdXNpbmcgc3BlY2lmaWVkIG9iamVjdCBpbmZvcm1hdGlvbi4=")); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RelatedFileSetElement"/> class.
		/// </summary>
		/// <param name="relation">The relationship with respect to the object to which this shall belong.</param>
		/// <param name="options">The options.</param>
		public RelatedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only Indirect and Direct change the Indirect flag; any other option leaves the value
			// set by the base class unchanged.
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			// The new dictionary is created in the host of the related element, so relation must
			// not be null and must already have a host.
			Create(relation.Host);
		}
		#endregion

		#region helpers
		/// <summary>
		/// Assigns element to specified atom.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		/// <returns><c>true</c> if atom type matches element, otherwise <c>false</c>.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Base assignment runs first, and the check then reads the Atom it stored; an atom
			// that is not a dictionary makes Assign return false, and the constructors turn that
			// into an ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>A clone.</returns>
		public override object Clone()
		{
			return Clone(this,Indirect);
		}
		/// <summary>
		/// Gets the minimum version of PDF for which this entry is allowed.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <returns>The version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retval = base.GetEntryVersion(entry);
			// Entries known to the base class keep their base version; this switch is reached only
			// for entries the base class reports as zero.
			if (retval != 0) { return retval; }
			switch (entry)
			{
				case "F": return PDFVersion.PDF13;
                case "UF": return PDFVersion.PDF17;
                case "Unix":
				case "Mac":
                // These three platform-specific entries share one value that combines the minimum
                // version with obsolescent and deprecated flags, so callers must test individual
                // flags, not compare for equality.
                case "DOS": return PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			}
			return retval;
		}

		/// <summary>
		/// Validates the specified validation object.
		/// </summary>
		/// <param name="validation">The validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines this element, validation stops here, and the finally block
				// still clears the context and calls Finish.
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext = validation;
				ArrayElement<Element> arEntry;
				// Each Start call names the entry that following reports refer to, so it must come
				// before that entry is read.
				validation.Start("F");
				arEntry = EntryF;
				if (arEntry != null)
				{
				    try
				    {
				        // The cached field is set by the EntryF getter just above, so it is
				        // non-null here; its context is cleared in finally even if a child throws.
				        mEntryF.ValidationContext=ValidationContext;
					    int nSize = arEntry.Count;
					    for (int n=0;n<nSize;n++)
					    {
						    var oE = arEntry[n];
						    // Null items inside the array are skipped, not reported.
						    if(oE != null) { oE.Validate(validation);}
					    }
                    }
				    finally
				    {
				        mEntryF.ValidationContext = null;
				    }
				}
				validation.Start("UF");
				arEntry = EntryUF;
				if (arEntry != null)
				{
				    try
				    {
				        mEntryUF.ValidationContext=ValidationContext;
					    int nSize = arEntry.Count;
					    for (int n = 0; n < nSize; n++)
					    {
						    var oE = arEntry[n];
						    if (oE != null) { oE.Validate(validation); }
					    }
				    }
				    finally
				    {
				        mEntryUF.ValidationContext=null;
				    }
				    
				}
				validation.Start("DOS");
				arEntry = EntryDOS;
				if (arEntry != null)
				{
				    try
				    {
				        mEntryDOS.ValidationContext=ValidationContext;
					    int nSize = arEntry.Count;
					    for (int n = 0; n < nSize; n++)
					    {
						    var oE = arEntry[n];
						    if (oE != null) { oE.Validate(validation); }
					    }
				    }
				    finally
				    {
				        mEntryDOS.ValidationContext=null;
				    }
				}
				validation.Start("Mac");
				arEntry = EntryMac;
				if (arEntry != null)
				{
				    try
				    {
				        mEntryMac.ValidationContext=ValidationContext;
					    int nSize = arEntry.Count;
					    for (int n = 0; n < nSize; n++)
					    {
						    var oE = arEntry[n];
						    if (oE != null) { oE.Validate(validation); }
					    }
				    }
				    finally
				    {
				        mEntryMac.ValidationContext=null;
				    }
				}
				validation.Start("Unix");
				arEntry = EntryUnix;
				if (arEntry != null)
				{
				    try
				    {
				        mEntryUnix.ValidationContext=ValidationContext;
					    int nSize = arEntry.Count;
					    for (int n = 0; n < nSize; n++)
					    {
						    var oE = arEntry[n];
						    if (oE != null) { oE.Validate(validation); }
					    }
				    }
				    finally
				    {
				        mEntryUnix.ValidationContext=null;
				    }
				}
			}
			catch (Exception ex)
			{
				// Any exception from an entry is reported against this element instead of
				// propagating, so one bad entry does not abort validation of the rest of the
				// document.
				validation.ReportException(this, ex);
			}
			finally
			{
				// The context is cleared before Finish so that it never outlives this call.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region entry accessors
		/// <summary>
		/// Gets or sets the F entry.
		/// </summary>
		public ArrayElement<Element> EntryF
		{
			get
			{
				// The wrapper is built once and cached until ClearCache or the setter replaces it;
				// a missing entry gives null and is looked up again on the next read.
				if (mEntryF == null) { mEntryF = GetArrayElement<Element>("F", false, false, false, ElementFactories.RelatedFileSetFactory); }
				return mEntryF;
			}
			// The setter keeps the field in line with the dictionary, so a later get returns the
			// value set here.
			set { mEntryF = SetArrayElement("F", false, false, false, ElementFactories.RelatedFileSetFactory, value); }
		}

		/// <summary>
		/// Gets or sets the UF entry.
		/// </summary>
		public ArrayElement<Element> EntryUF
		{
			get
			{
				if (mEntryUF == null) { mEntryUF = GetArrayElement<Element>("UF", false, false, false, ElementFactories.RelatedFileSetFactory); }
				return mEntryUF;
			}
			set { mEntryUF = SetArrayElement("UF", false, false, false, ElementFactories.RelatedFileSetFactory, value); }
		}

		/// <summary>
		/// Gets or sets the DOS entry.
		/// </summary>
		public ArrayElement<Element> EntryDOS
		{
			get
			{
				if (mEntryDOS == null) { mEntryDOS = GetArrayElement<Element>("DOS", false, false, false, ElementFactories.RelatedFileSetFactory); }
				return mEntryDOS;
			}
			set { mEntryDOS = SetArrayElement("DOS", false, false, false, ElementFactories.RelatedFileSetFactory, value); }
		}

		/// <summary>
		/// Gets or sets the Mac entry.
		/// </summary>
		public ArrayElement<Element> EntryMac
		{
			get
			{
				if (mEntryMac == null) { mEntryMac = GetArrayElement<Element>("Mac", false, false, false, ElementFactories.RelatedFileSetFactory); }
				return mEntryMac;
			}
			set { mEntryMac = SetArrayElement("Mac", false, false, false, ElementFactories.RelatedFileSetFactory, value); }
		}

		/// <summary>
		/// Gets or sets the Unix entry.
		/// </summary>
		public ArrayElement<Element> EntryUnix
		{
			get
			{
				if (mEntryUnix == null) { mEntryUnix = GetArrayElement<Element>("Unix", false, false, false, ElementFactories.RelatedFileSetFactory); }
				return mEntryUnix;
			}
			set { mEntryUnix = SetArrayElement("Unix", false, false, false, ElementFactories.RelatedFileSetFactory, value); }
		}

		#endregion

		#region variables
		/// <summary>
		/// Value of the F entry.
		/// </summary>
		protected ArrayElement<Element> mEntryF;
		/// <summary>
		/// Value of the UF entry.
		/// </summary>
		protected ArrayElement<Element> mEntryUF;
		/// <summary>
		/// Value of the DOS entry.
		/// </summary>
		protected ArrayElement<Element> mEntryDOS;
		/// <summary>
		/// Value of the Mac entry.
		/// </summary>
		protected ArrayElement<Element> mEntryMac;
		/// <summary>
		/// Value of the Unix entry.
		/// </summary>
		protected ArrayElement<Element> mEntryUnix;
		#endregion
		/// <summary>
		/// Clears the references to any 'child' elements from the cache.
		/// </summary>
		public override void ClearCache()
		{
			// Each cached wrapper is dropped so the next read rebuilds it from the dictionary;
			// this must cover every cached entry field.
			base.ClearCache();
			mEntryF = null;
			mEntryUF = null;
			mEntryDOS = null;
			mEntryMac = null;
			mEntryUnix = null;
		}
	}
}
