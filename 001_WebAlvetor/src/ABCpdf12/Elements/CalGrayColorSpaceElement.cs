namespace WebAlvetor.ABCpdf12.Elements
{
using System;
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
/// This class represents a CalGray color space, used to specify device-independent grayscale color according to the CIE 1931 XYZ color system.
/// Its attributes are held in a <see cref="CalGrayColorSpaceAttributesElement"/>, where values of <a href="http://en.wikipedia.org/wiki/Gamma">gamma</a> are constrained to positive numbers.
/// </para>
/// </summary>
public class CalGrayColorSpaceElement : ColorSpaceElement
{
	#region Construction

	/// <summary>
	/// Constructs an element of this type.
	/// </summary>
	public CalGrayColorSpaceElement()
	{
	}

	/// <summary>
	/// Constructs an element of this type given an atom and its host.
	/// </summary>
	/// <param name="atom">The atom this element should wrap.</param>
	/// <param name="host">The indirect object the atom is a member of.</param>
	public CalGrayColorSpaceElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
	{
		// Assign here is the inherited colour space check, because this class has no Assign
		// override of its own.
		if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
	}

	/// <summary>
	/// Constructs an element of this type given a PDF object.
	/// </summary>
	/// <param name="obj">The object this element should wrap.</param>
	public CalGrayColorSpaceElement(IndirectObject obj) : this()
	{
		if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
	}

	/// <summary>
	/// Constructs an element of this type as a member of a given parent element.
	/// The options argument allows direct or indirect creation to be specified.
	/// </summary>
	/// <param name="relation">The parent element this element should be part of.</param>
	/// <param name="options">Direct or indirect construction options as needed. Overides indirectness preference of existing XRefTable when set to non default.</param>
	public CalGrayColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
	{
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		// Create runs after Indirect is settled so the new colour space is made direct or indirect
		// as requested, inside the parent's host.
		Create(relation.Host);
	}
	#endregion Construction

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
		// A version an ancestor knows wins, so the result never falls below what the
		// base reports.
		if (result != PDFVersion.None) return result;
		// Every entry of this colour space needs at least PDF 1.1, whatever its name.
		return PDFVersion.PDF11;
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
			// When Start declines the element, validation returns at once, yet the finally block
			// still calls Finish.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			// PDF1.1 extension
			// (essential, calgray-colorspace-attributes)
			validation.Start(am.bkj(1512991627));
				CalGrayColorSpaceAttributesElement attributes = EntryAttributes;
				// The attributes dictionary is required; when it is missing, only that fact is
				// reported.
				if (attributes == null) validation.ReportMissingRequiredEntry();
				// The nested dictionary is validated with the same context, so its messages are
				// collected alongside this element's.
				if (attributes != null) attributes.Validate(validation);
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

	#region EntryAttributes

	/// <summary>
	/// Accesses the calgray-colorspace-attributes array element in the element arrays list.
	/// </summary>
	public CalGrayColorSpaceAttributesElement EntryAttributes
	{
		get
		{
			// The attributes sit at index 1 of the colour space array, after the family name at
			// index 0.
			return GetElement<CalGrayColorSpaceAttributesElement>(1, false, null);
		}
		set
		{
			SetElement<CalGrayColorSpaceAttributesElement>(1, false, null, value);
		}
	}
	#endregion EntryAttributes
	#endregion .NET Entries
}
}
