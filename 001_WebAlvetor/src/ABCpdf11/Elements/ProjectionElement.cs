using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Resources;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Wraps a dictionary atom describing a projection; entries are read and written through the
	/// host object, and only EntryPS is cached, so ClearCache must reset it.
	/// </summary>
	public class ProjectionElement	: Element {
		#region Constructors
		public ProjectionElement():base(){}
		public ProjectionElement(Atom atom, Objects.IndirectObject host):this(){
			// Throws when the atom cannot be assigned or is not a dictionary, so a constructed
			// instance always wraps a DictAtom.
			if(!Assign(atom,host))throw new ArgumentException(am.bkj(1512992882));
		}
		public ProjectionElement(Objects.IndirectObject obj):this(){
			if(!Assign(obj))throw new ArgumentException(am.bkj(1512992830));
		}
		public ProjectionElement(Element relation, CreationOptions options = CreationOptions.Default):this() {
			// Default leaves Indirect as the base constructor set it; only the explicit options
			// override it.
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region Overrides
		public override bool Assign(Atom atom, Objects.IndirectObject host) {
			// Rejects any non-dictionary atom even when the base assignment succeeds, because
			// every entry accessor reads through DictAtom.
			return base.Assign(atom, host)&&(Atom is DictAtom);
		}
		public override object Clone() {
			return Clone(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only Subtype is listed as required here; N and FOV are optional, as the checks in
			// Validate treat them.
			entries.AddRange(new string[]{am.bkj(1512964490)});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// A version reported by the base class wins; this override only answers for entries
			// the base does not know.
			if(version!=PDFVersion.None)return version;
			if(entry == am.bkj(1512964490))	/* Subtype */
			  return PDFVersion.PDF10;
			if(entry == am.bkj(1512966154))	/* CS */
			  return PDFVersion.PDF10;
			if(entry == am.bkj(1512967367))	/* PS */
			  return PDFVersion.PDF10;
			if(entry == am.bkj(1512980394))	/* F */
			  return PDFVersion.PDF10;
			if(entry == am.bkj(1512993842))	/* N */
			  return PDFVersion.PDF10;
			// OB is the only entry here that needs PDF 1.7; all others report 1.0.
			if(entry == am.bkj(1513019815))	/* OB */
			  return PDFVersion.PDF17;
			if(entry == am.bkj(1513019822))	/* OS */
			  return PDFVersion.PDF10;
			if(entry == am.bkj(1513019856))	/* FOV */
			  return PDFVersion.PDF10;
			return PDFVersion.None;
		}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this))return;
				base.Validate(validation);
				// Set after the base validation so that the base cannot clear or replace it; the
				// finally block always resets it to null.
				ValidationContext = validation;
				//Subtype	required	name	(Section 10.2.1, “Graphics Subtype Macro (PDF 1.0),” on page 728)
				validation.Start(am.bkj(1512964490)); {	/* Subtype */
					string value = this.EntrySubtype;
					if(value == null)validation.ReportMissingRequiredEntry();
					// An absent Subtype is reported once as missing and is not reported again as
					// an incorrect value.
					if(value == am.bkj(1512994265) || value == am.bkj(1512964928) || value == null){}else validation.ReportIncorrectEntryValue(value);}
				//CS	optional	name	(Default value: DeviceRGB; see Section 10.2.2, “Projection Colorspaces Macro (PDF 1.0),” on page 728)
				//Projection required, see Section 10.2.2, “Projection Colorspaces Macro (PDF 1.0)”Short name for the projection colour space of the projection element. The
				//colour space should be a device colour space that is either shipped with Acrobat or
				//is a device space defined in the document.
				validation.Start(am.bkj(1512966154)); {	/* CS */
					string value = this.EntryCS;
					if(value == am.bkj(1513019836) /* DeviceCMYK */ || value == am.bkj(1513019786) /* DeviceGray */ || value == am.bkj(1513019776) /* DeviceRGB */ || value == null){}else validation.ReportIncorrectEntryValue(value);}
				validation.Start(am.bkj(1512980394)); { double? value = this.EntryF;}
				//N	optional, PDF 1.0	integer	(Default value: determined by environment; see Section 10.2.6, “Projection Point Count Macro (PDF 1.0),” on page 731)
				//Projection eye point count Number of eye points per side, where the total number is 
				//this number squared.
				validation.Start(am.bkj(1512993842)); {	/* N */
					// N is read as a real, so a fractional value such as 2.5 passes this check;
					// only zero and negative values are reported.
					double? value = this.EntryN;
					if(value != null && value <= 0)validation.ReportIncorrectEntryValue(value.ToString());}
				//FOV optional number Projection field of view Field of view of the projection in degrees.
				validation.Start(am.bkj(1513019856)); { double? value = this.EntryFOV;}
				//PS	optional, PDF 1.0	number or name	(Default value: 1.0; see Section 10.2.3, “Projection Point Size Macro (PDF 1.0),” on page 729)
				validation.Start(am.bkj(1512967367)); {	/* PS */
					Element value = this.EntryPS;
					// PS may be a number or a name, so each form is checked separately: numbers
					// must be positive, names must be one of the listed values.
					if(value != null && value.Atom is NumAtom) {
						double? real = ((NumAtom)value.Atom).Real;
						if(real != null && real <= 0)validation.ReportIncorrectEntryValue(real.ToString());
					}
					if(value != null && value.Atom is NameAtom) {
						string text = ((NameAtom)value.Atom).Text;
if(text == am.bkj(1512983319) /* 3D */ || text == am.bkj(1512991810) /* 2D */ || text == am.bkj(1513019806) /* Plus */ || text == am.bkj(1513019796) /* Circle */ || text == null){}else validation.ReportIncorrectEntryValue(text);}}
				//OS	optional	number	(Default value: 0.0; see Section 10.2.8, “Projection Occlusion Size Macro (PDF 1.7),” on page 734)
				validation.Start(am.bkj(1513019822)); { double? value = this.EntryOS;
					// Only negative values are reported here, so a stored OS of 0.0, the default
					// given in the comment above, passes.
					if(value != null && value < 0)validation.ReportIncorrectEntryValue(value.ToString());}
				//OB	optional	name	(Default value: DepthBuffer; see Section 10.2.9, “Projection Occlusion Test Macro (PDF 1.7),” on page 734)
				validation.Start(am.bkj(1513019815)); {	/* OB */
					string value = this.EntryOB;
if(value == am.bkj(1512983319) /* 3D */ || value == am.bkj(1512991810) /* 2D */ || value == am.bkj(1513019806) /* Plus */ || value == am.bkj(1513019796) /* Circle */ || value == am.bkj(1513019746) /* Square */ || value == null){}else validation.ReportIncorrectEntryValue(value);}
			}
			catch(Exception e) {validation.ReportException(this,e);}
			finally {ValidationContext = null; validation.Finish(this);}
		}
		#endregion
		#region Entries
		public string EntrySubtype { 	// required name 
			get { return GetName(am.bkj(1512964490)); /* Subtype */ }
			set { SetName(am.bkj(1512964490) /* Subtype */,value); /* Subtype */ }
		}
		public string EntryCS { 	// optional name 
			get { return GetName(am.bkj(1512966154)); /* CS */ }
			set { SetName(am.bkj(1512966154) /* CS */,value); /* CS */ }
		}
		public double? EntryF { 	// optional number 
			get { return GetReal(am.bkj(1512980394)); /* F */ }
			set { SetReal(am.bkj(1512980394) /* F */,value); /* F */ }
		}
		public double? EntryN { 	// optional integer 
			get { return GetReal(am.bkj(1512993842)); /* N */ }
			set { SetReal(am.bkj(1512993842) /* N */,value); /* N */ }
		}
		public double? EntryFOV { 	// optional number 
			get { return GetReal(am.bkj(1513019856)); /* FOV */ }
			set { SetReal(am.bkj(1513019856) /* FOV */,value); /* FOV */ }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryPS;
		public Element EntryPS { 	// optional number or name 
			get {
				if(mEntryPS==null) {
					// The raw atom is kept in the element and resolved only for the type test, so
					// an indirect reference stays a reference. Any other resolved type leaves the
					// cache null and the getter returns null.
					Atom atom = DictAtom[am.bkj(1512967367)/* PS */],resolved = Host.Resolve(atom);
					if(resolved!=null)
   						if(resolved is NumAtom)mEntryPS = new Element(atom,Host);
   						else if(resolved is NameAtom)mEntryPS = new Element(atom,Host);
				}
				return mEntryPS;
			}
			set {
				// All three non-null branches make the same call; null removes the entry and
				// clears the cache.
				if(value!=null && value.Atom is NumAtom)
					mEntryPS = SetElement<Element>(am.bkj(1512967367) /* PS */,false,ElementFactories.AutodetectFactory,value);
				else if(value!=null && value.Atom is NameAtom)
					mEntryPS = SetElement<Element>(am.bkj(1512967367) /* PS */,false,ElementFactories.AutodetectFactory,value);
				else if(value!=null)
					mEntryPS = SetElement<Element>(am.bkj(1512967367) /* PS */,false,ElementFactories.AutodetectFactory,value);
				else
					mEntryPS = SetElement<Element>(am.bkj(1512967367) /* PS */,false,null,null);
			}
		}
		public double? EntryOS { 	// optional number 
			get { return GetReal(am.bkj(1513019822)); /* OS */ }
			set { SetReal(am.bkj(1513019822) /* OS */,value); /* OS */ }
		}
		public string EntryOB { 	// optional name 
			get { return GetName(am.bkj(1513019815)); /* OB */ }
			set { SetName(am.bkj(1513019815) /* OB */,value); /* OB */ }
		}
		#endregion
		public override void ClearCache() {
			base.ClearCache();
			mEntryPS = null;
		}
	}
}
