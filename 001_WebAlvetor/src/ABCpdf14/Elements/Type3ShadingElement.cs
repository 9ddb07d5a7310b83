/*
 * Wraps a shading dictionary whose ShadingType must be 3. It exposes Coords, Domain, Function and
 * Extend as lazily cached wrappers. Coords and Function are required entries, while Domain and
 * Extend are checked only when present. Validate takes each key in turn after a Start call and
 * holds ValidationContext until the finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class Type3ShadingElement
		: ShadingElement
	{
		//
		// Constructor
		//

		public	Type3ShadingElement()
		{
		}

		public	Type3ShadingElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign failing makes construction throw rather than produce an element not bound to
			// the atom.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		public	Type3ShadingElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		public	Type3ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
	  		: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Only the Indirect and Direct options change the flag. The new dictionary is created
			// in relation's host, so relation must not be null.
			Create(relation.Host);
		}

		//
		// Element interface
		//

		public override object	Clone()
		{
			return Clone<Type3ShadingElement>(this, Indirect);
		}

		internal override void	GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Three keys are added as required. The keys used by EntryDomain and EntryExtend are
			// left out, and Validate treats those two as optional.
			entries.AddRange(new string[]
			{
				am.bkj(1513009554),
				am.bkj(1513016998),
				am.bkj(1513017025)
			});
		}

		public override PDFVersion	GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			// The base answer wins if known. All five keys here map to PDF10, including the two
			// that are not required.
			if (entry == am.bkj(1513009554)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513016998)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513007200)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513017025)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513017011)) return PDFVersion.PDF10;
			return PDFVersion.Unknown;
		}

		public override void	Validate(Validation validation)
		{
			try
			{
				// Even on this early return, the finally block clears the context and calls
				// Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1513009554));
				int?					shadingtype	= EntryShadingType;
				if (!shadingtype.HasValue) validation.ReportMissingRequiredEntry();
				// A present ShadingType other than 3 is reported with its value, for example "1";
				// an absent one is reported only as missing.
				if (shadingtype.HasValue && shadingtype != 3) validation.ReportIncorrectEntryValue(shadingtype.ToString());

				validation.Start(am.bkj(1513016998));
				IList<double>				coords	= EntryCoords;
				if (coords == null) validation.ReportMissingRequiredEntry();
				if (coords != null)
				{
					int		ncoords	= coords.Count;
					// Coords must hold six numbers. With five, the report is given 6 and 5, and
					// the five items are still read.
					if (ncoords != 6) validation.ReportIncorrectNumberOfEntries(6, ncoords);
					try
					{
						mEntryCoords.ValidationContext = ValidationContext;
						for (int i = 0; i < ncoords; i++) { var item = coords[i]; }
					}
					finally { mEntryCoords.ValidationContext = null; }
				}

				validation.Start(am.bkj(1513007200));
				IList<double>				domain	= EntryDomain;
				// Domain may be absent without a report; when present it must hold two numbers.
				if (domain != null)
				{
					int		ndomain		= domain.Count;
					if (ndomain != 2) validation.ReportIncorrectNumberOfEntries(2, ndomain);
					try
					{
						mEntryDomain.ValidationContext = ValidationContext;
						for (int i = 0; i < ndomain; i++) { var item = domain[i]; }
					}
					finally { mEntryDomain.ValidationContext = null; }
				}

				validation.Start(am.bkj(1513017025));
				ArrayElement<FunctionElement>	function 	= EntryFunction;
				// Function is required. Each non-null item validates itself while the array
				// carries this context.
				if (function == null) validation.ReportMissingRequiredEntry();
				if (function != null)
				{
					int		nfunction	= function.Count;
					try
					{
						mEntryFunction.ValidationContext = ValidationContext;
						for (int i = 0; i < nfunction; i++)
						{
							var item = function[i];
							if (item != null) item.Validate(validation);
						}
					}
					finally { mEntryFunction.ValidationContext = null; }
				}

				validation.Start(am.bkj(1513017011));
				IList<bool>					extend	= EntryExtend;
				// Extend is optional; when present it must hold exactly two booleans, and each
				// item is read under the array's context.
				if (extend != null)
				{
					int		nextend		= extend.Count;
					if (nextend != 2) validation.ReportIncorrectNumberOfEntries(2, nextend);
					try
					{
						mEntryExtend.ValidationContext = ValidationContext;
						for (int i = 0; i < nextend; i++) { var item = extend[i]; }
					}
					finally { mEntryExtend.ValidationContext = null; }
				}
			}
			catch (Exception ex)
  			{
				// An exception from any check is recorded against this element, and the entries
				// after it are skipped.
				validation.ReportException(this, ex);
			}
  			finally
  			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//
		// Entries
		//

		public IList<double> EntryCoords
		{
			get
			{
				if (mEntryCoords == null) mEntryCoords = GetAtomicArrayElement<double>(am.bkj(1513016998), false, AtomicTypes.Numbers);
				return mEntryCoords;
			}
			set { mEntryCoords = SetAtomicArrayElement<double>(am.bkj(1513016998), AtomicTypes.Numbers, mEntryCoords, value); }
		}

		public IList<double> EntryDomain
		{
			get
			{
				if (mEntryDomain == null) mEntryDomain = GetAtomicArrayElement<double>(am.bkj(1513007200), false, AtomicTypes.Numbers);
				return mEntryDomain;
			}
			set { mEntryDomain = SetAtomicArrayElement<double>(am.bkj(1513007200), AtomicTypes.Numbers, mEntryDomain, value); }
		}

		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				// The third flag here is true, where EntryFunctions in the function element passes
				// false. A null result is not cached, so an absent entry is fetched again on each
				// get.
				if (mEntryFunction == null) mEntryFunction	= GetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory);
				return mEntryFunction;
			}
			set { mEntryFunction = SetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory, value); }
		}

		public IList<bool> EntryExtend
		{
			get
			{
				// Extend is wrapped as a boolean atomic array, so its items are read as booleans.
				if (mEntryExtend == null) mEntryExtend = GetAtomicArrayElement<bool>(am.bkj(1513017011), false, AtomicTypes.Booleans);
				return mEntryExtend;
			}
			set { mEntryExtend = SetAtomicArrayElement<bool>(am.bkj(1513017011), AtomicTypes.Booleans, mEntryExtend, value); }
		}

		//
		// Public utilities
		//

		public override void	ClearCache()
		{
			// After the base caches are cleared, the four wrappers are dropped so that the getters
			// re-read the dictionary.
			base.ClearCache();
			mEntryCoords = null;
			mEntryDomain = null;
			mEntryFunction = null;
			mEntryExtend = null;
		}

		//
		// Caches
		//

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		AtomicArrayElement<double>		mEntryCoords;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		AtomicArrayElement<double>		mEntryDomain;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		ArrayElement<FunctionElement>	mEntryFunction;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		AtomicArrayElement<bool>		mEntryExtend;
	}
}
