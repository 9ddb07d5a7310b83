/*
 * Wraps a RichMediaExecute action that targets a rich media annotation (TA), optionally one of its
 * instances (TI), and carries the command to run (CMD). The three targets are read lazily into
 * fields and cached until ClearCache. Validate requires S, TA and CMD, requires TA and TI to be
 * indirect references, and recurses into each present child. Checking the action therefore also
 * validates the whole target annotation and its content tree. Required keys and versions add to
 * what ActionElement reports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Texts;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
	public class RichMediaExecuteActionElement : ActionElement {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaAnnotationElement mEntryTA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaInstanceElement mEntryTI;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaCommandElement mEntryCMD;

		/// <summary>
		/// Unlike RichMediaAnnotationElement, this constructor does not force Indirect; the
		/// relation constructor below can still choose either mode.
		/// </summary>
		public RichMediaExecuteActionElement() {
		}
		public RichMediaExecuteActionElement(Atom atom, IndirectObject host)
			: this() {
			if(!Assign(atom,host)) {
				throw new ArgumentException("Atoms cannot cast to Element");
			}
		}
		public RichMediaExecuteActionElement(IndirectObject obj)
			: this() {
			if(!Assign(obj)) {
				throw new ArgumentException("IndirectObject cannot cast to Element");
			}
		}
		public RichMediaExecuteActionElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Element.Clone<RichMediaExecuteActionElement>(this,(this.Indirect));
		}
		/// <summary>
		/// Adds S, TA and CMD after the base action's required keys. TI is optional and so is left
		/// out here.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { SN.S,SN.TA,SN.CMD });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			if(result!=PDFVersion.PDFAny){
				return result;
			}
			switch(entry){
			case SN.S:
				result=PDFVersion.PDF17Extension3;
				break;
			case SN.TA:
				result=PDFVersion.PDF17Extension3;
				break;
			case SN.TI:
				result=PDFVersion.PDF17Extension3;
				break;
			case SN.CMD:
				result=PDFVersion.PDF17Extension3;
				break;
			}
			return result;
		}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this))return;
				base.Validate(validation);
				this.ValidationContext=validation;
				// S must be present and equal RichMediaExecute; a missing value and a wrong value
				// are reported differently.
				validation.Start(SN.S);{
					string entryS=this.EntryS;
					if(entryS==null) {
						validation.ReportMissingRequiredEntry();
					} else if(!(entryS==SN.RichMediaExecute)) {
						validation.ReportIncorrectEntryValue(entryS);
					}
				}
				// TA is required. When present it must be stored by reference, so an element with
				// a null Ref is reported as not indirect, and it is still validated in full
				// afterwards.
				validation.Start(SN.TA);{
					RichMediaAnnotationElement _element=this.EntryTA;
					if(_element==null) {
						validation.ReportMissingRequiredEntry();
					}
					if(_element!=null) {
						if(_element.Ref==null && this.ValidationContext!=null) {
							this.ValidationContext.ReportNotIndirectObject();
						}
						_element.Validate(validation);
					}
				}
				// TI is optional but, if present, follows the same indirect rule as TA.
				validation.Start(SN.TI);{
					RichMediaInstanceElement _element=this.EntryTI;
					if(_element!=null) {
						if(_element.Ref==null && this.ValidationContext!=null) {
							this.ValidationContext.ReportNotIndirectObject();
						}
						_element.Validate(validation);
					}
				}
				// CMD is required but has no indirect check, so an inline command dictionary is
				// accepted.
				validation.Start(SN.CMD);{
					RichMediaCommandElement _element=this.EntryCMD;
					if(_element==null) {
						validation.ReportMissingRequiredEntry();
					}
					if(_element!=null) {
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
		/// <summary>
		/// TA and TI are read and written with an extra true argument that CMD does not pass.
		/// </summary>
		public RichMediaAnnotationElement EntryTA { 
			get { 
				if(this.mEntryTA==null) {
					this.mEntryTA=this.GetElement<RichMediaAnnotationElement>(SN.TA,true);
				}
				return this.mEntryTA; 
			} 
			set { 
				this.mEntryTA=this.SetElement<RichMediaAnnotationElement>(SN.TA,true,value);
			} 
		}
		public RichMediaInstanceElement EntryTI { 
			get { 
				if(this.mEntryTI==null) {
					this.mEntryTI=this.GetElement<RichMediaInstanceElement>(SN.TI,true);
				}
				return this.mEntryTI; 
			} 
			set { 
				this.mEntryTI=this.SetElement<RichMediaInstanceElement>(SN.TI,true,value);
			} 
		}
		public RichMediaCommandElement EntryCMD { 
			get { 
				if(this.mEntryCMD==null) {
					this.mEntryCMD=this.GetElement<RichMediaCommandElement>(SN.CMD);
				}
				return this.mEntryCMD; 
			} 
			set { 
				this.mEntryCMD=this.SetElement<RichMediaCommandElement>(SN.CMD,value);
			} 
		}

		/// <summary>
		/// Clears all three cached targets so the next reads go back to the action dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryTA=null;
			this.mEntryTI=null;
			this.mEntryCMD=null;
		}
	}
}
