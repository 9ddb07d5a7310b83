/*
 * Wraps a PDF collection colors dictionary and gives typed access to its five entries: Background,
 * CardBackground, CardBorder, PrimaryText and SecondaryText, each a numeric array. A constructor
 * either binds the class to an existing dictionary atom or creates a new one in the host of a
 * related element. Each array property reads its entry on first use and keeps the wrapper in a
 * protected field; ClearCache empties those fields so the next read goes back to the dictionary.
 * Validate walks Type and then each color array. It checks that each array has three components
 * and that each component lies between 0 and 1, and it sends every problem to the Validation
 * object it is given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// PDF collection colors entry
	/// </summary>
	public partial class CollectionColorsElement : Element
	{
		/// <summary>
		/// Cached wrappers for the five color arrays, one per entry. Each stays null until its
		/// getter finds the entry, is replaced by its setter, and is reset to null by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBackground;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCardBackground;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCardBorder;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryPrimaryText;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntrySecondaryText;

		/// <summary>
		/// Default construction
		/// </summary>
		public CollectionColorsElement()
		{
		}
		/// <summary>
		/// Atom and host construction
		/// </summary>
		/// <param name="atom">Atom source</param>
		/// <param name="host">Owning pdf document</param>
		public CollectionColorsElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign fails when the base binding fails or when the atom is not a dictionary, so an
			// array or number atom makes this constructor throw ArgumentException with a localized
			// message.
			if (!Assign(atom, host))
				throw new ArgumentException(WebAlvetor.ABCpdf11.Localize.Get("Elements.AtomConstructorArgument"));
		}
		/// <summary>
		/// PDF object construction
		/// </summary>
		/// <param name="obj">Object source</param>
		public CollectionColorsElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(WebAlvetor.ABCpdf11.Localize.Get("Elements.ObjectConstructorArgument"));
		}
		/// <summary>
		/// Construct entry for relation
		/// </summary>
		public CollectionColorsElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// With CreationOptions.Default neither branch runs and Indirect keeps its initial
			// value; Create then uses the relation's Host, so a null relation throws before
			// anything is created.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Construct from Atom and host
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">Host</param>
		/// <returns>This element</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && (Atom as DictAtom) != null;
		}
		/// <summary>
		/// Clone this element
		/// </summary>
		/// <returns>A clone of this Element</returns>
		public override object Clone()
		{
			// The clone keeps the current Indirect setting of this element.
			return Clone<CollectionColorsElement>(this, Indirect);
		}
		/// <summary>
		/// Get entry version information
		/// </summary>
		/// <param name="entry">Entry name</param>
		/// <returns>Version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// An answer the base class knows wins. Entries not listed fall through with
			// the base result.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			// For example, with the base returning None, "Background" gives PDF17Extension3 and
			// "Type" gives PDF20, while an unlisted name such as "N" gives None.
			switch (entry)
			{
				case "Type": return PDFVersion.PDF20;
				case "Background": return PDFVersion.PDF17Extension3;
				case "CardBackground": return PDFVersion.PDF17Extension3;
				case "CardBorder": return PDFVersion.PDF17Extension3;
				case "PrimaryText": return PDFVersion.PDF17Extension3;
				case "SecondaryText": return PDFVersion.PDF17Extension3;
			}
			return version;
		}
		/// <summary>
		/// Validate this element
		/// </summary>
		/// <param name="validation">Validation</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start refuses this element the method returns at once, but the finally
				// block still runs, so Finish is called and the context is cleared on this path
				// too.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// Each entry is opened with Start before its checks. A missing Type (null) is
				// accepted, and any other name except CollectionColors is reported.
				validation.Start("Type");
				string EntryTypeVal = EntryType;
				if (EntryTypeVal != "CollectionColors" &&
					EntryTypeVal != null)
					validation.ReportIncorrectEntryValue(EntryTypeVal);
				validation.Start("Background");
				IList<double> EntryBackgroundVal = EntryBackground;
				if (EntryBackgroundVal != null)
				{
					int count = EntryBackgroundVal.Count;
					// The count and the range are checked separately. For [0.2, 1.5], the count
					// check reports that 3 were expected and 2 were found, and the loop still
					// checks both values, reporting 1.5 as above 1.0. A four-element array is
					// likewise checked on all four values.
					if (count != 3)
						validation.ReportIncorrectNumberOfEntries(3, count);
					try
					{
						// A non-null value here means the getter returned mEntryBackground, so
						// this field is known to be non-null. It gets the context only while its
						// components are checked.
						mEntryBackground.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							double value = EntryBackgroundVal[i];
							// A component can fail at most one of these two tests. Exactly 0.0 and
							// 1.0 pass.
							if (value < 0.0)
								validation.ReportIncorrectEntryValue(value.ToString());
							if (value > 1.0)
								validation.ReportIncorrectEntryValue(value.ToString());
						}
					}
					finally
					{
						// Runs even when a check throws, so the cached array holds no validation
						// context after this entry.
						mEntryBackground.ValidationContext = null;
					}
				}
				// CardBackground, CardBorder, PrimaryText and SecondaryText each repeat the
				// Background block: an optional array of three numbers, each between 0 and 1.
				validation.Start("CardBackground");
				IList<double> EntryCardBackgroundVal = EntryCardBackground;
				if (EntryCardBackgroundVal != null)
				{
					int count = EntryCardBackgroundVal.Count;
					if (count != 3)
						validation.ReportIncorrectNumberOfEntries(3, count);
					try
					{
						mEntryCardBackground.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							double value = EntryCardBackgroundVal[i];
							if (value < 0.0)
								validation.ReportIncorrectEntryValue(value.ToString());
							if (value > 1.0)
								validation.ReportIncorrectEntryValue(value.ToString());
						}
					}
					finally
					{
						mEntryCardBackground.ValidationContext = null;
					}
				}
				validation.Start("CardBorder");
				IList<double> EntryCardBorderVal = EntryCardBorder;
				if (EntryCardBorderVal != null)
				{
					int count = EntryCardBorderVal.Count;
					if (count != 3)
						validation.ReportIncorrectNumberOfEntries(3, count);
					try
					{
						mEntryCardBorder.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							double value = EntryCardBorderVal[i];
							if (value < 0.0)
								validation.ReportIncorrectEntryValue(value.ToString());
							if (value > 1.0)
								validation.ReportIncorrectEntryValue(value.ToString());
						}
					}
					finally
					{
						mEntryCardBorder.ValidationContext = null;
					}
				}
				validation.Start("PrimaryText");
				IList<double> EntryPrimaryTextVal = EntryPrimaryText;
				if (EntryPrimaryTextVal != null)
				{
					int count = EntryPrimaryTextVal.Count;
					if (count != 3)
						validation.ReportIncorrectNumberOfEntries(3, count);
					try
					{
						mEntryPrimaryText.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							double value = EntryPrimaryTextVal[i];
							if (value < 0.0)
								validation.ReportIncorrectEntryValue(value.ToString());
							if (value > 1.0)
								validation.ReportIncorrectEntryValue(value.ToString());
						}
					}
					finally
					{
						mEntryPrimaryText.ValidationContext = null;
					}
				}
				validation.Start("SecondaryText");
				IList<double> EntrySecondaryTextVal = EntrySecondaryText;
				if (EntrySecondaryTextVal != null)
				{
					int count = EntrySecondaryTextVal.Count;
					if (count != 3)
						validation.ReportIncorrectNumberOfEntries(3, count);
					try
					{
						mEntrySecondaryText.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							double value = EntrySecondaryTextVal[i];
							if (value < 0.0)
								validation.ReportIncorrectEntryValue(value.ToString());
							if (value > 1.0)
								validation.ReportIncorrectEntryValue(value.ToString());
						}
					}
					finally
					{
						mEntrySecondaryText.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				// Any exception thrown while reading or checking an entry is reported against this
				// element instead of leaving Validate.
				validation.ReportException(this, exception);
			}
			finally
			{
				// Clearing the context before Finish means no entry read after validation ends
				// sees this validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Type value
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}
		/// <summary>
		/// Background value
		/// </summary>
		public IList<double> EntryBackground
		{
			get
			{
				// A null result is not kept, so while the entry is absent every get queries the
				// dictionary again. Once found, the same wrapper is returned until the setter or
				// ClearCache replaces it.
				if (mEntryBackground == null)
					mEntryBackground = GetAtomicArrayElement<double>("Background", false, AtomicTypes.Numbers);
				return mEntryBackground;
			}
			set
			{
				// The previous wrapper is passed in and the returned one becomes the cache, so
				// later gets return what the set produced.
				mEntryBackground = SetAtomicArrayElement<double>("Background", AtomicTypes.Numbers, mEntryBackground, value);
			}
		}
		/// <summary>
		/// CardBackground value
		/// </summary>
		public IList<double> EntryCardBackground
		{
			get
			{
				if (mEntryCardBackground == null)
					mEntryCardBackground = GetAtomicArrayElement<double>("CardBackground", false, AtomicTypes.Numbers);
				return mEntryCardBackground;
			}
			set
			{
				mEntryCardBackground = SetAtomicArrayElement<double>("CardBackground", AtomicTypes.Numbers, mEntryCardBackground, value);
			}
		}
		/// <summary>
		/// CardBorder value
		/// </summary>
		public IList<double> EntryCardBorder
		{
			get
			{
				if (mEntryCardBorder == null)
					mEntryCardBorder = GetAtomicArrayElement<double>("CardBorder", false, AtomicTypes.Numbers);
				return mEntryCardBorder;
			}
			set
			{
				mEntryCardBorder = SetAtomicArrayElement<double>("CardBorder", AtomicTypes.Numbers, mEntryCardBorder, value);
			}
		}
		/// <summary>
		/// PrimaryText value
		/// </summary>
		public IList<double> EntryPrimaryText
		{
			get
			{
				if (mEntryPrimaryText == null)
					mEntryPrimaryText = GetAtomicArrayElement<double>("PrimaryText", false, AtomicTypes.Numbers);
				return mEntryPrimaryText;
			}
			set
			{
				mEntryPrimaryText = SetAtomicArrayElement<double>("PrimaryText", AtomicTypes.Numbers, mEntryPrimaryText, value);
			}
		}
		/// <summary>
		/// SecondaryText value
		/// </summary>
		public IList<double> EntrySecondaryText
		{
			get
			{
				if (mEntrySecondaryText == null)
					mEntrySecondaryText = GetAtomicArrayElement<double>("SecondaryText", false, AtomicTypes.Numbers);
				return mEntrySecondaryText;
			}
			set
			{
				mEntrySecondaryText = SetAtomicArrayElement<double>("SecondaryText", AtomicTypes.Numbers, mEntrySecondaryText, value);
			}
		}
		/// <summary>
		/// Clear cached values
		/// </summary>
		public override void ClearCache()
		{
			// Without this, getters would keep returning wrappers read before the underlying
			// dictionary changed, because they only read the entry while their field is null.
			base.ClearCache();
			mEntryBackground = null;
			mEntryCardBackground = null;
			mEntryCardBorder = null;
			mEntryPrimaryText = null;
			mEntrySecondaryText = null;
		}
	}
}
