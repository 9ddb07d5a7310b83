using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Typed wrapper over a software identifier dictionary: a required U string, lower and upper
	/// version arrays L and H with their inclusion flags LI and HI, and an OS string list.
	/// </summary>
	public class SoftwareIdentifierElement:Element
	{
#region dotnet
		/// <summary>
		/// Create a new PDF software identifier element.
		/// </summary>
		public SoftwareIdentifierElement()
		{
		}
		/// <summary>
		/// Create a new PDF software identifier element from an atom.
		/// </summary>
		/// <param name="atom">An atom from which to create the element.</param>
		/// <param name="host">An indirect object from which the atom was obtained, or null.</param>
		public SoftwareIdentifierElement(Atom atom,IndirectObject host):this()
		{
			if(!Assign(atom,host))
				throw new ArgumentException(am._("CtorBadAtom"));
		}
		/// <summary>
		/// Create a new PDF software identifier element from an indirect object.
		/// </summary>
		/// <param name="obj">An existing indirect object from which to obtain the element content.</param>
		public SoftwareIdentifierElement(IndirectObject obj):this()
		{
			if(!Assign(obj))
				throw new ArgumentException(am._("CtorBadIndirectObject"));
		}
		/// <summary>
		/// Create a new PDF software identifier element as a child of an existing element.
		/// </summary>
		/// <param name="relation">The stream that will act as the parent.</param>
		/// <param name="options">How the stream will be associated with its parent.</param>
		public SoftwareIdentifierElement(Element relation,CreationOptions options=CreationOptions.Default):this()
		{
			// Only the two explicit options override Indirect; Default keeps whatever it already
			// holds.
			if(options==CreationOptions.Indirect)
				Indirect=true;
			if(options==CreationOptions.Direct)
				Indirect=false;
			Create(relation.Host);
		}
#endregion
		/// <summary>
		/// Returns false unless the assigned atom is a dictionary, which the constructors turn into
		/// an ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom,IndirectObject host)
		{return(base.Assign(atom,host) && this.Atom is DictAtom);}
		public override object Clone()
		{return Clone<SoftwareIdentifierElement>(this,Indirect);}
#region PDF11
		// required entries (14.1)
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// U is the only required entry. Validate reports it when absent, but never inspects
			// its content.
			entries.AddRange(new string[] {"U"});
		}
#endregion
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version=base.GetEntryVersion(entry);
			if(version!=PDFVersion.None)
				return version;
			switch(entry)
			{
				case "Type": goto case "U";
				case "U": goto case "L";
				case "L": goto case "LI";
				case "LI": goto case "H";
				case "H": goto case "HI";
				case "HI": goto case "OS";
				// All seven entries in the goto chain fall through to PDF 1.0.
				case "OS": version=PDFVersion.PDF10;break;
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
					// Type is optional; only a value present and other than SoftwareIdentifier is reported.
					if(type!=null && type!="SoftwareIdentifier")
						validation.ReportIncorrectEntryValue(type);
				}
				validation.Start("U");
				{
					string u=EntryU;
					if(u==null)
						validation.ReportMissingRequiredEntry();
				}
				validation.Start("L");
				{
					IList<int> l=EntryL;
					if(l!=null)
					{
						int count=l.Count;
						try
						{
							// The cached field is used directly; it is non-null because the EntryL
							// getter has just loaded it.
							mEntryL.ValidationContext=ValidationContext;
							for(int i=0;i<count;i++)
							{
								int item=l[i];
								// Each version component must be zero or more. For example, the
								// array [1, -2, 0] reports -2 once and accepts the other two
								// values.
								if(item<0)
									validation.ReportIncorrectEntryValue(item.ToString());
							}
						}
						finally
						{
							mEntryL.ValidationContext=null;
						}
					}
				}
				validation.Start("LI");
				{
					// LI is read only so that conversion errors surface under LI. Its relation to
					// L is not checked.
					bool? li=EntryLI;
				}
				validation.Start("H");
				{
					IList<int> h=EntryH;
					if(h!=null)
					{
						int count=h.Count;
						try
						{
							mEntryH.ValidationContext=ValidationContext;
							for(int i=0;i<count;i++)
							{
								int item=h[i];
								// H follows the same rule as L, and each negative component is
								// reported on its own.
								if(item<0)
									validation.ReportIncorrectEntryValue(item.ToString());
							}
						}
						finally
						{
							mEntryH.ValidationContext=null;
						}
					}
				}
				validation.Start("HI");
				{
					bool? hi=EntryHI;
				}
				validation.Start("OS");
				{
					IList<string> os=EntryOS;
					if(os!=null)
					{
						int count=os.Count;
						try
						{
							mEntryOS.ValidationContext=ValidationContext;
							for(int i=0;i<count;i++)
							{
								// OS items are read only so that conversion errors surface; their
								// values are not checked.
								string item=os[i];
							}
						}
						finally
						{
							mEntryOS.ValidationContext=null;
						}
					}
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
		///  (Optional) The type of PDF object that this dictionary describes.
		///</summary>
		public string EntryType
		{
			get{return GetName("Type");}
			set{SetName("Type",value);}
		}
		/// <summary>
		/// (Required) A string identifying the software.
		/// </summary>
		public string EntryU
		{
			get{return GetString("U");}
			set{SetString("U",value);}
		}
		/// <summary>
		/// (Optional) An "AtomicArrayElement" of non-negative integers giving version numbers of the software.
		///</summary>
		public IList<int> EntryL
		{
			get
			{
				if(mEntryL==null)
					mEntryL=base.GetAtomicArrayElement<int>("L",false,AtomicTypes.Numbers);
				return mEntryL;
			}
			// The current cache is passed to the base setter, which returns the wrapper to keep
			// for later reads.
			set{mEntryL=base.SetAtomicArrayElement<int>("L",AtomicTypes.Numbers,mEntryL,value);}
		}
		/// <summary>
		/// (Optional; meaningful only if L is present) A boolean qualifying L.
		///</summary>
		public bool? EntryLI
		{
			get{return GetBool("LI");}
			set{SetBool("LI",value);}
		}
		/// <summary>
		/// (Optional) An "AtomicArrayElement" of non-negative integers giving version numbers of the software.
		///</summary>
		public IList<int> EntryH
		{
			get
			{
				if(mEntryH==null)
					mEntryH=base.GetAtomicArrayElement<int>("H",false,AtomicTypes.Numbers);
				return mEntryH;
			}
			set{mEntryH=base.SetAtomicArrayElement<int>("H",AtomicTypes.Numbers,mEntryH,value);}
		}
		/// <summary>
		///  (Optional; meaningful only if H is present) A boolean qualifying H.
		///</summary>
		public bool? EntryHI
		{
			get{return GetBool("HI");}
			set{SetBool("HI",value);}
		}
		/// <summary>
		/// (Optional) An "AtomicArrayElement" of strings identifying operating systems.
		///</summary>
		public IList<string> EntryOS
		{
			get
			{
				if(mEntryOS==null)
					mEntryOS=base.GetAtomicArrayElement<string>("OS",false,AtomicTypes.Strings);
				return mEntryOS;
			}
			set{mEntryOS=base.SetAtomicArrayElement<string>("OS",AtomicTypes.Strings,mEntryOS,value);}
		}

#region protected
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryL;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryH;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryOS;

		/// <summary>
		/// L, H and OS are the cached array wrappers. Resetting them makes the next get re-read the
		/// dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryL=null;
			mEntryH=null;
			mEntryOS=null;
		}
#endregion

	}
}
