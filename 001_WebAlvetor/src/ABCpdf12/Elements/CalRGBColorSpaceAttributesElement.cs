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
/// <para>
/// This class defines attributes of a <see cref="CalRGBColorSpaceElement"/> object, used to specify calibrated red, green and blue (RGB) color targeting the output device's color space calibrated according to the CIE 1931 XYZ color system.
/// Values of <i>WhitePoint</i> must be positive.
/// </para>
/// </summary>
public class CalRGBColorSpaceAttributesElement : Element
{
	#region Construction

	/// <summary>
	/// Constructs an element of this type.
	/// </summary>
	public CalRGBColorSpaceAttributesElement()
	{
	}

	/// <summary>
	/// Constructs an element of this type given an atom and its host.
	/// </summary>
	/// <param name="atom">The atom this element should wrap.</param>
	/// <param name="host">The indirect object the atom is a member of.</param>
	public CalRGBColorSpaceAttributesElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
	{
		if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
	}

	/// <summary>
	/// Constructs an element of this type given a PDF object.
	/// </summary>
	/// <param name="obj">The object this element should wrap.</param>
	public CalRGBColorSpaceAttributesElement(IndirectObject obj) : this()
	{
		// Construction throws unless the object's atom is a dictionary, as checked by Assign.
		if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
	}

	/// <summary>
	/// Constructs an element of this type as a member of a given parent element.
	/// The options argument allows direct or indirect creation to be specified.
	/// </summary>
	/// <param name="relation">The parent element this element should be part of.</param>
	/// <param name="options">Direct or indirect construction options as needed. Overides indirectness preference of existing XRefTable when the options are not default.</param>
	public CalRGBColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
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
	public override object Clone() => Clone<CalRGBColorSpaceAttributesElement>(this, Indirect);
	#endregion Clone

	#region GetRequiredEntries

	/// <summary>
	/// Inspects an empty list as an element's schema.
	/// The function adds the names of all the required entries at this level to the list.
	/// </summary>
	/// <param name="entries">The element to collect the required entry names.</param>
	internal override void GetRequiredEntries(List<String> entries)
	{
		base.GetRequiredEntries(entries);
		// The base entries come first so the list holds every required name, with WhitePoint added
		// as the one required at this level.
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
		// A version an ancestor knows is returned unchanged; only when the base reports
		// None does the entry name matter.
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
		else if (entry == am.bkj(1512977176))
		{
			result = PDFVersion.PDF10;
		}
		// All four entries, WhitePoint, BlackPoint, Gamma and Matrix, need only the floor version,
		// PDF10; any other name keeps None.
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
				if (whiteCount != 3) validation.ReportIncorrectNumberOfEntries(3, whiteCount);
				try
				{
					// The cached wrapper receives the context only while its values are read, and
					// finally clears it even if a read throws.
					mEntryWhitePoint.ValidationContext = ValidationContext;
					for (int whiteIndex = 0 ; whiteIndex < whiteCount ; whiteIndex++)
					{
						double whiteValue = whitePoint[whiteIndex];
						// White point values must be strictly positive; for example (0.9505, 1, 0)
						// flags the zero.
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
						// Black point values may be zero but not negative.
						if (blackValue < 0) validation.ReportIncorrectEntryValue(blackValue.ToString());
					}
				}
				finally
				{
					mEntryBlackPoint.ValidationContext = null;
				}
			}
			// Gamma (optional, array)
			validation.Start(am.bkj(1512966041));
			IList<double> gamma = EntryGamma;
			if (gamma != null)
			{
				int gammaCount = gamma.Count;
				// Gamma here holds one value for each of red, green and blue, so any count other
				// than three is reported.
				if (gammaCount != 3) validation.ReportIncorrectNumberOfEntries(3, gammaCount);
				try
				{
					// The values are only read, with no range check, so reading them can still
					// report conversion problems through the attached context.
					mEntryGamma.ValidationContext = ValidationContext;
					for (int gammaIndex = 0 ; gammaIndex < gammaCount ; gammaIndex++)
					{
						double gammaValue = gamma[gammaIndex];
					}
				}
				finally
				{
					mEntryGamma.ValidationContext = null;
				}
			}
			// Matrix (optional, array)
			validation.Start(am.bkj(1512977176));
			IList<double> matrix = EntryMatrix;
			if (matrix != null)
			{
				int matrixCount = matrix.Count;
				// Matrix is a 3 by 3 array and must hold exactly 9 numbers; 6 would be reported as
				// 9 expected and 6 found.
				if (matrixCount != 9) validation.ReportIncorrectNumberOfEntries(9, matrixCount);
				try
				{
					mEntryMatrix.ValidationContext = ValidationContext;
					for (int matrixIndex = 0 ; matrixIndex < matrixCount ; matrixIndex++)
					{
						double matrixValue = matrix[matrixIndex];
					}
				}
				finally
				{
					mEntryMatrix.ValidationContext = null;
				}
			}
		}
		catch (Exception e)
		{
			// Any exception thrown during validation is recorded against this element instead of
			// propagating.
			validation.ReportException(this, e);
		}
		finally
		{
			// The context is cleared before Finish on every path, including the early return.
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
			if (mEntryWhitePoint == null) mEntryWhitePoint = GetAtomicArrayElement<double>(am.bkj(1512991701), false, AtomicTypes.Numbers);
			return mEntryWhitePoint;
		}
		set
		{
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
	public IList<double> EntryGamma
	{
		get
		{
			// Unlike the grey colour space, Gamma is an array here, so it is cached like the other
			// arrays and must be cleared in ClearCache.
			if (mEntryGamma == null) mEntryGamma = GetAtomicArrayElement<double>(am.bkj(1512966041), false, AtomicTypes.Numbers);
			return mEntryGamma;
		}
		set
		{
			mEntryGamma = SetAtomicArrayElement<double>(am.bkj(1512966041), AtomicTypes.Numbers, mEntryGamma, value);
		}
	}
	/// <summary>
	/// Caches the Gamma dictonary entry object.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryGamma;
	#endregion EntryGamma

	#region EntryMatrix

	/// <summary>
	/// Accesses the Matrix dictionary entry.
	/// </summary>
	public IList<double> EntryMatrix
	{
		get
		{
			if (mEntryMatrix == null) mEntryMatrix = GetAtomicArrayElement<double>(am.bkj(1512977176), false, AtomicTypes.Numbers);
			return mEntryMatrix;
		}
		set
		{
			// The setter replaces the cache with the wrapper that SetAtomicArrayElement returns.
			mEntryMatrix = SetAtomicArrayElement<double>(am.bkj(1512977176), AtomicTypes.Numbers, mEntryMatrix, value);
		}
	}
	/// <summary>
	/// Caches the Matrix dictonary entry object.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntryMatrix;
	#endregion EntryMatrix
	#endregion .NET Entries

	#region ClearCache

	/// <summary>
	/// Clears cached entries and child elements.
	/// </summary>
	public override void ClearCache()
	{
		// Every cached array wrapper is dropped so the next read rebuilds it from the dictionary.
		base.ClearCache();
		mEntryWhitePoint = null;
		mEntryBlackPoint = null;
		mEntryGamma = null;
		mEntryMatrix = null;
	}
	#endregion ClearCache
}
}
