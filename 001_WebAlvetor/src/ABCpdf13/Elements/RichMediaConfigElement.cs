/*
 * Wraps a rich media configuration dictionary: an optional Type, a Subtype naming the media kind,
 * a Name element and an array of RichMediaInstanceElement entries. New instances default to
 * indirect storage. Name and Instances are read lazily and cached until ClearCache, while Type and
 * Subtype go straight to the dictionary. Validate checks each entry in turn and recurses into each
 * non-null instance with the same Validation object.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Texts;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
	public class RichMediaConfigElement : Element {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RichMediaInstanceElement> mEntryInstances;

		public RichMediaConfigElement() {
			this.Indirect = true;
		}
		public RichMediaConfigElement(Atom atom, IndirectObject host)
			: this() {
			if(!Assign(atom,host)) {
				throw new ArgumentException("Atoms cannot cast to Element");
			}
		}
		public RichMediaConfigElement(IndirectObject obj)
			: this() {
			if(!Assign(obj)) {
				throw new ArgumentException("IndirectObject cannot cast to Element");
			}
		}
		public RichMediaConfigElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		/// Only dictionary atoms are accepted; anything else makes the atom constructor throw.
		/// </summary>
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host)
				&& this.Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<RichMediaConfigElement>(this,(this.Indirect));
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
			case SN.Subtype:
				result=PDFVersion.PDF17Extension3;
				break;
			case SN.Name:
				result=PDFVersion.PDF17Extension3;
				break;
			case SN.Instances:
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
				validation.Start(SN.Type);{
					string _value=this.EntryType;
					if(!(_value==SN.RichMediaConfiguration)&&_value!=null) {
						validation.ReportIncorrectEntryValue(_value);
					}
				}
				// Subtype may be absent or one of Flash, 3D, Sound or Video. For example, Video
				// passes, while Audio is reported as an incorrect value.
				validation.Start(SN.Subtype);{
					string _value=this.EntrySubtype;
					if(!(_value==SN.Flash)
						&&!(_value=="3D")
						&&!(_value==SN.Sound)
						&&!(_value=="Video")
						&&_value!=null) {
						validation.ReportIncorrectEntryValue(_value);
					}
				}
				// Name can be any element, so it is only marked as seen by reference and is not
				// validated itself.
				validation.Start(SN.Name);{
					Element _element=this.EntryName;
					if(_element!=null && this.ValidationContext!=null)this.ValidationContext.Seen(_element.Ref);
				}
				// Reading EntryInstances first fills mEntryInstances, and the block below relies
				// on that field when it sets the array's ValidationContext.
				validation.Start(SN.Instances);{
					ArrayElement<RichMediaInstanceElement> _array=this.EntryInstances;
					if(_array!=null) {
						// Count is taken once before the loop, and null slots are skipped rather
						// than reported.
						int _count=_array.Count;
						try { 
							this.mEntryInstances.ValidationContext=this.ValidationContext;
							for(int i=0;i<_count;i++) { 
								RichMediaInstanceElement _element=_array[i];
								if(_element!=null){
									_element.Validate(validation);
								}
							}
						} finally {
							this.mEntryInstances.ValidationContext=null;
						}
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
		public string EntrySubtype { 
			get { 
				return this.GetName(SN.Subtype);
			} 
			set { 
				this.SetName(SN.Subtype,value);
			} 
		}
		public Element EntryName { 
			get { 
				if(this.mEntryName==null) {
					this.mEntryName=this.GetElement<Element>(SN.Name);
				}
				return this.mEntryName; 
			} 
			set { 
				this.mEntryName=this.SetElement<Element>(SN.Name,value);
			} 
		}
		public ArrayElement<RichMediaInstanceElement> EntryInstances { 
			get { 
				if(this.mEntryInstances==null) {
					this.mEntryInstances=this.GetArrayElement<RichMediaInstanceElement>(SN.Instances,true);
				}
				return this.mEntryInstances; 
			} 
			// The setter stores the array with ArrayOptions.Indirect and caches the array that
			// SetArrayElement returns.
			set { 
				this.mEntryInstances=this.SetArrayElement<RichMediaInstanceElement>(SN.Instances,ArrayOptions.Indirect,value);
			} 
		}

		/// <summary>
		/// Resets both cached entries so later reads go back to the dictionary.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryName=null;
			this.mEntryInstances=null;
		}
	}
}
