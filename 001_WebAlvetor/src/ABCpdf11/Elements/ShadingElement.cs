namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	/// <summary>
	/// Represents a PDF Shading element, and implements the properties and methods of the associated PDF dictionary.
	/// </summary>
	public class ShadingElement : Element
	{
		#region Protected Internal Fields

		/// <summary>
		/// ColorSpace.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace;

		/// <summary>
		/// Background.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBackground;

		/// <summary>
		/// BBox.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;

		#endregion

		#region Public Constructors

		/// <summary>
		/// Creates a new ShadingElement.
		/// </summary>
		public ShadingElement() : base()
		{
		}

		/// <summary>
		/// Assigns a new ShadingElement to atom and host.
		/// </summary>
		/// <param name="atom">The dictionary atom to be contained by this object.</param>
		/// <param name="host">The indirect object that will own this object.</param>
		/// <exception cref="System.ArgumentException"><para><paramref name="atom "/> cannot be null.</para><para>-or-</para><para><paramref name="host "/> cannot be null.</para></exception>
		public ShadingElement(WebAlvetor.ABCpdf11.Atoms.Atom atom,IndirectObject host) : this()
		{
			if(!Assign(atom,host)) {throw new ArgumentException(ObfuscatedLoader.Deobf(1512992882));}
		}

		/// <summary>
		/// Adopts the element implementing the IIndirectObjectSource interface.
		/// </summary>
		/// <param name="obj">The element to use.</param>
		/// <exception cref="System.ArgumentException"><paramref name="obj "/> cannot be null.</exception>
		public ShadingElement(IndirectObject obj) : this()
		{
			if(!Assign(obj)) {throw new ArgumentException(ObfuscatedLoader.Deobf(1512992830));}
		}

		/// <summary>
		/// Creates related or new Element.
		/// </summary>
		/// <param name="relation">The element that will be related to this one.</param>
		/// <param name="options">The options used to create this element.</param>
		public ShadingElement(Element relation,CreationOptions options = CreationOptions.Default) : this()
		{
			if(options==CreationOptions.Indirect) {Indirect=true;}
			if(options==CreationOptions.Direct) {Indirect=false;}
			Create(relation.Host);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Assigns an Atom to this IMultiTypeElement.
		/// </summary>
		/// <param name="atom">The atom to be contained by this object.</param>
		/// <param name="host">The indirect object that will own this object.</param>
		/// <returns>True if the Atom is a valid type for this element.</returns>
		/// <exception cref="System.ArgumentException"><paramref name="atom "/> cannot be null.</exception>
		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom,IndirectObject host)
		{
			// A shading must be a dictionary here, so any other atom type fails assignment even
			// when the base class accepts it.
			return(base.Assign(atom,host) && Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom);
		}

		/// <summary>
		/// Creates a copy of this element that refers to the same underlying atoms.
		/// </summary>
		/// <returns>A shallow copy of this element created using MemberwiseClone.</returns>
		public override object Clone()
		{
			return(Element.Clone<ShadingElement>(this,Indirect));
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These are the keys read by EntryShadingType and EntryColorSpace, which Validate
			// treats as required.
			entries.AddRange(new string[]{ObfuscatedLoader.Deobf(1513009554),ObfuscatedLoader.Deobf(1512977562)});
		}

		/// <summary>
		/// Gets minimum version of entry.
		/// </summary>
		/// <param name="entry">Entry to check.</param>
		/// <returns>Minimum version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version=base.GetEntryVersion(entry);
			// Inherited keys keep their base version, and the entries below are only checked when
			// the base returns zero.
			if(version!=0) {return(version);}
			if(entry==ObfuscatedLoader.Deobf(1513009554)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1512977562)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1512992560)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1512977165)) {version=PDFVersion.PDF10;}
			else if(entry==ObfuscatedLoader.Deobf(1513020758)) {version=PDFVersion.PDF10;}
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
				// Start returns false when this element is to be skipped, for example if it was
				// already visited. Finish still runs in the finally block.
				if(!validation.Start(this)) {return;}
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start(ObfuscatedLoader.Deobf(1513009554));
				// A missing type is reported. Any present value outside 1 to 7 is reported as
				// incorrect; for example, 8 is reported as "8".
				int? integer=EntryShadingType;
				if(integer==null) {validation.ReportMissingRequiredEntry();}
				if(integer!=null)
				{
					switch(integer.GetValueOrDefault())
					{
						case(1): break;
						case(2): break;
						case(3): break;
						case(4): break;
						case(5): break;
						case(6): break;
						case(7): break;
						default: validation.ReportIncorrectEntryValue(integer.ToString()); break;
					}
				}
				validation.Start(ObfuscatedLoader.Deobf(1512977562));
				ColorSpaceElement eptr=EntryColorSpace;
				if(eptr==null) {validation.ReportMissingRequiredEntry();}
				// The colour space is validated in place, so its errors are attributed within this
				// shading.
				if(eptr!=null) {eptr.Validate(validation);}
				validation.Start(ObfuscatedLoader.Deobf(1512992560));
				IList<double> darray=EntryBackground;
				if(darray!=null)
				{
					int count=darray.Count;
					try
					{
						// Background items are only read, so a value that cannot be read as a
						// number throws and is reported by the catch block. The count is not
						// checked against the colour space.
						mEntryBackground.ValidationContext=ValidationContext;
						for(int n=0;n<count;n++)
						{
							double val=darray[n];
						}
					}
					finally
					{
						// The finally block clears the array's context even when an item read
						// throws.
						mEntryBackground.ValidationContext=null;
					}
				}
				validation.Start(ObfuscatedLoader.Deobf(1512977165));
				RectangleElement rptr=EntryBBox;
				// The bounding box is optional, so absence is not reported and only a present
				// rectangle is validated.
				if(rptr!=null) {rptr.Validate(validation);}
				validation.Start(ObfuscatedLoader.Deobf(1513020758));
				// The value is only read, so a wrong type surfaces as an exception.
				bool? boolVal=EntryAntiAlias;
			}
			catch(System.Exception ex)
			{
				// Exceptions are reported and swallowed so that validation of the surrounding
				// document can continue.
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

		#region /ShadingType

		/// <summary>
		/// <para>Gets or sets entry ShadingType of PDF dictionary.</para>
		/// <para>(Required)</para>
		/// </summary>
		public int? EntryShadingType
		{
			get
			{
				return(GetNum(ObfuscatedLoader.Deobf(1513009554)));
			}
			set
			{
				SetNum(ObfuscatedLoader.Deobf(1513009554),value);
			}
		}

		#endregion

		#region /ColorSpace

		/// <summary>
		/// <para>Gets or sets entry ColorSpace of PDF dictionary.</para>
		/// <para>(Required)</para>
		/// </summary>
		public ColorSpaceElement EntryColorSpace
		{
			get
			{
				if(mEntryColorSpace==null)
				{
					// The colour space factory picks the wrapper type from the stored value. The
					// result is cached until ClearCache runs.
					mEntryColorSpace=GetElement<ColorSpaceElement>(ObfuscatedLoader.Deobf(1512977562),false,ElementFactories.ColorSpaceFactory);
				}
				return(mEntryColorSpace);
			}
			set
			{
				mEntryColorSpace=SetElement<ColorSpaceElement>(ObfuscatedLoader.Deobf(1512977562),false,ElementFactories.ColorSpaceFactory,value);
			}
		}

		#endregion

		#region /Background

		/// <summary>
		/// <para>Gets or sets entry Background of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public IList<double> EntryBackground
		{
			get
			{
				if(mEntryBackground==null)
				{
					mEntryBackground=GetAtomicArrayElement<double>(ObfuscatedLoader.Deobf(1512992560),false,AtomicTypes.Numbers);
				}
				return(mEntryBackground);
			}
			set
			{
				// The existing cached array is passed in, so the setter can update it rather than
				// always building a new wrapper.
				mEntryBackground=SetAtomicArrayElement<double>(ObfuscatedLoader.Deobf(1512992560),AtomicTypes.Numbers,mEntryBackground,value);
			}
		}

		#endregion

		#region /BBox

		/// <summary>
		/// <para>Gets or sets entry BBox of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public RectangleElement EntryBBox
		{
			get
			{
				if(mEntryBBox==null)
				{
					// A null factory means the declared RectangleElement type is used directly.
					mEntryBBox=GetElement<RectangleElement>(ObfuscatedLoader.Deobf(1512977165),false,null);
				}
				return(mEntryBBox);
			}
			set
			{
				mEntryBBox=SetElement<RectangleElement>(ObfuscatedLoader.Deobf(1512977165),false,null,value);
			}
		}

		#endregion

		#region /AntiAlias

		/// <summary>
		/// <para>Gets or sets entry AntiAlias of PDF dictionary.</para>
		/// <para>(Optional)</para>
		/// </summary>
		public bool? EntryAntiAlias
		{
			get
			{
				return(GetBool(ObfuscatedLoader.Deobf(1513020758)));
			}
			set
			{
				SetBool(ObfuscatedLoader.Deobf(1513020758),value);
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
			// Every cached wrapper is dropped, so the next reads reflect direct edits to the
			// underlying dictionary.
			mEntryColorSpace=null;
			mEntryBackground=null;
			mEntryBBox=null;
		}

		#endregion
	}
}
