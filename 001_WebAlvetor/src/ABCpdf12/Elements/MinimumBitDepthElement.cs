using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Minimum Bit Depth
	/// </summary>
	public class MinimumBitDepthElement : Element
	{
		#region Cache
		#endregion

		#region Create
		/// <summary>
		/// Constructor. Leaves object unassigned.
		/// </summary>
		public MinimumBitDepthElement() {}

		/// <summary>
		/// Constructor. Assigns to supplied atom.
		/// </summary>
		/// <param name="atom">atom to assign</param> 
		/// <param name="host">owning indirect object</param> 
		public MinimumBitDepthElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
				throw new System.ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Constructor. Assigns to indirect object.
		/// </summary>
		/// <param name="obj">object to assign</param> 
		public MinimumBitDepthElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new System.ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Constructor. Assigns to host from supplied element, setting object's parent.
		/// </summary>
		/// <param name="relation">element giving host relationship</param> 
		/// <param name="options">creation options</param> 
		public MinimumBitDepthElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Element.Clone<MinimumBitDepthElement>(this, Indirect);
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
				// Type is optional here; only a present value that differs from the expected name
				// is reported.
				validation.Start(am.bkj(1512978064));
				var EntryTypeitems = EntryType;
				if(EntryTypeitems != am.bkj(1513012377) && EntryTypeitems != null) validation.ReportIncorrectEntryValue(EntryTypeitems);
				validation.Start(am.bkj(1512991402));
				var EntryVitems = EntryV;
				// V is required, so a missing value is reported as a missing required entry.
				if(EntryVitems == null)
					validation.ReportMissingRequiredEntry();
				// Values below 1 are reported; a null never reaches this report because the
				// comparison is false for null.
				if(EntryVitems < 1) validation.ReportIncorrectEntryValue(EntryVitems.ToString());
				validation.Start(am.bkj(1512994750));
				// The value is read only so that a read failure is reported under this entry's
				// name.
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
				// Finish runs even after an early return or an exception, so Start and Finish stay
				// paired.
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
		public int? EntryV
		{
			get
			{
				return GetNum(am.bkj(1512991402));
			}
			set
			{
				SetNum(am.bkj(1512991402), value);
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
		}
		#endregion
	}
}
