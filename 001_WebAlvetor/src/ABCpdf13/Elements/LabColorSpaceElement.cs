using System;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Element for <c>Lab</c> color space.
	/// </summary>
	/// <remarks>
	/// Defined in PDF 32000-1:2008 (ISO 32000-1:2008), section 8.6.6.4.
	/// </remarks>
	public class LabColorSpaceElement: ColorSpaceElement
	{

		// construction

		/// <summary>
		/// Creates a new element.
		/// </summary>
		public LabColorSpaceElement(): base()
		{
		}

		/// <summary>
		/// Creates an element of a suitable type from the given atom.
		/// </summary>
		/// <param name="atom">The atom to use as the element's atom.</param>
		/// <param name="host">The element's host.</param>
		public LabColorSpaceElement(Atom atom, IndirectObject host): this()
		{
			// Assign returns false rather than throwing when the atom does not fit, so the
			// constructor turns that result into an exception and never leaves a half-assigned
			// element behind.
			if (!Assign(atom, host))
				throw new ArgumentException("The atom is not suitable for this element type.");
		}

		/// <summary>
		/// Creates an element of a suitable type from the given indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use as the element's host.</param>
		public LabColorSpaceElement(IndirectObject obj): this()
		{
			// The same rule holds for an indirect object: a false result from Assign becomes an
			// ArgumentException.
			if (!Assign(obj))
				throw new ArgumentException("The object is not suitable for this element type.");
		}

		/// <summary>
		/// Creates a new element in the given relation.
		/// </summary>
		/// <param name="relation">The element whose host will define the host to use for this element.</param>
		/// <param name="options">Options determining how the element is created.</param>
		/// <remarks>
		/// <para>
		/// The new element can be created directly within the content stream of its host, or
		/// as a separate indirect object. Furthermore, the properties of this separate indirect
		/// object can be fixed before assignment to the parent relation.
		/// </para>
		/// <para>
		/// For example, if two new annotations A and B are created:
		/// </para>
		/// <list type="bullet|number">
		/// <item><c>CreationOptions.Default</c> results in A and B being created as separate objects
		/// with distinct IDs and generation numbers, ready for fixing and assignment to parent
		/// relations</item>
		/// <item><c>CreationOptions.Direct</c> results in A and B divulging themselves into their
		/// parent object's tree, disconnected from the root PDF. This mechanism is used when
		/// parsing the PDF file.</item>
		/// <item><c>CreationOptions.Indirect</c> results in A and B being created as linked
		/// objects, not divulged within other objects, but sharing the same ID. This results
		/// in the new objects being immediately visible to the rest of the PDF. However, their
		/// generation numbers are still distinct. They can be linked in a parent/child relationship
		/// assigned to a third object's entry within the PDF.</item>
		/// </list>
		/// Changes to direct objects are reflected inside their parent object. 
		/// Changes to objects created by default after these objects have been fixed assigned to 
		/// their parents are not relflected inside their old parent objects.
		/// </remarks>
		public LabColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// Only Indirect and Direct change the Indirect flag; Default leaves whatever the
			// parameterless constructor set, so the flag must be settled before Create runs.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			// The new element takes its host from the relation, so a null relation throws here
			// before anything is created.
			Create(relation.Host);
		}

		// element initialization

		/// <summary>
		/// Describes the PDF version in which this element's entry values are supported. 
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A non-zero answer from the base class wins, so an entry known higher up keeps its
			// version there.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != 0)
				return ret;
			// Every other entry, including names this class does not know, is reported as PDF 1.0
			// rather than zero.
			return PDFVersion.PDF10;
		}

		/// <summary>
		/// Immediately before this Element is fixed in memory, it is audited to determine it has been
		/// correctly initialized and is in full working order. For speed, only important 
		/// things that can be initialized from outside ABCpdf.NET are normally checked.
		/// </summary>
		/// <param name="validation">The context for this operation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false result from Start means this element is not to be checked again, so the
				// method returns; the finally block still calls Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				// ValidationContext is set only after the base check, so the base class runs
				// without it, and the finally block always clears it.
				ValidationContext = validation;

				validation.Start("Attributes");
				LabColorSpaceAttributesElement _Attributes = EntryAttributes;
				// A missing attributes entry is reported and not treated as an error to throw, and
				// validation of the other parts goes on.
				if (_Attributes == null)
					validation.ReportMissingRequiredEntry();
				if (_Attributes != null)
					_Attributes.Validate(validation);
			}
			catch (Exception ex)
			{
				// Any exception met while checking is recorded against this element rather than
				// passed to the caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// entries

		/// <summary>
		/// Required attributes for this type of color space.
		/// Corresponds to the value at index 1 of the array this element is based on.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Scope = "member", Target = "WebAlvetor.ABCpdf13.Elements.LabColorSpaceElement.get_EntryAttributes")]
		public LabColorSpaceAttributesElement EntryAttributes
		{
			// The attributes live at index 1 of the underlying array, not in a named dictionary
			// entry.
			get {return GetElement<LabColorSpaceAttributesElement>(1, false, null);}
			set {SetElement<LabColorSpaceAttributesElement>(1, false, null, value);}
		}
	}
}
