using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Minimum Screen Size
	/// </summary>
	public class MinimumScreenSizeElement : Element
	{
		#region Cache
		/// <summary>
		/// The cached integer array for V is built on first read and dropped by ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryV;
		#endregion

		#region Create
		/// <summary>
		/// Constructor. Leaves object unassigned.
		/// </summary>
		public MinimumScreenSizeElement() {}

		/// <summary>
		/// Constructor. Assigns to supplied atom.
		/// </summary>
		/// <param name="atom">atom to assign</param> 
		/// <param name="host">owning indirect object</param> 
		public MinimumScreenSizeElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
				throw new System.ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Constructor. Assigns to indirect object.
		/// </summary>
		/// <param name="obj">object to assign</param> 
		public MinimumScreenSizeElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new System.ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Constructor. Assigns to host from supplied element, setting object's parent.
		/// </summary>
		/// <param name="relation">element giving host relationship</param> 
		/// <param name="options">creation options</param> 
		public MinimumScreenSizeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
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
			return Element.Clone<MinimumScreenSizeElement>(this, Indirect);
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
			entries.AddRange(new string[]
			{
				am.bkj(1512991402),
			});
		}

		/// <summary>
		/// Get the version at which an entry was introduced. 
		/// </summary>
		/// <param name="entry">Entry name</param> 
		/// <returns>Version</returns> 
		public override PDFVersion GetEntryVersion(string entry)
		{
			var idx = base.GetEntryVersion(entry);
			if(idx != PDFVersion.PDFNone)
				return idx;
			if(entry == am.bkj(1512978064)) return PDFVersion.PDF10;
			if(entry == am.bkj(1512991402)) return PDFVersion.PDF10;
			if(entry == am.bkj(1512994750)) return PDFVersion.PDF10;
			return PDFVersion.PDFNone;
		}
		#endregion
		#region Validation
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				var EntryTypeitems = EntryType;
				if(EntryTypeitems != am.bkj(1513010080) && EntryTypeitems != null) validation.ReportIncorrectEntryValue(EntryTypeitems);
				validation.Start(am.bkj(1512991402));
				var EntryVitems = EntryV;
				// A missing V is reported once; the block below is skipped when V is null.
				if(EntryVitems == null)
					validation.ReportMissingRequiredEntry();
				if(EntryVitems != null)
				{
					var Count = EntryVitems.Count;
					// V must hold exactly two integers; a wrong count is reported and the values
					// present are still checked.
					if(Count != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, Count);
					}

					try
					{
						// The cached array borrows the validation context only for this loop and
						// is always reset in finally.
						mEntryV.ValidationContext = this.ValidationContext;
						for(var i = 0; i < Count; i++)
						{
							var item = EntryVitems[i];
							// Negative sizes are reported while zero is accepted; for example
							// {640, 480} passes and {-1, 480} is reported once.
							if(item < 0) validation.ReportIncorrectEntryValue(item.ToString());
						}
					}
					finally
					{
						mEntryV.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512994750));
				var _ = EntryM;
				return;
			}
			catch(System.Exception exception)
			{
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
		/// Type
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		}
		/// <summary>
		/// Value
		/// </summary>
		public System.Collections.Generic.IList<int> EntryV
		{
			get
			{
				if(mEntryV == null)
					mEntryV = GetAtomicArrayElement<int>(am.bkj(1512991402), false, AtomicTypes.Numbers);
				return mEntryV;
			}
			set
			{
				// Setting null or a new list replaces the cached wrapper with whatever
				// SetAtomicArrayElement returns.
				mEntryV = SetAtomicArrayElement<int>(am.bkj(1512991402), AtomicTypes.Numbers, mEntryV, value);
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
		#endregion

		#region Misc
		/// <summary>
		/// Reset embedded data. Clears cached wrapper objects, but does not touch underlying atoms.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cache forces the next read of EntryV to look the array up again.
			mEntryV = null;
		}
		#endregion
	}
}
