/*
 * Wraps a font dictionary and gives typed access to its entries, backed by the generic get and set
 * helpers of the Element base. Entries that are themselves elements or arrays are wrapped on the
 * first get and kept in the protected cache fields until a setter replaces them or ClearCache
 * drops them. GetRequiredEntries and GetEntryVersion extend the base answers with this
 * dictionary's keys. Validate checks each entry in a fixed order, calling Start with the entry's
 * key before its checks and holding ValidationContext for the whole run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class Type3FontElement
		: FontElement
	{
		//
		// Constructor
		//

		public	Type3FontElement()
		{
			// New instances of this class start as indirect objects. The relation constructor
			// chains here, so with CreationOptions.Default it keeps this value.
			Indirect = true;
		}

		public	Type3FontElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false when the atom cannot be taken as this element, and the
			// constructor then throws instead of returning a half-built object.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		public	Type3FontElement(IndirectObject obj)
			: this()
		{
			// Same rule as the atom overload, applied to a whole indirect object.
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		public	Type3FontElement(Element relation, CreationOptions options = CreationOptions.Default)
	  		: this()
		{
			// Only Indirect and Direct change the flag; Default keeps the true set by this().
			// Create then places the new dictionary in relation's host, so relation must not be
			// null.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		//
		// Element interface
		//

		public override object	Clone()
		{
			// The current Indirect flag is handed to the generic clone helper, so the copy is made
			// in the same direct or indirect form.
			return Clone<Type3FontElement>(this, Indirect);
		}

		internal override void	GetRequiredEntries(List<string> entries)
		{
			// The base list is filled first and this class's twelve keys are appended after it.
			// The key read by EntryToUnicode is not among them, though GetEntryVersion does give
			// it a version.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				am.bkj(1512978064),
				am.bkj(1512964490),
				am.bkj(1512998614),
				am.bkj(1512979633),
				am.bkj(1513016972),
				am.bkj(1513016989),
				am.bkj(1512964595),
				am.bkj(1513016072),
				am.bkj(1513016088),
				am.bkj(1513015531),
				am.bkj(1512964450),
				am.bkj(1512976504)
			});
		}

		public override PDFVersion	GetEntryVersion(string entry)
		{
			// A known base answer always wins, and this class's keys are checked only when the
			// base returns Unknown. For example, the key read by EntryResources gives Unknown from
			// the base and then PDF12 here, while a key matched by none of the tests stays
			// Unknown.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			if (entry == am.bkj(1512978064)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512964490)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512998614)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512979633)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513016972)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513016989)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512964595)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513016072)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513016088)) return PDFVersion.PDF10;
			if (entry == am.bkj(1513015531)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512964450)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512976504)) return PDFVersion.PDF12;
			if (entry == am.bkj(1512979679)) return PDFVersion.PDF12;
			return PDFVersion.Unknown;
		}

		public override void	Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is paired with every
				// Start(this), even when validation of this element is refused.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate returns. The array wrappers below and the not-indirect
				// reports use this context for the rest of the run.
				ValidationContext = validation;

				// Each Start with a key comes before that entry's checks, so the reports that
				// follow are made while that key is current.
				validation.Start(am.bkj(1512978064));
				string		type	= EntryType;
				if (type == null) validation.ReportMissingRequiredEntry();
				// A missing value is reported only once, as missing; a present value that differs
				// from the expected name is reported with the value found.
				if (type != am.bkj(1512967825) && type != null) validation.ReportIncorrectEntryValue(type);

				validation.Start(am.bkj(1512964490));
				string		sub		= EntrySubtype;
				if (sub == null) validation.ReportMissingRequiredEntry();
				if (sub != am.bkj(1513010030) && sub != null) validation.ReportIncorrectEntryValue(sub);

				validation.Start(am.bkj(1512998614));
				string		name	= EntryName;

				validation.Start(am.bkj(1512979633));
				RectangleElement	fontbbox	= EntryFontBBox;
				if (fontbbox == null) validation.ReportMissingRequiredEntry();
				// The bounding box is a nested element and validates its own contents.
				if (fontbbox != null) fontbbox.Validate(validation);

				validation.Start(am.bkj(1513016972));
				IList<double>		fontmatrix	= EntryFontMatrix;
				if (fontmatrix == null) validation.ReportMissingRequiredEntry();
				if (fontmatrix != null)
				{
					int		nfontmatrix	= fontmatrix.Count;
					// The matrix must hold exactly six numbers. A wrong count is reported, and
					// every element is still read below.
					if (nfontmatrix != 6) validation.ReportIncorrectNumberOfEntries(6, nfontmatrix);
					try
					{
						// fontmatrix is the same object as mEntryFontMatrix, which the getter has
						// just filled. With the context set, reading each element lets the wrapper
						// report bad items to this validation. The finally block clears the
						// context even if a read throws.
						mEntryFontMatrix.ValidationContext = ValidationContext;
						for (int i = 0; i < nfontmatrix; i++) { var item = fontmatrix[i]; }
					}
					finally { mEntryFontMatrix.ValidationContext = null; }
				}

				validation.Start(am.bkj(1513016989));
				DictElement<StreamElement>	charprocs	= EntryCharProcs;
				// CharProcs may be absent without a report, and null values in it are skipped;
				// each present stream validates itself.
				if (charprocs != null)
				{
					foreach (var pair in charprocs)
					{
						if (pair.Value != null) pair.Value.Validate(validation);
					}
				}

				validation.Start(am.bkj(1512964595));
				EncodingElement				encoding	= EntryEncoding;
				if (encoding == null) validation.ReportMissingRequiredEntry();
				if (encoding != null) encoding.Validate(validation);

				validation.Start(am.bkj(1513016072));
				int?						firstchar	= EntryFirstChar;
				// FirstChar and LastChar are checked only for presence.
				if (!firstchar.HasValue) validation.ReportMissingRequiredEntry();

				validation.Start(am.bkj(1513016088));
				int?						lastchar	= EntryLastChar;
				if (!lastchar.HasValue) validation.ReportMissingRequiredEntry();

				validation.Start(am.bkj(1513015531));
				IList<double>				widths		= EntryWidths;
				// Widths is required, but no count rule is applied; its items are read under the
				// array's context in the same way as the matrix.
				if (widths == null) validation.ReportMissingRequiredEntry();
				if (widths != null)
				{
					int		nwidths	= widths.Count;
					try
					{
						mEntryWidths.ValidationContext = ValidationContext;
						for (int i = 0; i < nwidths; i++) { var item = widths[i]; }
					}
					finally { mEntryWidths.ValidationContext = null; }
				}

				validation.Start(am.bkj(1512964450));
				FontDescriptorElement		fontdescriptor	= EntryFontDescriptor;
				if (fontdescriptor != null)
				{
					// The flag is set before the descriptor validates itself, so its checks run in
					// their Type 3 form. A descriptor with no Ref is reported as not indirect.
					fontdescriptor.ValidateAsType3Font = true;
					if (fontdescriptor.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					fontdescriptor.Validate(validation);
				}

				validation.Start(am.bkj(1512976504));
				ResourceElement				resources	= EntryResources;
				if (resources != null) resources.Validate(validation);

				validation.Start(am.bkj(1512979679));
				StreamElement				tounicode	= EntryToUnicode;
				if (tounicode != null)
				{
					// Like the font descriptor, ToUnicode is optional but must be indirect when
					// present.
					if (tounicode.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					tounicode.Validate(validation);
				}
			}
			catch (Exception ex)
  			{
				// An exception from any entry check is reported against this element and not
				// rethrown. Entries after the one that threw are not checked.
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

		public string EntrySubtype
		{
			// Name entries are read and written directly each time, with no cache.
			get { return GetName(am.bkj(1512964490)); }
			set { SetName(am.bkj(1512964490), value); }
		}

		public string EntryName
		{
			get { return GetName(am.bkj(1512998614)); }
			set { SetName(am.bkj(1512998614), value); }
		}

		public RectangleElement	EntryFontBBox
		{
			get
			{
				// A null result is not cached, so a missing entry is looked up again on every get.
				if (mEntryFontBBox == null) mEntryFontBBox = GetElement<RectangleElement>(am.bkj(1512979633), false, null);
				return mEntryFontBBox;
			}
			// The cache takes the helper's return value, so later gets see the element the
			// dictionary now holds.
			set { mEntryFontBBox = SetElement<RectangleElement>(am.bkj(1512979633), false, null, value); }
		}

		public IList<double> EntryFontMatrix
		{
			get
			{
				// The wrapper accepts numeric atoms only. The setter passes the current cached
				// wrapper to the helper along with the new list.
				if (mEntryFontMatrix == null) mEntryFontMatrix = GetAtomicArrayElement<double>(am.bkj(1513016972), false, AtomicTypes.Numbers);
				return mEntryFontMatrix;
			}
			set { mEntryFontMatrix = SetAtomicArrayElement<double>(am.bkj(1513016972), AtomicTypes.Numbers, mEntryFontMatrix, value); }
		}

		public DictElement<StreamElement> EntryCharProcs
		{
			get
			{
				// The autodetect factory chooses the element type for each value in the
				// dictionary.
				if (mEntryCharProcs == null) mEntryCharProcs = GetDictElement<StreamElement>(am.bkj(1513016989), false, ElementFactories.AutodetectFactory);
				return mEntryCharProcs;
			}
			set { mEntryCharProcs = SetDictElement<StreamElement>(am.bkj(1513016989), false, ElementFactories.AutodetectFactory, value); }
		}

		public EncodingElement	EntryEncoding
		{
			get
			{
				if (mEntryEncoding == null) mEntryEncoding = GetElement<EncodingElement>(am.bkj(1512964595), false, null);
				return mEntryEncoding;
			}
			set { mEntryEncoding = SetElement<EncodingElement>(am.bkj(1512964595), false, null, value); }
		}

		public int? EntryFirstChar
		{
			// A null result means the entry is absent, which Validate reports as missing.
			get { return GetNum(am.bkj(1513016072)); }
			set { SetNum(am.bkj(1513016072), value); }
		}

		public int? EntryLastChar
		{
			get { return GetNum(am.bkj(1513016088)); }
			set { SetNum(am.bkj(1513016088), value); }
		}

		public IList<double>	EntryWidths
		{
			get
			{
				if (mEntryWidths == null) mEntryWidths = GetAtomicArrayElement<double>(am.bkj(1513015531), false, AtomicTypes.Numbers);
				return mEntryWidths;
			}
			set { mEntryWidths = SetAtomicArrayElement<double>(am.bkj(1513015531), AtomicTypes.Numbers, mEntryWidths, value); }
		}

		public FontDescriptorElement	EntryFontDescriptor
		{
			get
			{
				// This getter and EntryToUnicode pass true where the other getters pass false.
				// These two entries are also the ones Validate reports when their Ref is null.
				if (mEntryFontDescriptor == null) mEntryFontDescriptor = GetElement<FontDescriptorElement>(am.bkj(1512964450), true, null);
				return mEntryFontDescriptor;
			}
			set { mEntryFontDescriptor = SetElement<FontDescriptorElement>(am.bkj(1512964450), true, null, value); }
		}

		public ResourceElement	EntryResources
		{
			get
			{
				if (mEntryResources == null) mEntryResources = GetElement<ResourceElement>(am.bkj(1512976504), false, null);
				return mEntryResources;
			}
			set { mEntryResources = SetElement<ResourceElement>(am.bkj(1512976504), false, null, value); }
		}

		public StreamElement	EntryToUnicode
		{
			get
			{
				if (mEntryToUnicode == null) mEntryToUnicode = GetElement<StreamElement>(am.bkj(1512979679), true, null);
				return mEntryToUnicode;
			}
			set { mEntryToUnicode = SetElement<StreamElement>(am.bkj(1512979679), true, null, value); }
		}

		//
		// Public utilities
		//

		public override void	ClearCache()
		{
			// The base caches are cleared first. Each cached wrapper is then dropped, so the next
			// get rebuilds it from the dictionary.
			base.ClearCache();
			mEntryFontBBox = null;
			mEntryFontMatrix = null;
			mEntryCharProcs = null;
			mEntryEncoding = null;
			mEntryWidths = null;
			mEntryFontDescriptor = null;
			mEntryResources = null;
			mEntryToUnicode = null;
		}

		//
		// Caches
		//

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		RectangleElement				mEntryFontBBox;
		/// <summary>
		/// A null in any of these caches means not yet loaded or absent, and the matching getter
		/// loads it on the next read.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		AtomicArrayElement<double>		mEntryFontMatrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		DictElement<StreamElement>		mEntryCharProcs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		EncodingElement					mEntryEncoding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		AtomicArrayElement<double>		mEntryWidths;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		FontDescriptorElement			mEntryFontDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		ResourceElement					mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected		StreamElement					mEntryToUnicode;
	}
}
