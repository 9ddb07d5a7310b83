/*
 * Wraps a PDF stream object that holds 3D artwork and exposes its dictionary entries as typed
 * properties. Most child entries are cached in fields after their first read. The atom/host
 * constructor rejects anything whose backing object is not a stream. The relation constructor
 * instead builds a fresh stream in the soup of the related element's host. GetEntryVersion asks
 * the base class, then the stream element, and only then its own table. Validate checks each entry
 * in turn, opening each with validation.Start, and ClearCache drops the cached children so the
 * next read rebuilds them from the dictionary.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements {
	public class D3DStreamElement : Element {
		#region ctors
		public D3DStreamElement() {
			// Streams must be indirect objects in PDF, so every constructor starts from Indirect
			// true. Only the relation constructor's options can change it.
			Indirect = true;
		}
		/// <summary>
		/// Construct an element from a atom/host.
		/// </summary>
		/// <param name="atom">The atom that defines the element.</param>
		/// <param name="host">The host that owns the element.</param>
		public D3DStreamElement(Atom atom, IndirectObject host) : this() {
			// Assign returns false when the base cannot take the atom or when the backing object
			// is not a StreamObject. That failure becomes an ArgumentException.
			if(!Assign(atom,host)) throw new ArgumentException(am._("System.ArgumentException_InvalidAtom"));
		}
		/// <summary>
		/// Construct an element from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object that defines the base info for this element</param>
		public D3DStreamElement(IndirectObject obj) : this() {
			if(!Assign(obj)) throw new ArgumentException(am._("System.ArgumentException_InvalidIndirectObject"));
		}
		/// <summary>
		/// Create an empty, indirect element, that shares the host of relation.
		/// </summary>
		/// <param name="relation">The element that this element will share a host with.</param>
		/// <param name="options">Options originally intended to control the direct/indirect nature of the object, but no longer used. Defaults to CreationOptions.Default.</param>
		public D3DStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// With CreationOptions.Default neither branch runs, so Indirect keeps the true set by
			// the parameterless constructor.
			if(options==CreationOptions.Indirect) Indirect = true;
			if(options==CreationOptions.Direct) Indirect = false;
			// relation must not be null, because its Host is read here before Create builds the
			// new stream.
			Create(relation.Host);
		}
		#endregion

		#region methods
		protected override void Create(IndirectObject host) {
			// A new empty StreamObject is made in the host's soup and adopted through Assign. The
			// bool that Assign returns is not checked here.
			Assign(new StreamObject(host.Soup));
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			if(!base.Assign(atom,host)) return false;
			// This tests Object, not Atom. An element is accepted only if the base assign
			// succeeded and the backing indirect object is a stream, so a bare dictionary fails.
			return Object is StreamObject;
		}
		public override object Clone() {
			return Clone<D3DStreamElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			// Type and Subtype are appended after whatever the base class listed. AddRange does
			// not remove duplicates.
			entries.AddRange(new String[] { "Type", "Subtype" });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion res = base.GetEntryVersion(entry);
			// A zero PDFVersion means that level knows nothing about the entry, and the first
			// non-zero answer wins. For example, AN unknown to the base and to the stream gives
			// PDF17, while a key missing from the table below returns 0.
			if(res!=0) return res;
			StreamElement re = StreamElement;
			if(re!=null) {
				res = re.GetEntryVersion(entry);
				if(res!=0) return res;
			}
			switch(entry) {
			case "VA":
				res = PDFVersion.PDF10;
				break;
			case "Type":
				res = PDFVersion.PDF10;
				break;
			case "DV":
				res = PDFVersion.PDF10;
				break;
			case "Subtype":
				res = PDFVersion.PDF10;
				break;
			case "Resources":
				res = PDFVersion.PDF10;
				break;
			case "OnInstantiate":
				res = PDFVersion.PDF10;
				break;
			case "AN":
				res = PDFVersion.PDF17;
				break;
			case "ColorSpace":
				res = PDFVersion.PDF10;
				break;
			}
			return res;
		}
		public override void Validate(Validation validation) {
			try {
				// When Start returns false the body is skipped, but the finally block still clears
				// ValidationContext and calls Finish.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set after base.Validate so that reports from nested checks, such
				// as the OnInstantiate indirectness test, reach this validation. It is reset in
				// finally.
				ValidationContext = validation;

				//stream
				StreamElement entrySE = StreamElement;
				if(entrySE!=null) entrySE.Validate(validation);
				// A missing stream element is reported as a missing required entry, and validation
				// carries on with the other entries.
				if(entrySE==null) validation.ReportMissingRequiredEntry();

				//entry Type
				validation.Start("Type");
				String vType = EntryType;
				switch(vType) {
				case "3D" : break;
				// An absent Type is allowed; only a present value other than 3D is reported.
				default: if(vType!=null) validation.ReportIncorrectEntryValue(vType); break;
				}

				//entry Subtype
				validation.Start("Subtype");
				String vEntrySubtype = EntrySubtype;
				// A null Subtype is reported once as missing. The null test in default stops a
				// second report. Only U3D and PRC pass without a report.
				if(vEntrySubtype==null) validation.ReportMissingRequiredEntry();
				switch(vEntrySubtype) {
				case "U3D": 
				case "PRC": break;
				default: if(vEntrySubtype!=null) validation.ReportIncorrectEntryValue(vEntrySubtype); break;
				}

				//entry VA
				validation.Start("VA");
				ArrayElement<D3DViewElement> entryVA = EntryVA;
				if(entryVA!=null) {
					int entryVACount = entryVA.Count;
					try {
						// The EntryVA read just above filled mEntryVA, so it is non-null here. The
						// context is lent to the array while its items validate and is removed in
						// finally, even if an item throws.
						mEntryVA.ValidationContext = ValidationContext;
						for(int i=0;i<entryVACount;i++) {
							D3DViewElement el = entryVA[i];
							if(el!=null) el.Validate(validation);
						}
					} finally { mEntryVA.ValidationContext = null; }
				}

				//entry DV
				validation.Start("DV");
				Element entryDV = EntryDV;
				if(entryDV!=null && entryDV.Atom is NumAtom) { NumAtom a = (NumAtom)entryDV.Atom; double t = a.Num; }
				// Of the direct forms DV can take, only a name has its value checked: F and L
				// pass, and any other name is reported.
				if(entryDV!=null && entryDV.Atom is NameAtom) {
					NameAtom a = (NameAtom)entryDV.Atom; String t = a.Text;
					switch(t) {
					case "F":
					case "L":
						break;
					default: if(t!=null) validation.ReportIncorrectEntryValue(t); break;
					}
				}
				if(entryDV!=null && entryDV.Atom is StringAtom) { StringAtom a = (StringAtom)entryDV.Atom; String t = a.Text; }
				// Whatever form DV takes, the element itself is then validated.
				if(entryDV!=null && entryDV!=null) entryDV.Validate(validation);

				//entry Resources
				validation.Start("Resources");
				Element entryResources = EntryResources;
				if(entryResources!=null) entryResources.Validate(validation);

				//entry OnInstantiate
				validation.Start("OnInstantiate");
				Element entryOnInstantiate = EntryOnInstantiate;
				if(entryOnInstantiate!=null) {
					// OnInstantiate must be an indirect object. An element with no Ref is
					// reported, and its own validation still runs.
					if(entryOnInstantiate.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					entryOnInstantiate.Validate(validation);
				}

				//entry AN
				validation.Start("AN");
				Element entryAN = EntryAN;
				if(entryAN!=null) entryAN.Validate(validation);

				//entry ColorSpace
				validation.Start("ColorSpace");
				Element entryColorSpace = EntryColorSpace;
				if(entryColorSpace!=null) entryColorSpace.Validate(validation);

			} catch(Exception ex) {
				// An exception is reported against this element instead of propagating. Entries
				// after the one that threw are not validated.
				validation.ReportException(this,ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region properties
		/// <summary>
		/// No field backs this property, so ClearCache has nothing to reset for it.
		/// </summary>
		public StreamElement StreamElement { get { return GetStreamElement(); } }
		///<summary>Element type.</summary>
		public String EntryType { get { return GetName("Type"); } set { SetName("Type",value); } }
		///<summary>Format of the 3D data.</summary>
		public String EntrySubtype { get { return GetName("Subtype"); } set { SetName("Subtype",value); } }
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<D3DViewElement> mEntryVA;
		///<summary>Array of view dictionaries, each of which defines a camera view and lighting for the 3D artwork.</summary>
		public ArrayElement<D3DViewElement> EntryVA {
			// The getter builds the array wrapper from VA on first read and keeps it. If VA is
			// absent the null result is not cached, so each later read tries again.
			get { return mEntryVA==null ? mEntryVA = GetArrayElement<D3DViewElement>("VA",false,false,false,null) : mEntryVA; }
			set { mEntryVA = SetArrayElement<D3DViewElement>("VA",false,false,false,null,value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryDV;
		///<summary>Default view of the 3D artwork.</summary>
		public Element EntryDV {
			get { 
				if(mEntryDV==null) {
					// The atom is resolved through Host only to test its type, and the Element is
					// built from the unresolved atom. A number, name or string becomes a plain
					// Element, anything else is read as a D3DViewElement, and an absent DV leaves
					// the cache null.
					Atom at0 = DictAtom["DV"];
					Atom at1 = Host.Resolve(at0);
					if(at1!=null) {
						if(at1 is NumAtom) mEntryDV = new Element(at0,Host);
						else if(at1 is NameAtom) mEntryDV = new Element(at0,Host);
						else if(at1 is StringAtom) mEntryDV = new Element(at0,Host);
						else mEntryDV = GetElement<D3DViewElement>("DV",false);
					}
				}
				return mEntryDV;
			}
			set {
				// The setter picks its path by the form of the value's atom. Numbers, names,
				// strings and other non-view elements go through the autodetect factory, a
				// D3DViewElement is stored typed, and null removes DV. A D3DViewElement whose atom
				// is a number, name or string takes the earlier branches.
				if(value!=null && value.Atom is NumAtom) mEntryDV = SetElement<Element>("DV",false,ElementFactories.AutodetectFactory,value);
				else if(value!=null && value.Atom is NameAtom) mEntryDV = SetElement<Element>("DV",false,ElementFactories.AutodetectFactory,value);
				else if(value!=null && value.Atom is StringAtom) mEntryDV = SetElement<Element>("DV",false,ElementFactories.AutodetectFactory,value);
				else if(value is D3DViewElement) mEntryDV = SetElement<D3DViewElement>("DV",false,null,value as D3DViewElement);
				else if(value!=null) mEntryDV = SetElement<Element>("DV",false,ElementFactories.AutodetectFactory,value);
				else mEntryDV = SetElement<Element>("DV",false,null,(Element)null);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryResources;
		///<summary>Resources used by the artwork.</summary>
		public NameTreeNodeElement<Element> EntryResources {
			get {
				if(mEntryResources==null) {
					mEntryResources = GetElement<NameTreeNodeElement<Element>>("Resources",false);
					// The loaded tree gets a null ElementFactory, the same null factory the setter
					// passes.
					if(mEntryResources!=null) mEntryResources.ElementFactory = null;
				}
				return mEntryResources;
			}
			set { mEntryResources = SetElement<NameTreeNodeElement<Element>>("Resources",false,null,value); }
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StreamElement mEntryOnInstantiate;
		///<summary>JavaScript run when the artwork is instantiated.</summary>
		public StreamElement EntryOnInstantiate { get { return mEntryOnInstantiate==null ? mEntryOnInstantiate=GetElement<StreamElement>("OnInstantiate",true) : mEntryOnInstantiate; } set { mEntryOnInstantiate=SetElement<StreamElement>("OnInstantiate",true,null,value); } }
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected D3DAnimationStyleElement mEntryAN;
		///<summary>Animation style dictionary.</summary>
		public D3DAnimationStyleElement EntryAN { get { return mEntryAN==null ? mEntryAN=GetElement<D3DAnimationStyleElement>("AN",false) : mEntryAN; } set { mEntryAN=SetElement<D3DAnimationStyleElement>("AN",false,null,value); } }
		/// <summary>
		/// Unlike the other entries here, ColorSpace passes ElementFactories.ColorSpaceFactory on
		/// both read and write.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace;
		///<summary>Colour space used by the artwork.</summary>
		public ColorSpaceElement EntryColorSpace { get { return mEntryColorSpace==null ? mEntryColorSpace=GetElement<ColorSpaceElement>("ColorSpace",false,ElementFactories.ColorSpaceFactory) : mEntryColorSpace; } set { mEntryColorSpace=SetElement<ColorSpaceElement>("ColorSpace",false,ElementFactories.ColorSpaceFactory,value); } }
		public override void ClearCache() {
			base.ClearCache();
			// All six cached child fields are reset. Without this, a getter would keep returning
			// an element built from the dictionary before it changed.
			mEntryVA=null;
			mEntryDV=null;
			mEntryResources=null;
			mEntryOnInstantiate=null;
			mEntryAN=null;
			mEntryColorSpace=null;
		}
		#endregion
	}
}
