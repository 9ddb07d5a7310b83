namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A Uri action causes screen navigation in response to a given URI.
	/// </summary>
	public class UriActionElement : ActionElement
	{
		/// <summary>
		/// Construct a new empty instance
		/// </summary>
		public UriActionElement()
		{
		}
		/// <summary>
		/// Construct an instance that uses an existing atom/host
		/// </summary>
		/// <param name="atom">An atom instance</param>
		/// <param name="host">An document host instance</param>
		public UriActionElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
		{
			// Assign rejects atoms this wrapper cannot represent, so a failed construction throws
			// rather than leaving an unbound element.
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		
		}
		/// <summary>
		/// Construct an instance acting as a proxy for an existing document object
		/// </summary>
		/// <param name="obj">An indirect object in a document host</param>
		public UriActionElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
		{
			// Binding to an existing indirect object reuses its atom; failure throws instead of
			// yielding an empty proxy.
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
		public UriActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With Default, neither branch runs and Indirect keeps its initial value, so only an
			// explicit option overrides it.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
		
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
		
			// The new element is created in the same host as relation, so both refer to one
			// document.
			Create(relation.Host);
		}
		/// <inheritdoc />
		public override object Clone()
		{
			// Passing Indirect keeps the clone direct or indirect to match this element.
			return WebAlvetor.ABCpdf14.Elements.Element.Clone<UriActionElement>(this, Indirect);
		}
		/// <inheritdoc />
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These keys are the S and URI entries, as the version switch below labels them; both
			// are required.
			entries.AddRange(new string[]{am.bkj(1512988249), am.bkj(1512993118)});
		}
		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the base class take precedence; only entries it reports as None
			// fall through to this switch.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.None)
				return ret;
			switch (entry) {
				case var _ when entry == am.bkj(1512988249)://S
					ret = PDFVersion.PDF10;
			break;
				case var _ when entry == am.bkj(1512993118)://URI
					ret = PDFVersion.PDF10;
			break;
				case var _ when entry == am.bkj(1513017111)://IsMap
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
				// A false Start means the walker has already handled this object or found a loop,
				// so nothing is reported again.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
	
				// Set before entry access so that nested accessors report into this walk; the
				// finally block clears it.
				ValidationContext = validation;
				validation.Start(am.bkj(1512988249));
				var value0 = EntryS;
				if (value0 == null)
					validation.ReportMissingRequiredEntry();
				// S must equal the same string used as the URI entry key; a missing S was already
				// reported above, so null is excluded here.
				if (value0 != am.bkj(1512993118) && value0 != null)
					validation.ReportIncorrectEntryValue(value0);
				validation.Start(am.bkj(1512993118));
				if (EntryURI == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1513017111));
				// IsMap is read only so that reading it is exercised; it has no allowed-value
				// rule.
				var value3 = EntryIsMap;
				return;
			}
			catch (System.Exception e)
			{
				// Any exception is reported against this element instead of aborting the whole
				// walk.
				validation.ReportException(this, e);
				return;
			}
			finally
			{
				// Finish runs even after an early return or an exception, keeping the walker's
				// Start and Finish calls paired.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
	
	
		/// <summary>
		/// Required entry accessor
		/// </summary>
		public string EntryURI
		{
			get
			{
				return GetString(am.bkj(1512993118));
			}
			set
			{
				SetString(am.bkj(1512993118), value);
			}
		}
	
		/// <summary>
		/// Optional entry accessor
		/// </summary>
		public bool? EntryIsMap
		{
			get
			{
				return GetBool(am.bkj(1513017111));
			}
			set
			{
				SetBool(am.bkj(1513017111), value);
			}
		}
	
		/// <inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
