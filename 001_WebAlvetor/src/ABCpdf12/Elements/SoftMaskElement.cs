using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Wraps a soft mask dictionary. S must be Alpha or Luminosity, G is a required indirect form
	/// XObject, and TR may be either a function or a name.
	/// </summary>
	public class SoftMaskElement : Element
	{	
		public SoftMaskElement() : base()
		{
		}
		
		public SoftMaskElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(Local.GetString("exAtomAssign"));
		}
		
		public SoftMaskElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Local.GetString("exAtomAssign"));
		}
		
		public SoftMaskElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}		
		
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}	
		
		public override object Clone()
		{
			return Clone<SoftMaskElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			
			entries.AddRange(new string[] {"S", "G"});
		}
		
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != 0) return ver;
		
			switch (entry)
			{
				case "Type":
				case "S":
				case "G":
				case "BC":
    			case "TR":
					return PDFVersion.PDF14;
				default: 
					return PDFVersion.Unknown;
			}
		}
		
		public override void Validate(Validation validation)
		{		
			try
			{
				if (!validation.Start(this)) return;		
				
				base.Validate(validation);
				
				ValidationContext = validation;
				
				//Type
				
				validation.Start("Type");

				var strm = EntryType;
				
				// Type may be absent; if it is present it must be Mask.
				if (strm != "Mask" && strm != null) validation.ReportIncorrectEntryValue(strm); //ISO32000-2:2020, 11.6.5.2, Table 145, Required if present, must be Mask for a soft mask dictionary
				
				//S
				
				validation.Start("S");
				
				var s = EntryS;
				
				if (s == null)
					validation.ReportMissingRequiredEntry();
				if (s != "Alpha" && s != "Luminosity" && s != null) 
					validation.ReportIncorrectEntryValue(s); //ISO32000-2:2020, 11.6.5.2, Table 145, Required	

				//G
				
				validation.Start("G");
				
				var g = EntryG;
				
				if (g == null)
					validation.ReportMissingRequiredEntry();
				
				if (g != null)
				{
					// G is reported when it is held directly rather than by reference, yet it is
					// still validated.
					if (g.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				
					g.Validate(validation);
				}	
				
				//BC
				
				validation.Start("BC");
				
				var bc = EntryBC;
				
				if (bc != null)
				{
					var count = bc.Count;
					
					try
					{
						mEntryBC.ValidationContext = ValidationContext;
				
						// BC values are only read here; no range or count is checked against G's
						// colour space.
						for (int i = 0; i < count; ++i) 
						{				
							var elem = bc[i];
						}
					}
					finally
					{
						mEntryBC.ValidationContext = null;
					}
				}
				
				//TR
				
				validation.Start("TR");
				
				var tr = EntryTR;
				
				// A name value for TR is checked here; a function value is left to its own
				// Validate below.
				if (tr != null && tr.Atom is NameAtom) 
				{
					var tr_type = ((NameAtom)tr.Atom).Text;
										
					// Identity is the only name allowed for TR.
					if (tr_type != "Identity" && tr_type != null)
						validation.ReportIncorrectEntryValue(tr_type); //ISO32000-2:2020, 11.6.5.2, Table 145, , if present, must be Identity							
				}
				
				if (tr != null) tr.Validate(validation);
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}		
		/// <summary>
		/// (Optional) The type of PDF object that this dictionary describes; if present, must be Mask for a mask dictionary.
		/// </summary>
		public string EntryType
		{ 
			get { return GetName("Type"); } 
			set { SetName("Type", value); } 
		}
		/// <summary>
		/// (Required) The subtype of the soft mask. If it is Alpha, the alpha of the transparency group, also known as the shape of its results when it is used as a shape, is used as a soft mask. If it is Luminosity, the luminosity of the group results is used as a soft mask.
		/// </summary>
		public string EntryS
		{ 
			get { return GetName("S"); } 
			set { SetName("S", value); } 
		}
		/// <summary>
		/// (Required) A form XObject defining the transparency group to be used as the source of alpha or color values for deriving the mask. The group shall be invoked using the gs operator (see 8.4.5, "Graphics state parameter dictionaries") and shall inherit the graphics state that is in effect at that time, with the following exception:
		/// 
		/// The CTM shall be initialized to the matrix that is in effect at the time the soft mask dictionary is established in the graphics state. Any subsequent changes to the CTM (such as coordinate system transformations, rotations and scalings) shall not be reflected in the soft mask.
		/// </summary>
		public XObjectElement EntryG
		{ 
			get
			{
				// AutodetectFactory lets the wrapper be chosen from the stream itself; the field
				// is never assigned in this class, so it holds null unless set elsewhere.
				if (mEntryG == null) mEntryG = GetElement<XObjectElement>("G", true, ElementFactories.AutodetectFactory);
				return mEntryG;
			}
			set { mEntryG = SetElement<XObjectElement>("G", true, ElementFactories.AutodetectFactory, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected XObjectElement mEntryG;
		/// <summary>
		/// (Optional; PDF 1.4) An array of component values in the transparency group's color space to be used as a backdrop against which to composite the group.
		/// </summary>
		public IList<double> EntryBC
		{ 
			get
			{ 
				if (mEntryBC == null) 
					mEntryBC = GetAtomicArrayElement<double>("BC", false, AtomicTypes.Numbers);
				return mEntryBC;	
			}
			set { mEntryBC = SetAtomicArrayElement<double>("BC", AtomicTypes.Numbers, mEntryBC, value); } 
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBC;
		/// <summary>
		/// (Optional; PDF 1.4) A function object specifying the transfer function to be used in deriving the mask. The input luminosity output value from the transfer function shall be multiplied by the transparency group's alpha to form the final mask alpha value. This function shall accept one input value in the range 0.0 to 1.0 and shall produce one output value, also in the range 0.0 to 1.0. Functions of any type may be used, except thatype 3 (stitching) functions are prohibited. The name Identity may be specified in place of a function object to designate the identity function. The default is Identity.
		/// </summary>
		public Element EntryTR
		{ 
			get
			{
				if (mEntryTR == null)
				{
					// The raw atom is kept as it is while the resolved value decides the wrapper,
					// so a reference to a name still yields a plain Element over the reference.
					var atom = DictAtom["TR"];
					var res = Host.Resolve(atom);
					
					if (res != null)
					{
						// The name Identity cannot go into a FunctionElement, so names get a plain
						// Element.
						if (res is NameAtom)
							mEntryTR = new Element(atom, Host);
						else
							mEntryTR = GetElement<FunctionElement>("TR", false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryTR;
			}
			set 
			{
				// Names and non-function elements are stored as Element; assigning null removes
				// the entry.
				if (value != null && value.Atom is NameAtom)
					mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement)
					mEntryTR = SetElement<FunctionElement>("TR", false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value != null)
					mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryTR = SetElement<Element>("TR", false, null, null);	
			} 
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTR;
		
		public override void ClearCache()
		{
			base.ClearCache();
			
			mEntryG = null;
			mEntryBC = null;
			// Must be reset along with the others, since TR is cached either as a name wrapper or
			// as a function wrapper.
			mEntryTR = null;
		}	
		
		private static class ElementFactories
		{
			public static Element.Factory AutodetectFactory;
		}
	}
}
