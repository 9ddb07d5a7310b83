/*
 * Represents a type 5 halftone, a dictionary whose extra keys each hold another halftone, and
 * validates it. The extra keys are not fixed, so the constructor sets AnyEntryOK. Validate checks
 * the fixed keys and the required default halftone. It then converts every other dictionary entry
 * to a halftone through the autodetect factory and validates each one recursively. The default
 * halftone is cached in mEntryDefault until ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class Type5HalftoneElement : HalftoneElement
	{
		#region Initialization
		public Type5HalftoneElement() : base() 
		{
			// Create and Assign are not overridden here, so any atom the base accepts is kept. The
			// default constructor does not touch the indirect flag.
			AnyEntryOK = true;
		}
		public Type5HalftoneElement(Atom atom, IndirectObject host) : this()
		{
			if (Assign(atom, host) == false) throw new ArgumentException(U.Cs);
		}
		public Type5HalftoneElement(IndirectObject obj) : this()
		{
			if (Assign(obj) == false) throw new ArgumentException(U.Co);
		}
		public Type5HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
		{	
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Methods
		public override object Clone()
		{
			return Clone<Type5HalftoneElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				U.HalftoneTypeKey,
				U.Type5HalftoneKey,
				U.a,
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != 0) return result;

			if (entry == U.TypeKey) result = PDFVersion.PDF10;
			else if (entry == U.HalftoneTypeKey) result = PDFVersion.PDF10;
			else if (entry == U.gn) result = PDFVersion.PDF10;
			else if (entry == U.a) result = PDFVersion.PDF10;

			return result;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this) == false) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(U.TypeKey);
				string type = EntryType;
				// The type entry is optional: its absence passes, and only a present value other
				// than U.t1 is reported.
				if (type != U.t1) { if (type != null) validation.ReportIncorrectEntryValue(type); }

				validation.Start(U.HalftoneTypeKey);
				int? halfType = EntryHalftoneType;
				if (halfType == null) validation.ReportMissingRequiredEntry();
				if ((halfType != null) && (halfType != 5)) validation.ReportIncorrectEntryValue(halfType.ToString());

				validation.Start(U.gn);
				string name = EntryHalftoneName;

				validation.Start(U.a);
				HalftoneElement halfElement = EntryDefault;
				if (halfElement == null) validation.ReportMissingRequiredEntry();
				if (halfElement != null) halfElement.Validate(validation);
				// The keys already checked above are skipped. When converting another entry gives
				// null, that entry is passed over without a report.
				foreach (KeyValuePair<string, Atom> pair in DictAtom)
				{
					validation.Start(pair.Key);
					string key = pair.Key;
					if ((key == U.TypeKey) || (key == U.HalftoneTypeKey) || (key == U.gn) || (key == U.a)) continue;
					HalftoneElement element = FromAtom<HalftoneElement>(ElementFactories.AutodetectFactory, pair.Value, Host, pair.Key);
					if (element != null) element.Validate(validation);
				}
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Actions

		// EntryHalftoneName
		public string EntryHalftoneName
		{
			get { return GetString(U.gn); }
			set { SetString(U.gn, value); }
		}

		// EntryDefault
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected HalftoneElement mEntryDefault;
		public HalftoneElement EntryDefault
		{
			get
			{
				// Null is not cached, so a missing default is looked up again on every read.
				if (mEntryDefault == null) mEntryDefault = GetElement<HalftoneElement>(U.a, false, ElementFactories.AutodetectFactory);
				return mEntryDefault;
			}
			set { mEntryDefault = SetElement(U.a, false, ElementFactories.AutodetectFactory, value); }
		}
		#endregion

		#region Utilities
		public override void ClearCache()
		{
			base.ClearCache();
			// Makes the default halftone be read again from the dictionary on next access.
			mEntryDefault = null;
		}
		#endregion
	}
}
