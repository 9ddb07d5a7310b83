/*
 * Wraps a type 5 halftone dictionary, which holds a required default halftone plus further
 * halftones under keys of its own choosing. The default constructor sets AnyEntryOK, and Validate
 * follows suit: after checking the known entries it treats every other dictionary key as a
 * halftone and validates it through the autodetect factory. EntryDefault is cached in a field that
 * ClearCache drops, so a later read reloads it.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endregion

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Native support for halftone type 5.
	/// </summary>
	public class Type5HalftoneElement : HalftoneElement
	{
		/// <summary>
		/// Cached default halftone, loaded on the first read of EntryDefault.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected HalftoneElement mEntryDefault;
		#region Create
		/// <summary>
		/// Create a new empty element.
		/// </summary>
		public Type5HalftoneElement()
		{
			// Indirect is not set here, so the base default stands; AnyEntryOK lets the dictionary
			// carry keys beyond the named ones.
			AnyEntryOK = true;
		}
		/// <summary>
		/// Construct an element from an atom.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public Type5HalftoneElement(Atom atom, IndirectObject host) : this()
		{
			// Assign is the inherited binding here, with no stream requirement.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Constructs an element from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object.</param>
		public Type5HalftoneElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new element related to an existing element.
		/// </summary>
		/// <param name="relation">A reference element.</param>
		/// <param name="options">The CreationOptions.</param>
		public Type5HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// This class has no Create override, so the inherited one builds the backing object.
			Create(relation.Host);
		}
		#endregion

		#region Clone
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>A clone object.</returns>
		public override object Clone()
		{
			return Clone<Type5HalftoneElement>(this, Indirect);
		}
		#endregion

		#region Dict
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Three keys are required; the type and name keys only get a version below.
			entries.AddRange(new string[] { am.bkj(1513009504), am.bkj(1513016875), am.bkj(1513008786) });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion p = base.GetEntryVersion(entry);
			if (p != PDFVersion.Uninitialized)
				return p;
			// Only four keys get a version here; any other key, including the extra halftone keys,
			// comes back Uninitialized unless the base class knows it.
			if (entry == am.bkj(1512978064))
				p = PDFVersion.PDF10;
			if (entry == am.bkj(1513009504))
				p = PDFVersion.PDF10;
			if (entry == am.bkj(1513015457))
				p = PDFVersion.PDF10;
			if (entry == am.bkj(1513008786))
				p = PDFVersion.PDF10;
			return p;
		}
		#endregion
		#region Validation
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is always paired with
				// Start.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string type = EntryType;
				// The type entry may be absent; only a present value other than the expected name
				// is reported.
				if (type != null && type != am.bkj(1513008755))
					validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkj(1513009504));
				int? halftoneType = EntryHalftoneType;
				if (!halftoneType.HasValue)
					validation.ReportMissingRequiredEntry();
				// Example: a value of 5 passes, 1 is reported as the incorrect value "1", and
				// absence is reported only as missing.
				if (halftoneType.HasValue && halftoneType.GetValueOrDefault() != 5)
					validation.ReportIncorrectEntryValue(halftoneType.ToString());
				validation.Start(am.bkj(1513015457));
				// The name entry is read under its own Start, but no rule is applied to its value.
				string halftoneName = EntryHalftoneName;
				validation.Start(am.bkj(1513008786));
				HalftoneElement halftoneElement1 = EntryDefault;
				if (halftoneElement1 == null)
					validation.ReportMissingRequiredEntry();
				if (halftoneElement1 != null)
					halftoneElement1.Validate(validation);
				// Keys are compared with the same four keys the version lookup knows; every other
				// entry goes through FromAtom and is validated, and one that yields no halftone is
				// skipped without a report.
				foreach (KeyValuePair<string, Atom> pair in DictAtom)
				{
					// Start runs for every key, including the four already checked above.
					validation.Start(pair.Key);
					string key = pair.Key;
					if (key != am.bkj(1512978064) && key != am.bkj(1513009504) && key != am.bkj(1513015457) && key != am.bkj(1513008786))
					{
						HalftoneElement halftoneElement2 = FromAtom<HalftoneElement>(ElementFactories.AutodetectFactory, pair.Value, Host, pair.Key);
						if (halftoneElement2 != null)
							halftoneElement2.Validate(validation);
					}
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region EntryHalftoneName
		/// <summary>
		/// The HalftoneName entry.
		/// </summary>
		public string EntryHalftoneName
		{
			get => GetString(am.bkj(1513015457));
			set => SetString(am.bkj(1513015457), value);
		}
		#endregion
		#region EntryDefault
		/// <summary>
		/// The Default entry.
		/// </summary>
		public HalftoneElement EntryDefault
		{
			get
			{
				// A null result is not cached, so each read of a missing default repeats the
				// lookup.
				if (mEntryDefault == null)
					mEntryDefault = GetElement<HalftoneElement>(am.bkj(1513008786), false, ElementFactories.AutodetectFactory);
				return mEntryDefault;
			}
			// The setter keeps whatever SetElement returns as the new cached default.
			set => mEntryDefault = SetElement<HalftoneElement>(am.bkj(1513008786), false, ElementFactories.AutodetectFactory, value);
		}
		#endregion

		#region Cache
		/// <summary>
		/// Clear the element cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached default makes the next read reload it from the dictionary.
			mEntryDefault = null;
		}
		#endregion
	}
}
