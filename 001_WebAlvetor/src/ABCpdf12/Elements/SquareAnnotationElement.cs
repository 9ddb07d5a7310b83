/*
 * Wraps a PDF square annotation: a markup annotation whose Subtype must be the Square name. It
 * adds typed access to BS, IC, BE, RD and IT, and caches the four object-valued wrappers until
 * ClearCache. GetEntryVersion tags these keys from PDF 1.0 up to PDF 1.6, but only after the base
 * table has no answer. Validate checks Subtype and hands BS, BE and RD to their own Validate
 * methods. It also requires each IC component to lie between 0 and 1, lending the validation
 * context to the IC array while it loops.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SquareAnnotationElement"]/*' />	
	public class SquareAnnotationElement : MarkupAnnotationElement
	{
		#region Construction
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SquareAnnotationElement"]/Member[@name="DNEW"]/*' />
		public SquareAnnotationElement()
		{
			// Every constructor chains here, so the annotation starts as indirect and only
			// CreationOptions.Direct turns that off.
			Indirect = true;
		}
			
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCS"]/*' />
		public SquareAnnotationElement(Atom atom, IndirectObject host):this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCS0"]/*' />
		public SquareAnnotationElement(IndirectObject obj)	: this()
		{
			if(!Assign(obj))
				throw new ArgumentException("target");
		}

		/// <summary>
		/// Initializes a new instance of the SquareAnnotation class.
		/// </summary>
		/// <param name="relation">Parent-element from which nature of new element will be derived.</param>
		public SquareAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;

			// Creates the annotation in the parent's host. A null relation throws
			// NullReferenceException.
			Create(relation.Host);
		}		
		#endregion

		#region Public
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCLO"]/*' />
		public override object Clone()
		{
			return (SquareAnnotationElement)Element.Clone(this,Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only Subtype is added to the required list; the square-specific keys are not.
			entries.AddRange(new string[]{EntryKeys.Subtype});
		}
	
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCEV"]/*' />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// When the base returns Unknown, the switch decides. For example, IC yields PDF14, BE
			// and RD yield PDF15, IT yields PDF16, and a key in neither table stays Unknown.
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.Unknown)
				return ret;
			switch(entry)
			{					
				case EntryKeys.Subtype: ret = PDFVersion.PDF10; break;
				case EntryKeys.BS: ret = PDFVersion.PDF10; break;
				case EntryKeys.IC: ret = PDFVersion.PDF14; break;
				case EntryKeys.BE: ret = PDFVersion.PDF15; break;
				case EntryKeys.RD: ret = PDFVersion.PDF15; break;
				case EntryKeys.IT: ret = PDFVersion.PDF16; break;
			}
			return ret;
		}

		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SquareAnnotationElement"]/Member[@name="V"]/*' />
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
			{
				validation.Start(EntryKeys.Subtype);
				string val = EntrySubtype;
				if(val == null)
					validation.ReportMissingRequiredEntry();
				// Subtype must equal the Square name constant, and any other non-null value is
				// reported.
				if(val != null&&val!=WebAlvetor.ABCpdf12.Atoms.Name.Square)
					validation.ReportIncorrectEntryValue(val);
			}
			{
				validation.Start(EntryKeys.BS);
				BorderStyleElement val = EntryBS;
				// BS, BE and RD are optional. Each is validated by its own rules only when
				// present.
				if(val!=null)
					val.Validate(validation);
			}
			{
				validation.Start(EntryKeys.IC);
				IList<double> val = EntryIC;
				// An absent IC array skips the component checks entirely.
				if(val!=null)
				{
					int cnt = val.Count;
					try
					{
						// mEntryIC is the same cached array as val, because the getter has just
						// filled it. The finally block clears the borrowed context even if reading
						// a component throws.
						mEntryIC.ValidationContext = ValidationContext;
						for(int cx = 0;cx<cnt;cx++)
						{
							// Each component is checked on its own. For IC [0, 0.5, 1.2] only 1.2
							// is reported, and for [-0.1] the negative value is reported.
							double v=val[cx];
							if(v<0)
								validation.ReportIncorrectEntryValue(v.ToString());
							if(v>1)
								validation.ReportIncorrectEntryValue(v.ToString());
						}
					}
					finally
					{
						mEntryIC.ValidationContext = null;
					}
				}
			}
			{
				validation.Start(EntryKeys.BE);
				BorderEffectElement val = EntryBE;
				if(val!=null)
					val.Validate(validation);
			}
			{
				validation.Start(EntryKeys.RD);
				RectangleElement val = EntryRD;
				if(val!=null)
					val.Validate(validation);
			}
			{
				validation.Start(EntryKeys.IT);
				// IT is started and read, but no rule is applied to its value.
				string val = EntryIT;
			}
			}
			catch(Exception error)
			{
			    validation.ReportException(this,error);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion Public		

		#region Properties
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SquareAnnotationElement"]/Member[@name="PBS"]/*' />
        public BorderStyleElement EntryBS
        {
            get
            {
                if (mEntryBS == null)
                    mEntryBS = GetElement<BorderStyleElement>(EntryKeys.BS, false);
                return mEntryBS;
            }
            set { mEntryBS = SetElement(EntryKeys.BS, false, null, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SquareAnnotationElement"]/Member[@name="PIC"]/*' />
        public IList<double> EntryIC
        {
            get
            {
                // IC is read as an array of numbers through AtomicTypes.Numbers and cached. A null
                // result is not cached.
                if (mEntryIC == null)
                    mEntryIC = GetAtomicArrayElement<double>(EntryKeys.IC, false, AtomicTypes.Numbers);
                return mEntryIC;
            }
            // The current cached array is passed along with the new value, and the returned
            // wrapper replaces the cache.
            set { mEntryIC = SetAtomicArrayElement<double>(EntryKeys.IC, AtomicTypes.Numbers, mEntryIC, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SquareAnnotationElement"]/Member[@name="PBE"]/*' />
        public BorderEffectElement EntryBE
        {
            get
            {
                if (mEntryBE == null)
                    mEntryBE = GetElement<BorderEffectElement>(EntryKeys.BE, false);
                return mEntryBE;
            }
            set { mEntryBE = SetElement(EntryKeys.BE, false, null, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SquareAnnotationElement"]/Member[@name="PRD"]/*' />
        public RectangleElement EntryRD
        {
            get
            {
                if (mEntryRD == null)
                    mEntryRD = GetElement<RectangleElement>(EntryKeys.RD, false);
                return mEntryRD;
            }
            set { mEntryRD = SetElement(EntryKeys.RD, false, null, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SquareAnnotationElement"]/Member[@name="XPropertyDoc"]/*' />
        public override string EntryIT
        {
            // This property overrides one from the base class. IT is stored as a PDF name and is
            // never cached.
            get { return GetName(EntryKeys.IT); }
            set
            {
                SetName(EntryKeys.IT, value);
            }
        }
		#endregion
		#region Cache
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCC"]/*' />
		public override void ClearCache()
		{
			// All four cached wrappers are reset. IT is never cached, so it needs no reset.
			base.ClearCache();
			mEntryBS = null;
			mEntryIC = null;
			mEntryBE = null;
			mEntryRD = null;
		}
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SquareAnnotationElement"]/Member[@name="PBS"]/*' />
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SquareAnnotationElement"]/Member[@name="PIC"]/*' />
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SquareAnnotationElement"]/Member[@name="PBE"]/*' />
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderEffectElement mEntryBE;
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SquareAnnotationElement"]/Member[@name="PRD"]/*' />
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRD;
		#endregion
	}
}
