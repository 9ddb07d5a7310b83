using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// RectilinearMeasureElement class wrapper.
	/// </summary>
	public class RectilinearMeasureElement : MeasureElement
	{	
		/// <summary>
		/// Initializes a new instance of the <see cref="RectilinearMeasureElement"/> class.
		/// </summary>
		public RectilinearMeasureElement () : base () {}
		/// <summary>
		/// Initializes a new instance of the <see cref="RectilinearMeasureElement"/> class. Associate this Element with an existing Atom.
		/// </summary>
		/// <param name="atom">The native PDF specification dictionary that this element encapsulates.</param>
		/// <param name="host">The owner of the contents of this <b>Dictionary</b>.</param> 
		public RectilinearMeasureElement (Atom atom, IndirectObject host) : this () 
		{ 
			// Assign returns false when the atom cannot back this element; the constructor turns
			// that into an ArgumentException rather than leaving an unbound wrapper.
			if (!Assign (atom, host)) 
				throw new ArgumentException (IndirectObject.kAssignArgumentError);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RectilinearMeasureElement"/> class. Associate this Element with an object.
		/// </summary>
		/// <param name="obj">An indirect object that this element encapsulates.</param>
		public RectilinearMeasureElement (IndirectObject obj) : this () 
		{ 
			if (!Assign (obj)) 
				throw new ArgumentException (IndirectObject.kIndirectConstructArgumentError);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RectilinearMeasureElement"/> class. Associate this Element with a hosting object.
		/// </summary>
		/// <param name="relation">Another <see cref="Element"/> residing in the object soup that will embed this Element.</param>
		/// <param name="options">Indirectly associate this element or not.</param>
		public RectilinearMeasureElement (Element relation, CreationOptions options = CreationOptions.Default) : this ()
		{
			// Only an explicit Indirect or Direct option overrides the current setting;
			// CreationOptions.Default leaves Indirect as the base constructor set it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new dictionary is created in the same host as the relation element, so the two
			// share one object soup.
			Create (relation.Host); 
		}
		/// <summary>Clones the Element, but not the underlying PDF Object inside.</summary>
		/// <returns>Returns a copy of the Element.</returns>
		public override object Clone ()
		{
			// Only the wrapper is copied; the clone and the original refer to the same underlying
			// PDF object.
			return Clone<RectilinearMeasureElement>(this, Indirect);
		}
		/// <summary>Adds required entries.</summary>
		/// <param name="entries"></param>
		internal override void GetRequiredEntries (List<string> entries)
		{
			base.GetRequiredEntries (entries);
			// X, D and A are also reported missing by Validate when absent, but Y is listed here
			// as required while Validate never reports it missing.
			entries.AddRange (new string[] {kR, kX, kY, kD, kA});
		}
		/// <summary>Return the PDF version associated with this entry</summary>
		/// <param name="entry"></param>
		public override PDFVersion GetEntryVersion (string entry)
		{
			PDFVersion pdfVersion = base.GetEntryVersion (entry);
			// A version the base class knows wins, so the switch below only applies
			// when the base has no answer.
			if (pdfVersion != PDFVersion.None) return pdfVersion;
			// Every entry of this dictionary maps to PDF 1.0.
			switch (entry)
			{
				case kR: pdfVersion = PDFVersion.PDF10; break;
				case kX: pdfVersion = PDFVersion.PDF10; break;
				case kY: pdfVersion = PDFVersion.PDF10; break;
				case kD: pdfVersion = PDFVersion.PDF10; break;
				case kA: pdfVersion = PDFVersion.PDF10; break;
				case kT: pdfVersion = PDFVersion.PDF10; break;
				case kS: pdfVersion = PDFVersion.PDF10; break;
				case kO: pdfVersion = PDFVersion.PDF10; break;
				case kCYX: pdfVersion = PDFVersion.PDF10; break;
				case kType: pdfVersion = PDFVersion.PDF10; break;
				case kSubtype: pdfVersion = PDFVersion.PDF10; break;
			}
			return pdfVersion;
		}
		/// <summary>Tests whether the element is a well formed PDF/X element.</summary>
		/// <param name="validation"></param>
		public override void Validate (Validation validation)
		{
			try 
			{
				// Start returning false stops validation early; the finally block still runs and
				// calls Finish.
				if (!validation.Start (this))
					return;
				base.Validate (validation);
				// ValidationContext is set after base.Validate so the base sees its own context;
				// it is cleared in the finally block.
				ValidationContext = validation;

				validation.Start (kType);
				switch (EntryType)
				{
				case kMeasure: break;
				// Type and Subtype are optional here: absent values pass, only a value other than
				// Measure or RL is reported.
				case null: break;
				default: validation.ReportIncorrectEntryValue (EntryType); break;
				}

				validation.Start (kSubtype);
				switch (EntrySubtype)
				{
				case kRL: break; 
				case null: break; 
				default: validation.ReportIncorrectEntryValue (EntrySubtype); break;
				}
								
				validation.Start (kR);
				if (EntryR == null)
					validation.ReportMissingRequiredEntry ();

				validation.Start (kX);
				ArrayElement<NumberFormatElement> entryX = EntryX;
				if (entryX == null)
					validation.ReportMissingRequiredEntry ();
				if (entryX != null)
				{
					int cnt = entryX.Count;
					try
					{
						// Each array gets the context only while its items are validated and loses
						// it in the finally block, even if an item throws.
						mEntryX.ValidationContext = ValidationContext;
						for (int n = 0 ; n < cnt ; n++)
						{
							NumberFormatElement nfe = entryX [n];
							// Null items are skipped rather than reported.
							if (nfe != null)
								nfe.Validate (validation);
						}
					}
					finally
					{
						mEntryX.ValidationContext = null;
					}
				}
				
				validation.Start (kY);
				ArrayElement<NumberFormatElement> entryY = EntryY;
				if (entryY != null)
				{
					int cnt = entryY.Count;
					try
					{
						mEntryY.ValidationContext = ValidationContext;
						for (int n = 0 ; n < cnt ; n++)
						{
							NumberFormatElement nfe = entryY [n];
							if (nfe != null)
								nfe.Validate (validation);
						}
					}
					finally
					{
						mEntryY.ValidationContext = null;
					}
				}

				validation.Start (kD);
				ArrayElement<NumberFormatElement> entryD = EntryD;
				if (entryD == null)
					validation.ReportMissingRequiredEntry ();
				if (entryD != null)
				{
					int cnt = entryD.Count;
					try
					{
						mEntryD.ValidationContext = ValidationContext;
						for (int n = 0 ; n < cnt ; n++)
						{
							NumberFormatElement nfe = entryD [n];
							if (nfe != null)
								nfe.Validate (validation);
						}
					}
					finally
					{
						mEntryD.ValidationContext = null;
					}
				}

				validation.Start (kA);
				ArrayElement<NumberFormatElement> entryA = EntryA;
				if (entryA == null)
					validation.ReportMissingRequiredEntry ();
				if (entryA != null)
				{
					int cnt = entryA.Count;
					try
					{
						mEntryA.ValidationContext = ValidationContext;
						for (int n = 0 ; n < cnt ; n++)
						{
							NumberFormatElement nfe = entryA [n];
							if (nfe != null)
								nfe.Validate (validation);
						}
					}
					finally
					{
						mEntryA.ValidationContext = null;
					}
				}
				
				validation.Start (kT);
				ArrayElement<NumberFormatElement> entryT = EntryT;
				if (entryT != null)
				{
					int cnt = entryT.Count;
					try
					{
						mEntryT.ValidationContext = ValidationContext;
						for (int n = 0 ; n < cnt ; n++)
						{
							NumberFormatElement nfe = entryT [n];
							if (nfe != null)
								nfe.Validate (validation);
						}
					}
					finally
					{
						mEntryT.ValidationContext = null;
					}
				}

				validation.Start (kS);
				ArrayElement<NumberFormatElement> entryS = EntryS;
				if (entryS != null)
				{
					int cnt = entryS.Count;
					try
					{
						mEntryS.ValidationContext = ValidationContext;
						for (int n = 0 ; n < cnt ; n++)
						{
							NumberFormatElement nfe = entryS [n];
							if (nfe != null)
								nfe.Validate (validation);
						}
					}
					finally
					{
						mEntryS.ValidationContext = null;
					}
				}
				
				validation.Start (kO);
				IList<double> entryO = EntryO;
				if (entryO != null)
				{
					int cnt = entryO.Count;
					// O is expected to hold exactly two numbers; any other count is reported, but
					// the items are still read.
					if (cnt != 2)
						validation.ReportIncorrectNumberOfEntries (2, cnt);
					try
					{
						mEntryO.ValidationContext = ValidationContext;
						for (int n = 0 ; n < cnt ; n++)
						{
							// The value is read only so that a bad item can surface through the
							// validation context or the catch below.
							double dbl = entryO [n];
						}
					}
					finally
					{
						mEntryO.ValidationContext = null;
					}
				}

				validation.Start (kCYX);
				// Reading CYX checks only that it can be read as a number; any value is accepted.
				double? cyx = EntryCYX;
			}
			catch (Exception ex) { validation.ReportException (this, ex); }
			finally { ValidationContext = null; validation.Finish (this); }
		}

		/// <summary>R entry.</summary>
		public string EntryR
		{
			get {return GetString (kR);}
			set {SetString (kR, value);}
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryX;
		/// <summary>X entry.</summary>
		public ArrayElement<NumberFormatElement> EntryX
		{
			get
			{
				if (mEntryX == null)
					mEntryX = GetArrayElement<NumberFormatElement> (RectilinearMeasureElement.kX, false, false, false, null);
				return mEntryX;
			}
			set
			{
				// The setter caches what SetArrayElement returns, so the cache always matches the
				// written entry.
				mEntryX = SetArrayElement<NumberFormatElement> (RectilinearMeasureElement.kX, false, false, false, null, value);
			}
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryY;
		/// <summary>Y entry.</summary>
		public ArrayElement<NumberFormatElement> EntryY
		{
			get
			{
				if (mEntryY == null)
					mEntryY = GetArrayElement<NumberFormatElement> (RectilinearMeasureElement.kY, false, false, false, null);
				return mEntryY;
			}
			set
			{
				mEntryY = SetArrayElement<NumberFormatElement> (RectilinearMeasureElement.kY, false, false, false, null, value);
			}
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryD;
		/// <summary>D entry.</summary>
		public ArrayElement<NumberFormatElement> EntryD
		{
			get
			{
				if (mEntryD == null)
					mEntryD = GetArrayElement<NumberFormatElement> (RectilinearMeasureElement.kD, false, false, false, null);
				return mEntryD;
			}
			set
			{
				mEntryD = SetArrayElement<NumberFormatElement> (RectilinearMeasureElement.kD, false, false, false, null, value);
			}
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryA;
		/// <summary>A entry.</summary>
		public ArrayElement<NumberFormatElement> EntryA
		{
			get
			{
				if (mEntryA == null)
					mEntryA = GetArrayElement<NumberFormatElement> (RectilinearMeasureElement.kA, false, false, false, null);
				return mEntryA;
			}
			set
			{
				mEntryA = SetArrayElement<NumberFormatElement> (RectilinearMeasureElement.kA, false, false, false, null, value);
			}
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryT;
		/// <summary>T entry.</summary>
		public ArrayElement<NumberFormatElement> EntryT
		{
			get
			{
				if (mEntryT == null)
					mEntryT = GetArrayElement<NumberFormatElement> (RectilinearMeasureElement.kT, false, false, false, null);
				return mEntryT;
			}
			set
			{
				mEntryT = SetArrayElement<NumberFormatElement> (RectilinearMeasureElement.kT, false, false, false, null, value);
			}
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryS;
		/// <summary>S entry.</summary>
		public ArrayElement<NumberFormatElement> EntryS
		{
			get
			{
				if (mEntryS == null)
					mEntryS = GetArrayElement<NumberFormatElement> (RectilinearMeasureElement.kS, false, false, false, null);
				return mEntryS;
			}
			set
			{
				mEntryS = SetArrayElement<NumberFormatElement> (RectilinearMeasureElement.kS, false, false, false, null, value);
			}
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryO;
		/// <summary>O entry.</summary>
		public IList<double> EntryO
		{
			get
			{
				if (mEntryO == null)
					mEntryO = GetAtomicArrayElement<double> (RectilinearMeasureElement.kO, false, AtomicTypes.Numbers);
				return mEntryO;
			}
			set
			{
				// The current cached array is passed in so it can be updated or replaced together
				// with the entry.
				mEntryO = SetAtomicArrayElement (RectilinearMeasureElement.kO, AtomicTypes.Numbers, mEntryO, value);
			}
		}
		/// <summary>CYX entry.</summary>
		public double? EntryCYX
		{
			get
			{
				return GetReal (kCYX);
			}
			set
			{
				SetReal (kCYX, value);
			}
		}
		/// <summary>Resets the cache, forcing a re-parse of the associated atom [in the case of Elements in a soups].</summary>
		public override void ClearCache ()
		{
			// All cached array wrappers are dropped; R and CYX are not cached because their
			// getters read the dictionary each time.
			base.ClearCache ();
			mEntryX = null;
			mEntryY = null;
			mEntryD = null;
			mEntryA = null;
			mEntryT = null;
			mEntryS = null;
			mEntryO = null;
		}
	}
}
