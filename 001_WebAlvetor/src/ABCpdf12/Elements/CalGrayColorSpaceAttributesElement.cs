namespace WebAlvetor.ABCpdf12.Elements
{
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Operations.Resource;
using WebAlvetor.ABCpdf12.Operations.Stroke;
using WebAlvetor.ABCpdf12.Operations.Description;
using WebAlvetor.ABCpdf12.Operations.Graphics;
using WebAlvetor.ABCpdf12.Operations.ClipAndIntersection;
using WebAlvetor.ABCpdf12.Operations.Other;
using WebAlvetor.ABCpdf12.Operations.Fill;
using WebAlvetor.ABCpdf12.Operations.Path;
using WebAlvetor.ABCpdf12.Operations.ColorSpace;
using WebAlvetor.ABCpdf12.Operations.Text;
using WebAlvetor.ABCpdf12.Operations.Text.Showing;
using WebAlvetor.ABCpdf12.Operations.XObject;
using WebAlvetor.ABCpdf12.Operations.MarkedContent;
using WebAlvetor.ABCpdf12.Operations.Shading;
using WebAlvetor.ABCpdf12.Operations.RawCoding;
using WebAlvetor.ABCpdf12.Operations.InLine;
using WebAlvetor.ABCpdf12.Operations.Compatibility;
using WebAlvetor.ABCpdf12.Operations.Filters;

/// <summary>
/// This class defines the attributes dictionary of a CalGray color space.
/// </summary>
public class CalGrayColorSpaceAttributesElement : Element
{
	#region Construction

	/// <summary>
	/// Constructs an element of this type.
	/// </summary>
	public CalGrayColorSpaceAttributesElement()
	{
	}

	/// <summary>
	/// Constructs an element of this type given an atom and its host.
	/// </summary>
	/// <param name="atom">The atom this element should wrap.</param>
	/// <param name="host">The indirect object the atom is a member of.</param>
	public CalGrayColorSpaceAttributesElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
	{
		// Assign fails unless the atom is a dictionary, so wrapping any other atom type throws
		// here rather than yielding a half-built element.
		if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
	}

	/// <summary>
	/// Constructs an element of this type given a PDF object.
	/// </summary>
	/// <param name="obj">The object this element should wrap.</param>
	public CalGrayColorSpaceAttributesElement(IndirectObject obj) : this()
	{
		// The object's atom must pass the same dictionary check as Assign(atom, host), or
		// construction throws.
		if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
	}

	/// <summary>
	/// Constructs an element of this type as a member of a given parent element.
	/// The options argument allows direct or indirect creation to be specified.
	/// </summary>
	/// <param name="relation">The parent element this element should be part of.</param>
	/// <param name="options">Direct or indirect construction options as needed. Overides indirectness preference of existing XRefTable when the options are not default.</param>
	public CalGrayColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
		// Only an explicit option overrides Indirect; with Default the existing preference is left
		// untouched.
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		// Create runs after Indirect is settled so the new dictionary is made direct or indirect
		// as requested, inside the parent's host.
		Create(relation.Host);
	}
	#endregion Construction

	#region Assign

	/// <summary>
	/// Sets the element to correspond to a given indirect object, atom and host.
	/// Used by the framework internally to wrap atoms or create new elements, and possibly also useful in other situations.
	/// It is recommended to avoid using this function and follow pure object-oriented practices.
	/// The host can be null if the atom isn't associated with a particular document.
	/// </summary>
	/// <param name="atom">The atom this element should wrap.</param>
	/// <param name="host">The indirect object the atom is a member of.</param>
	/// <returns>Returns true if successful, false otherwise.</returns>
	public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;
	#endregion Assign

	#region Clone

	/// <summary>
	/// Returns a clone (shallow copy) of the object.
	/// </summary>
	public override object Clone() => Clone<CalGrayColorSpaceAttributesElement>(this, Indirect);
	#endregion Clone

	#region GetRequiredEntries

	/// <summary>
	/// Inspects an empty list as an element's schema.
	/// The function adds the names of all the required entries at this level to the list.
	/// </summary>
	/// <param name="entries">The element to collect the required entry names.</param>
	internal override void GetRequiredEntries(List<String> entries)
	{
		// The base entries come first so the list holds every required name from the whole
		// hierarchy, with WhitePoint added as the one required at this level.
		base.GetRequiredEntries(entries);
		entries.AddRange(new String[] { am.bkj(1512991701) });
	}
	#endregion GetRequiredEntries

	#region GetEntryVersion

	/// <summary>
	/// Returns the minimum PDF version required to support a given entry.
	/// If this function is less restrictive than an ancestor then it will
	/// have no relevance to the overall version requirment calculation.
	/// </summary>
	/// <param name="entry">The entry name to evaluate.</param>
	/// <returns>The PDF version required if this element was included in a file.</returns>
	public override PDFVersion GetEntryVersion(String entry)
	{
		PDFVersion result = base.GetEntryVersion(entry);
		// A version an ancestor already knows wins, because nothing here lowers it;
		// only when the base reports None does the entry name matter.
		if (result != PDFVersion.None) return result;
		if (entry == am.bkj(1512991701))
		{
			result = PDFVersion.PDF10;
		}
		else if (entry == am.bkj(1512991674))
		{
			result = PDFVersion.PDF10;
		}
		else if (entry == am.bkj(1512966041))
		{
			result = PDFVersion.PDF10;
		}
		// WhitePoint, BlackPoint and Gamma all need only the floor version, PDF10; any other name
		// keeps None.
		return result;
	}
	#endregion GetEntryVersion

	#region Validate

	/// <summary>
	/// Checks the element schema is correct, adding messages to the context when not.
	/// The calling function will have initialized the context with element's indirect object.
	/// The current state of the element should not be changed by validation.
	/// The function can be customized to add additional validation of individual entries.
	/// Each overridden function should call its base first to obtain a complete context.
	/// </summary>
	/// <param name="validation">Context for reporting.</param>
	public override void Validate(Validation validation)
	{
		try
		{
			// When Start declines the element, for example when it has already been visited,
			// validation stops at once, yet the finally block still calls Finish.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			// WhitePoint (required, array)
			validation.Start(am.bkj(1512991701));
			IList<double> whitePoint = EntryWhitePoint;
			// A missing WhitePoint is reported, but validation carries on with the optional
			// entries.
			if (whitePoint == null) validation.ReportMissingRequiredEntry();
			if (whitePoint != null)
			{
				int whiteCount = whitePoint.Count;
				// A wrong count is reported and the loop still checks every element present, so a
				// four-value array gets one count message plus one message per bad value.
				if (whiteCount != 3) validation.ReportIncorrectNumberOfEntries(3, whiteCount);
				try
				{
					// The cached array element receives the context only while its values are
					// read, so problems found while reading are reported against this entry;
					// finally clears it even if a read throws.
					mEntryWhitePoint.ValidationContext = ValidationContext;
					for (int whiteIndex = 0 ; whiteIndex < whiteCount ; whiteIndex++)
					{
						double whiteValue = whitePoint[whiteIndex];
						// White point values must be strictly positive; zero is reported, for
						// example (0.9505, 1, 0) flags the last value.
						if (whiteValue <= 0) validation.ReportIncorrectEntryValue(whiteValue.ToString());
					}
				}
				finally
				{
					mEntryWhitePoint.ValidationContext = null;
				}
			}
			// BlackPoint (optional, array)
			validation.Start(am.bkj(1512991674));
			IList<double> blackPoint = EntryBlackPoint;
			if (blackPoint != null)
			{
				int blackCount = blackPoint.Count;
				if (blackCount != 3) validation.ReportIncorrectNumberOfEntries(3, blackCount);
				try
				{
					mEntryBlackPoint.ValidationContext = ValidationContext;
					for (int blackIndex = 0 ; blackIndex < blackCount ; blackIndex++)
					{
						double blackValue = blackPoint[blackIndex];
						// Black point values may be zero but not negative, so (0, 0, 0) passes
						// while (-0.1, 0, 0) is reported.
						if (blackValue < 0) validation.ReportIncorrectEntryValue(blackValue.ToString());
					}
				}
				finally
				{
					mEntryBlackPoint.ValidationContext = null;
				}
			}
			// Gamma (optional, real)
			validation.Start(am.bkj(1512966041));
			double? gamma = EntryGamma;
			// A missing Gamma is allowed, and the null check keeps the report from running in that
			// case; only zero or negative values are reported.
			if (gamma <= 0 && gamma != null) validation.ReportIncorrectEntryValue(gamma.ToString());
		}
		catch (Exception e)
		{
			// Any exception thrown during validation is recorded against this element instead of
			// propagating, so one bad entry does not stop validation of the rest of the document.
			validation.ReportException(this, e);
		}
		finally
		{
			// The context is cleared before Finish on every path, including the early return, so
			// later property reads outside validation report nothing.
			ValidationContext = null;
			validation.Finish(this);
		}
	}
	#endregion Validate

	#region .NET Entries

	#region EntryWhitePoint

	/// <summary>
	/// Accesses the WhitePoint dictionary entry.
	/// </summary>
	public IList<double> EntryWhitePoint
	{
		get
		{
			// The wrapper is created on first read and cached; ClearCache must drop it, or edits
			// made directly to the underlying dictionary stay hidden.
			if (mEntryWhitePoint == null) mEntryWhitePoint = GetAtomicArrayElement<double>(am.bkj(1512991701), false, AtomicTypes.Numbers);
			return mEntryWhitePoint;
		}
		set
		{
			// The setter replaces the cache with whatever SetAtomicArrayElement returns, so the
			// cache always follows the value most recently written.
			mEntryWhitePoint = SetAtomicArrayElement<double>(am.bkj(1512991701), AtomicTypes.Numbers, mEntryWhitePoint, value);
		}
	}
	/// <summary>
	/// Caches the WhitePoint dictonary entry object.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryWhitePoint;
	#endregion EntryWhitePoint

	#region EntryBlackPoint

	/// <summary>
	/// Accesses the BlackPoint dictionary entry.
	/// </summary>
	public IList<double> EntryBlackPoint
	{
		get
		{
			if (mEntryBlackPoint == null) mEntryBlackPoint = GetAtomicArrayElement<double>(am.bkj(1512991674), false, AtomicTypes.Numbers);
			return mEntryBlackPoint;
		}
		set
		{
			mEntryBlackPoint = SetAtomicArrayElement<double>(am.bkj(1512991674), AtomicTypes.Numbers, mEntryBlackPoint, value);
		}
	}
	/// <summary>
	/// Caches the BlackPoint dictonary entry object.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryBlackPoint;
	#endregion EntryBlackPoint

	#region EntryGamma

	/// <summary>
	/// Accesses the Gamma dictionary entry.
	/// </summary>
	public double? EntryGamma
	{
		get
		{
			// Gamma is read directly from the dictionary on each access, so it is not cached and
			// ClearCache has nothing to reset for it.
			return GetReal(am.bkj(1512966041));
		}
		set
		{
			SetReal(am.bkj(1512966041), value);
		}
	}
	#endregion EntryGamma
	#endregion .NET Entries

	#region ClearCache

	/// <summary>
	/// Clears cached entries and child elements.
	/// </summary>
	public override void ClearCache()
	{
		base.ClearCache();
		// Only the array wrappers are cached; Gamma is read each time and needs no reset.
		mEntryWhitePoint = null;
		mEntryBlackPoint = null;
	}
	#endregion ClearCache
}
}
