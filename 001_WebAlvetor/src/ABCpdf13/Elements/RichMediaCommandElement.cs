/*
 * Wraps a RichMediaCommand dictionary that names a command in its C string and carries an optional
 * argument element in A. Assign accepts only dictionary atoms, so the atom constructor throws for
 * anything else. Only A is cached; Type and C are read straight from the dictionary on each
 * access. Validate checks the Type name and that C is present, and it records A as seen without
 * validating A's contents.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Texts;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
	public class RichMediaCommandElement : Element {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryA;

		public RichMediaCommandElement() {
		}
		public RichMediaCommandElement(Atom atom, IndirectObject host)
			: this() {
			if(!Assign(atom,host)) {
				throw new ArgumentException("Atoms cannot cast to Element");
			}
		}
		public RichMediaCommandElement(IndirectObject obj)
			: this() {
			if(!Assign(obj)) {
				throw new ArgumentException("IndirectObject cannot cast to Element");
			}
		}
		public RichMediaCommandElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		/// The base assignment must succeed and the atom must be a DictAtom. If either fails this
		/// returns false, which the constructors above turn into an ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host)
				&& this.Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<RichMediaCommandElement>(this,(this.Indirect));
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { SN.C });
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
			case SN.C:
				result=PDFVersion.PDF17Extension3;
				break;
			case SN.A:
				result=PDFVersion.PDF17Extension3;
				break;
			}
			return result;
		}
		/// <summary>
		/// Type is optional: null passes, and any other value must equal RichMediaCommand.
		/// Exceptions are reported, not thrown, and finally still runs after an early return.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this))return;
				base.Validate(validation);
				this.ValidationContext=validation;
				validation.Start(SN.Type);{
					string _value=this.EntryType;
					if(!(_value==SN.RichMediaCommand)&&_value!=null) {
						validation.ReportIncorrectEntryValue(_value);
					}
				}
				validation.Start(SN.C);if(this.EntryC==null) {
					validation.ReportMissingRequiredEntry();
				}
				// A can hold any element type, so it is only registered by reference with
				// ValidationContext.Seen and is not recursed into.
				validation.Start(SN.A);{
					Element _element=this.EntryA;
					if(_element!=null && this.ValidationContext!=null)this.ValidationContext.Seen(_element.Ref);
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
		public string EntryC { 
			get { 
				return this.GetString(SN.C);
			} 
			set { 
				this.SetString(SN.C,value);
			} 
		}
		public Element EntryA { 
			get { 
				if(this.mEntryA==null) {
					this.mEntryA=this.GetElement<Element>(SN.A);
				}
				return this.mEntryA; 
			} 
			set { 
				this.mEntryA=this.SetElement<Element>(SN.A,value);
			} 
		}

		/// <summary>
		/// Clears the cached A element so the next EntryA read fetches it again.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryA=null;
		}
	}
}
