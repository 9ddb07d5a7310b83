/*
 * Wraps a rich media deactivation dictionary whose entries are an optional Type name and a
 * Condition name. It keeps no cached fields: Type and Condition are read from and written to the
 * dictionary on every access, so ClearCache only defers to the base. Validate checks that each
 * name, when present, is one of its allowed values.
 */
using System;
using WebAlvetor.ABCpdf13.Texts;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
	public class RichMediaDeactivationElement : Element {

		public RichMediaDeactivationElement() {
		}
		public RichMediaDeactivationElement(Atom atom, IndirectObject host)
			: this() {
			if(!Assign(atom,host)) {
				throw new ArgumentException("Atoms cannot cast to Element");
			}
		}
		public RichMediaDeactivationElement(IndirectObject obj)
			: this() {
			if(!Assign(obj)) {
				throw new ArgumentException("IndirectObject cannot cast to Element");
			}
		}
		public RichMediaDeactivationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if(options == CreationOptions.Indirect) {
				this.Indirect = true;
			}
			if(options == CreationOptions.Direct) {
				this.Indirect = false;
			}
			this.Create(relation.Host);
		}
		/// <summary>
		/// Non-dictionary atoms fail assignment, and the atom constructor turns that failure into
		/// an ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host)
				&& this.Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<RichMediaDeactivationElement>(this,(this.Indirect));
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			if(result!=PDFVersion.PDFAny){
				return result;
			}
			switch(entry){
			case SN.Type:
				result=PDFVersion.PDF17Extension3;
				break;
			case SN.Condition:
				result=PDFVersion.PDF17Extension3;
				break;
			}
			return result;
		}
		/// <summary>
		/// Any exception is reported to validation instead of being thrown. The finally block still
		/// runs after an early return when Start is false, so Finish always pairs with this call.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this))return;
				base.Validate(validation);
				this.ValidationContext=validation;
				// Type may be absent; if present it must equal RichMediaDeactivation.
				validation.Start(SN.Type);{
					string _value=this.EntryType;
					if(!(_value==SN.RichMediaDeactivation)&&_value!=null) {
						validation.ReportIncorrectEntryValue(_value);
					}
				}
				// Condition may be absent or one of Page, PageOpen or PageVisible. For example,
				// PageOpen passes, while any other name is reported as incorrect.
				validation.Start(SN.Condition);{
					string _value=this.EntryCondition;
					if(!(_value==SN.Page)
						&&!(_value==SN.PageOpen)
						&&!(_value==SN.PageVisible)
						&&_value!=null) {
						validation.ReportIncorrectEntryValue(_value);
					}
				}
			} catch(Exception ex) {
				validation.ReportException(this,ex);
			} finally {
				this.ValidationContext=null;
				validation.Finish(this);
			}
		}
		public string EntryType { 
			get { 
				return this.GetName(SN.Type);
			} 
			set { 
				this.SetName(SN.Type,value);
			} 
		}
		public string EntryCondition { 
			get { 
				return this.GetName(SN.Condition);
			} 
			set { 
				this.SetName(SN.Condition,value);
			} 
		}

		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
