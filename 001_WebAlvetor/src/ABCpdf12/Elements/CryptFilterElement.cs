using System;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;


namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Crypt filter element.
	/// </summary>
	public class CryptFilterElement : Element
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public CryptFilterElement()
		{ }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="host">A host.</param>
		public CryptFilterElement(Atom atom, IndirectObject host) :
			this()
		{
			if (!Assign(atom, host)) {
				// A non-dictionary atom cannot hold crypt filter entries, so construction fails
				// instead.
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="obj">An object.</param>
		public CryptFilterElement(IndirectObject obj) :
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
		public CryptFilterElement(Element relation, CreationOptions options = CreationOptions.Default) :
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

		/// <summary>
		/// Assign element to an atom.
		/// </summary>
		/// <param name="atom">Atom to use.</param>
		/// <param name="host">Logical host.</param>
		/// <returns>True if assignment succeeded.</returns>
		override public bool Assign(Atom atom, IndirectObject host)
		{
			// Binding succeeds only for a dictionary atom.
			return
				base.Assign(atom, host) &&
				Atom is DictAtom;
		}

		///<inheritdoc/>
		override public object Clone()
		{
			return Clone<CryptFilterElement>(this, Indirect);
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
			// Every entry needs PDF 1.0; Length is also marked as deprecated in PDF 2.0.
			if (entry == am.bkj(1512978064)) {
				result = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512997165)) {
				result = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512997179)) {
				result = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512997131)) {
				result = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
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
				// Type is optional; only a present value other than the expected name is reported.
				if (type != am.bkj(1512997124) && type != null) {
					validation.ReportIncorrectEntryValue(type);
				}
				validation.Start(am.bkj(1512997165));
				string cfm = EntryCFM;
				// CFM accepts one of four method names or absence; anything else is reported.
				if (cfm != am.bkj(1512991603) && cfm != am.bkj(1512998634) && cfm != am.bkj(1512998627) && cfm != am.bkj(1512998655) && cfm != null) {
					validation.ReportIncorrectEntryValue(cfm);
				}
				validation.Start(am.bkj(1512997179));
				string authEvent = EntryAuthEvent;
				// AuthEvent is limited to two names; absence is allowed.
				if (authEvent != am.bkj(1512998603) && authEvent != am.bkj(1512998597) && authEvent != null) {
					validation.ReportIncorrectEntryValue(authEvent);
				}
				validation.Start(am.bkj(1512997131));
				// Length is read only so that a value of the wrong type raises inside the try and
				// gets reported.
				int? dummy = EntryLength;
			} catch (Exception exception) {
				validation.ReportException(this, exception);
			} finally {
				// Clearing the context and finishing in finally keeps validation balanced on every
				// path.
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
		/// Element <c>CFM</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public string EntryCFM
		{
			get {
				return GetName(am.bkj(1512997165));
			}
			set {
				SetName(am.bkj(1512997165), value);
			}
		}

		/// <summary>
		/// Element <c>AuthEvent</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public string EntryAuthEvent
		{
			get {
				return GetName(am.bkj(1512997179));
			}
			set {
				SetName(am.bkj(1512997179), value);
			}
		}

		/// <summary>
		/// Element <c>Length</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public int? EntryLength
		{
			get {
				return GetNum(am.bkj(1512997131));
			}
			set {
				SetNum(am.bkj(1512997131), value);
			}
		}

		/// <summary>
		///  Releases cached entry factories and data.
		/// </summary>
		override public void ClearCache()
		{
			// No entry wrappers are cached here, so only the base cache is released.
			base.ClearCache();
		}
		#endregion
	} // CryptFilterElement
} // WebAlvetor.ABCpdf12.Elements
