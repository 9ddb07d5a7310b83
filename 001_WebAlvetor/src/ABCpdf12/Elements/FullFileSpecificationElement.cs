using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Typed view of a full file specification dictionary. Typed sub-entries are cached in the
	/// mEntry fields and reset by ClearCache.
	/// </summary>
	public class FullFileSpecificationElement : FileSpecificationElement
	{
		/// <summary>
		/// INTERNAL USE ONLY
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EmbeddedFileSetElement mEntryEF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RelatedFileSetElement mEntryRF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionItemElement mEntryCI;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntryThumb;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncryptedPayloadElement mEntryEP;

		/// <summary>
		/// INTERNAL USE ONLY
		/// </summary>
		public FullFileSpecificationElement() : base()
		{
			// A full file specification is indirect by default. The creating constructor can still
			// override this through CreationOptions.
			Indirect = true;
		}
		public FullFileSpecificationElement(Atom atom, IndirectObject host) : this()
		{
			// Fails with ArgumentException when the atom cannot be bound as this element, so a
			// constructed instance is always assigned.
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}
		public FullFileSpecificationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}
		
		// create a new element
		public FullFileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Any option other than Indirect or Direct keeps the indirect default set by the
			// parameterless constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		// copy an existing element
		public override object Clone()
		{
			// Clones keep the same direct or indirect form as the source.
			return Element.Clone<FullFileSpecificationElement>(this, Indirect);
		}
		// get entry requirements
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These names are added on top of the base list. Validate below reports none of them
			// as missing, so this list is separate from what validation enforces.
			entries.AddRange(new string[] {
				am.bkj(1512980394)/*F*/,
				am.bkj(1512980445)/*UF*/,
				am.bkj(1512980315)/*EF*/,
				am.bkj(1513007265)/*EP*/,
			});
		}
		// get version
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			// A version known to the base class wins over the table below. Names the table does
			// not list fall through as Unknown.
			if (version != PDFVersion.Unknown) return version;
			if (entry == am.bkj(1512978064)/*Type*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512991788)/*Desc*/) return PDFVersion.PDF16;
			if (entry == am.bkj(1513010685)/*FS*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512980394)/*F*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512980445)/*UF*/) return PDFVersion.PDF17;
			if (entry == am.bkj(1512980315)/*EF*/) return PDFVersion.PDF13;
			if (entry == am.bkj(1512980304)/*RF*/) return PDFVersion.PDF13;
			// The flags combine the introducing version with obsolescent and deprecated markers
			// for later versions.
			if (entry == am.bkj(1512980386)/*DOS*/) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			if (entry == am.bkj(1512980408)/*Mac*/) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			if (entry == am.bkj(1512980406)/*Unix*/) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			if (entry == am.bkj(1512997238)/*ID*/) return PDFVersion.PDF10;
			if (entry == am.bkj(1512991402)/*V*/) return PDFVersion.PDF12;
			if (entry == am.bkj(1513010579)/*Thumb*/) return PDFVersion.PDF17Extension3;
			if (entry == am.bkj(1513010586)/*CI*/) return PDFVersion.PDF17;
			if (entry == am.bkj(1513007265)/*EP*/) return PDFVersion.PDF20;
			if (entry == am.bkj(1513007294)/*AFRelationship*/) return PDFVersion.PDF20;
			return version;
		}
		// perform validation
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false means this element is already being validated or must be
				// skipped. Finish still runs in the finally block.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base validation so that array items read below report into this
				// validation. It is cleared in finally.
				ValidationContext = validation;
				// check type
				validation.Start(am.bkj(1512978064)/*Type*/);
				var EntryType = this.EntryType;
				// Type is optional here, so a missing value is accepted and only a wrong value is
				// reported.
				if (EntryType != am.bkj(1513012280)/*Filespec*/ && EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
				// check other entries differently
				validation.Start(am.bkj(1513010685)/*FS*/);
				// Reading each entry under its own Start lets a type mismatch found by the getter
				// be attributed to that entry name.
				var EntryFS = this.EntryFS;
				validation.Start(am.bkj(1512980394)/*F*/);
				var EntryF = this.EntryF;
				validation.Start(am.bkj(1512980445)/*UF*/);
				var EntryUF = this.EntryUF;
				validation.Start(am.bkj(1512980386)/*DOS*/);
				var EntryDOS = this.EntryDOS;
				validation.Start(am.bkj(1512980408)/*Mac*/);
				var EntryMac = this.EntryMac;
				validation.Start(am.bkj(1512980406)/*Unix*/);
				var EntryUnix = this.EntryUnix;
				// check id
				validation.Start(am.bkj(1512997238)/*ID*/);
				if (EntryID != null)
				{
					var count = EntryID.Count;
					// ID must hold exactly two strings. Any other count is reported, but the items
					// present are still checked.
					if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
					try
					{
						mEntryID.ValidationContext = ValidationContext;
						// Reading each item through the indexer checks its type against the
						// context set just above.
						for (var i = 0; i < count; i++) { var Entry = EntryID[i]; };
					}
					finally
					{
						// Cleared in finally so that later reads of the cached array outside
						// validation don't report into a finished validation.
						mEntryID.ValidationContext = null;
					}
				}
				// check v
				validation.Start(am.bkj(1512991402)/*V*/);
				var EntryV = this.EntryV;
				// check ef
				validation.Start(am.bkj(1512980315)/*EF*/);
				var EntryEF = this.EntryEF;
				if (EntryEF != null) EntryEF.Validate(validation);
				// check rf
				validation.Start(am.bkj(1512980304)/*RF*/);
				var EntryRF = this.EntryRF;
				if (EntryRF != null) EntryRF.Validate(validation);
				// check desc
				validation.Start(am.bkj(1512991788)/*Desc*/);
				var EntryDesc = this.EntryDesc;
				// check ci
				validation.Start(am.bkj(1513010586)/*CI*/);
				var EntryCI = this.EntryCI;
				if (EntryCI != null)
				{
					// CI and Thumb must be indirect references. A direct dictionary or stream is
					// reported but still validated.
					if (EntryCI.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					EntryCI.Validate(validation);
				}
				// check thumb
				validation.Start(am.bkj(1513010579)/*Thumb*/);
				var EntryThumb = this.EntryThumb;
				if (EntryThumb != null)
				{
					if (EntryThumb.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					EntryThumb.Validate(validation);
				}
				// check ep
				validation.Start(am.bkj(1513007265)/*EP*/);
				var EntryEP = this.EntryEP;
				if (EntryEP != null) EntryEP.Validate(validation);
				// check AFRelationship
				validation.Start(am.bkj(1513007294)/*AFRelationship*/);
				var EntryAFRelationship = this.EntryAFRelationship;
				// Only the listed relationship names are accepted. A missing AFRelationship is not
				// reported.
				if (EntryAFRelationship != null
					&& EntryAFRelationship != am.bkj(1512998307)/*Data*/
					&& EntryAFRelationship != am.bkj(1512991848)/*Source*/
					&& EntryAFRelationship != am.bkj(1512991248)/*Supplement*/
					&& EntryAFRelationship != am.bkj(1513011167)/*EncryptedPayload*/
					&& EntryAFRelationship != am.bkj(1513007235)/*Alternative*/
					&& EntryAFRelationship != am.bkj(1512970710)/*Unspecified*/
					&& EntryAFRelationship != am.bkj(1513007249)/*Shortcut*/)
					validation.ReportIncorrectEntryValue(EntryAFRelationship);
			}
			catch (System.Exception ex)
			{
				// Any exception while reading entries becomes a validation report rather than
				// escaping the caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		// general entries: ////////////////////////////////////////////////////////
		// (optional) (name) the name of the type instance
		public string EntryType { get { return GetName(am.bkj(1512978064)/*Type*/); } set { SetName(am.bkj(1512978064)/*Type*/, value); } }
		// (optional) (name) filesystem type
		public string EntryFS { get { return GetName(am.bkj(1513010685)/*FS*/); } set { SetName(am.bkj(1513010685)/*FS*/, value); } }
		// (optional) (string) the file specification
		public string EntryF { get { return GetString(am.bkj(1512980394)/*F*/); } set { SetString(am.bkj(1512980394)/*F*/, value); } }
		// (optional) (string) unicode file specification
		public string EntryUF { get { return GetString(am.bkj(1512980445)/*UF*/); } set { SetString(am.bkj(1512980445)/*UF*/, value); } }
		// (optional) (string) dos file specification
		public string EntryDOS { get { return GetString(am.bkj(1512980386)/*DOS*/); } set { SetString(am.bkj(1512980386)/*DOS*/, value); } }
		// (optional) (string) mac file specification
		public string EntryMac { get { return GetString(am.bkj(1512980408)/*Mac*/); } set { SetString(am.bkj(1512980408)/*Mac*/, value); } }
		// (optional) (string) unix file specification
		public string EntryUnix { get { return GetString(am.bkj(1512980406)/*Unix*/); } set { SetString(am.bkj(1512980406)/*Unix*/, value); } }
		// (optional) (string[2]) array of file identifiers
		public IList<string> EntryID { get { return mEntryID ?? (mEntryID = GetAtomicArrayElement<string>(am.bkj(1512997238)/*ID*/, false, AtomicTypes.Strings)); } set { mEntryID = SetAtomicArrayElement<string>(am.bkj(1512997238)/*ID*/, AtomicTypes.Strings, mEntryID, value); } }
		// (optional) (bool) volatile flag
		public bool? EntryV { get { return GetBool(am.bkj(1512991402)/*V*/); } set { SetBool(am.bkj(1512991402)/*V*/, value); } }
		// (optional) (dict) embedded file
		public EmbeddedFileSetElement EntryEF { get { return mEntryEF ?? (mEntryEF = GetElement<EmbeddedFileSetElement>(am.bkj(1512980315)/*EF*/, false, null)); } set { mEntryEF = SetElement<EmbeddedFileSetElement>(am.bkj(1512980315)/*EF*/, false, null, value); } }
		// (optional) (dict) related file
		public RelatedFileSetElement EntryRF { get { return mEntryRF ?? (mEntryRF = GetElement<RelatedFileSetElement>(am.bkj(1512980304)/*RF*/, false, null)); } set { mEntryRF = SetElement<RelatedFileSetElement>(am.bkj(1512980304)/*RF*/, false, null, value); } }
		// (optional) (string) file description
		public string EntryDesc { get { return GetString(am.bkj(1512991788)/*Desc*/); } set { SetString(am.bkj(1512991788)/*Desc*/, value); } }
		// (optional) (dict) collection item
		public CollectionItemElement EntryCI { get { return mEntryCI ?? (mEntryCI = GetElement<CollectionItemElement>(am.bkj(1513010586)/*CI*/, true, null)); } set { mEntryCI = SetElement<CollectionItemElement>(am.bkj(1513010586)/*CI*/, true, null, value); } }
		// (optional) (stream) thumbnail image
		public ImageXObjectElement EntryThumb { get { return mEntryThumb ?? (mEntryThumb = GetElement<ImageXObjectElement>(am.bkj(1513010579)/*Thumb*/, true, null)); } set { mEntryThumb = SetElement<ImageXObjectElement>(am.bkj(1513010579)/*Thumb*/, true, null, value); } }
		// (optional) (dict) encrypted payload dictionary
		public EncryptedPayloadElement EntryEP { get { return mEntryEP ?? (mEntryEP = GetElement<EncryptedPayloadElement>(am.bkj(1513007265)/*EP*/, false, null)); } set { mEntryEP = SetElement<EncryptedPayloadElement>(am.bkj(1513007265)/*EP*/, false, null, value); } }
		// (optional) (name) relationship to associated content
		public string EntryAFRelationship { get { return GetName(am.bkj(1513007294)/*AFRelationship*/); } set { SetName(am.bkj(1513007294)/*AFRelationship*/, value); } }
		/// <summary>
		/// INTERNAL USE ONLY
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryID = null;
			mEntryEF = null;
			mEntryRF = null;
			mEntryCI = null;
			mEntryThumb = null;
			// Dropping these cached wrappers forces the next getter call to re-read from the
			// underlying dictionary.
			mEntryEP = null;
		}
	}
}
