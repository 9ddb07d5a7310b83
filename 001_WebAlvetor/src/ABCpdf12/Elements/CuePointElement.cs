using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;


namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Cue point element.
	/// </summary>
	public class CuePointElement : Element
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public CuePointElement()
		{ }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="host">A host.</param>
		public CuePointElement(Atom atom, IndirectObject host) :
			this()
		{
			if (!Assign(atom, host)) {
				// Only a dictionary atom can back a cue point.
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="obj">An object.</param>
		public CuePointElement(IndirectObject obj) :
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
		public CuePointElement(Element relation, CreationOptions options = CreationOptions.Default) :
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
			return
				base.Assign(atom, host) &&
				Atom is DictAtom;
		}

		///<inheritdoc/>
		override public object Clone()
		{
			return Clone<CuePointElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Type and Subtype are optional; these three must be present, matching the
			// missing-entry checks in Validate.
			entries.AddRange(new string[] {am.bkj(1512998614),am.bkj(1512998542),am.bkj(1512987307)});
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
			// All cue point entries need the PDF 1.7 extension level 3.
			if (entry == am.bkj(1512978064)) {
				result = PDFVersion.PDF17Extension3;
			} else if (entry == am.bkj(1512964490)) {
				result = PDFVersion.PDF17Extension3;
			} else if (entry == am.bkj(1512998614)) {
				result = PDFVersion.PDF17Extension3;
			} else if (entry == am.bkj(1512998542)) {
				result = PDFVersion.PDF17Extension3;
			} else if (entry == am.bkj(1512987307)) {
				result = PDFVersion.PDF17Extension3;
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
				if (type != am.bkj(1512998533) && type != null) {
					validation.ReportIncorrectEntryValue(type);
				}
				validation.Start(am.bkj(1512964490));
				string subtype = EntrySubtype;
				// Subtype may be one of two names or absent.
				if (subtype != am.bkj(1512998548) && subtype != am.bkj(1512998501) && subtype != null) {
					validation.ReportIncorrectEntryValue(subtype);
				}
				validation.Start(am.bkj(1512998614));
				// Name is read as a text string here, unlike the name-typed entries elsewhere.
				if (EntryName == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512998542));
				if (EntryTime == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512987307));
				ActionElement a = EntryA;
				if (a == null) {
					validation.ReportMissingRequiredEntry();
				}
				// The action is validated only when present; absence was already reported.
				if (a != null) {
					a.Validate(validation);
				}
			} catch (Exception exception) {
				validation.ReportException(this, exception);
			} finally {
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
		/// Element <c>Subtype</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public string EntrySubtype
		{
			get {
				return GetName(am.bkj(1512964490));
			}
			set {
				SetName(am.bkj(1512964490), value);
			}
		}

		/// <summary>
		/// Element <c>Name</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public string EntryName
		{
			get {
				return GetString(am.bkj(1512998614));
			}
			set {
				SetString(am.bkj(1512998614), value);
			}
		}

		/// <summary>
		/// Element <c>Time</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public double? EntryTime
		{
			get {
				return GetReal(am.bkj(1512998542));
			}
			set {
				SetReal(am.bkj(1512998542), value);
			}
		}

		/// <summary>
		/// Element <c>A</c>.
		/// </summary>
		/// <value>The value, or <c>null</c> if no entry exists.</value>
		public ActionElement EntryA
		{
			get {
				if (mEntryA == null) {
					// The autodetect factory picks the concrete action type from the dictionary
					// contents.
					mEntryA = GetElement<ActionElement>(am.bkj(1512987307), false, ElementFactories.AutodetectFactory);
				}
				return mEntryA;
			}
			set {
				mEntryA = SetElement(am.bkj(1512987307), false, ElementFactories.AutodetectFactory, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;

		/// <summary>
		///  Releases cached entry factories and data.
		/// </summary>
		override public void ClearCache()
		{
			base.ClearCache();
			// The cached action is dropped so the next read rebuilds it from the current
			// dictionary.
			mEntryA = null;
		}
		#endregion
	} // CuePointElement
} // WebAlvetor.ABCpdf12.Elements
