namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// An attributes dictionary that holds a list of user properties.
	/// </summary>
	public class UserPropertiesAttributesElement : AttributesElement
	{
		/// <summary>
		/// Construct a new empty instance
		/// </summary>
		public UserPropertiesAttributesElement()
		{
		}
		/// <summary>
		/// Construct an instance that uses an existing atom/host
		/// </summary>
		/// <param name="atom">An atom instance</param>
		/// <param name="host">An document host instance</param>
		public UserPropertiesAttributesElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		
		}
		/// <summary>
		/// Construct an instance acting as a proxy for an existing document object
		/// </summary>
		/// <param name="obj">An indirect object in a document host</param>
		public UserPropertiesAttributesElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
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
		public UserPropertiesAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		public override object Clone()
		{
			return WebAlvetor.ABCpdf14.Elements.Element.Clone<UserPropertiesAttributesElement>(this, Indirect);
		}
		/// <inheritdoc />
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// O and P are both required for this attributes dictionary.
			entries.AddRange(new string[]{am.bkj(1512994265), am.bkj(1512964928)});
		}
		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.None)
				return ret;
			switch (entry) {
				case var _ when entry == am.bkj(1512994265)://O
					ret = PDFVersion.PDF10;
			break;
				case var _ when entry == am.bkj(1512964928)://P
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
				validation.Start(am.bkj(1512994265));
				var value0 = EntryO;
				if (value0 == null)
					validation.ReportMissingRequiredEntry();
				// O has a single allowed value; other non-null values are reported as incorrect.
				if (value0 != am.bkj(1513009527) && value0 != null)
					validation.ReportIncorrectEntryValue(value0);
				validation.Start(am.bkj(1512964928));
	
				var arr0 = EntryP;
			// A null P is reported as missing, but an empty P passes.
			if (arr0 == null)
				validation.ReportMissingRequiredEntry();
			if (arr0 != null)
			{
			int count0 = arr0.Count;
			try
			{
			// Items share this walk's context while they validate; the finally block resets it
			// even if an item throws.
			mEntryP.ValidationContext = ValidationContext;
			for (int i = 0; i < count0; ++i)
			{
				UserPropertyElement el0 = arr0[i];
				// Null items are skipped silently.
				if (el0 != null)
					el0.Validate(validation);
			}
			}
			finally
			{
			mEntryP.ValidationContext = null;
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
		/// The mEntryP is marked as Never in the debugger to avoid rendering issues
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<UserPropertyElement> mEntryP;
	
		/// <summary>
		/// Required entry accessor
		/// </summary>
		public ArrayElement<UserPropertyElement> EntryP
		{
			get
			{
				if (mEntryP == null)
						mEntryP = GetArrayElement<UserPropertyElement>(am.bkj(1512964928), false, false, false, null);
				return mEntryP;
			}
			set
			{
				mEntryP = SetArrayElement<UserPropertyElement>(am.bkj(1512964928), false, false, false, null, value);
			}
		}
	
		/// <inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
			// The cached P wrapper is dropped so that the next read reloads from the document.
			mEntryP = null;
		}
	}
	
	
	/// <summary>
	/// A key-value pair with additional information about how to interpret it.
	/// </summary>
	public class UserPropertyElement : Element
	{
		/// <summary>
		/// Construct a new empty instance
		/// </summary>
		public UserPropertyElement()
		{
		}
		/// <summary>
		/// Construct an instance that uses an existing atom/host
		/// </summary>
		/// <param name="atom">An atom instance</param>
		/// <param name="host">An document host instance</param>
		public UserPropertyElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		
		}
		/// <summary>
		/// Construct an instance acting as a proxy for an existing document object
		/// </summary>
		/// <param name="obj">An indirect object in a document host</param>
		public UserPropertyElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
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
		public UserPropertyElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return WebAlvetor.ABCpdf14.Elements.Element.Clone<UserPropertyElement>(this, Indirect);
		}
		/// <inheritdoc />
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// N and V are required; F and H are not.
			entries.AddRange(new string[]{am.bkj(1512993842), am.bkj(1512991402)});
		}
		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.None)
				return ret;
			switch (entry) {
				case var _ when entry == am.bkj(1512993842)://N
					ret = PDFVersion.PDF10;
			break;
				case var _ when entry == am.bkj(1512991402)://V
					ret = PDFVersion.PDF10;
			break;
				case var _ when entry == am.bkj(1512980394)://F
					ret = PDFVersion.PDF10;
			break;
				case var _ when entry == am.bkj(1512991810)://H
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
				validation.Start(am.bkj(1512993842));
				if (EntryN == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1512991402));
				// V may be any element type, so its contents are not validated recursively; it is
				// only recorded as seen.
				var val1 = EntryV;
				if (val1 == null)
					validation.ReportMissingRequiredEntry();
				// Recording V's reference in the walker's counts means Start will later skip that
				// object when it is reached with no owner.
				if (val1 != null && ValidationContext != null)
					ValidationContext.Seen(val1.Ref);
				validation.Start(am.bkj(1512980394));
				// F and H are read so that reading them is exercised; no value rules apply to
				// them.
				var value2 = EntryF;
				validation.Start(am.bkj(1512991810));
				var value3 = EntryH;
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
		/// The mEntryV is marked as Never in the debugger to avoid rendering issues
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryV;
	
		/// <summary>
		/// Required entry accessor
		/// </summary>
		public string EntryN
		{
			get
			{
				return GetString(am.bkj(1512993842));
			}
			set
			{
				SetString(am.bkj(1512993842), value);
			}
		}
	
		/// <summary>
		/// Required entry accessor
		/// </summary>
		public Element EntryV
		{
			get
			{
				if (mEntryV == null)
						mEntryV = GetElement<Element>(am.bkj(1512991402), false, null);
				return mEntryV;
			}
			set
			{
				mEntryV = SetElement<Element>(am.bkj(1512991402), false, null, value);
			}
		}
	
		/// <summary>
		/// Optional entry accessor
		/// </summary>
		public string EntryF
		{
			get
			{
				return GetString(am.bkj(1512980394));
			}
			set
			{
				SetString(am.bkj(1512980394), value);
			}
		}
	
		/// <summary>
		/// Optional entry accessor
		/// </summary>
		public bool? EntryH
		{
			get
			{
				return GetBool(am.bkj(1512991810));
			}
			set
			{
				SetBool(am.bkj(1512991810), value);
			}
		}
	
		/// <inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
			// The cached V wrapper is reset with the base cache.
			mEntryV = null;
		}
	}
}
