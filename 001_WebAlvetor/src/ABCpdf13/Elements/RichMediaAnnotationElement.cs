/*
 * Wraps an annotation dictionary whose Subtype must be RichMedia and gives typed access to its
 * RichMediaSettings and RichMediaContent sub-dictionaries. Both entries are read lazily into
 * fields and stay cached until ClearCache runs. Validate checks Subtype and the required content
 * entry, then calls Validate on each present child with the same Validation object, so one call
 * walks the whole tree. GetEntryVersion and GetRequiredEntries add to what the base annotation
 * class reports rather than replacing it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Texts;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
	public class RichMediaAnnotationElement : AnnotationElement {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaSettingsElement mEntryRichMediaSettings;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaContentElement mEntryRichMediaContent;

		/// <summary>
		/// New instances default to being indirect objects; the relation constructor below can
		/// still override this.
		/// </summary>
		public RichMediaAnnotationElement() {
			this.Indirect = true;
		}
		public RichMediaAnnotationElement(Atom atom, IndirectObject host)
			: this() {
			if(!Assign(atom,host)) {
				throw new ArgumentException("Atoms cannot cast to Element");
			}
		}
		public RichMediaAnnotationElement(IndirectObject obj)
			: this() {
			if(!Assign(obj)) {
				throw new ArgumentException("IndirectObject cannot cast to Element");
			}
		}
		/// <summary>
		/// Creates an empty element in the same host as relation. CreationOptions.Indirect or
		/// Direct forces the storage mode, while Default keeps the indirect setting from the
		/// parameterless constructor.
		/// </summary>
		public RichMediaAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if(options == CreationOptions.Indirect) {
				this.Indirect = true;
			}
			if(options == CreationOptions.Direct) {
				this.Indirect = false;
			}
			this.Create(relation.Host);
		}
		public override object Clone() {
			return Element.Clone<RichMediaAnnotationElement>(this,(this.Indirect));
		}
		/// <summary>
		/// Appends to the base list, so a caller gets the inherited required keys plus Subtype and
		/// RichMediaContent.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { SN.Subtype,SN.RichMediaContent });
		}
		/// <summary>
		/// A version returned by the base class wins. Only when the base reports PDFAny do the
		/// three rich media keys get PDF17Extension3, and any other key stays PDFAny.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			if(result!=PDFVersion.PDFAny){
				return result;
			}
			switch(entry){
			case SN.Subtype:
				result=PDFVersion.PDF17Extension3;
				break;
			case SN.RichMediaSettings:
				result=PDFVersion.PDF17Extension3;
				break;
			case SN.RichMediaContent:
				result=PDFVersion.PDF17Extension3;
				break;
			}
			return result;
		}
		/// <summary>
		/// The early return on a false Start still passes through finally, so Finish is called and
		/// ValidationContext is cleared on every path. Any exception is reported to validation
		/// instead of being thrown.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this))return;
				base.Validate(validation);
				this.ValidationContext=validation;
				validation.Start(SN.Subtype);{
					string entrySubtype=this.EntrySubtype;
					if(entrySubtype==null) {
						validation.ReportMissingRequiredEntry();
					} else if(!(entrySubtype==SN.RichMedia)) {
						validation.ReportIncorrectEntryValue(entrySubtype);
					}
				}
				validation.Start(SN.RichMediaSettings);{
					RichMediaSettingsElement _element=this.EntryRichMediaSettings;
					if(_element!=null) {
						_element.Validate(validation);
					}
				}
				// RichMediaContent is required, unlike the optional settings above, so a null
				// result is reported as missing.
				validation.Start(SN.RichMediaContent);{
					RichMediaContentElement _element=this.EntryRichMediaContent;
					if(_element==null) {
						validation.ReportMissingRequiredEntry();
					}else{
						_element.Validate(validation);
					}
				}
			} catch(Exception ex) {
				validation.ReportException(this,ex);
			} finally {
				this.ValidationContext=null;
				validation.Finish(this);
			}
		}
		public RichMediaSettingsElement EntryRichMediaSettings { 
			get { 
				if(this.mEntryRichMediaSettings==null) {
					this.mEntryRichMediaSettings=this.GetElement<RichMediaSettingsElement>(SN.RichMediaSettings);
				}
				return this.mEntryRichMediaSettings; 
			} 
			set { 
				this.mEntryRichMediaSettings=this.SetElement<RichMediaSettingsElement>(SN.RichMediaSettings,value);
			} 
		}
		public RichMediaContentElement EntryRichMediaContent { 
			get { 
				if(this.mEntryRichMediaContent==null) {
					this.mEntryRichMediaContent=this.GetElement<RichMediaContentElement>(SN.RichMediaContent);
				}
				return this.mEntryRichMediaContent; 
			} 
			set { 
				this.mEntryRichMediaContent=this.SetElement<RichMediaContentElement>(SN.RichMediaContent,value);
			} 
		}

		/// <summary>
		/// Drops both cached children so the next property read fetches them again from the
		/// underlying dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryRichMediaSettings=null;
			this.mEntryRichMediaContent=null;
		}
	}
}
