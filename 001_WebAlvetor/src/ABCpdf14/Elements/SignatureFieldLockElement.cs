using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using static WebAlvetor.ABCpdf14.Elements.SignatureEntryNames;

namespace WebAlvetor.ABCpdf14.Elements
{
	using AM = WebAlvetor.ABCpdf14.Util.AppMessages;
	/// <summary><para>Specifies the fields that should be locked when the signature field is signed.</para></summary>
	public class SignatureFieldLockElement : Element
	{
		//
		// Constructors
		//
		public SignatureFieldLockElement() //don't document this, it's just for the width matching the pattern
		{
			// The parameterless constructor defaults to an indirect object; the relation
			// constructor may override this before Create runs.
			Indirect = true;
		}
		/// <summary>
		/// Initializes a new instance using an <see cref="DictAtom"/> and its associated host.
		/// </summary>
		/// <param name="atom">The <see cref="DictAtom"/> for a new instance.</param>
		/// <param name="host">The <see cref="IndirectObject"/> that hosts the <c>Atom</c>.</param>
		/// <exception cref="System.ArgumentException"><c>Atom</c> does not match object type.</exception>
		public SignatureFieldLockElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(AM.FailedToLoad(GetType().Name));
		}
		/// <summary>
		/// Initializes a new instance using an <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> for a new instance. The <c>Atom</c> and Host properties will be copied.</param>
		/// <exception cref="System.ArgumentException"><c>Atom</c> does not match object type.</exception>
		public SignatureFieldLockElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(AM.FailedToLoad(GetType().Name));
		}
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="relation">The relating object.</param>
		/// <param name="options">Whether to create a direct or indirect object.</param>
		public SignatureFieldLockElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		//
		// Base Overrides
		//
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
					kAction,
					kFields,
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion current = base.GetEntryVersion(entry);
			// A version the base class knows wins; the table below only versions entries the base
			// leaves at None.
			if (current != PDFVersion.None) return current;

			switch (entry)
			{
				case kType:
					current = PDFVersion.PDF10;
					break;
				case kAction:
					current = PDFVersion.PDF10;
					break;
				case kFields:
					current = PDFVersion.PDF10;
					break;
				case kP:
					current = PDFVersion.PDF17Extension3;
					break;
			}
			return current;
		}
		/// <summary>
		/// Validates the current Element.
		/// </summary>
		/// <param name="validation">Context for the validation routine.</param>
		/// <exception cref="ValidationReportException"><paramref name="validation"/> entry exceeds maximum report size.</exception>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false for an object already visited, so shared or cyclic
				// references are validated once; the finally block still calls Finish.
				if (!validation.Start(this)) return; //returns false if object was seen
				base.Validate(validation);
				// Set after base validation so the cached Fields array reports into this run;
				// cleared in the finally block.
				ValidationContext = validation;

				validation.Start(kType);
				string SFLT_type = EntryType;
				// A missing Type is accepted; only a present value other than SigFieldLock is
				// reported.
				if (SFLT_type != kSFLT && SFLT_type != null) validation.ReportIncorrectEntryValue(SFLT_type);

				validation.Start(kAction);
				string SFLT_action = EntryAction;
				// Action is required, so null is reported as missing, and the value check below
				// skips null to avoid a second report.
				if (SFLT_action == null) validation.ReportMissingRequiredEntry();
				if (SFLT_action != kAll && SFLT_action != kInclude && SFLT_action != kExclude && SFLT_action != null) validation.ReportIncorrectEntryValue(SFLT_action);

				validation.Start(kFields);
				IList<string> SFLT_fields = EntryFields;
				if (SFLT_fields != null)
				{
					int count = SFLT_fields.Count;
					try
					{
						// The cached array wrapper borrows the context only for this loop and is
						// always detached again in the finally block, even if reading an element
						// throws.
						mEntryFields.ValidationContext = ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							string SFLT_field = SFLT_fields[i];
						}
					}
					finally { mEntryFields.ValidationContext = null; }
				}

				validation.Start(kP);
				int? SFLT_P = EntryP;
				// The P range is 1 to 3 inclusive; null passes both checks, so an absent P is
				// never reported.
				if (SFLT_P < 1 && SFLT_P.HasValue) validation.ReportIncorrectEntryValue(SFLT_P.ToString());
				if (SFLT_P > 3 && SFLT_P.HasValue) validation.ReportIncorrectEntryValue(SFLT_P.ToString());
			}
			catch (System.Exception x) { validation.ReportException(this, x); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//
		// Properties
		//
		/// <summary><para>The type of PDF object that this dictionary describes. MUST be <c>SigFieldLock</c> if present.</para><para>Type: <c>Name</c>.Version: <c>1.0.</c> <c>Required</c>.</para><para>Validation: MUST be <c>SigFieldLock</c>.</para></summary>
		/// <remarks>Default: <c><see cref="NameOps.SigFieldLock"/></c></remarks>
		public string EntryType
		{ get { return GetName(kType); } set { SetName(kType, value); } }
		/// <summary><para>A name identifying the set of fields to be locked.</para><para>Type: <c>Name</c>.Version: <c>1.0.</c> <c>Required</c>.</para><para>Validation: MUST be <c>All</c>, <c>Exclude</c> or <c>Include</c>.</para></summary>
		public string EntryAction
		{ get { return GetName(kAction); } set { SetName(kAction, value); } }
		/// <summary><para>An array of text strings containing field names, as described below. The meaning of this array shall depend on the value of the Action entry.</para><para>Type: <c>Array</c> of <c>String</c>.Version: <c>1.0.</c> <c>Required</c>.</para></summary>
		public IList<string> EntryFields
		{ get { if (mEntryFields == null) mEntryFields = GetAtomicArrayElement<string>(kFields, false, AtomicTypes.Strings); return mEntryFields; } set { mEntryFields = SetAtomicArrayElement<string>(kFields, AtomicTypes.Strings, mEntryFields, value); } }
		/// <summary><para>If present, a code specifying permissions for modifying the document; see depiction below.</para><para>Type: <c>Number</c>.Version: <c>1.7 Adobe extension level 3.</c> <c>Optional</c>.</para><para>Validation: MUST be between <c>1</c> and <c>3</c>.</para></summary>
		public int? EntryP
		{ get { return GetNum(kP); } set { SetNum(kP, value); } }
		
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryFields;
		//
		// Clear Cache
		//
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrapper makes the next EntryFields read rebuild it from the
			// current dictionary.
			mEntryFields = null;
		}
	}
}
