using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Metadata Stream
	/// </summary>
	public class MetadataStreamElement : Element
	{
		#region Cache
		#endregion

		#region Create
		/// <summary>
		/// Constructor. Leaves object unassigned.
		/// </summary>
		public MetadataStreamElement() : base()
		{
			// Metadata streams are indirect by default; CreationOptions.Direct in the relation
			// constructor can still override this.
			Indirect = true;
		}

		/// <summary>
		/// Constructor. Assigns to supplied atom.
		/// </summary>
		/// <param name="atom">atom to assign</param> 
		/// <param name="host">owning indirect object</param> 
		public MetadataStreamElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
				throw new System.ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Constructor. Assigns to indirect object.
		/// </summary>
		/// <param name="obj">object to assign</param> 
		public MetadataStreamElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new System.ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Constructor. Assigns to host from supplied element, setting object's parent.
		/// </summary>
		/// <param name="relation">element giving host relationship</param> 
		/// <param name="options">creation options</param> 
		public MetadataStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Create implementation. Called after host exists, but before creation returns.
		/// </summary>
		/// <param name="host">owner indirect</param> 
		protected override void Create(IndirectObject host)
		{
			// A new stream object is created in the host's soup, so the element always wraps a
			// stream rather than a plain dictionary.
			Assign(new StreamObject(host.Soup));
		}

		/// <summary>
		/// Assign to supplied atom, setting host and interpretor, clearing all other members.
		/// </summary>
		/// <param name="atom">atom to assign</param> 
		/// <param name="host">owning indirect object</param> 
		/// <returns>true on success</returns> 
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Acceptance depends on the owning object being a stream, not on the atom type as in
			// the dictionary elements.
			return base.Assign(atom, host) && (Object is StreamObject);
		}
		#endregion

		#region Clone
		/// <summary>
		/// Clone object. Associates clone with same indirect object as original, even if that is unset.
		/// </summary>
		/// <returns>clone object</returns> 
		public override object Clone()
		{
			return Element.Clone<MetadataStreamElement>(this, Indirect);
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
				am.bkj(1512978064),
				am.bkj(1512964490),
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
			// Entry versions known to the underlying stream dictionary are checked before the
			// metadata-specific entries.
			var chain0 = StreamElement;
			if(chain0 != null)
			{
				idx = chain0.GetEntryVersion(entry);
				if(idx != PDFVersion.PDFNone)
					return idx;
			}
			if(entry == am.bkj(1512978064)) return PDFVersion.PDF10;
			if(entry == am.bkj(1512964490)) return PDFVersion.PDF10;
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
				// The stream part is validated first; a missing stream is reported as a missing
				// required entry.
				var chain0 = StreamElement;
				if(chain0 != null)
					chain0.Validate(validation);
				if(chain0 == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1512978064));
				var EntryTypeitems = EntryType;
				// A missing value is reported only once, because the value check below skips null.
				if(EntryTypeitems == null)
					validation.ReportMissingRequiredEntry();
				// Type must match one fixed name; any other name is reported with its actual
				// value.
				if(EntryTypeitems != am.bkj(1512990833) && EntryTypeitems != null) validation.ReportIncorrectEntryValue(EntryTypeitems);
				validation.Start(am.bkj(1512964490));
				var EntrySubtypeitems = EntrySubtype;
				if(EntrySubtypeitems == null)
					validation.ReportMissingRequiredEntry();
				// Subtype is checked the same way as Type: it must be present and must equal a
				// single fixed name.
				if(EntrySubtypeitems != am.bkj(1513009302) && EntrySubtypeitems != null) validation.ReportIncorrectEntryValue(EntrySubtypeitems);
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
		/// This is computed on every access and never cached, so ClearCache has nothing to reset
		/// for it.
		/// </summary>
		public StreamElement StreamElement { get { return GetStreamElement(); } }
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
		/// Subtype
		/// </summary>
		public string EntrySubtype
		{
			get
			{
				return GetName(am.bkj(1512964490));
			}
			set
			{
				SetName(am.bkj(1512964490), value);
			}
		}
		#endregion

		#region Misc
		/// <summary>
		/// Reset embedded data. Clears cached wrapper objects, but does not touch underlying atoms.
		/// </summary>
		public override void ClearCache()
		{
			// No wrappers are cached here, so only the base cache is cleared.
			base.ClearCache();
		}
		#endregion
	}
}
