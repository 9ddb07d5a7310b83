/*
 * Wraps a PDF dictionary so its entries can be read and written through typed properties, and
 * checks it against a fixed set of keys during validation. Plain name, boolean and number entries
 * go straight through the base Element accessors. The element and array entries keep their wrapper
 * objects in fields until a setter replaces them or ClearCache drops them. Validate visits each
 * key in a fixed order: it checks the Type value and recurses into EntryD, EntryZ and each item of
 * EntryV. It reports problems through the Validation object instead of throwing. GetEntryVersion
 * maps every key listed there to PDF10 unless the base class already knows the key.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;

	public class MediaCriteriaElement : Element
	{
		public MediaCriteriaElement() { }
		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, for example when it is not a
		/// DictAtom, so an instance built this way always wraps a dictionary.
		/// </summary>
		public MediaCriteriaElement(Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public MediaCriteriaElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		/// <summary>
		/// Default leaves Indirect at its initial value; only Indirect or Direct set it before
		/// Create builds the new dictionary in the same host as relation.
		/// </summary>
		public MediaCriteriaElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		public override bool Assign(Atom atom, Objects.IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
		public override object Clone() { return Element.Clone<MediaCriteriaElement>(this, Indirect); }
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result;
			// The base class answer wins, and this class's keys are mapped only when the base
			// returns Unknown. For example, the EntryD key gives PDF10, while a key not listed
			// here stays Unknown.
			if ((result = base.GetEntryVersion(entry)) != PDFVersion.Unknown) return result;
			if (entry == am.bkj(1512978064) || entry == am.bkj(1512987307) || entry == am.bkj(1512994742)
				|| entry == am.bkj(1512994265) || entry == am.bkj(1512988249) || entry == am.bkj(1512987189)
				|| entry == am.bkj(1512994389) || entry == am.bkj(1513005666) || entry == am.bkj(1512991402)
				|| entry == am.bkj(1512964928) || entry == am.bkj(1512998431))
				result = PDFVersion.PDF10;

			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false nothing is checked, but the finally block still clears
				// the context and calls Finish, because a return inside try runs finally.
				if (!validation.Start((Element)this)) return;
				base.Validate(validation);
				// Set only after base.Validate has run, and cleared in finally whatever happens,
				// so the context is visible to the entry checks below and to nothing after this
				// call.
				this.ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				{
					var entry = this.EntryType;
					// A missing Type passes because the entry is optional here; any present value
					// other than the single accepted name is reported.
					if ((entry != am.bkj(1513010140)) && entry != null)
					{
						validation.ReportIncorrectEntryValue(entry);
					}
				}
				// These entries are read inside their key's scope, so an exception thrown by the
				// accessor reaches the catch below and is reported.
				validation.Start(am.bkj(1512987307)); {var entry = this.EntryA; }
				validation.Start(am.bkj(1512994742)); {var entry = this.EntryC; }
				validation.Start(am.bkj(1512994265)); {var entry = this.EntryO; }
				validation.Start(am.bkj(1512988249)); {var entry = this.EntryS; }
				validation.Start(am.bkj(1512987189)); {var entry = this.EntryR; }
				validation.Start(am.bkj(1512994389));
				{
					var entry = this.EntryD;
					if (entry != null) (entry).Validate(validation);
				}
				validation.Start(am.bkj(1513005666));
				{
					var entry = this.EntryZ;
					if (entry != null) (entry).Validate(validation);
				}
				validation.Start(am.bkj(1512991402));
				{
					var entry = this.EntryV;
					// entry is non-null only because the EntryV getter just stored it in mEntryV,
					// so setting the context on the field targets the same array; finally clears
					// it even if an item's validation throws.
					if (entry != null)
					{
						{
							var length = entry.Count;
							try
							{
								mEntryV.ValidationContext = this.ValidationContext;
								for (int i = 0; i < length; i++)
								{
									var kid = entry[i];
									// Null items are skipped rather than reported.
									if (kid != null) kid.Validate(validation);
								}
							}
							finally
							{
								mEntryV.ValidationContext = null;
							}
						}
					}
				}
				validation.Start(am.bkj(1512964928));
				{
					var entry = this.EntryP;
					if (entry != null)
					{
						{
							var length = (entry).Count;
							try
							{
								mEntryP.ValidationContext = this.ValidationContext;
								for (int i = 0; i < length; i++)
								{
									var kid = (entry)[i];
								}
							}
							finally
							{
								mEntryP.ValidationContext = null;
							}
						}
					}
				}
				validation.Start(am.bkj(1512998431));
				{
					var entry = this.EntryL;
					if (entry != null)
					{
						{
							var length = (entry).Count;
							try
							{
								mEntryL.ValidationContext = this.ValidationContext;
								for (int i = 0; i < length; i++)
								{
									var name = (entry)[i];
								}
							}
							finally
							{
								mEntryL.ValidationContext = null;
							}
						}
					}
				}
			}
			catch (Exception x)
			{
				// Any exception from the checks is reported against this element, so a malformed
				// entry does not make Validate throw.
				validation.ReportException((Element)this, x);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish((Element)this);
			}
		}

		public string EntryType {
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}
		public bool? EntryA {
			get { return GetBool(am.bkj(1512987307)); }
			set { SetBool(am.bkj(1512987307), value); }
		}
		public bool? EntryC {
			get { return GetBool(am.bkj(1512994742)); }
			set { SetBool(am.bkj(1512994742), value); }
		}
		public bool? EntryO {
			get { return GetBool(am.bkj(1512994265)); }
			set { SetBool(am.bkj(1512994265), value); }
		}
		public bool? EntryS {
			get { return GetBool(am.bkj(1512988249)); }
			set { SetBool(am.bkj(1512988249), value); }
		}
		public int? EntryR {
			get { return GetNum(am.bkj(1512987189)); }
			set { SetNum(am.bkj(1512987189), value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryD;

		public Element EntryD {
			// Wraps the entry on first read; later reads reuse the cached wrapper until the setter
			// replaces it or ClearCache drops it.
			get { if (mEntryD == null) mEntryD = GetElement<Element>(am.bkj(1512994389)); return mEntryD; }
			// Caches whatever SetElement returns, so the next get hands back that object instead
			// of looking the entry up again.
			set { mEntryD = SetElement<Element>(am.bkj(1512994389), value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryZ;

		public Element EntryZ {
			get { if (mEntryZ == null) mEntryZ = GetElement<Element>(am.bkj(1513005666)); return mEntryZ; }
			set { mEntryZ = SetElement<Element>(am.bkj(1513005666), value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<SoftwareIdentifierElement> mEntryV;

		public ArrayElement<SoftwareIdentifierElement> EntryV {
			get { if (mEntryV == null) mEntryV = GetArrayElement<SoftwareIdentifierElement>(am.bkj(1512991402)); return mEntryV; }
			set { mEntryV = SetArrayElement<SoftwareIdentifierElement>(am.bkj(1512991402), value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntryP;

		public IList<String> EntryP {
			// Read as a list of names; EntryL below uses the same wrapper type but with
			// AtomicTypes.Strings.
			get { if (mEntryP == null) mEntryP = GetAtomicArrayElement<String>(am.bkj(1512964928), false, AtomicTypes.Names); return mEntryP; }
			// The current cached wrapper is passed in along with the new list, and it is still
			// null if the getter has not run yet.
			set { mEntryP = SetAtomicArrayElement(am.bkj(1512964928), AtomicTypes.Names, mEntryP, value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntryL;

		public IList<String> EntryL {
			get { if (mEntryL == null) mEntryL = GetAtomicArrayElement<String>(am.bkj(1512998431), false, AtomicTypes.Strings); return mEntryL; }
			set { mEntryL = SetAtomicArrayElement(am.bkj(1512998431), AtomicTypes.Strings, mEntryL, value); }
		}
		
		/// <summary>
		/// Dropping the cached wrappers makes the next property read look the entry up again
		/// instead of returning a wrapper built from an earlier state of the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryD = null;
			mEntryZ = null;
			mEntryV = null;
			mEntryP = null;
			mEntryL = null;
		}
		
	}
}
