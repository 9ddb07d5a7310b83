using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a Soft Mask Dictionary within a PDF document.
	/// </summary>
	public class SoftMaskElement:Element
	{
#region dotnet
		/// <summary>
		/// Create a new PDF soft mask.
		/// </summary>
		public SoftMaskElement()
		{
		}
		/// <summary>
		/// Create a new PDF soft mask element from an atom.
		/// </summary>
		/// <param name="atom">An atom from which to create the element.</param>
		/// <param name="host">An indirect object from which the atom was obtained, or null.</param>
		public SoftMaskElement(Atom atom,IndirectObject host):this()
		{
			if(!Assign(atom,host))
				throw new ArgumentException(am._("CtorBadAtom"));
		}
		/// <summary>
		/// Create a new PDF soft mask element from an indirect object.
		/// </summary>
		/// <param name="obj">An existing indirect object from which to obtain the element content.</param>
		public SoftMaskElement(IndirectObject obj):this()
		{
			if(!Assign(obj))
				throw new ArgumentException(am._("CtorBadIndirectObject"));
		}
		/// <summary>
		/// Create a new PDF soft mask element as a child of an existing element.
		/// </summary>
		/// <param name="relation">The stream that will act as the parent.</param>
		/// <param name="options">How the stream will be associated with its parent.</param>
		public SoftMaskElement(Element relation,CreationOptions options=CreationOptions.Default):this()
		{
			if(options==CreationOptions.Indirect)
				Indirect=true;
			if(options==CreationOptions.Direct)
				Indirect=false;
			Create(relation.Host);
		}
#endregion
		public override bool Assign(Atom atom,IndirectObject host)
		{return(base.Assign(atom,host) && this.Atom is DictAtom);}
		public override object Clone()
		{return Clone<SoftMaskElement>(this,Indirect);}
#region PDF11
		// required entries (11.6.4.3)
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {"S","G"});
		}
#endregion
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base version wins when it is known. The switch only supplies PDF 1.0 for mask
			// entries the base leaves Unknown.
			PDFVersion version=base.GetEntryVersion(entry);
			if(version!=PDFVersion.None)
				return version;
			switch(entry)
			{
				case "Type": goto case "S";
				case "S": goto case "G";
				case "G": goto case "BC";
				case "BC": goto case "TR";
				case "TR": version=PDFVersion.PDF10;break;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start("Type");
				{
					string type=EntryType;
					// Type is optional; only a value present and other than Mask is reported.
					if(type!=null && type!="Mask")
						validation.ReportIncorrectEntryValue(type);
				}
				validation.Start("S");
				{
					string s=EntryS;
					if(s==null)
						validation.ReportMissingRequiredEntry();
					// S must be exactly Alpha or Luminosity; any other name is reported as
					// incorrect.
					if(s!=null && s!="Alpha" && s!="Luminosity")
						validation.ReportIncorrectEntryValue(s);
				}
				validation.Start("G");
				{
					XObjectElement g=EntryG;
					if(g==null)
						validation.ReportMissingRequiredEntry();
					if(g!=null)
					{
						// G should be an indirect reference to a form XObject stream. A direct
						// object is reported, and validation still continues into it.
						if(g.Ref==null && this.ValidationContext!=null)
							this.ValidationContext.ReportNotIndirectObject();
						g.Validate(validation);
					}
				}
				validation.Start("BC");
				{
					IList<double> bc=EntryBC;
					if(bc!=null)
					{
						int count=bc.Count;
						try
						{
							// BC items are only read, which forces number conversion under the BC
							// context. No count or range is checked against the group colour
							// space.
							mEntryBC.ValidationContext=ValidationContext;
							for(int i=0;i<count;i++)
							{
								double item=bc[i];
							}
						}
						finally
						{
							mEntryBC.ValidationContext=null;
						}
					}
				}
				validation.Start("TR");
				{
					Element tr=EntryTR;
					// TR may be either the name Identity or a function. The name form is checked
					// here; both forms are then validated as elements.
					if(tr!=null && tr.Atom is NameAtom)
					{
						string s=((NameAtom)tr.Atom).Text;
						if(s!=null && s!="Identity")
							validation.ReportIncorrectEntryValue(s);
					}
					if(tr!=null && tr!=null)
						tr.Validate(validation);
				}
			}
			catch(Exception e)
			{
				validation.ReportException(this,e);
			}
			finally
			{
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		/// <summary>
		///  The type of PDF object that this dictionary describes; if present, shall be Mask for a soft-mask dictionary.
		///</summary>
		public string EntryType
		{
			get{return GetName("Type");}
			set{SetName("Type",value);}
		}
		/// <summary>
		/// (Required) A name specifying the subtype of soft-mask dictionary to be used
		/// </summary>
		public string EntryS
		{
			get{return GetName("S");}
			set{SetName("S",value);}
		}
		/// <summary>
		/// (Required)A stream specifying the mask shape or mask luminosity values.
		/// </summary>
		public XObjectElement EntryG
		{
			get
			{
				if(mEntryG==null)
					mEntryG=base.GetElement<XObjectElement>("G",true,ElementFactories.AutodetectFactory);
				return mEntryG;
			}
			set{mEntryG=base.SetElement<XObjectElement>("G",true,ElementFactories.AutodetectFactory,value);}
		}
		/// <summary>
		///  (Optional) An array of component values specifying the luminosity value to be used in place of values obtained from the converted colour value of any components missing from the current transparency group's colour space.
		///</summary>
		public IList<double> EntryBC
		{
			get
			{
				if(mEntryBC==null)
					mEntryBC=base.GetAtomicArrayElement<double>("BC",false,AtomicTypes.Numbers);
				return mEntryBC;
			}
			set{mEntryBC=base.SetAtomicArrayElement<double>("BC",AtomicTypes.Numbers,mEntryBC,value);}
		}
		/// <summary>
		/// (Optional) A function object specifying the transfer function to be used in deriving the mask values.
		///</summary>
		public Element EntryTR
		{
			get
			{
				if(mEntryTR==null)
				{
					Atom tr=DictAtom["TR"];
					// TR is resolved before its type is tested, so an indirect reference to a name
					// is still recognised as the name form.
					Atom resolved=Host.Resolve(tr);
					if(resolved!=null)
					{
						// The name form is wrapped in a plain Element because it cannot be read as
						// a FunctionElement. Anything else is read as a function.
						if(resolved is NameAtom)
							mEntryTR=new Element(tr,Host);
						else
							mEntryTR=base.GetElement<FunctionElement>("TR",false,ElementFactories.AutodetectFactory);
					}
				}
				return mEntryTR;
			}
			set
			{
				// A name is stored as it is, a FunctionElement keeps its typed form, any other
				// element is stored generically, and null removes the entry.
				if(value != null && value.Atom is NameAtom)
					mEntryTR=base.SetElement<Element>("TR",false,ElementFactories.AutodetectFactory,value);
				else if(value is FunctionElement)
					mEntryTR=base.SetElement<FunctionElement>("TR",false,ElementFactories.AutodetectFactory,value as FunctionElement);
				else if (value!=null)
					mEntryTR=base.SetElement<Element>("TR",false,ElementFactories.AutodetectFactory,value);
				else
					mEntryTR=base.SetElement<Element>("TR",false,null,null);
			}
		}

#region protected
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected XObjectElement mEntryG;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTR;

		/// <summary>
		/// G, BC and TR are all cached lazily, so all three must be reset to force a fresh read
		/// from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryG=null;
			mEntryBC=null;
			mEntryTR=null;
		}
#endregion
	}
}
