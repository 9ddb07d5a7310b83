namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	/// <summary>
	/// Represents a PDF Action element, and implements the properties and methods of the associated PDF dictionary.
	/// </summary>
	public class SetOcgStateActionElement : ActionElement
	{
		#region Protected Internal Fields

		/// <summary>
		/// State.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryState;

		#endregion

		#region Public Constructors

		/// <summary>
		/// Creates a new SetOcgStateActionElement.
		/// </summary>
		public SetOcgStateActionElement() : base()
		{
		}

		/// <summary>
		/// Assigns a new SetOcgStateActionElement to atom and host.
		/// </summary>
		/// <param name="atom">The dictionary atom to be contained by this object.</param>
		/// <param name="host">The indirect object that will own this object.</param>
		/// <exception cref="System.ArgumentException"><para><paramref name="atom "/> cannot be null.</para><para>-or-</para><para><paramref name="host "/> cannot be null.</para></exception>
		public SetOcgStateActionElement(WebAlvetor.ABCpdf11.Atoms.Atom atom,IndirectObject host) : this()
		{
			// Assign returns false when the atom or host is unusable, so a failed assignment
			// surfaces here as an ArgumentException rather than as a half-built element.
			if(!Assign(atom,host)) {throw new ArgumentException(ObfuscatedLoader.Deobf(1512992882));}
		}

		/// <summary>
		/// Adopts the element implementing the IIndirectObjectSource interface.
		/// </summary>
		/// <param name="obj">The element to use.</param>
		/// <exception cref="System.ArgumentException"><paramref name="obj "/> cannot be null.</exception>
		public SetOcgStateActionElement(IndirectObject obj) : this()
		{
			if(!Assign(obj)) {throw new ArgumentException(ObfuscatedLoader.Deobf(1512992830));}
		}

		/// <summary>
		/// Creates related or new Element.
		/// </summary>
		/// <param name="relation">The element that will be related to this one.</param>
		/// <param name="options">The options used to create this element.</param>
		public SetOcgStateActionElement(Element relation,CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options override the default set by the
			// parameterless constructor; Default leaves it unchanged.
			if(options==CreationOptions.Indirect) {Indirect=true;}
			if(options==CreationOptions.Direct) {Indirect=false;}
			// relation is only used for its Host, so the new dictionary is created in the same
			// document as the related element. A null relation throws here.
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
			return(Element.Clone<SetOcgStateActionElement>(this,Indirect));
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These are the keys that EntryS and EntryState read, matching the two entries
			// Validate reports as missing when absent.
			entries.AddRange(new string[]{ObfuscatedLoader.Deobf(1512988249),ObfuscatedLoader.Deobf(1513020789)});
		}

		/// <summary>
		/// Gets minimum version of entry.
		/// </summary>
		/// <param name="entry">Entry to check.</param>
		/// <returns>Minimum version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version=base.GetEntryVersion(entry);
			// A non-zero version from the base class means the key is inherited, and the base
			// answer wins over anything listed here.
			if(version!=0) {return(version);}
			if(entry==ObfuscatedLoader.Deobf(1512988249)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1513020789)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1513020737)) {version=PDFVersion.PDF10;}
			// Zero means the key is unknown to this element and its bases.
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
				// Start returns false when this element should not be checked, which avoids
				// visiting it twice. The finally block still calls Finish.
				if(!validation.Start(this)) {return;}
				base.Validate(validation);
				// The context is set only after base.Validate, which clears it in its own finally
				// block.
				ValidationContext=validation;
				validation.Start(ObfuscatedLoader.Deobf(1512988249));
				string subType=EntryS;
				if(subType==null) {validation.ReportMissingRequiredEntry();}
				// Only one subtype value is accepted. A missing value was already reported above,
				// so null is excluded to avoid a second report.
				if(subType!=ObfuscatedLoader.Deobf(1512994504) && subType!=null) {validation.ReportIncorrectEntryValue(subType);}
				validation.Start(ObfuscatedLoader.Deobf(1513020789));
				ArrayElement<Element> aptr=EntryState;
				if(aptr==null) {validation.ReportMissingRequiredEntry();}
				if(aptr!=null)
				{
					int count=aptr.Count;
					try
					{
						// The array gets the context only while its items are checked, and the
						// finally block clears it even if an item throws.
						mEntryState.ValidationContext=ValidationContext;
						for(int n=0;n<count;n++)
						{
							WebAlvetor.ABCpdf11.Elements.Element eptr=aptr[n];
							if(eptr!=null) {eptr.Validate(validation);}
						}
					}
					finally
					{
						mEntryState.ValidationContext=null;
					}
				}
				validation.Start(ObfuscatedLoader.Deobf(1513020737));
				// The value is only read, so an entry of the wrong type is raised as an exception
				// and reported by the catch block below.
				bool? boolVal=EntryPreserveRB;
			}
			catch(System.Exception ex)
			{
				// Exceptions are reported rather than rethrown, so one bad entry does not stop
				// validation of the rest of the document.
				validation.ReportException(this,ex);
			}
			finally
			{
				// Clearing the context here means later property reads outside validation report
				// nothing.
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Public Properties

		#region /State

		/// <summary>
		/// <para>Gets or sets entry State of PDF dictionary.</para>
		/// <para>(Required)</para>
		/// </summary>
		public ArrayElement<Element> EntryState
		{
			get
			{
				if(mEntryState==null)
				{
					// The array is cached after the first read. Items are built by the autodetect
					// factory because they can be of more than one element type.
					mEntryState=GetArrayElement<Element>(ObfuscatedLoader.Deobf(1513020789),false,false,false,ElementFactories.AutodetectFactory);
				}
				return(mEntryState);
			}
			set
			{
				// The setter writes the entry and replaces the cache with the stored wrapper, so a
				// later get does not re-read the dictionary.
				mEntryState=SetArrayElement<Element>(ObfuscatedLoader.Deobf(1513020789),false,false,false,ElementFactories.AutodetectFactory,value);
			}
		}

		#endregion

		#region /PreserveRB

		/// <summary>
		/// <para>Gets or sets entry PreserveRB of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public bool? EntryPreserveRB
		{
			get
			{
				return(GetBool(ObfuscatedLoader.Deobf(1513020737)));
			}
			set
			{
				SetBool(ObfuscatedLoader.Deobf(1513020737),value);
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
			// Dropping the cached array makes the next EntryState read come from the current
			// dictionary.
			mEntryState=null;
		}

		#endregion
	}
}
