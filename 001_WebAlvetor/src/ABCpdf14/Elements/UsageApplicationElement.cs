namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A dictionary that specifies which kinds of optional content groups should be listed in the user interface and what state the user is able to set them to.
	/// </summary>
	public class UsageApplicationElement : Element
	{
		/// <summary>
		/// Construct a new empty instance
		/// </summary>
		public UsageApplicationElement()
		{
		}
		/// <summary>
		/// Construct an instance that uses an existing atom/host
		/// </summary>
		/// <param name="atom">An atom instance</param>
		/// <param name="host">An document host instance</param>
		public UsageApplicationElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		
		}
		/// <summary>
		/// Construct an instance acting as a proxy for an existing document object
		/// </summary>
		/// <param name="obj">An indirect object in a document host</param>
		public UsageApplicationElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		
		}
		/// <summary>
		/// Construct an instance related to an existing one. This is a factory 
		/// method; it will not create an instance unless one is needed. 
		/// </summary>
		/// <param name="relation">An element that refers to the same document as the new one</param>
		/// <param name="options">Whether the new element should be direct or indirect</param>
		public UsageApplicationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
		
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
		
			Create(relation.Host);
		}
		/// <inheritdoc />
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// The wrapper binds only to dictionary atoms.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
		}
		/// <inheritdoc />
		public override object Clone()
		{
			return WebAlvetor.ABCpdf14.Elements.Element.Clone<UsageApplicationElement>(this, Indirect);
		}
		/// <inheritdoc />
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Event and Category are required; OCGs is optional.
			entries.AddRange(new string[]{am.bkj(1512998501), am.bkj(1513006981)});
		}
		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.None)
				return ret;
			switch (entry) {
				case var _ when entry == am.bkj(1512998501)://Event
					ret = PDFVersion.PDF10;
			break;
				case var _ when entry == am.bkj(1513006201)://OCGs
					ret = PDFVersion.PDF10;
			break;
				case var _ when entry == am.bkj(1513006981)://Category
					ret = PDFVersion.PDF10;
			break;
			}
			return ret;
		}
		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
	
				ValidationContext = validation;
				validation.Start(am.bkj(1512998501));
				var value0 = EntryEvent;
				if (value0 == null)
					validation.ReportMissingRequiredEntry();
				// Event must be one of three fixed names; null is skipped because a missing value
				// was already reported.
				if (value0 != am.bkj(1512991901) && value0 != am.bkj(1513006551) && value0 != am.bkj(1513006576) && value0 != null)
					validation.ReportIncorrectEntryValue(value0);
				validation.Start(am.bkj(1513006201));
	
				// The getter fills mEntryOCGs, which is dereferenced inside the loop.
				var arr0 = EntryOCGs;
			if (arr0 != null)
			{
			int count0 = arr0.Count;
			try
			{
			// Items are validated while the array carries this walk's context; finally always
			// clears it.
			mEntryOCGs.ValidationContext = ValidationContext;
			for (int i = 0; i < count0; ++i)
			{
				OptionalContentGroupElement el0 = arr0[i];
				if (el0 != null)
					el0.Validate(validation);
			}
			}
			finally
			{
			mEntryOCGs.ValidationContext = null;
			}
			}
				// Category is required: a null array is reported, and an empty array is accepted
				// without a report.
				validation.Start(am.bkj(1513006981));
	
				var arr1 = EntryCategory;
			if (arr1 == null)
				validation.ReportMissingRequiredEntry();
			if (arr1 != null)
			{
			int count1 = arr1.Count;
			try
			{
			mEntryCategory.ValidationContext = ValidationContext;
			for (int i = 0; i < count1; ++i)
			{
				// Items are only read; no per-item value check is applied to Category names.
				var val1 = arr1[i];
			}
			}
			finally
			{
			mEntryCategory.ValidationContext = null;
			}
			}
				return;
			}
			catch (System.Exception e)
			{
				validation.ReportException(this, e);
				return;
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
	
		/// <summary>
		/// The mEntryOCGs is marked as Never in the debugger to avoid rendering issues
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
	
		/// <summary>
		/// The mEntryCategory is marked as Never in the debugger to avoid rendering issues
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryCategory;
	
		/// <summary>
		/// Required entry accessor
		/// </summary>
		public string EntryEvent
		{
			get
			{
				return GetName(am.bkj(1512998501));
			}
			set
			{
				SetName(am.bkj(1512998501), value);
			}
		}
	
		/// <summary>
		/// Optional entry accessor
		/// </summary>
		public ArrayElement<OptionalContentGroupElement> EntryOCGs
		{
			get
			{
				if (mEntryOCGs == null)
						mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), false, false, false, null);
				return mEntryOCGs;
			}
			set
			{
				mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(am.bkj(1513006201), false, false, false, null, value);
			}
		}
	
		/// <summary>
		/// Required entry accessor
		/// </summary>
		public System.Collections.Generic.IList<string> EntryCategory
		{
			get
			{
				if (mEntryCategory == null)
						mEntryCategory = GetAtomicArrayElement<string>(am.bkj(1513006981), false, AtomicTypes.Names);
				return mEntryCategory;
			}
			set
			{
				// The current cache is passed in so the setter can update or replace the existing
				// wrapper.
				mEntryCategory = SetAtomicArrayElement<string>(am.bkj(1513006981), AtomicTypes.Names, mEntryCategory, value);
			}
		}
	
		/// <inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached arrays are reset so that they reload from the document.
			mEntryOCGs = null;
			mEntryCategory = null;
		}
	}
}
