namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// This dictionary contains information about a single external URL and any Web link aliases associated with that URL.
	/// </summary>
	public class UrlAliasElement : Element
	{
		/// <summary>
		/// Construct a new empty instance
		/// </summary>
		public UrlAliasElement()
		{
		}
		/// <summary>
		/// Construct an instance that uses an existing atom/host
		/// </summary>
		/// <param name="atom">An atom instance</param>
		/// <param name="host">An document host instance</param>
		public UrlAliasElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		
		}
		/// <summary>
		/// Construct an instance acting as a proxy for an existing document object
		/// </summary>
		/// <param name="obj">An indirect object in a document host</param>
		public UrlAliasElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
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
		public UrlAliasElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// Only a dictionary atom is accepted; any other atom type makes Assign fail, and the
			// constructors throw.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
		}
		/// <inheritdoc />
		public override object Clone()
		{
			return WebAlvetor.ABCpdf14.Elements.Element.Clone<UrlAliasElement>(this, Indirect);
		}
		/// <inheritdoc />
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only U, as labelled in the switch below, is required; C is optional.
			entries.AddRange(new string[]{am.bkj(1512994349)});
		}
		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.None)
				return ret;
			switch (entry) {
				case var _ when entry == am.bkj(1512994349)://U
					ret = PDFVersion.PDF10;
			break;
				case var _ when entry == am.bkj(1512994742)://C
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
				// A false result skips the body, but the finally block still calls Finish, so
				// every Start is matched.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
	
				ValidationContext = validation;
				validation.Start(am.bkj(1512994349));
				if (EntryU == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1512994742));
	
				// Reading EntryC fills mEntryC, which the loop below depends on when it sets the
				// context.
				var arr0 = EntryC;
			if (arr0 != null)
			{
			int count0 = arr0.Count;
			try
			{
			// The array wrapper shares this walk's context while its items are visited and is
			// reset afterward, even on exception.
			mEntryC.ValidationContext = ValidationContext;
			for (int i = 0; i < count0; ++i)
			{
				Element el0 = arr0[i];
				// Null items are skipped rather than reported.
				if (el0 != null)
					el0.Validate(validation);
			}
			}
			finally
			{
			mEntryC.ValidationContext = null;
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
		/// The mEntryC is marked as Never in the debugger to avoid rendering issues
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryC;
	
		/// <summary>
		/// Required entry accessor
		/// </summary>
		public string EntryU
		{
			get
			{
				return GetString(am.bkj(1512994349));
			}
			set
			{
				SetString(am.bkj(1512994349), value);
			}
		}
	
		/// <summary>
		/// Optional entry accessor
		/// </summary>
		public ArrayElement<Element> EntryC
		{
			get
			{
				// Loaded lazily and cached; ClearCache drops the cache so the next read reflects
				// the document.
				if (mEntryC == null)
						mEntryC = GetArrayElement<Element>(am.bkj(1512994742), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryC;
			}
			set
			{
				// The setter keeps the cache equal to what was written into the dictionary.
				mEntryC = SetArrayElement<Element>(am.bkj(1512994742), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
	
		/// <inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
			// Cached wrappers must be dropped along with the base cache, or they would show stale
			// entries.
			mEntryC = null;
		}
	}
}
