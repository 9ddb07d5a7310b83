namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// <p>NDC An action whose purpose is to implement &amp;ldquo;go-to&amp;rdquo; behavior when used as the value of the A entry of an action dictionary but which is not embedded in an action dictionary and does not include the Type and S entries.</p>
	/// </summary>
	public class DestinationActionElement : Element
	{
		#region Statics
		private static class FactoryHolder
		{
			public static Factory Instance;
		}
		#endregion
        
		#region Element caches

		/// <summary>
		/// Here to support debug watches
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected DestinationElement mEntryD;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates an object of this type.
		/// </summary>
		public DestinationActionElement() 
		{
			// Other keys in the dictionary are tolerated, since this is a go-to action that is not
			// embedded in a full action dictionary.
			AnyEntryOK = true;
		}
		/// <summary>
		/// Creates an object of this type given a set of related objects. Indirect indicates whether the new object should itself be a root of an object tree. If Indirect is true, the object will be a root; if it is false, the object will not be a root. The Host of the new object will be the same as the host of the given object.
		/// </summary>
		/// <param name="atom">The given object.</param>
		/// <param name="host">The Host of the new object.</param>
		public DestinationActionElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			// Throws unless the atom is accepted by Assign, so every instance wraps a dictionary.
			if (! Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Creates an object of this reference type given an object. The new object will refer to the same object data as the given object, and the Host will the same as the host of the given object.
		/// </summary>
		/// <param name="obj">The given object.</param>
		public DestinationActionElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (! Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Creates an object of this type given a set of related objects. The Host of the new object will be the same as the host of the given object.
		/// </summary>
		/// <param name="relation">The given object.</param>
		/// <param name="options">How the new object should be created</param>
		public DestinationActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect or Direct options set the flag; Default keeps what the
			// base type chose.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Indicates whether the given object can serve as the basis of an object of this type.
		/// </summary>
		/// <param name="atom">The given object.</param>
		/// <param name="host">The Host of the new object.</param>
		/// <returns>Whether an object of this type can be created.</returns>
		public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
		{
			// The base assignment must run first, because it sets the Atom that the dictionary
			// check then inspects.
			return base.Assign(atom, host) && this.Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}
		#endregion

		#region Versions
		/// <summary>
		/// Returns the PDF version of an entry in an element of this type.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>The earliest version of the PDF specification in which the given entry was legal in the given context.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
			// Unknown keys return None directly rather than falling through, since D is the only
			// entry this type defines.
			if (entry == am.bkj(1512994389)) return PDFVersion.PDF11; //D
			return PDFVersion.None;
		}
		#endregion

		#region Validation
		/// <summary>
		/// Checks that the underlying data is PDF standard-compliant and tries to correct it if it is not.
		/// </summary>
		/// <param name="validation">An object to receive validation information.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (! validation.Start(this)) return;
				
				base.Validate(validation);
				ValidationContext = validation;
				
				//entries
				validation.Start(am.bkj(1512994389)); //D
				DestinationElement testD = this.EntryD;
				// D is required; a missing destination is reported and nothing further is
				// validated.
				if (testD == null) validation.ReportMissingRequiredEntry();
				if (testD != null) testD.Validate(validation);
			}
	        catch (System.Exception ex)
            {
                // Errors from reading or validating the destination are reported against this
                // element instead of propagating.
                validation.ReportException(this, ex);
            }
            finally
			{
                // Cleared in finally so the context never outlives this validation pass.
                ValidationContext = null;
                validation.Finish(this);
            }
		}
		#endregion
        
		#region Entries

		/// <summary>
		/// <p>The destination that this action should be applied to.</p>
		/// </summary>
		public DestinationElement EntryD
		{
			get
			{
				// The destination is fetched through the autodetect factory, so the returned
				// element can be whichever destination form matches the stored data.
				if (mEntryD == null) mEntryD = base.GetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory);
				return mEntryD;
			}
			set
			{
				mEntryD = base.SetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
			}
		}
		#endregion
	}
}
