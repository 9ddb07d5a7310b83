using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// RedactionAnnotationElement class wrapper.
	/// </summary>
	public class RedactionAnnotationElement : AnnotationElement
	{	
		/// <summary>
		/// Initializes a new instance of the <see cref="RedactionAnnotationElement"/> class.
		/// </summary>
		public RedactionAnnotationElement () : base () { Indirect = true; }
		/// <summary>
		/// Initializes a new instance of the <see cref="RedactionAnnotationElement"/> class. Associate this Element with an existing Atom.
		/// </summary>
		/// <param name="atom">The native PDF specification dictionary that this element encapsulates.</param>
		/// <param name="host">The owner of the contents of this <b>Dictionary</b>.</param> 
		public RedactionAnnotationElement (Atom atom, IndirectObject host) : this () 
		{ 
			// Assign returns false when the atom cannot back this element, and the constructor
			// throws instead.
			if (!Assign (atom, host)) 
				throw new ArgumentException (IndirectObject.kAssignArgumentError);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RedactionAnnotationElement"/> class. Associate this Element with an object.
		/// </summary>
		/// <param name="obj">An indirect object that this element encapsulates.</param>
		public RedactionAnnotationElement (IndirectObject obj) : this () 
		{ 
			if (!Assign (obj)) 
				throw new ArgumentException (IndirectObject.kIndirectConstructArgumentError);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RedactionAnnotationElement"/> class. Associate this Element with a hosting object.
		/// </summary>
		/// <param name="relation">Another <see cref="Element"/> residing in the object soup that will embed this Element.</param>
		/// <param name="options">Indirectly associate this element or not.</param>
		public RedactionAnnotationElement (Element relation, CreationOptions options = CreationOptions.Default) : this ()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create (relation.Host); 
		}
		/// <summary>Clones the Element, but not the underlying PDF Object inside.</summary>
		/// <returns>Returns a copy of the Element.</returns>
		public override object Clone ()
		{
			return Clone<RedactionAnnotationElement>(this, Indirect);
		}
		/// <summary>Adds required entries.</summary>
		/// <param name="entries"></param>
		internal override void GetRequiredEntries (List<string> entries)
		{
			base.GetRequiredEntries (entries);
			// Subtype and DA are required; Validate reports Subtype missing but never checks
			// whether DA is present.
			entries.AddRange (new string[] {kSubtype, kDA});
		}
		/// <summary>Return the PDF version associated with this entry</summary>
		/// <param name="entry"></param>
		public override PDFVersion GetEntryVersion (string entry)
		{
			PDFVersion pdfVersion = base.GetEntryVersion (entry);
			// A base version other than None wins; every entry listed here maps to PDF 1.0.
			if (pdfVersion != PDFVersion.None) return pdfVersion;
			switch (entry)
			{
				case kSubtype: pdfVersion = PDFVersion.PDF10; break;
				case kQuadPoints: pdfVersion = PDFVersion.PDF10; break;
				case kIC: pdfVersion = PDFVersion.PDF10; break;
				case kRO: pdfVersion = PDFVersion.PDF10; break;
				case kOverlayText: pdfVersion = PDFVersion.PDF10; break;
				case kRepeat: pdfVersion = PDFVersion.PDF10; break;
				case kDA: pdfVersion = PDFVersion.PDF10; break;
				case kQ: pdfVersion = PDFVersion.PDF10; break;
			}
			return pdfVersion;
		}
		/// <summary>Tests whether the element is a well formed PDF/X element.</summary>
		/// <param name="validation"></param>
		public override void Validate (Validation validation)
		{
			try 
			{
				if (!validation.Start (this))
					return;
				base.Validate (validation);
				ValidationContext = validation;

				validation.Start (kSubtype);
				switch (EntrySubtype)
				{
				case kRedact: break;
				// Unlike the measure dictionary, a missing Subtype is reported because the
				// annotation cannot be identified without it.
				case null: validation.ReportMissingRequiredEntry (); break; 
				default: validation.ReportIncorrectEntryValue (EntrySubtype); break;
				}

				validation.Start (kQuadPoints);
				IList<double> entryQuadpoints = EntryQuadPoints;
				if (entryQuadpoints != null)
				{
					int cnt = entryQuadpoints.Count;
					try
					{
						mEntryQuadPoints.ValidationContext = ValidationContext;
						for (int n = 0 ; n < cnt ; n++)
						{
							_ = entryQuadpoints [n];
						}
					}
					finally
					{
						mEntryQuadPoints.ValidationContext = null;
					}
				}

				validation.Start (kIC);
				IList<double> entryIC = EntryIC;
				if (entryIC != null)
				{
					int cnt = entryIC.Count;
					// IC holds a colour with exactly three components, each in the range 0 to 1;
					// for example 0.5 passes and 1.2 is reported.
					if (cnt != 3)
						validation.ReportIncorrectNumberOfEntries (3, cnt);
					try
					{
						mEntryIC.ValidationContext = ValidationContext;
						for (int n = 0 ; n < cnt ; n++)
						{
							double dbl = entryIC [n];
							if (dbl < 0.0)
								validation.ReportIncorrectEntryValue (dbl.ToString ());
							if (dbl > 1.0)
								validation.ReportIncorrectEntryValue (dbl.ToString ());
						}
					}
					finally
					{
						mEntryIC.ValidationContext = null;
					}
				}

				validation.Start (kRO);
				FormXObjectElement entryRO = EntryRO;
				if (entryRO != null)
				{
					// RO must be an indirect object; a direct dictionary is reported, and it is
					// still validated below.
					if (entryRO.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject ();
					entryRO.Validate (validation);
				}
				
				validation.Start (kOverlayText);
				string entryOverlayText = EntryOverlayText;
				
				validation.Start (kRepeat);
				bool? entryRepeat = EntryRepeat;
				
				validation.Start (kDA);
				string entryDA = EntryDA;
				
				validation.Start (kQ);
				int? entryQ = EntryQ;
				// Q is only accepted in the range 0 to 2; a missing Q compares false both times
				// and passes.
				if (entryQ < 0)
					validation.ReportIncorrectEntryValue (entryQ.ToString ());
				if (entryQ > 2)
					validation.ReportIncorrectEntryValue (entryQ.ToString ());
			}
			catch (Exception ex) { validation.ReportException (this, ex); }
			finally { ValidationContext = null; validation.Finish (this); }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryQuadPoints;
		public IList<double> EntryQuadPoints
		{
			get
			{
				if (mEntryQuadPoints == null)
					mEntryQuadPoints = GetAtomicArrayElement<double> (RedactionAnnotationElement.kQuadPoints, false, AtomicTypes.Numbers);
				return mEntryQuadPoints;
			}
			set
			{
				mEntryQuadPoints = SetAtomicArrayElement (RedactionAnnotationElement.kQuadPoints, AtomicTypes.Numbers, mEntryQuadPoints, value);
			}
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		public IList<double> EntryIC
		{
			get
			{
				if (mEntryIC == null)
					mEntryIC = GetAtomicArrayElement<double> (RedactionAnnotationElement.kIC, false, AtomicTypes.Numbers);
				return mEntryIC;
			}
			set
			{
				mEntryIC = SetAtomicArrayElement (RedactionAnnotationElement.kIC, AtomicTypes.Numbers, mEntryIC, value);
			}
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryRO;
		public FormXObjectElement EntryRO
		{
			get
			{
				if (mEntryRO == null)
					mEntryRO = GetElement<FormXObjectElement> (RedactionAnnotationElement.kRO, true, null);
				return mEntryRO;
			}
			set
			{
				mEntryRO = SetElement<FormXObjectElement> (RedactionAnnotationElement.kRO, true, null, value);
			}
		}
		public string EntryOverlayText
		{
			get {return GetString (kOverlayText);}
			set {SetString (kOverlayText, value);}
		}
		public bool? EntryRepeat
		{
			get {return GetBool (kRepeat);}
			set {SetBool (kRepeat, value);}
		}
		public string EntryDA
		{
			get {return GetString (kDA);}
			set {SetString (kDA, value);}
		}
		public int? EntryQ
		{
			get {return GetNum (kQ);}
			set {SetNum (kQ, value);}
		}
		/// <summary>Resets the cache, forcing a re-parse of the associated atom [in the case of Elements in a soups].</summary>
		public override void ClearCache ()
		{
			base.ClearCache ();
			mEntryQuadPoints = null;
			mEntryIC = null;
			mEntryRO = null;
		}
	}
}
