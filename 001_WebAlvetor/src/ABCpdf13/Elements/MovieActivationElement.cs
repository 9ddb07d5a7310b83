/*
 * Wraps a PDF dictionary atom and gives typed get and set access to its Start, Duration, Rate,
 * Volume, ShowControls, Mode, Synchronous, FWScale and FWPosition entries. Start, Duration,
 * FWScale and FWPosition are read lazily into protected cache fields, and ClearCache drops those
 * fields; the other entries go to the dictionary on every access. Validate reads each entry in a
 * fixed order, calling validation.Start with the entry name before checking it, and reports values
 * outside their allowed ranges. GetEntryVersion gives each of these entries PDF10 plus the
 * PDF17Obsolescent flag.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
	public class MovieActivationElement : Element
	{
		#region Class: Variables
		/// <summary>
		/// Cache for Start: a plain Element when the resolved entry is a number or string, an array
		/// element when it is an array. While it stays null (entry absent or of another type), each
		/// read of EntryStart reads the dictionary again.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryStart;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryDuration;
		/// <summary>
		/// Filled by the EntryFWScale getter; Validate sets its ValidationContext only while it
		/// reads the items.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryFWScale;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFWPosition;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a MovieActivationElement in an unlinked state.
		/// </summary>
		public MovieActivationElement()
		{
		}

		/// <summary>
		/// Creates a MovieActivationElement from the given atom.
		/// </summary>
		/// <param name="atom">Atom to create element from.</param>
		/// <param name="host">The document that the atom will be part of.</param>
		public MovieActivationElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails when the base assignment fails or the assigned atom is not a DictAtom.
			if (!Assign(atom, host))
				throw new ArgumentException("Bad cast");
		}

		/// <summary>
		/// Creates a MovieActivationElement from the given IndirectObject. This is only 
		/// intended to be called by a derived class - for example, if you are deriving 
		/// a class for an XObject.
		/// </summary>
		/// <param name="obj">The indirect object to create from.</param>
		public MovieActivationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Bad cast");
		}

		/// <summary>
		/// Creates a MovieActivationElement for the given document, with the same type as the specified element. 
		/// </summary>
		/// <param name="relation">An element in the document you want the new one to be part of.</param>
		/// <param name="options">Options for MovieActivationElement.</param>
		public MovieActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default, Indirect keeps whatever value the parameterless
			// constructor left.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Element
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Short-circuit: the DictAtom test runs only after the base assignment succeeds.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			// The clone keeps this element's current Indirect setting.
			return Element.Clone<MovieActivationElement>(this, Indirect);
		}
		/// <summary>
		/// A nonzero base version gets PDF17Obsolescent ORed in, e.g. PDF10 becomes PDF10 |
		/// PDF17Obsolescent. Otherwise the switch decides, and names it does not list return the
		/// base's 0.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Start by getting the default version
			PDFVersion ret = base.GetEntryVersion(entry);

			// The default has us covered
			if (ret != 0)
			{
				// the default may not have determined correct "Obsolete" status so fix it up
				return ret | PDFVersion.PDF17Obsolescent;
			}


			switch (entry)
			{
				// Register the version of each entry in the standards
				// that don't use the helper functions (GetString(), GetNum() etc)
				case ("Start"):
					ret = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
					break;
				case ("Rate"):
					ret = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
					break;
				case ("Volume"):
					ret = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
					break;
				case ("ShowControls"):
					ret = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
					break;
				case ("Duration"):
					ret = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
					break;
				case ("Mode"):
					ret = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
					break;
				case ("Synchronous"):
					ret = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
					break;
				case ("FWScale"):
					ret = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
					break;
				case ("FWPosition"):
					ret = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
					break;
			}
			return ret;
		}
		public override void Validate(Validation validation)
		{
			// An exception from any entry check is passed to ReportException, not rethrown. The
			// finally block clears ValidationContext and calls Finish even when Start(this)
			// returns false and the method returns early.
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Set after base.Validate so the entry reads below run with this validation as
				// context.
				ValidationContext = validation;


				validation.Start("Start");
				int i, n; // used in for loops
				// Start may be a number, a string or an array. Only a negative number is reported,
				// strings get no check, and array items are validated one by one.
				Element e = EntryStart;

				// Either Element or IList<Element>
				if (e != null && e.Atom is NumAtom)
				{
					int? number = (e.Atom as NumAtom).Num;
					if (number != null)			{
						if (number < 0)
							validation.ReportIncorrectEntryValue(number.ToString());
					}
				}
				if (e != null && e.Atom is StringAtom)
				{
					string mystring = (e.Atom as StringAtom).Text;
				}
				// IList<Element>	
				if (e != null && (e.GetType().IsGenericType && e.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)))
				{
					IList<Element> list = (IList<Element>)e;
					for (n = list.Count, i = 0; i < n; i++)
					{
						Element el = list[i];
						if (el != null)
							el.Validate(validation);
					}
				}


				// Same three shapes as Start, but a number here gets no range check.
				validation.Start("Duration");
				e = EntryDuration;

				// Either Element or IList<Element>
				if (e != null && e.Atom is NumAtom)
				{
					int? number = (e.Atom as NumAtom).Num;
				}
				if (e != null && e.Atom is StringAtom)
				{
					string mystring = (e.Atom as StringAtom).Text;
				}
				// IList<Element>	
				if (e != null && (e.GetType().IsGenericType && e.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)))
				{
					IList<Element> list = (IList<Element>)e;
					for (n = list.Count, i = 0; i < n; i++)
					{
						Element el = list[i];
						if (el != null)
							el.Validate(validation);
					}
				}


				validation.Start("Rate");
				// Rate gets no range check; reading it still lets any exception from GetReal reach
				// the catch below.
				double? rate = EntryRate;


				validation.Start("Volume");
				double? volume = EntryVolume;
				// Lifted comparisons with a null Volume are false, so an absent entry reports
				// nothing. A value of 1.5 fails only the second test and is reported once.
				if (volume < 0)
					validation.ReportIncorrectEntryValue(volume.ToString());
				if (volume > 1)
					validation.ReportIncorrectEntryValue(volume.ToString());


				validation.Start("ShowControls");
				bool? showControls = EntryShowControls;


				validation.Start("Mode");
				string mode = EntryMode;
				// An absent Mode (null) passes; any name other than the four listed is reported.
				if (mode != "Once" && mode != "Open" && mode != "Repeat" && mode != "Palindrome" && mode != null)
					validation.ReportIncorrectEntryValue(mode);



				validation.Start("Synchronous");
				bool? synchronous = EntrySynchronous;


				validation.Start("FWScale");
				// FWScale must hold exactly two integers, each at least 1. A wrong count is
				// reported, but the loop still checks all m items, so [0, 3] also reports "0".
				IList<int> floatingWindowDimensions = EntryFWScale;
				if (floatingWindowDimensions != null)
				{
					int m = floatingWindowDimensions.Count;
					if (m != 2)
						validation.ReportIncorrectNumberOfEntries(2, m);
					try
					{
						// mEntryFWScale is non-null here because the getter on the line above
						// cached the same list it returned.
						this.mEntryFWScale.ValidationContext = ValidationContext;
						for (i = 0; i < m; i++)
						{
							int num = floatingWindowDimensions[i];
							if (num < 1) // An integer greater than 0
								validation.ReportIncorrectEntryValue(num.ToString());
						}
					}
					finally
					{
						this.mEntryFWScale.ValidationContext = null;
					}
				}


				validation.Start("FWPosition");
				// FWPosition must hold exactly two numbers in the range 0.0 to 1.0. Each bound is
				// tested separately, so an item is reported at most once.
				IList<double> floatingWindowTopLeft = EntryFWPosition;
				if (floatingWindowTopLeft != null)
				{
					int m = floatingWindowTopLeft.Count;
					if (m != 2)
						validation.ReportIncorrectNumberOfEntries(2, m);
					try
					{
						this.mEntryFWPosition.ValidationContext = ValidationContext;
						for (i = 0; i < m; i++)
						{
							double num = floatingWindowTopLeft[i];
							if (num < 0.0) // An number between 0.0 and 1.0
								validation.ReportIncorrectEntryValue(num.ToString());
							if (num > 1.0) // An number between 0.0 and 1.0
								validation.ReportIncorrectEntryValue(num.ToString());
						}
					}
					finally
					{
						this.mEntryFWPosition.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region 1.7 [8.4.3.15] Table 294
		/// <summary>
		/// The atom's type is judged after Host.Resolve, but the Element is built from the
		/// unresolved atomEntry. Any other resolved type leaves the cache null.
		/// </summary>
		public Element EntryStart
		{
			get
			{
				if (mEntryStart == null)
				{
					Atom atomEntry = DictAtom["Start"];
					Atom atomResolved = Host.Resolve(atomEntry);
					if (atomResolved != null)
					{
						if (atomResolved is NumAtom)
							mEntryStart = new Element(atomEntry, Host);
						else if (atomResolved is StringAtom)
							mEntryStart = new Element(atomEntry, Host);
						else if (atomResolved is ArrayAtom)
							mEntryStart = GetArrayElement<Element>("Start", false, false, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryStart;
			}
			set
			{
				// Numbers and strings go through SetElement. Any other non-null value is passed to
				// SetArrayElement cast as ArrayElement<Element>, and null is passed to SetElement
				// with no factory.
				if (value != null && value.Atom is NumAtom)
					mEntryStart = SetElement<Element>("Start", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryStart = SetElement<Element>("Start", false, ElementFactories.AutodetectFactory, value);
				else if (value != null)
					mEntryStart = SetArrayElement<Element>("Start", false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else
					mEntryStart = SetElement<Element>("Start", false, null, null);
			}
		}
		#endregion
		#region 1.7 [8.4.3.15] Table 294
		/// <summary>
		/// Same lookup and caching rules as EntryStart, applied to the Duration entry.
		/// </summary>
		public Element EntryDuration
		{
			get
			{
				if (mEntryDuration == null)
				{
					Atom atomEntry = DictAtom["Duration"];
					Atom atomResolved = Host.Resolve(atomEntry);
					if (atomResolved != null)
					{
						if (atomResolved is NumAtom)
							mEntryDuration = new Element(atomEntry, Host);
						else if (atomResolved is StringAtom)
							mEntryDuration = new Element(atomEntry, Host);
						else if (atomResolved is ArrayAtom)
							mEntryDuration = GetArrayElement<Element>("Duration", false, false, false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryDuration;
			}
			set
			{
				if (value != null && value.Atom is NumAtom)
					mEntryDuration = SetElement<Element>("Duration", false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom)
					mEntryDuration = SetElement<Element>("Duration", false, ElementFactories.AutodetectFactory, value);
				else if (value != null)
					mEntryDuration = SetArrayElement<Element>("Duration", false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else
					mEntryDuration = SetElement<Element>("Duration", false, null, null);
			}
		}
		#endregion
		#region 1.7 [8.4.3.15] Table 294
		/// <summary>
		/// Not cached; each get and set goes straight to the dictionary through GetReal and
		/// SetReal.
		/// </summary>
		public double? EntryRate
		{
			get
			{
				return GetReal("Rate");
			}
			set
			{
				SetReal("Rate", value);
			}
		}
		#endregion
		#region 1.7 [8.4.3.15] Table 294
		public double? EntryVolume
		{
			get
			{
				return GetReal("Volume");
			}
			set
			{
				SetReal("Volume", value);
			}
		}
		#endregion
		#region 1.7 [8.4.3.15] Table 294
		public bool? EntryShowControls
		{
			get
			{
				return GetBool("ShowControls");
			}
			set
			{
				SetBool("ShowControls", value);
			}
		}
		#endregion
		#region 1.7 [8.4.3.15] Table 294
		/// <summary>
		/// Read and written as a PDF name; Validate accepts only Once, Open, Repeat, Palindrome or
		/// absent.
		/// </summary>
		public string EntryMode
		{
			get
			{
				return GetName("Mode");
			}
			set
			{
				SetName("Mode", value);
			}
		}
		#endregion
		#region 1.7 [8.4.3.15] Table 294
		public bool? EntrySynchronous
		{
			get
			{
				return GetBool("Synchronous");
			}
			set
			{
				SetBool("Synchronous", value);
			}
		}
		#endregion
		#region 1.7 [8.4.3.15] Table 294
		/// <summary>
		/// The setter passes the current cache to SetAtomicArrayElement and stores the result as
		/// the new cache.
		/// </summary>
		public IList<int> EntryFWScale
		{
			get
			{
				if (mEntryFWScale == null)
					mEntryFWScale = GetAtomicArrayElement<int>("FWScale", false, AtomicTypes.Numbers);
				return mEntryFWScale;
			}
			set
			{
				mEntryFWScale = SetAtomicArrayElement<int>("FWScale", AtomicTypes.Numbers, this.mEntryFWScale, value);
			}
		}
		#endregion
		#region 1.7 [8.4.3.15] Table 294
		public IList<double> EntryFWPosition
		{
			get
			{
				if (mEntryFWPosition == null)
					mEntryFWPosition = GetAtomicArrayElement<double>("FWPosition", false, AtomicTypes.Numbers);
				return mEntryFWPosition;
			}
			set
			{
				mEntryFWPosition = SetAtomicArrayElement<double>("FWPosition", AtomicTypes.Numbers, this.mEntryFWPosition, value);
			}
		}
		#endregion
		#region Class: Methods
		/// <summary>
		/// Only the four cached entries need resetting, because the scalar entries are never
		/// cached. The next getter call reads the dictionary again.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryStart = null;
			mEntryDuration = null;
			mEntryFWScale = null;
			mEntryFWPosition = null;
		}
		#endregion
	} // class
} // NS
