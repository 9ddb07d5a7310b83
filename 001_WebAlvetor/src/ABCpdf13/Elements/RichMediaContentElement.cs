/*
 * Wraps a rich media content dictionary holding an Assets name tree of file specifications, an
 * array of configurations and an array of D3DViewElement views. RichMediaAnnotationElement
 * requires one of these and validates it. This class in turn validates every non-null
 * configuration and view, so the check descends through RichMediaConfigElement into its instances.
 * The three entries are fetched lazily and cached until ClearCache, while Type is read directly
 * each time. Assign accepts only dictionary atoms.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Texts;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
	public class RichMediaContentElement : Element {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<FileSpecificationElement> mEntryAssets;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RichMediaConfigElement> mEntryConfigurations;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DViewElement> mEntryViews;

		/// <summary>
		/// Unlike the annotation and configuration classes, this constructor does not set Indirect,
		/// so the storage mode comes from the base class unless the relation constructor chooses
		/// one.
		/// </summary>
		public RichMediaContentElement() {
		}
		public RichMediaContentElement(Atom atom, IndirectObject host)
			: this() {
			if(!Assign(atom,host)) {
				throw new ArgumentException("Atoms cannot cast to Element");
			}
		}
		public RichMediaContentElement(IndirectObject obj)
			: this() {
			if(!Assign(obj)) {
				throw new ArgumentException("IndirectObject cannot cast to Element");
			}
		}
		public RichMediaContentElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if(options == CreationOptions.Indirect) {
				this.Indirect = true;
			}
			if(options == CreationOptions.Direct) {
				this.Indirect = false;
			}
			this.Create(relation.Host);
		}
		public override bool Assign(Atom atom,IndirectObject host) {
			return base.Assign(atom,host)
				&& this.Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<RichMediaContentElement>(this,(this.Indirect));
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
			case SN.Assets:
				result=PDFVersion.PDF17Extension3;
				break;
			case SN.Configurations:
				result=PDFVersion.PDF17Extension3;
				break;
			case SN.Views:
				result=PDFVersion.PDF17Extension3;
				break;
			}
			return result;
		}
		/// <summary>
		/// Type may be absent; if present it must equal RichMediaContent. Exceptions are reported
		/// to validation, and finally runs on every path, including the early return.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this))return;
				base.Validate(validation);
				this.ValidationContext=validation;
				validation.Start(SN.Type);{
					string _value=this.EntryType;
					if(!(_value==SN.RichMediaContent)&&_value!=null) {
						validation.ReportIncorrectEntryValue(_value);
					}
				}
				// Assets is optional; a present name tree validates itself with the same
				// Validation object.
				validation.Start(SN.Assets);{
					NameTreeNodeElement<FileSpecificationElement> _element=this.EntryAssets;
					if(_element!=null) {
						_element.Validate(validation);
					}
				}
				// For both arrays, the getter call fills the backing field, and the try block then
				// gives that field the current ValidationContext. The finally clears it again even
				// when a child throws, and null slots are skipped.
				validation.Start(SN.Configurations);{
					ArrayElement<RichMediaConfigElement> _array=this.EntryConfigurations;
					if(_array!=null) {
						int _count=_array.Count;
						try { 
							this.mEntryConfigurations.ValidationContext=this.ValidationContext;
							for(int i=0;i<_count;i++) { 
								RichMediaConfigElement _element=_array[i];
								if(_element!=null){
									_element.Validate(validation);
								}
							}
						} finally {
							this.mEntryConfigurations.ValidationContext=null;
						}
					}
				}
				// Views follow the same pattern as configurations, with D3DViewElement items.
				validation.Start(SN.Views);{
					ArrayElement<D3DViewElement> _array=this.EntryViews;
					if(_array!=null) {
						int _count=_array.Count;
						try { 
							this.mEntryViews.ValidationContext=this.ValidationContext;
							for(int i=0;i<_count;i++) { 
								D3DViewElement _element=_array[i];
								if(_element!=null){
									_element.Validate(validation);
								}
							}
						} finally {
							this.mEntryViews.ValidationContext=null;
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
		/// <summary>
		/// The getter sets ElementFactory to null on a freshly loaded Assets tree before caching
		/// it. A tree assigned through the setter is cached as SetElement returns it.
		/// </summary>
		public NameTreeNodeElement<FileSpecificationElement> EntryAssets { 
			get { 
				if(this.mEntryAssets==null) {
					this.mEntryAssets=this.GetElement<NameTreeNodeElement<FileSpecificationElement>>(SN.Assets);
					if(this.mEntryAssets!=null)this.mEntryAssets.ElementFactory=null;
				}
				return this.mEntryAssets; 
			} 
			set { 
				this.mEntryAssets=this.SetElement<NameTreeNodeElement<FileSpecificationElement>>(SN.Assets,value);
			} 
		}
		/// <summary>
		/// Both array getters pass true as the second argument to GetArrayElement, and both setters
		/// store with ArrayOptions.Indirect.
		/// </summary>
		public ArrayElement<RichMediaConfigElement> EntryConfigurations { 
			get { 
				if(this.mEntryConfigurations==null) {
					this.mEntryConfigurations=this.GetArrayElement<RichMediaConfigElement>(SN.Configurations,true);
				}
				return this.mEntryConfigurations; 
			} 
			set { 
				this.mEntryConfigurations=this.SetArrayElement<RichMediaConfigElement>(SN.Configurations,ArrayOptions.Indirect,value);
			} 
		}
		public ArrayElement<D3DViewElement> EntryViews { 
			get { 
				if(this.mEntryViews==null) {
					this.mEntryViews=this.GetArrayElement<D3DViewElement>(SN.Views,true);
				}
				return this.mEntryViews; 
			} 
			set { 
				this.mEntryViews=this.SetArrayElement<D3DViewElement>(SN.Views,ArrayOptions.Indirect,value);
			} 
		}

		/// <summary>
		/// Resets all three cached entries; Type needs no reset because it is never cached.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryAssets=null;
			this.mEntryConfigurations=null;
			this.mEntryViews=null;
		}
	}
}
