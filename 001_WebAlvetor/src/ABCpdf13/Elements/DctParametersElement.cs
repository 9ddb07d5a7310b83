namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// <p>Parameters used to configure JPEG compression and decompression</p>
	/// </summary>
	public class DctParametersElement : ParameterElement
	{
        
		#region Constructors
		/// <summary>
		/// Creates an object of this type.
		/// </summary>
		public DctParametersElement() {}
		/// <summary>
		/// Creates an object of this type given a set of related objects. Indirect indicates whether the new object should itself be a root of an object tree. If Indirect is true, the object will be a root; if it is false, the object will not be a root. The Host of the new object will be the same as the host of the given object.
		/// </summary>
		/// <param name="atom">The given object.</param>
		/// <param name="host">The Host of the new object.</param>
		public DctParametersElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			// Throws when the atom cannot back this type; no extra dictionary check is made here
			// beyond what the base Assign does.
			if (! Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Creates an object of this reference type given an object. The new object will refer to the same object data as the given object, and the Host will the same as the host of the given object.
		/// </summary>
		/// <param name="obj">The given object.</param>
		public DctParametersElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (! Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Creates an object of this type given a set of related objects. The Host of the new object will be the same as the host of the given object.
		/// </summary>
		/// <param name="relation">The given object.</param>
		/// <param name="options">How the new object should be created</param>
		public DctParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit options change Indirect; Default leaves whatever the parameterless
			// constructor and the base type set.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Cloning
		/// <summary>
		/// Creates a new object as a clone of this object.
		/// </summary>
		/// <returns>The newly created object.</returns>
		public override object Clone()
		{
			return ((DctParametersElement) Clone<DctParametersElement>(this, Indirect));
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
			// Base entries win; only ColorTransform is added by this type, and anything else
			// returns the base result.
			PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
			if (entry == am.bkj(1513011771)) return PDFVersion.PDF10; //ColorTransform
			return version;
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
				validation.Start(am.bkj(1513011771)); //ColorTransform
				int? testCOLORTRANSFORM = this.EntryColorTransform;
				// A lifted comparison with null is false on both sides, so a missing
				// ColorTransform passes; only values outside 0 to 1, such as 2 or -1, are
				// reported.
				if (testCOLORTRANSFORM < 0 || testCOLORTRANSFORM > 1) validation.ReportIncorrectEntryValue(testCOLORTRANSFORM.ToString());
			}
	        catch (System.Exception ex)
            {
                // Errors reading the entry become a report against this element instead of
                // propagating to the caller.
                validation.ReportException(this, ex);
            }
            finally
			{
                // Always cleared, even on an early return, so the element does not keep reporting
                // into a finished validation.
                ValidationContext = null;
                validation.Finish(this);
            }
		}
		#endregion
        
		#region Entries

		/// <summary>
		/// <p>Color transform</p>
		/// </summary>
		public int? EntryColorTransform
		{
			get
			{
				return GetNum(am.bkj(1513011771));
			}
			set
			{
				SetNum(am.bkj(1513011771), value);
			}
		}
		#endregion

		#region Caches

		/// <summary>
		/// Releases all cached representations of objects.
		/// <seealso cref="AddImage.ClearCache" />
		/// <seealso cref="Field.ClearCache" />
		/// <seealso cref="Line.ClearCache" />
		/// <seealso cref="Bookmark.ClearCache" />
		/// <seealso cref="Chapter.ClearCache" />
		/// <seealso cref="Section.ClearCache" />
		/// <seealso cref="Table.ClearCache" />
		/// <seealso cref="TableCell.ClearCache" />
		/// <seealso cref="TextBlock.ClearCache" />
		/// <seealso cref="ViewerPreferences.ClearCache" />
		/// <seealso cref="Element.ClearCache" />
		/// <seealso cref="ElementFactory.ClearCache" />
		/// </summary>
		public override void ClearCache()
		{
			// This type caches no entry wrappers of its own, so only the base cache needs
			// releasing.
			base.ClearCache();
		}
		#endregion
	}
}
