/*
 * Wraps a function dictionary whose FunctionType must be 3. It exposes its Functions, Bounds and
 * Encode entries as lazily cached wrappers. GetRequiredEntries and GetEntryVersion extend the base
 * answers. Validate checks each entry after a Start with its key, and it recurses into every
 * sub-function.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class Type3FunctionElement
		: FunctionElement
	{
		//
		// Constructor
		//

		public	Type3FunctionElement()
		{
		}

		public	Type3FunctionElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign failing means the atom cannot be taken as this element, so construction fails
			// with an exception.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		public	Type3FunctionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		public	Type3FunctionElement(Element relation, CreationOptions options = CreationOptions.Default)
	  		: this()
		{
			// This default constructor leaves Indirect at its base setting, so only the Indirect
			// and Direct options change it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		//
		// Element interface
		//

		public override object	Clone()
		{
			// The current Indirect flag goes to the clone helper, so the copy keeps the same form.
			return Clone<Type3FunctionElement>(this, Indirect);
		}

		internal override void	GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The base keys come first, then the four keys this function type adds.
			entries.AddRange(new string[]
			{
				am.bkj(1513009593),
				am.bkj(1513016941),
				am.bkj(1513007113),
				am.bkj(1513015496)
			});
		}

		public override PDFVersion	GetEntryVersion(string entry)
		{
			// The base answer takes priority. All four keys added here map to PDF10, and anything
			// else is Unknown.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			if (entry == am.bkj(1513009593)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513016941)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513007113)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513015496)) return PDFVersion.PDF10;
			return PDFVersion.Unknown;
		}

		public override void	Validate(Validation validation)
		{
			try
			{
				// An early return still reaches the finally block, so Finish always pairs with
				// Start(this).
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1513009593));
				int?							functiontype	= EntryFunctionType;
				if (!functiontype.HasValue) validation.ReportMissingRequiredEntry();
				// For example, a FunctionType of 2 is reported with the text "2", while an absent
				// value is reported only as missing.
				if (functiontype.HasValue && functiontype != 3) validation.ReportIncorrectEntryValue(functiontype.ToString());

				validation.Start(am.bkj(1513016941));
				ArrayElement<FunctionElement>	functions 		= EntryFunctions;
				if (functions == null) validation.ReportMissingRequiredEntry();
				if (functions != null)
				{
					int		nfunctions	= functions.Count;
					try
					{
						// The loop validates each non-null sub-function while the array carries
						// this context, so each nested function runs its own Validate in turn.
						mEntryFunctions.ValidationContext = ValidationContext;
						for (int i = 0; i < nfunctions; i++)
						{
							var item = functions[i];
							if (item != null) item.Validate(validation);
						}
					}
					finally { mEntryFunctions.ValidationContext = null; }
				}

				validation.Start(am.bkj(1513007113));
				IList<double>					bounds	= EntryBounds;
				if (bounds == null) validation.ReportMissingRequiredEntry();
				if (bounds != null)
				{
					// Bounds has no count rule here; each item is read so the wrapper can report
					// bad numbers.
					int		nbounds		= bounds.Count;
					try
					{
						mEntryBounds.ValidationContext = ValidationContext;
						for (int i = 0; i < nbounds; i++) { var item = bounds[i]; }
					}
					finally { mEntryBounds.ValidationContext = null; }
				}

				validation.Start(am.bkj(1513015496));
				IList<double>					encode	= EntryEncode;
				if (encode == null) validation.ReportMissingRequiredEntry();
				if (encode != null)
				{
					int		nencode		= encode.Count;
					try
					{
						mEntryEncode.ValidationContext = ValidationContext;
						// As with Bounds, Encode is only checked for presence and for readable
						// numeric items.
						for (int i = 0; i < nencode; i++) { var item = encode[i]; }
					}
					finally { mEntryEncode.ValidationContext = null; }
				}
			}
			catch (Exception ex)
  			{
				// A thrown exception is recorded against this element, and checking stops at the
				// entry that threw.
				validation.ReportException(this, ex);
			}
  			finally
  			{
				// The context is cleared before Finish so that no later access reports to a
				// finished validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//
		// Entries
		//

		public ArrayElement<FunctionElement> EntryFunctions
		{
			get
			{
				// Each array item's element type is chosen by the autodetect factory. A null
				// result is not cached, so an absent array is looked up again on each get.
				if (mEntryFunctions == null) mEntryFunctions	= GetArrayElement<FunctionElement>(am.bkj(1513016941), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryFunctions;
			}
			set { mEntryFunctions = SetArrayElement<FunctionElement>(am.bkj(1513016941), false, false, false, ElementFactories.AutodetectFactory, value); }
		}

		public IList<double> EntryBounds
		{
			get
			{
				if (mEntryBounds == null) mEntryBounds = GetAtomicArrayElement<double>(am.bkj(1513007113), false, AtomicTypes.Numbers);
				return mEntryBounds;
			}
			set { mEntryBounds = SetAtomicArrayElement<double>(am.bkj(1513007113), AtomicTypes.Numbers, mEntryBounds, value); }
		}

		public IList<double> EntryEncode
		{
			get
			{
				if (mEntryEncode == null) mEntryEncode = GetAtomicArrayElement<double>(am.bkj(1513015496), false, AtomicTypes.Numbers);
				return mEntryEncode;
			}
			set { mEntryEncode = SetAtomicArrayElement<double>(am.bkj(1513015496), AtomicTypes.Numbers, mEntryEncode, value); }
		}

		//
		// Public utilities
		//

		public override void	ClearCache()
		{
			// The base is cleared first, then the three caches; the next get on each entry reads
			// the dictionary again.
			base.ClearCache();
			mEntryFunctions = null;
			mEntryBounds = null;
			mEntryEncode = null;
		}

		//
		// Caches
		//

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		ArrayElement<FunctionElement>	mEntryFunctions;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		AtomicArrayElement<double>		mEntryBounds;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		AtomicArrayElement<double>		mEntryEncode;
	}
}
