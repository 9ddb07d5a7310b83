using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>
	///An action that plays a movie file in a rectangular area on the page.
	///</summary>
	public class MovieActionElement : ActionElement
	{
		#region Cache
		/// <summary>
		/// The annotation wrapper is looked up on the first read of EntryAnnotation and kept until
		/// ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MovieAnnotationElement mEntryAnnotation;
		#endregion

		#region Create
		/// <summary>
		/// Constructor. Leaves object unassigned.
		/// </summary>
		public MovieActionElement() {}

		/// <summary>
		/// Constructor. Assigns to supplied atom.
		/// </summary>
		/// <param name="atom">atom to assign</param> 
		/// <param name="host">owning indirect object</param> 
		public MovieActionElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
				throw new System.ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Constructor. Assigns to indirect object.
		/// </summary>
		/// <param name="obj">object to assign</param> 
		public MovieActionElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
				throw new System.ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Constructor. Assigns to host from supplied element, setting object's parent.
		/// </summary>
		/// <param name="relation">element giving host relationship</param> 
		/// <param name="options">creation options</param> 
		public MovieActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			// Create comes from ActionElement, because this class does not override it.
			Create(relation.Host);
		}
		#endregion

		#region Clone
		/// <summary>
		/// Clone object. Associates clone with same indirect object as original, even if that is unset.
		/// </summary>
		/// <returns>clone object</returns> 
		public override object Clone()
		{
			return Element.Clone<MovieActionElement>(this, Indirect);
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
				am.bkj(1512988249),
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
			if(entry == am.bkj(1512988249)) return PDFVersion.PDF10;
			if(entry == am.bkj(1513005626)) return PDFVersion.PDF10;
			if(entry == am.bkj(1512991442)) return PDFVersion.PDF10;
			if(entry == am.bkj(1513005579)) return PDFVersion.PDF10;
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
				validation.Start(am.bkj(1512988249));
				var EntrySitems = EntryS;
				if(EntrySitems == null)
					validation.ReportMissingRequiredEntry();
				// S is required and must equal the single fixed action-type name.
				if(EntrySitems != am.bkj(1512993155) && EntrySitems != null) validation.ReportIncorrectEntryValue(EntrySitems);
				validation.Start(am.bkj(1513005626));
				MovieAnnotationElement EntryAnnotationitems = EntryAnnotation;
				if(EntryAnnotationitems != null)
				{
					// The annotation must be stored as an indirect reference; a direct one is
					// reported but still validated.
					if(EntryAnnotationitems.Ref == null && this.ValidationContext != null) this.ValidationContext.ReportNotIndirectObject();
					EntryAnnotationitems.Validate(validation);
				}
				validation.Start(am.bkj(1512991442));
				var _ = EntryT;
				validation.Start(am.bkj(1513005579));
				var EntryOperationitems = EntryOperation;
				// Operation is optional; a present value must be one of four fixed names.
				if(EntryOperationitems != am.bkj(1513005595) && EntryOperationitems != am.bkj(1513005590) && EntryOperationitems != am.bkj(1513006061) && EntryOperationitems != am.bkj(1513006073) && EntryOperationitems != null) validation.ReportIncorrectEntryValue(EntryOperationitems);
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
		/// Annotation
		/// </summary>
		public MovieAnnotationElement EntryAnnotation
		{
			get
			{
				if(mEntryAnnotation == null)
					mEntryAnnotation = GetElement<MovieAnnotationElement>(am.bkj(1513005626), true, null);
				return mEntryAnnotation;
			}
			set
			{
				mEntryAnnotation = SetElement<MovieAnnotationElement>(am.bkj(1513005626), true, null, value);
			}
		}
		/// <summary>
		/// Title
		/// </summary>
		public string EntryT
		{
			get
			{
				return GetString(am.bkj(1512991442));
			}
			set
			{
				SetString(am.bkj(1512991442), value);
			}
		}
		/// <summary>
		/// Operation
		/// </summary>
		public string EntryOperation
		{
			get
			{
				return GetName(am.bkj(1513005579));
			}
			set
			{
				SetName(am.bkj(1513005579), value);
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
			// Only the cached annotation wrapper is dropped; the annotation in the document stays
			// as it is.
			mEntryAnnotation = null;
		}
		#endregion
	}
}
