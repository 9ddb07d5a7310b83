using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Media Screen Parameters MH/BE
	/// </summary>
	public class MediaScreenParametersMhBeElement : Element
	{
		#region Cache
		/// <summary>
		/// The border array wrapper is built on first read of EntryB and kept here until ClearCache
		/// drops it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryB;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FloatingWindowParametersElement mEntryF;
		#endregion

		#region Create
		/// <summary>
		/// Constructor. Leaves object unassigned.
		/// </summary>
		public MediaScreenParametersMhBeElement() {}

		/// <summary>
		/// Constructor. Assigns to supplied atom.
		/// </summary>
		/// <param name="atom">atom to assign</param> 
		/// <param name="host">owning indirect object</param> 
		public MediaScreenParametersMhBeElement(Atom atom, IndirectObject host) : this()
		{
			// A failed assignment throws rather than leaving a half-assigned wrapper behind.
			if(!Assign(atom, host))
				throw new System.ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Constructor. Assigns to indirect object.
		/// </summary>
		/// <param name="obj">object to assign</param> 
		public MediaScreenParametersMhBeElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new System.ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Constructor. Assigns to host from supplied element, setting object's parent.
		/// </summary>
		/// <param name="relation">element giving host relationship</param> 
		/// <param name="options">creation options</param> 
		public MediaScreenParametersMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as the base class set it; only the explicit options override
			// it.
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Create from atom. Sets atom, host and interpretor, clearing all other members.
		/// </summary>
		/// <param name="atom">atom to assign</param> 
		/// <param name="host">owning indirect object</param> 
		/// <returns>true on success</returns> 
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment must succeed and the atom must be a dictionary; any other atom
			// type is rejected.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}
		#endregion

		#region Clone
		/// <summary>
		/// Clone object. Associates clone with same indirect object as original, even if that is unset.
		/// </summary>
		/// <returns>clone object</returns> 
		public override object Clone()
		{
			return Element.Clone<MediaScreenParametersMhBeElement>(this, Indirect);
		}
		#endregion

		#region Entries
		/// <summary>
		/// Get required entries to fill if not set. 
		/// </summary>
		/// <param name="entries">List to fill. Can be null.</param> 
		/// <remarks>This method is primarily intended for ABCview.</remarks>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The base class fills the list first, so this entry comes after any inherited
			// required entries.
			entries.AddRange(new string[]
			{
				am.bkj(1512980394),
			});
		}

		/// <summary>
		/// Get the version at which an entry was introduced. 
		/// </summary>
		/// <param name="entry">Entry name</param> 
		/// <returns>Version</returns> 
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the base class take precedence over the version table below.
			var idx = base.GetEntryVersion(entry);
			if(idx != PDFVersion.PDFNone)
				return idx;
			if(entry == am.bkj(1512983319)) return PDFVersion.PDF10;
			if(entry == am.bkj(1512982751)) return PDFVersion.PDF10;
			if(entry == am.bkj(1512994265)) return PDFVersion.PDF10;
			if(entry == am.bkj(1512994750)) return PDFVersion.PDF10;
			if(entry == am.bkj(1512980394)) return PDFVersion.PDF10;
			return PDFVersion.PDFNone;
		}
		#endregion
		#region Validation
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false this element is not checked again; the finally block
				// still calls Finish.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				// The context is set so cached child wrappers can report against this validation;
				// the finally block clears it.
				this.ValidationContext = validation;
				validation.Start(am.bkj(1512983319));
				// The value is read only so that a read failure is reported under this entry's
				// name.
				var _ = EntryW;
				validation.Start(am.bkj(1512982751));
				var EntryBitems = EntryB;
				if(EntryBitems != null)
				{
					var Count = EntryBitems.Count;
					// The border must hold exactly three numbers; a wrong count is reported and
					// the values present are still checked.
					if(Count != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, Count);
					}

					try
					{
						// The context is lent to the cached array for the length of the loop and
						// taken back in finally, even if an item read throws.
						mEntryB.ValidationContext = this.ValidationContext;
						for(var i = 0; i < Count; i++)
						{
							var item = EntryBitems[i];
							// Each border value must lie in the closed range 0 to 1; for example
							// 0.5 passes and 1.2 is reported.
							if(item < 0) validation.ReportIncorrectEntryValue(item.ToString());
							if(item > 1) validation.ReportIncorrectEntryValue(item.ToString());
						}
					}
					finally
					{
						mEntryB.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512994265));
				var EntryOitems = EntryO;
				// A null opacity is never reported, because comparisons with a null double? are
				// false.
				if(EntryOitems < 0) validation.ReportIncorrectEntryValue(EntryOitems.ToString());
				if(EntryOitems > 1) validation.ReportIncorrectEntryValue(EntryOitems.ToString());
				validation.Start(am.bkj(1512994750));
				var __ = EntryM;
				validation.Start(am.bkj(1512980394));
				FloatingWindowParametersElement EntryFitems = EntryF;
				if(EntryFitems != null)
				{
					// The nested floating window parameters validate under the same validation
					// object.
					EntryFitems.Validate(validation);
				}
				return;
			}
			catch(System.Exception exception)
			{
				// An exception is reported as a finding for this element rather than passed to the
				// caller.
				validation.ReportException(this, exception);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Accessors
		/// <summary>
		/// Width
		/// </summary>
		public int? EntryW
		{
			get
			{
				return GetNum(am.bkj(1512983319));
			}
			set
			{
				SetNum(am.bkj(1512983319), value);
			}
		}
		/// <summary>
		/// Border
		/// </summary>
		public System.Collections.Generic.IList<double> EntryB
		{
			get
			{
				// The array is looked up only on the first read; later reads return the cached
				// wrapper until ClearCache.
				if(mEntryB == null)
					mEntryB = GetAtomicArrayElement<double>(am.bkj(1512982751), false, AtomicTypes.Numbers);
				return mEntryB;
			}
			set
			{
				// The setter writes through and keeps whatever wrapper SetAtomicArrayElement
				// returns as the new cache.
				mEntryB = SetAtomicArrayElement<double>(am.bkj(1512982751), AtomicTypes.Numbers, mEntryB, value);
			}
		}
		/// <summary>
		/// Opacity
		/// </summary>
		public double? EntryO
		{
			get
			{
				return GetReal(am.bkj(1512994265));
			}
			set
			{
				SetReal(am.bkj(1512994265), value);
			}
		}
		/// <summary>
		/// Media Clip Settings
		/// </summary>
		public int? EntryM
		{
			get
			{
				return GetNum(am.bkj(1512994750));
			}
			set
			{
				SetNum(am.bkj(1512994750), value);
			}
		}
		/// <summary>
		/// Floating Window Parameters
		/// </summary>
		public FloatingWindowParametersElement EntryF
		{
			get
			{
				if(mEntryF == null)
					mEntryF = GetElement<FloatingWindowParametersElement>(am.bkj(1512980394), false, null);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FloatingWindowParametersElement>(am.bkj(1512980394), false, null, value);
			}
		}
		#endregion

		#region Misc
		/// <summary>
		/// Reset embedded data. Clears cached wrapper objects, but does not touch underlying atoms.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Only the wrapper caches are dropped; the dictionary entries stay as they are.
			mEntryB = null;
			mEntryF = null;
		}
		#endregion
	}
}
