using System;
using System.Collections.Generic;
using System.Diagnostics;

using atom = WebAlvetor.ABCpdf14.Atoms;
using em = WebAlvetor.ABCpdf14.Elements.ElementFactories;

namespace WebAlvetor.ABCpdf14.Elements
{
    public class ReferenceElement : Element
    {
    #region Member Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPage;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
    
    #endregion // Member Fields

    #region Constructors
    
		/// <summary>
		/// Initializes a new ReferenceElement.
		/// </summary>
		public ReferenceElement() : base()
		{
		}
        
		/// <summary>
		/// Initializes a new ReferenceElement wrapping an existing Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">The Atom to attach to this ReferenceElement.</param>
		/// <param name="host">The IndirectObject to attach to this ReferenceElement.</param>
		public ReferenceElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
        
        /// <summary>
		/// Initializes a new ReferenceElement wrapping Atom in the direct case, or
		/// the Atom of the target of an IndirectObject in the indirect case.
		/// </summary>
		/// <param name="obj">The IndirectObject (direct or indirect) to attach to this ReferenceElement.</param>
		public ReferenceElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
        
        /// <summary>
		/// Initializes a new ReferenceElement that will belong to a particular Document.
		/// </summary>
		/// <param name="relation">Another Element belonging to the parent Document.</param>
		/// <param name="options">CreationOptions.Default, Indirect or Direct.</param>
		public ReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options==CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options==CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// A reference is only valid when wrapping a dictionary; any other atom type makes
			// Assign fail and the constructors throw.
			return base.Assign(atom, host) && Atom is atom::DictAtom;
		}

		#endregion // Constructors

		#region ICloneable Interface

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		
		#endregion // ICloneable Interface

		#region Internal Accessors

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512980394), am.bkj(1512994332) });
		}

		#endregion // Internal Accessors
        
		#region Methods (3)

		// Public Methods (3) 
        
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver=base.GetEntryVersion(entry);
			if (ver!=PDFVersion.None)
			{
				return ver;
			}
			if (entry == am.bkj(1512980394))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512994332))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512997238))
			{
                    ver=PDFVersion.PDF10;
			}
			return ver;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate (validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512980394));
FileSpecificationElement t0 = EntryF;
				if (t0 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (t0 != null)
				{
					t0.Validate(validation);
				}
				validation.Start(am.bkj(1512994332));
Element t1 = EntryPage;
				if (t1 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (t1 != null)
				{
					{
						// The page may be a number or a string; both forms are read here only to
						// touch the value, and no range or format is checked.
						if (t1.Atom is atom::NumAtom)
						{
string t3 = ((atom::NumAtom)t1.Atom).Num.ToString();
						}
					}
					{
						if (t1.Atom is atom::StringAtom)
						{
string t3 = ((atom::StringAtom)t1.Atom).Text;
						}
					}
				}
				validation.Start(am.bkj(1512997238));
IList<string> t4 = EntryID;
				if (t4 != null)
				{
					int kNumLimit = t4.Count;
					// The identifier array must hold exactly two strings; other counts are
					// reported but still read.
					if (kNumLimit!=2)
					{
						validation.ReportIncorrectNumberOfEntries(2, kNumLimit);
					}
					try
					{
						mEntryID.ValidationContext = ValidationContext;
						for (int k = 0; k < kNumLimit; k++)
						{
							_ = t4[k];
						}
						}
					finally
					{ 
						mEntryID.ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Methods

        #region DocumentObjectModel

        /// <summary>
		/// Identify the referenced PDF document.
		/// </summary>
		public FileSpecificationElement EntryF
		{
			get
			{
                    if (mEntryF==null)
                    {
						mEntryF=GetElement<FileSpecificationElement>(am.bkj(1512980394), false, em.FileSpecificationFactory);
                    }
                    return mEntryF;
			}
			set
			{
                    mEntryF=SetElement<FileSpecificationElement>(am.bkj(1512980394), false, em.FileSpecificationFactory, value);
			}
		}

        /// <summary>
		/// The page within the referenced PDF to which to link.
		/// </summary>
		public Element EntryPage
		{
			get
			{
					if (mEntryPage==null)
					{
						// The raw atom, not the resolved one, is wrapped so the element keeps any
						// indirect reference; resolution only decides whether the type is
						// acceptable.
						atom::Atom theAtom = DictAtom[am.bkj(1512994332)];
						atom::Atom theRes = Host.Resolve(theAtom);
						// Any type other than number or string leaves the cache null, so such a
						// page entry reads as absent.
						if (theRes!=null)
						{
							if (theRes is WebAlvetor.ABCpdf14.Atoms.NumAtom)
							{
								mEntryPage=new Element(theAtom, Host);
							}
							else if (theRes is WebAlvetor.ABCpdf14.Atoms.StringAtom)
							{
								mEntryPage=new Element(theAtom, Host);
							}
						}
						}
					return mEntryPage;
			}
			set
			{
				if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.NumAtom)
				{
					mEntryPage=SetElement<Element>(am.bkj(1512994332), false, em.AutodetectFactory, value);
					return;
				}
				if (value != null && value.Atom is WebAlvetor.ABCpdf14.Atoms.StringAtom)
				{
					mEntryPage=SetElement<Element>(am.bkj(1512994332), false, em.AutodetectFactory, value);
					return;
				}
				// A value of any other atom type is still written; only reading filters the page
				// to numbers or strings.
				if (value != null) 
				{
					mEntryPage=SetElement<Element>(am.bkj(1512994332), false, em.AutodetectFactory, value);
				}
				else
				{
					// Setting null removes the key from the dictionary and clears the cache.
					mEntryPage=SetElement<Element>(am.bkj(1512994332), false, null, null);
				}
			}
		}

        /// <summary>
		/// (PDF 1.3) An array of two strings used to identify the previous and current versions of the file.
		/// </summary>
		public IList<string> EntryID
		{
			get
			{
                    if (mEntryID==null)
                    {
						mEntryID=GetAtomicArrayElement<string>(am.bkj(1512997238), false, AtomicTypes.Strings);
                    }
                    return mEntryID;
			}
			set
			{
                    mEntryID=SetAtomicArrayElement<string>(am.bkj(1512997238), AtomicTypes.Strings, mEntryID, value);
			}
		}

		#endregion DocumentObjectModel

		#region Other

		public override  void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryPage = null;
			mEntryID = null;
		}
		#endregion // Other
	}
}
