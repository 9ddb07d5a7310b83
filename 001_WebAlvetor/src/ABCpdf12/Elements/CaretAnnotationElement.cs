namespace WebAlvetor.ABCpdf12.Elements
{
using System;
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
/// This class represents a caret annotation, a markup annotation that marks a position in the text.
/// The annotation is defined by a <see cref="MarkupAnnotationElement"/>, with extra entries described here.
/// </para>
/// </summary>
public class CaretAnnotationElement : MarkupAnnotationElement
{
	#region Construction

	/// <summary>
	/// Constructs an element of this correct subtype.
	/// </summary>
	public CaretAnnotationElement()
	{
		// Caret annotations default to indirect objects; the relation constructor may still turn
		// this off with CreationOptions.Direct.
		Indirect = true;
	}

	/// <summary>
	/// Constructs an element of this type given an atom and its host.
	/// </summary>
	/// <param name="atom">The atom this element should wrap.</param>
		/// <param name="host">The indirect object the atom is a member of.</param>
	public CaretAnnotationElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
	{
		// Construction throws unless the atom passes the inherited annotation Assign check.
		if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
	}

	/// <summary>
	/// Constructs an element of this type given a PDF object.
	/// </summary>
	/// <param name="obj">The object this element should wrap.</param>
	public CaretAnnotationElement(IndirectObject obj) : this()
	{
		if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
	}

	/// <summary>
	/// Constructs an element of this type as a member of a given parent element.
	/// The options argument allows direct or indirect creation to be specified.
	/// </summary>
	/// <param name="relation">The parent element this element should be part of.</param>
	/// <param name="options">Direct or indirect construction options as needed. Overides indirectness preference of existing XRefTable when the options are not default.</param>
	public CaretAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		// Create runs after the constructor chain, so an explicit option overrides the indirect
		// default set above.
		Create(relation.Host);
	}
	#endregion Construction

	#region Clone

	/// <summary>
	/// Returns a clone (shallow copy) of the object.
	/// </summary>
	public override object Clone() => Clone<CaretAnnotationElement>(this, Indirect);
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
		// Subtype is required at this level, in addition to whatever the base annotation requires.
		entries.AddRange(new String[] { am.bkj(1512964490) });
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
		// A version an ancestor knows is kept; only when the base reports None does
		// the entry name matter, so RD adds PDF 1.5 and IT adds PDF 1.6.
		if (result != PDFVersion.None) return result;
		if (entry == am.bkj(1512964490))
		{
			result = PDFVersion.PDF10;
		}
		else if (entry == am.bkj(1512991640))
		{
			result = PDFVersion.PDF15;
		}
		else if (entry == am.bkj(1512991633))
		{
			result = PDFVersion.PDF10;
		}
		else if (entry == am.bkj(1512991598))
		{
			result = PDFVersion.PDF16;
		}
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
			// The context is set after base validation so property reads below report through it;
			// finally clears it again.
			ValidationContext = validation;
			// Subtype (essential, 'Caret')
			validation.Start(am.bkj(1512964490));
			String subtype = EntrySubtype;
			if (subtype == null) validation.ReportMissingRequiredEntry();
			// A Subtype that is present must equal one fixed name; only a missing Subtype is
			// reported as missing.
			if (subtype != am.bkj(1512991591) && subtype != null) validation.ReportIncorrectEntryValue(subtype);
			// RD (optional, rectangle)
			validation.Start(am.bkj(1512991640));
			RectangleElement rd = EntryRD;
			// RD is optional; a present rectangle is checked through its own Validate using the
			// shared context.
			if (rd != null) rd.Validate(validation);
			// Sy (optional, name)
			validation.Start(am.bkj(1512991633));
			String sy = EntrySy;
			// Sy may be absent or one of two allowed names; anything else is reported.
			if (sy != am.bkj(1512964928) && sy != am.bkj(1512991603) && sy != null) validation.ReportIncorrectEntryValue(sy);
			//IT (optional, name)
			validation.Start(am.bkj(1512991598));
			// IT is read with no value check.
			String it = EntryIT;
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
	#endregion Validate

	#region .NET Entries

	#region EntryRD

	/// <summary>
	/// Accesses the RD dictionary entry.
	/// </summary>
	public RectangleElement EntryRD
	{
		get
		{
			// The rectangle wrapper is created on first read and cached until ClearCache or the
			// setter replaces it.
			if (mEntryRD == null) mEntryRD = GetElement<RectangleElement>(am.bkj(1512991640), false, null);
			return mEntryRD;
		}
		set
		{
			mEntryRD = SetElement<RectangleElement>(am.bkj(1512991640), false, null, value);
		}
	}
	/// <summary>
	/// Caches the RD dictonary entry element.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected RectangleElement mEntryRD;
	#endregion EntryRD

	#region EntrySy

	/// <summary>
	/// Accesses the Sy dictionary entry.
	/// </summary>
	public String EntrySy
	{
		get
		{
			// Sy is read from the dictionary on each access and is not cached.
			return GetName(am.bkj(1512991633));
		}
		set
		{
			SetName(am.bkj(1512991633), value);
		}
	}
	#endregion EntrySy

	#region EntryIT

	/// <summary>
	/// Accesses the IT dictionary entry.
	/// </summary>
	public override String EntryIT
	{
		get
		{
			// The override reads IT as a name.
			return GetName(am.bkj(1512991598));
		}
		set
		{
			SetName(am.bkj(1512991598), value);
		}
	}
	#endregion EntryIT
	#endregion .NET Entries

	#region ClearCache

	/// <summary>
	/// Clears cached entries and child elements.
	/// </summary>
	public override void ClearCache()
	{
		base.ClearCache();
		// Only RD is cached here; Sy and IT are read on each access.
		mEntryRD = null;
	}
	#endregion ClearCache
}
}
