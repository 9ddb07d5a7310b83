/*
 * Wraps a dictionary of three optional real numbers, Default, Max and Min, exposed as nullable
 * doubles so that an absent entry reads as null. Nothing is cached: each property goes straight
 * through GetReal or SetReal, which leaves ClearCache nothing of its own to reset. GetEntryVersion
 * tags the three keys with PDF17Extension3 unless the base class already reports a version.
 */
using System;
using WebAlvetor.ABCpdf13.Texts;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
	public class RichMediaDimensionsElement : Element {

		public RichMediaDimensionsElement() {
		}
		public RichMediaDimensionsElement(Atom atom, IndirectObject host)
			: this() {
			if(!Assign(atom,host)) {
				throw new ArgumentException("Atoms cannot cast to Element");
			}
		}
		public RichMediaDimensionsElement(IndirectObject obj)
			: this() {
			if(!Assign(obj)) {
				throw new ArgumentException("IndirectObject cannot cast to Element");
			}
		}
		public RichMediaDimensionsElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		/// Only dictionary atoms are accepted, so the atom constructor throws for anything else.
		/// </summary>
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host)
				&& this.Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<RichMediaDimensionsElement>(this,(this.Indirect));
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result=base.GetEntryVersion(entry);
			if(result!=PDFVersion.PDFAny){
				return result;
			}
			switch(entry){
			case SN.Default:
				result=PDFVersion.PDF17Extension3;
				break;
			case SN.Max:
				result=PDFVersion.PDF17Extension3;
				break;
			case SN.Min:
				result=PDFVersion.PDF17Extension3;
				break;
			}
			return result;
		}
		/// <summary>
		/// Each entry is only read and its value discarded. The only outcome of a block is
		/// therefore an exception thrown by the read, which the catch below reports through
		/// ReportException, with finally still calling Finish.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this))return;
				base.Validate(validation);
				this.ValidationContext=validation;
				validation.Start(SN.Default);
				{var _ignored=this.EntryDefault;

				}
				validation.Start(SN.Max);
				{var _ignored=this.EntryMax;

				}
				validation.Start(SN.Min);
				{var _ignored=this.EntryMin;

				}
			} catch(Exception ex) {
				validation.ReportException(this,ex);
			} finally {
				this.ValidationContext=null;
				validation.Finish(this);
			}
		}
		public double? EntryDefault { 
			get { 
				return this.GetReal(SN.Default);
			} 
			set { 
				this.SetReal(SN.Default,value);
			} 
		}
		public double? EntryMax { 
			get { 
				return this.GetReal(SN.Max);
			} 
			set { 
				this.SetReal(SN.Max,value);
			} 
		}
		public double? EntryMin { 
			get { 
				return this.GetReal(SN.Min);
			} 
			set { 
				this.SetReal(SN.Min,value);
			} 
		}

		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
