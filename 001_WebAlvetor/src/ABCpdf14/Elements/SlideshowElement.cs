using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Typed wrapper over a slideshow dictionary: Type, Subtype, a Resources name tree and the name
	/// of the starting resource.
	/// </summary>
	public class SlideshowElement:Element
	{
#region dotnet
		/// <summary>
		/// Create a new PDF slideshow.
		/// </summary>
		public SlideshowElement()
		{
		}
		/// <summary>
		/// Create a new PDF slideshow element from an atom.
		/// </summary>
		/// <param name="atom">An atom from which to create the element.</param>
		/// <param name="host">An indirect object from which the atom was obtained, or null.</param>
		public SlideshowElement(Atom atom,IndirectObject host):this()
		{
			if(!Assign(atom,host))
				throw new ArgumentException(am._("CtorBadAtom"));
		}
		/// <summary>
		/// Create a new PDF slideshow element from an indirect object.
		/// </summary>
		/// <param name="obj">An existing indirect object from which to obtain the element content.</param>
		public SlideshowElement(IndirectObject obj):this()
		{
			if(!Assign(obj))
				throw new ArgumentException(am._("CtorBadIndirectObject"));
		}
		/// <summary>
		/// Create a new PDF slideshow element as a child of an existing element.
		/// </summary>
		/// <param name="relation">The stream that will act as the parent.</param>
		/// <param name="options">How the stream will be associated with its parent.</param>
		public SlideshowElement(Element relation,CreationOptions options=CreationOptions.Default):this()
		{
			// Default keeps the current Indirect setting; only an explicit Direct or Indirect
			// option changes it before Create.
			if(options==CreationOptions.Indirect)
				Indirect=true;
			if(options==CreationOptions.Direct)
				Indirect=false;
			Create(relation.Host);
		}
#endregion
		/// <summary>
		/// Only a dictionary atom is accepted; otherwise this returns false and the constructors
		/// throw.
		/// </summary>
		public override bool Assign(Atom atom,IndirectObject host)
		{return(base.Assign(atom,host) && this.Atom is DictAtom);}
		public override object Clone()
		{return Clone<SlideshowElement>(this,Indirect);}
#region PDF12
		// required entries (13.2)
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// All four entries are required. Validate reports each one individually when it is
			// missing.
			entries.AddRange(new string[] {"Type","Subtype","Resources","StartResource"});
		}
#endregion
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version=base.GetEntryVersion(entry);
			if(version!=PDFVersion.None)
				return version;
			switch(entry)
			{
				case "Type": goto case "Subtype";
				case "Subtype": goto case "Resources";
				case "Resources": goto case "StartResource";
				// Every entry in the goto chain ends here, so all four are reported as PDF 1.4.
				case "StartResource": version=PDFVersion.PDF14;break;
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
					// A missing value and a wrong value are reported separately; a null value gets
					// only the missing-entry report.
					if(type==null)
						validation.ReportMissingRequiredEntry();
					if(type!=null && type!="SlideShow")
						validation.ReportIncorrectEntryValue(type);
				}
				validation.Start("Subtype");
				{
					string subtype=EntrySubtype;
					if(subtype==null)
						validation.ReportMissingRequiredEntry();
					if(subtype!=null && subtype!="Embedded")
						validation.ReportIncorrectEntryValue(subtype);
				}
				validation.Start("Resources");
				{
					NameTreeNodeElement<Element> resources=EntryResources;
					if(resources==null)
						validation.ReportMissingRequiredEntry();
					if(resources!=null)
						resources.Validate(validation);
				}
				validation.Start("StartResource");
				{
					// Only presence is checked. The name is not matched against the keys in
					// Resources.
					if(EntryStartResource==null)
						validation.ReportMissingRequiredEntry();
				}
			}
			catch(Exception e)
			{
				validation.ReportException(this,e);
			}
			finally
			{
				// Cleared in finally so the context never outlives this call, even after an early
				// return or an exception.
				ValidationContext=null;
				validation.Finish(this);
			}
		}
		/// <summary>
		///  (Required) The name Type, which shall be SlideShow for a slideshow dictionary.
		///</summary>
		public string EntryType
		{
			get{return GetName("Type");}
			set{SetName("Type",value);}
		}
		/// <summary>
		///  (Required) The subtype name, which shall be Embedded for a slideshow dictionary.
		///</summary>
		public string EntrySubtype
		{
			get{return GetName("Subtype");}
			set{SetName("Subtype",value);}
		}
		/// <summary>
		/// (Required) A dictionary which maps resource names to the objects named.
		///</summary>
		public NameTreeNodeElement<Element> EntryResources
		{
			get
			{
				if(mEntryResources==null)
				{
					mEntryResources=base.GetElement<NameTreeNodeElement<Element>>("Resources");
					// The element factory is cleared on the cached tree after the first load.
					// Later accesses reuse that tree until ClearCache runs.
					if(mEntryResources!=null)
						this.mEntryResources.ElementFactory=null;
				}
				return mEntryResources;
			}
			set{mEntryResources=base.SetElement<NameTreeNodeElement<Element>>("Resources",false,null,value);}
		}
		/// <summary>
		/// (Required) The name of the first named object to use in the slideshow.
		///</summary>
		public string EntryStartResource
		{
			get{return GetString("StartResource");}
			set{SetString("StartResource",value);}
		}

#region protected
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryResources;

		/// <summary>
		/// The Resources wrapper is the only cached field, so it is the only one reset.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryResources=null;
		}
#endregion

	}

}
