using System;
using System.Collections.Generic;
using System.Diagnostics;

using atom = WebAlvetor.ABCpdf14.Atoms;
using em = WebAlvetor.ABCpdf14.Elements.ElementFactories;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The redaction annotation redacts elements permanently from pages.
	/// </summary>
    public class RedactionAnnotationElement : MarkupAnnotationElement
    {
    #region Member Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryQuadPoints;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryRO;
    
    #endregion // Member Fields

    #region Constructors
    
		/// <summary>
		/// Initializes a new RedactionAnnotationElement.
		/// </summary>
		public RedactionAnnotationElement() : base()
		{
			// Annotations of this kind are created indirect by default; the relation constructor
			// can still force them direct.
			Indirect=true;
		}
        
		/// <summary>
		/// Initializes a new RedactionAnnotationElement wrapping an existing Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">The Atom to attach to this RedactionAnnotationElement.</param>
		/// <param name="host">The IndirectObject to attach to this RedactionAnnotationElement.</param>
		public RedactionAnnotationElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
        
        /// <summary>
		/// Initializes a new RedactionAnnotationElement wrapping Atom in the direct case, or
		/// the Atom of the target of an IndirectObject in the indirect case.
		/// </summary>
		/// <param name="obj">The IndirectObject (direct or indirect) to attach to this RedactionAnnotationElement.</param>
		public RedactionAnnotationElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
        
        /// <summary>
		/// Initializes a new RedactionAnnotationElement that will belong to a particular Document.
		/// </summary>
		/// <param name="relation">Another Element belonging to the parent Document.</param>
		/// <param name="options">CreationOptions.Default, Indirect or Direct.</param>
		public RedactionAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// Subtype and DA are both required here, in addition to what the markup annotation
			// base requires.
			entries.AddRange(new string[] { am.bkj(1512964490), am.bkj(1513010233) });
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
			if (entry == am.bkj(1512964490))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513008471))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512992593))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513019706))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513019699))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513005894))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513010233))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513010179))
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
				validation.Start(am.bkj(1512964490));
string t4 = EntrySubtype;
				// Subtype is required for this annotation, so absence is reported as well as a
				// wrong value.
				if (t4 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (t4 != am.bkj(1513009315) && t4 != null)
				{
					validation.ReportIncorrectEntryValue(t4);
				}
				validation.Start(am.bkj(1513008471));
IList<double> t5 = EntryQuadPoints;
				if (t5 != null)
				{
					int kNumLimit = t5.Count;
					try
					{
						mEntryQuadPoints.ValidationContext = ValidationContext;
						for (int k = 0; k < kNumLimit; k++)
						{
							_ = t5[k];
						}
						}
					finally
					{ 
						mEntryQuadPoints.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512992593));
IList<double> t6 = EntryIC;
				if (t6 != null)
				{
					int kNumLimit = t6.Count;
					if (kNumLimit!=3)
					{
						validation.ReportIncorrectNumberOfEntries(3, kNumLimit);
					}
					try
					{
						mEntryIC.ValidationContext = ValidationContext;
						for (int k = 0; k < kNumLimit; k++)
						{
							double item = t6[k];
							// Each colour component must lie in 0.0 to 1.0; a value outside either
							// bound gets its own report, so one item yields at most one.
							if (item < 0.0)
							{
								validation.ReportIncorrectEntryValue(item.ToString());
							}
							if (item > 1.0)
							{
								validation.ReportIncorrectEntryValue(item.ToString());
							}
						}
						}
					finally
					{ 
						mEntryIC.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513019706));
FormXObjectElement t7 = EntryRO;
				if (t7 != null)
				{
					// The appearance form must be stored as an indirect object; a direct one is
					// reported but still validated.
					if (t7.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					t7.Validate(validation);
				}
				validation.Start(am.bkj(1513019699));
string t8 = EntryOverlayText;
				validation.Start(am.bkj(1513005894));
bool? t9 = EntryRepeat;
				validation.Start(am.bkj(1513010233));
string t10 = EntryDA;
				validation.Start(am.bkj(1513010179));
int? t11 = EntryQ;
				// A null Q compares false against both bounds, so absence passes; otherwise only
				// 0, 1 and 2 are accepted, for example 3 is reported.
				if (t11 < 0)
				{
					validation.ReportIncorrectEntryValue(t11.ToString());
				}
				if (t11 > 2)
				{
					validation.ReportIncorrectEntryValue(t11.ToString());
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
		/// An array of 8 × n numbers specifying the coordinates of n quadrilaterals in default user space.
		/// </summary>
		public IList<double> EntryQuadPoints
		{
			get
			{
                    if (mEntryQuadPoints==null)
                    {
						mEntryQuadPoints=GetAtomicArrayElement<double>(am.bkj(1513008471), false, AtomicTypes.Numbers);
                    }
                    return mEntryQuadPoints;
			}
			set
			{
                    mEntryQuadPoints=SetAtomicArrayElement<double>(am.bkj(1513008471), AtomicTypes.Numbers, mEntryQuadPoints, value);
			}
		}

        /// <summary>
		/// (Optional) An array of three numbers in the range 0.0 to 1.0 specifying 
		/// the components, in the DeviceRGB colour space, of a colour 
		/// with which to fill the underlying content after the content has been removed.
		/// </summary>
		public IList<double> EntryIC
		{
			get
			{
                    if (mEntryIC==null)
                    {
						mEntryIC=GetAtomicArrayElement<double>(am.bkj(1512992593), false, AtomicTypes.Numbers);
                    }
                    return mEntryIC;
			}
			set
			{
                    mEntryIC=SetAtomicArrayElement<double>(am.bkj(1512992593), AtomicTypes.Numbers, mEntryIC, value);
			}
		}

        /// <summary>
		/// A form XObject that shall be used as custom appearance for the content marked for redaction.
		/// </summary>
		public FormXObjectElement EntryRO
		{
			get
			{
                    if (mEntryRO==null)
                    {
						// The true argument here asks for the form as a stream object rather than
						// a plain dictionary, matching the indirect rule in Validate.
						mEntryRO=GetElement<FormXObjectElement>(am.bkj(1513019706), true, null);
                    }
                    return mEntryRO;
			}
			set
			{
                    mEntryRO=SetElement<FormXObjectElement>(am.bkj(1513019706), true, null, value);
			}
		}

        /// <summary>
		/// A text string to be displayed over the redaction region. 
		/// If the text is not of sufficient length the string may be 
		/// repeated as necessary to fill the redaction area.
		/// </summary>
		public string EntryOverlayText
		{
			get
			{
				return GetString(am.bkj(1513019699));
			}
			set
			{
                SetString(am.bkj(1513019699), value);
			}
		}

        /// <summary>
		/// A boolean indicating whether the Overlay Text will repeat to fit the area, default is false.
		/// </summary>
		public bool? EntryRepeat
		{
			get
			{
				return GetBool(am.bkj(1513005894));
			}
			set
			{
                SetBool(am.bkj(1513005894), value);
			}
		}

        /// <summary>
		/// A byte string specifying resources for Overlay Text.
		/// </summary>
		public string EntryDA
		{
			get
			{
				return GetString(am.bkj(1513010233));
			}
			set
			{
                SetString(am.bkj(1513010233), value);
			}
		}

        /// <summary>
		/// Text justification for Overlay Text. 0 left, 1 center, 2 right.
		/// </summary>
		public int? EntryQ
		{
			get
			{
				return GetNum(am.bkj(1513010179));
			}
			set
			{
                SetNum(am.bkj(1513010179), value);
			}
		}

		#endregion DocumentObjectModel

		#region Other

		public override  void ClearCache()
		{
			base.ClearCache();
			mEntryQuadPoints = null;
			mEntryIC = null;
			mEntryRO = null;
		}
		#endregion // Other
	}
}
