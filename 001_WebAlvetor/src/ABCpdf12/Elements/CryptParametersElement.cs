using System;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;


namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Crypt parameter element.
	/// </summary>
	public class CryptParametersElement : ParameterElement
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public CryptParametersElement()
		{ }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="host">A host.</param>
		public CryptParametersElement(Atom atom, IndirectObject host) :
			this()
		{
			if (!Assign(atom, host)) {
				// Assignment depends on the base parameter element's checks, as this class does
				// not override Assign.
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="obj">An object.</param>
		public CryptParametersElement(IndirectObject obj) :
			this()
		{
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="relation">An element with a relation.</param>
		/// <param name="options">Creation options.</param>
		public CryptParametersElement(Element relation, CreationOptions options = CreationOptions.Default) :
			this()
		{
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// Create runs after Indirect is settled by the options.
			Create(relation.Host);
		}

		#endregion

		#region Elements.Implementation

		///<inheritdoc/>
		override public object Clone()
		{
			return Clone<CryptParametersElement>(this, Indirect);
		}

		/// <summary>
		/// Get the PDF version for an entry.
		/// </summary>
		/// <param name="entry">An entry name.</param>
		/// <returns>A version.</returns>
		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None) {
				return result;
			}
			// Both entries need only PDF 1.0.
			if (entry == am.bkj(1512978064)) {
				result = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512998614)) {
				result = PDFVersion.PDF10;
			}
			return result;
		}

		/// <inheritdoc/>
		override public void Validate(Validation validation)
		{
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string type = EntryType;
				// Type is optional; a present value must equal the expected name.
				if (type != am.bkj(1512998573) && type != null) {
					validation.ReportIncorrectEntryValue(type);
				}
				validation.Start(am.bkj(1512998614));
				// Name is read only to expose a wrong-typed value as an exception that gets
				// reported.
				string name = EntryName;
			} catch (Exception exception) {
				validation.ReportException(this, exception);
			} finally {
				// Always cleared and finished so the validation stack stays balanced.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Documented

		/// <summary>
		/// Element <c>Type</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public string EntryType
		{
			get {
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064), value);
			}
		}

		/// <summary>
		/// Element <c>Name</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public string EntryName
		{
			get {
				return GetName(am.bkj(1512998614));
			}
			set {
				SetName(am.bkj(1512998614), value);
			}
		}

		/// <summary>
		///  Releases cached entry factories and data.
		/// </summary>
		override public void ClearCache()
		{
			base.ClearCache();
		}
		#endregion
	} // CryptParametersElement
} // WebAlvetor.ABCpdf12.Elements
