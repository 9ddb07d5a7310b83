/*
 * Wraps a 3D background dictionary with the entries Type, Subtype, CS, C and EA, and accepts only
 * dictionary atoms. The names and the EA flag are read and written straight through the
 * dictionary. The C number array is cached in mEntryC until ClearCache clears it. Validate checks
 * each name against the single value it allows and reads every number in C with the validation
 * context attached.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class D3DBackgroundElement	: Element
	{
		#region protected

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double>        mEntryC;

		#endregion

		#region public

		public D3DBackgroundElement()
			:	base()
		{
		}

		public D3DBackgroundElement(Atom atom, IndirectObject host)
			:	this()
		{
			// The Assign override rejects any atom that is not a dictionary, so this constructor
			// throws for such atoms.
			if (!Assign(atom, host)) throw new ArgumentException("Incompatible Atom.");
		}

		public D3DBackgroundElement(IndirectObject obj)
			:	this()
		{
			if (!Assign(obj)) throw new ArgumentException("Incompatible IndirectObject.");
		}

		public D3DBackgroundElement(Element relation, CreationOptions options = CreationOptions.Default)
			:	this()
		{			
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}		

		override public bool Assign(Atom atom, IndirectObject host)
		{
			// Base assignment must succeed first, and the bound atom must then be a dictionary, or
			// false is returned.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		override public object Clone()
		{
			return D3DBackgroundElement.Clone<D3DBackgroundElement>(this, Indirect);
		}

		#region schema
		override public PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			// Keys the base class already knows keep its version. Keys missing from the switch
			// stay Unknown.
			if (version != PDFVersion.Unknown) return version;
			switch (entry)
			{
				case "Type": version = PDFVersion.PDF10; break;
				case "Subtype": version = PDFVersion.PDF10; break;
				case "CS": version = PDFVersion.PDF10; break;
				case "C": version = PDFVersion.PDF10; break;
				case "EA": version = PDFVersion.PDF10; break;
			}
			return version;
		}

		override public void Validate(Validation validation)
		{			
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				{
					var value = EntryType;				
					// Type, Subtype and CS each allow one name (3DBG, Solid and DeviceRGB
					// respectively). An absent entry is not reported.
					if (value != "3DBG" && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start("Subtype");
				{
					var value = EntrySubtype;				
					if (value != "Solid" && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start("CS");
				{
					var value = EntryCS;				
					if (value != "DeviceRGB" && value != null) validation.ReportIncorrectEntryValue(value);
				}

				validation.Start("C");
				{
					// Reading EntryC fills mEntryC, so mEntryC is non-null inside this block and
					// can carry the validation context.
					var value = EntryC;				
					if (value != null) 
					{
						var len = value.Count;
						try
						{							
							mEntryC.ValidationContext = ValidationContext;
							// Each number is read once with the context attached. The finally
							// block detaches it again even if a read throws.
							for (int i=0; i<len; i++) {var v = value[i];}
						}
						finally {mEntryC.ValidationContext = null;}
					}
				}

				validation.Start("EA");
				{
					var value = EntryEA;				
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}			
		}

		#endregion
		#region Properties

		public  string EntryType
		{
			get {return GetName("Type");}
			set	{SetName("Type", value);}
		}
		public  string EntrySubtype
		{
			get {return GetName("Subtype");}
			set	{SetName("Subtype", value);}
		}
		public  string EntryCS
		{
			get {return GetName("CS");}
			set	{SetName("CS", value);}
		}
		public  IList<Double> EntryC
		{
			get
			{				
				// Reads the C entry as an array of numbers. The result is cached only when it is
				// non-null.
				if (mEntryC == null) mEntryC = GetAtomicArrayElement<Double>("C", false, AtomicTypes.Numbers);
				return mEntryC;
			}
			// The current cached array is passed in, and the cache takes whatever
			// SetAtomicArrayElement returns.
			set	{mEntryC = SetAtomicArrayElement<Double>("C", AtomicTypes.Numbers, mEntryC, value:value);}
		}
		public  bool? EntryEA
		{
			// Not cached: each get and set goes straight to the dictionary.
			get {return GetBool("EA");}
			set	{SetBool("EA", value);}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Drops the cached C array so the next get rebuilds it from the dictionary.
			mEntryC = null;
		}

		#endregion
		 
		#endregion
	}
}
