using System;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents the base class for object validation.
	/// </summary>

	public abstract class Validation
	{
		/// <summary>
		/// Create a new <see cref="Validation" />.
		/// </summary>

		public Validation()
		{
		}

		/// <summary>
		/// Start validating an <see cref="Elements.Element" />.
		/// </summary>

		/// <param name="element">The <see cref="Elements.Element" />.</param>

		/// <returns>True if validation style is to continue.</returns>

		public abstract bool Start(Element element);

		/// <summary>
		/// Start validating an entry.
		/// </summary>

		/// <param name="entry">The name of the entry.</param>

		public abstract void Start(string entry);

		/// <summary>
		/// Start validating an entry.
		/// </summary>

		/// <param name="index">The index of the entry.</param>

		public abstract void Start(int index);

		/// <summary>
		/// Finish validating an <see cref="Elements.Element" />.
		/// </summary>

		/// <param name="element">The <see cref="Elements.Element" />.</param>

		public abstract void Finish(Element element);


		/// <summary>
		/// Record a reference.
		/// </summary>

		/// <param name="refAtom">The reference.</param>

		public abstract void Seen(RefAtom refAtom);

		/// <summary>
		/// Report entry version.
		/// </summary>

		/// <param name="entry">The name of the entry.</param>
		/// <param name="version">The version.</param>

		public abstract void ReportEntryVersion(string entry, PDFVersion version);

		/// <summary>
		/// Report unknown entry name.
		/// </summary>

		/// <param name="entry">The name of the entry.</param>

		public abstract void ReportUnknownEntryName(string entry);

		/// <summary>
		/// Report incorrect entry value.
		/// </summary>

		/// <param name="value">The incorrect value.</param>

		public abstract void ReportIncorrectEntryValue(string value);

		/// <summary>
		/// Report missing required entry.
		/// </summary>

		public abstract void ReportMissingRequiredEntry();


		/// <summary>
		/// Report not indirect.
		/// </summary>

		public abstract void ReportNotIndirectObject();

		/// <summary>
		/// Report incorrect item type.
		/// </summary>

		/// <param name="expectedType">Expected.</param>
		/// <param name="actualType">Actual.</param>
		/// <param name="atom">The <see cref="Atoms.Atom" />.</param>

		public abstract void ReportIncorrectItemType(string expectedType, string actualType, Atom atom);

		/// <summary>
		/// Report incorrect number of list entries.
		/// </summary>

		/// <param name="expected">The expected number of entries.</param>
		/// <param name="found">The number of entries found.</param>

		public abstract void ReportIncorrectNumberOfEntries(int expected, int found);

		/// <summary>
		/// Report an exception.
		/// </summary>

		/// <param name="element">The <see cref="Elements.Element" />.</param>
		/// <param name="ex">The exception.</param>

		public abstract void ReportException(Element element, Exception ex);

		/// <summary>
		/// Report a recursive structure.
		/// </summary>

		public abstract void ReportRecursiveStructure();
	}
}
