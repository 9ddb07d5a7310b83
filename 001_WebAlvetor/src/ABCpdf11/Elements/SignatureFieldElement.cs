namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	/// <summary>
	/// Represents a PDF SignatureField element, and implements the properties and methods of the associated PDF dictionary.
	/// </summary>
	public class SignatureFieldElement : FieldElement
	{
		#region Protected Internal Fields

		/// <summary>
		/// Lock.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SignatureFieldLockElement mEntryLock;

		/// <summary>
		/// SV.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SignatureFieldSeedValueElement mEntrySV;

		#endregion

		#region Public Constructors

		/// <summary>
		/// Creates a new SignatureFieldElement.
		/// </summary>
		public SignatureFieldElement() : base()
		{
			// Signature fields default to indirect objects. Only CreationOptions.Direct overrides
			// this.
			Indirect=true;
		}

		/// <summary>
		/// Assigns a new SignatureFieldElement to atom and host.
		/// </summary>
		/// <param name="atom">The dictionary atom to be contained by this object.</param>
		/// <param name="host">The indirect object that will own this object.</param>
		/// <exception cref="System.ArgumentException"><para><paramref name="atom "/> cannot be null.</para><para>-or-</para><para><paramref name="host "/> cannot be null.</para></exception>
		public SignatureFieldElement(WebAlvetor.ABCpdf11.Atoms.Atom atom,IndirectObject host) : this()
		{
			if(!Assign(atom,host)) {throw new ArgumentException(ObfuscatedLoader.Deobf(1512992882));}
		}

		/// <summary>
		/// Adopts the element implementing the IIndirectObjectSource interface.
		/// </summary>
		/// <param name="obj">The element to use.</param>
		/// <exception cref="System.ArgumentException"><paramref name="obj "/> cannot be null.</exception>
		public SignatureFieldElement(IndirectObject obj) : this()
		{
			if(!Assign(obj)) {throw new ArgumentException(ObfuscatedLoader.Deobf(1512992830));}
		}

		/// <summary>
		/// Creates related or new Element.
		/// </summary>
		/// <param name="relation">The element that will be related to this one.</param>
		/// <param name="options">The options used to create this element.</param>
		public SignatureFieldElement(Element relation,CreationOptions options = CreationOptions.Default) : this()
		{
			if(options==CreationOptions.Indirect) {Indirect=true;}
			if(options==CreationOptions.Direct) {Indirect=false;}
			Create(relation.Host);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a copy of this element that refers to the same underlying atoms.
		/// </summary>
		/// <returns>A shallow copy of this element created using MemberwiseClone.</returns>
		public override object Clone()
		{
			return(Element.Clone<SignatureFieldElement>(this,Indirect));
		}

		/// <summary>
		/// Gets minimum version of entry.
		/// </summary>
		/// <param name="entry">Entry to check.</param>
		/// <returns>Minimum version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version=base.GetEntryVersion(entry);
			// Entries inherited from FieldElement keep the base version, and only the two keys
			// below are answered here.
			if(version!=0) {return(version);}
			// The keys read by EntryLock and EntrySV need PDF 1.5.
			if(entry==ObfuscatedLoader.Deobf(1513017958)) {version=PDFVersion.PDF15;}
			else if(entry==ObfuscatedLoader.Deobf(1513010072)) {version=PDFVersion.PDF15;}
			return(version);
		}

		/// <summary>
		/// Validates this element.
		/// </summary>
		/// <param name="validation">The validation context to use.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) {return;}
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(ObfuscatedLoader.Deobf(1513017958));
				SignatureFieldLockElement eptr=EntryLock;
				if(eptr!=null)
				{
					// Lock must be an indirect object. A direct dictionary is reported but is
					// still validated below.
					if(eptr.Ref==null)
					{
						// The check guards on the context because it is only set during
						// validation.
						if(ValidationContext!=null) {ValidationContext.ReportNotIndirectObject();}
					}
					eptr.Validate(validation);
				}
				validation.Start(ObfuscatedLoader.Deobf(1513010072));
				SignatureFieldSeedValueElement eptr2=EntrySV;
				if(eptr2!=null)
				{
					// The seed value dictionary follows the same rule as Lock: it is reported when
					// stored directly, and its content is still validated.
					if(eptr2.Ref==null)
					{
						if(ValidationContext!=null) {ValidationContext.ReportNotIndirectObject();}
					}
					eptr2.Validate(validation);
				}
			}
			catch(System.Exception ex)
			{
				// Exceptions from either sub-element are reported here and do not propagate.
				validation.ReportException(this,ex);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Public Properties

		#region /Lock

		/// <summary>
		/// <para>Gets or sets entry Lock of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public SignatureFieldLockElement EntryLock
		{
			get
			{
				if(mEntryLock==null)
				{
					// These entries are read with the second flag set to true, matching the
					// indirect-object check applied in Validate.
					mEntryLock=GetElement<SignatureFieldLockElement>(ObfuscatedLoader.Deobf(1513017958),true,null);
				}
				return(mEntryLock);
			}
			set
			{
				// The setter writes with the same flag and caches the stored wrapper.
				mEntryLock=SetElement<SignatureFieldLockElement>(ObfuscatedLoader.Deobf(1513017958),true,null,value);
			}
		}

		#endregion

		#region /SV

		/// <summary>
		/// <para>Gets or sets entry SV of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public SignatureFieldSeedValueElement EntrySV
		{
			get
			{
				if(mEntrySV==null)
				{
					mEntrySV=GetElement<SignatureFieldSeedValueElement>(ObfuscatedLoader.Deobf(1513010072),true,null);
				}
				return(mEntrySV);
			}
			set
			{
				mEntrySV=SetElement<SignatureFieldSeedValueElement>(ObfuscatedLoader.Deobf(1513010072),true,null,value);
			}
		}

		#endregion

		#endregion

		#region Internal Methods

		/// <summary>
		/// Clears optimisation caches.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached wrappers are dropped so that the next reads come from the dictionary.
			mEntryLock=null;
			mEntrySV=null;
		}

		#endregion
	}
}
