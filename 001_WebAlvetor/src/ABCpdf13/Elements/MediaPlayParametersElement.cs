using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	#region MediaPlayParametersElement

	/// <summary>
	/// Represents an <i>MediaPlayParameters</i> element.
	/// </summary>
	public class MediaPlayParametersElement
	: Element {
		#region · Constructors ·

		/// <summary>See <see cref="Element()"/>.</summary>
		public MediaPlayParametersElement()
		: base() {
		}

		/// <summary>The atom and host must have compatible types. The atom is used as the implementation object for the element.</summary>
		public MediaPlayParametersElement(Atom atom, IndirectObject host)
		: this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>The object's elements and attributes are cross-referenced.</summary>
		public MediaPlayParametersElement(IndirectObject obj)
		: this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <param name="relation">An element from which the new element forms a direct or indirect relation.</param>
		/// <param name="options">The creation options.</param>
		public MediaPlayParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this() {
			// Default leaves Indirect as the base class set it. Only the explicit options override
			// it, and they must be applied before Create so the new object is made direct or
			// indirect as requested.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region · Methods ·

		/// <summary>Returns <b>true</b> if the atom and host can be assigned to the element.</summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Assignment succeeds only when the base accepts the atom and it is a dictionary. The
			// constructors that take an atom or an object throw ArgumentException when this
			// returns false.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>See <see cref="ICloneable.Clone"/>.</summary>
		public override object Clone() {
			return Clone<MediaPlayParametersElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			// An entry the base class already knows keeps the base's version. The entries below
			// are consulted only when the base returns Unknown, and any other name stays Unknown.
			if (ret != PDFVersion.Unknown) return ret;

			#pragma warning disable CS0219, IDE0059
			if (entry == "Type") ret = PDFVersion.PDF10;
			else if (entry == "PL") ret = PDFVersion.PDF10;
			else if (entry == "MH") ret = PDFVersion.PDF10;
			else if (entry == "BE") ret = PDFVersion.PDF10;
			#pragma warning restore CS0219, IDE0059

			return ret;
		}

		public override void Validate(Validation validation) {
			try {
				// When Start returns false this element is not validated again. The return happens
				// inside the try, so the finally block still calls Finish and clears the context,
				// keeping Start and Finish paired.
				if (!validation.Start(this)) return;

				base.Validate(validation);
				// The context is set only after base.Validate has run, so the base checks do not
				// see it. It is cleared in finally, so an exception never leaves the context
				// attached to this element.
				ValidationContext = validation;

				validation.Start("Type");
				string entryType = EntryType;
				// Type is optional, so null passes. Any other value except MediaPlayParams is reported,
				// and validation then carries on with the remaining entries.
				if (entryType != "MediaPlayParams" && entryType != null) validation.ReportIncorrectEntryValue(entryType);

				validation.Start("PL");
				var entryPL = EntryPL;
				entryPL?.Validate(validation);

				validation.Start("MH");
				var entryMH = EntryMH;
				entryMH?.Validate(validation);

				validation.Start("BE");
				var entryBE = EntryBE;
				entryBE?.Validate(validation);
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region · Properties · 

		/// <summary>Gets or sets the entry.</summary>
		public string EntryType {
			get => GetName("Type");
			set => SetName("Type", value);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MediaPlayersElement mEntryPL = null;
		/// <summary>Gets or sets the entry.</summary>
		public MediaPlayersElement EntryPL {
			// The element is cached after the first read. The setter replaces the cache with
			// whatever SetElement returns, so the cache and the stored entry stay in step.
			get => mEntryPL ?? (mEntryPL = GetElement<MediaPlayersElement>("PL"));
			set => mEntryPL = SetElement("PL", false, null, value);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected MediaPlayParametersMhBeElement mEntryMH = null;
		/// <summary>Gets or sets the entry.</summary>
		public MediaPlayParametersMhBeElement EntryMH {
			get => mEntryMH ?? (mEntryMH = GetElement<MediaPlayParametersMhBeElement>("MH"));
			set => mEntryMH = SetElement("MH", false, null, value);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected MediaPlayParametersMhBeElement mEntryBE = null;
		/// <summary>Gets or sets the entry.</summary>
		public MediaPlayParametersMhBeElement EntryBE {
			get => mEntryBE ?? (mEntryBE = GetElement<MediaPlayParametersMhBeElement>("BE"));
			set => mEntryBE = SetElement("BE", false, null, value);
		}

		#endregion

		/// <summary>
		/// Each cached child view must be dropped here. Otherwise, after the underlying dictionary
		/// changes, the getters would keep returning stale elements.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();

			mEntryPL = null;
			mEntryMH = null;
			mEntryBE = null;
		}
	}

	#endregion

	#region MediaPlayParametersMhBeElement

	/// <summary>
	/// This class is used as the type of both the MH and BE entries of the play parameters, so one
	/// set of rules covers both.
	/// </summary>
	public class MediaPlayParametersMhBeElement
	: Element {
		#region · Constructors ·

		/// <summary>See <see cref="Element()"/>.</summary>
		public MediaPlayParametersMhBeElement()
		: base() {
		}

		/// <summary>The atom and host must have compatible types. The atom is used as the implementation object for the element.</summary>
		public MediaPlayParametersMhBeElement(Atom atom, IndirectObject host)
		: this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>The object's elements and attributes are cross-referenced.</summary>
		public MediaPlayParametersMhBeElement(IndirectObject obj)
		: this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <param name="relation">An element from which the new element forms a direct or indirect relation.</param>
		/// <param name="options">The creation options.</param>
		public MediaPlayParametersMhBeElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region · Methods ·

		/// <summary>Returns <b>true</b> if the atom and host can be assigned to the element.</summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>See <see cref="ICloneable.Clone"/>.</summary>
		public override object Clone() {
			return Clone<MediaPlayParametersMhBeElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;

			#pragma warning disable CS0219, IDE0059
			if (entry == "V") ret = PDFVersion.PDF10;
			else if (entry == "C") ret = PDFVersion.PDF10;
			else if (entry == "F") ret = PDFVersion.PDF10;
			else if (entry == "D") ret = PDFVersion.PDF10;
			else if (entry == "A") ret = PDFVersion.PDF10;
			else if (entry == "RC") ret = PDFVersion.PDF10;
			#pragma warning restore CS0219, IDE0059

			return ret;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("V");
				// The scalar entries are read only for their side effect: reading under the
				// current entry name lets the typed getter's conversion, and any exception it
				// throws, be tied to that entry. The values themselves are discarded.
				_ = EntryV;
				validation.Start("C");
				_ = EntryC;
				validation.Start("F");
				_ = EntryF;
				validation.Start("D");
				var entryD = EntryD;
				// D is the only entry with a nested element, so it is the only one validated
				// recursively. Its validation runs under the D entry name.
				entryD?.Validate(validation);
				validation.Start("A");
				_ = EntryA;
				validation.Start("RC");
				_ = EntryRC;
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region · Properties · 

		/// <summary>Gets or sets the entry.</summary>
		public int? EntryV {
			// Null means the entry is absent. Setting null through SetNum is the way to clear it.
			get => GetNum("V");
			set => SetNum("V", value);
		}

		/// <summary>Gets or sets the entry.</summary>
		public bool? EntryC {
			get => GetBool("C");
			set => SetBool("C", value);
		}

		/// <summary>Gets or sets the entry.</summary>
		public int? EntryF {
			get => GetNum("F");
			set => SetNum("F", value);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected MediaDurationElement mEntryD = null;
		/// <summary>Gets or sets the entry.</summary>
		public MediaDurationElement EntryD {
			get => mEntryD ?? (mEntryD = GetElement<MediaDurationElement>("D"));
			set => mEntryD = SetElement("D", false, null, value);
		}

		/// <summary>Gets or sets the entry.</summary>
		public bool? EntryA {
			get => GetBool("A");
			set => SetBool("A", value);
		}

		/// <summary>Gets or sets the entry.</summary>
		public double? EntryRC {
			// RC is held as a real, while V and F are held as integers.
			get => GetReal("RC");
			set => SetReal("RC", value);
		}

		#endregion

		public override void ClearCache() {
			base.ClearCache();

			// Only D is cached in this class. The scalar entries are read fresh from the
			// dictionary each time, so there is nothing else to clear.
			mEntryD = null;
		}
	}

	#endregion

	#region MediaPlayerInfoElement

	public class MediaPlayerInfoElement
	: Element {
		#region · Constructors ·

		/// <summary>See <see cref="Element()"/>.</summary>
		public MediaPlayerInfoElement()
		: base() {
		}

		/// <summary>The atom and host must have compatible types. The atom is used as the implementation object for the element.</summary>
		public MediaPlayerInfoElement(Atom atom, IndirectObject host)
		: this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>The object's elements and attributes are cross-referenced.</summary>
		public MediaPlayerInfoElement(IndirectObject obj)
		: this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <param name="relation">An element from which the new element forms a direct or indirect relation.</param>
		/// <param name="options">The creation options.</param>
		public MediaPlayerInfoElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region · Methods ·

		/// <summary>Returns <b>true</b> if the atom and host can be assigned to the element.</summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>See <see cref="ICloneable.Clone"/>.</summary>
		public override object Clone() {
			return Clone<MediaPlayerInfoElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);

			// The names added here extend the base list and do not replace it. Validate checks PID
			// for presence separately.
			entries.AddRange(new string[] { "PID" });
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;

			#pragma warning disable CS0219, IDE0059
			if (entry == "Type") ret = PDFVersion.PDF10;
			else if (entry == "PID") ret = PDFVersion.PDF10;
			else if (entry == "MH") ret = PDFVersion.PDF10;
			else if (entry == "BE") ret = PDFVersion.PDF10;
			#pragma warning restore CS0219, IDE0059

			return ret;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				string entryType = EntryType;
				// Type is optional, so null passes. Only a present value other than MediaPlayerInfo is
				// reported.
				if (entryType != "MediaPlayerInfo" && entryType != null) validation.ReportIncorrectEntryValue(entryType);

				validation.Start("PID");
				var entryPID = EntryPID;
				// PID is the one required entry here, matching GetRequiredEntries. A missing value
				// is reported, and the null-conditional call below then skips validating it.
				if (entryPID == null) validation.ReportMissingRequiredEntry();
				entryPID?.Validate(validation);

				validation.Start("MH");
				var entryMH = EntryMH;
				entryMH?.Validate(validation);

				validation.Start("BE");
				var entryBE = EntryBE;
				entryBE?.Validate(validation);
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region · Properties · 

		/// <summary>Gets or sets the entry.</summary>
		public string EntryType {
			get => GetName("Type");
			set => SetName("Type", value);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected SoftwareIdentifierElement mEntryPID = null;
		/// <summary>Gets or sets the entry.</summary>
		public SoftwareIdentifierElement EntryPID {
			get => mEntryPID ?? (mEntryPID = GetElement<SoftwareIdentifierElement>("PID"));
			set => mEntryPID = SetElement("PID", false, null, value);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected Element mEntryMH = null;
		/// <summary>Gets or sets the entry.</summary>
		public Element EntryMH {
			// MH and BE are typed as the general Element here. Their contents are validated only
			// by whatever checks the base Element performs.
			get => mEntryMH ?? (mEntryMH = GetElement<Element>("MH"));
			set => mEntryMH = SetElement("MH", false, null, value);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected Element mEntryBE = null;
		/// <summary>Gets or sets the entry.</summary>
		public Element EntryBE {
			get => mEntryBE ?? (mEntryBE = GetElement<Element>("BE"));
			set => mEntryBE = SetElement("BE", false, null, value);
		}

		#endregion

		public override void ClearCache() {
			base.ClearCache();

			mEntryPID = null;
			mEntryMH = null;
			mEntryBE = null;
		}
	}

	#endregion

	#region MediaPlayersElement

	public class MediaPlayersElement
	: Element {
		#region · Constructors ·

		/// <summary>See <see cref="Element()"/>.</summary>
		public MediaPlayersElement()
		: base() {
		}

		/// <summary>The atom and host must have compatible types. The atom is used as the implementation object for the element.</summary>
		public MediaPlayersElement(Atom atom, IndirectObject host)
		: this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>The object's elements and attributes are cross-referenced.</summary>
		public MediaPlayersElement(IndirectObject obj)
		: this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <param name="relation">An element from which the new element forms a direct or indirect relation.</param>
		/// <param name="options">The creation options.</param>
		public MediaPlayersElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region · Methods ·

		/// <summary>Returns <b>true</b> if the atom and host can be assigned to the element.</summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>See <see cref="ICloneable.Clone"/>.</summary>
		public override object Clone() {
			return Clone<MediaPlayersElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;

			#pragma warning disable CS0219, IDE0059
			if (entry == "Type") ret = PDFVersion.PDF10;
			else if (entry == "MU") ret = PDFVersion.PDF10;
			else if (entry == "A") ret = PDFVersion.PDF10;
			else if (entry == "NU") ret = PDFVersion.PDF10;
			#pragma warning restore CS0219, IDE0059

			return ret;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;

				// One index is shared by the three loops below. Each loop resets it to zero, so no
				// loop depends on where the previous one stopped.
				int j;

				validation.Start("Type");
				string entryType = EntryType;
				// Type is optional, so null passes. Only a present value other than MediaPlayers
				// is reported.
				if (entryType != "MediaPlayers" && entryType != null) validation.ReportIncorrectEntryValue(entryType);

				validation.Start("MU");
				var entryMU = EntryMU;
				if (entryMU != null) {
					int lenMU = entryMU.Count;
					try {
						// The array's context is set only for the length of the loop, so that
						// items validated inside report against this validation run, and the
						// finally block clears it even when an item throws. mEntryMU is used
						// rather than entryMU because the getter has just filled the cache, so
						// both refer to the same object.
						mEntryMU.ValidationContext = ValidationContext;
						for (j = 0; j < lenMU; ++j) {
							var element = entryMU[j];
							element?.Validate(validation);
						}
					}
					finally {
						mEntryMU.ValidationContext = null;
					}
				}

				validation.Start("A");
				var entryA = EntryA;
				if (entryA != null) {
					int lenA = entryA.Count;
					try {
						// The same scoping as for MU: the context lives only while the A items are
						// validated and is cleared in the finally block.
						mEntryA.ValidationContext = ValidationContext;
						for (j = 0; j < lenA; ++j) {
							var element = entryA[j];
							element?.Validate(validation);
						}
					}
					finally {
						mEntryA.ValidationContext = null;
					}
				}

				validation.Start("NU");
				var entryNU = EntryNU;
				if (entryNU != null) {
					int lenNU = entryNU.Count;
					try {
						// The same scoping as for MU and A, applied to the NU array.
						mEntryNU.ValidationContext = ValidationContext;
						for (j = 0; j < lenNU; ++j) {
							var element = entryNU[j];
							element?.Validate(validation);
						}
					}
					finally {
						mEntryNU.ValidationContext = null;
					}
				}
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region · Properties · 

		/// <summary>Gets or sets the entry.</summary>
		public string EntryType {
			get => GetName("Type");
			set => SetName("Type", value);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected ArrayElement<MediaPlayerInfoElement> mEntryMU = null;
		/// <summary>Gets or sets the entry.</summary>
		public ArrayElement<MediaPlayerInfoElement> EntryMU {
			// The array view is built once and cached. Items are read as MediaPlayerInfoElement,
			// and a null item is skipped during validation rather than reported.
			get => mEntryMU ?? (mEntryMU = GetArrayElement<MediaPlayerInfoElement>("MU", false, false, false, null));
			set => mEntryMU = SetArrayElement("MU", false, false, false, null, value);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected ArrayElement<MediaPlayerInfoElement> mEntryA = null;
		/// <summary>Gets or sets the entry.</summary>
		public ArrayElement<MediaPlayerInfoElement> EntryA {
			get => mEntryA ?? (mEntryA = GetArrayElement<MediaPlayerInfoElement>("A", false, false, false, null));
			set => mEntryA = SetArrayElement("A", false, false, false, null, value);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected ArrayElement<MediaPlayerInfoElement> mEntryNU = null;
		/// <summary>Gets or sets the entry.</summary>
		public ArrayElement<MediaPlayerInfoElement> EntryNU {
			get => mEntryNU ?? (mEntryNU = GetArrayElement<MediaPlayerInfoElement>("NU", false, false, false, null));
			set => mEntryNU = SetArrayElement("NU", false, false, false, null, value);
		}

		#endregion

		public override void ClearCache() {
			base.ClearCache();

			mEntryMU = null;
			mEntryA = null;
			mEntryNU = null;
		}
	}

	#endregion

	#region MediaRenditionElement

	/// <summary>
	/// S and P are required here, and S must be MR when present. The base rendition's checks run
	/// first.
	/// </summary>
	public class MediaRenditionElement
	: RenditionElement {
		#region · Constructors ·

		/// <summary>See <see cref="Element()"/>.</summary>
		public MediaRenditionElement()
		: base() {
		}

		/// <summary>The atom and host must have compatible types. The atom is used as the implementation object for the element.</summary>
		public MediaRenditionElement(Atom atom, IndirectObject host)
		: this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>The object's elements and attributes are cross-referenced.</summary>
		public MediaRenditionElement(IndirectObject obj)
		: this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <param name="relation">An element from which the new element forms a direct or indirect relation.</param>
		/// <param name="options">The creation options.</param>
		public MediaRenditionElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region · Methods ·

		/// <summary>See <see cref="ICloneable.Clone"/>.</summary>
		public override object Clone() {
			return Clone<MediaRenditionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);

			// S and P are appended to the base class's required entries.
			entries.AddRange(new string[] { "S", "P" });
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;

			#pragma warning disable CS0219, IDE0059
			if (entry == "Type") ret = PDFVersion.PDF10;
			else if (entry == "S") ret = PDFVersion.PDF10;
			else if (entry == "C") ret = PDFVersion.PDF10;
			else if (entry == "P") ret = PDFVersion.PDF10;
			else if (entry == "SP") ret = PDFVersion.PDF10;
			#pragma warning restore CS0219, IDE0059

			return ret;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				string entryType = EntryType;
				// Type is optional, so null passes. Only a present value other than MediaRendition
				// is reported.
				if (entryType != "MediaRendition" && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start("S");
				string entryS = EntryS;
				if (entryS == null) validation.ReportMissingRequiredEntry();
				// The null check keeps a missing S from being reported twice: absence has already
				// been reported as a missing required entry above, so only a present value other
				// than MR is reported as incorrect.
				if (entryS != "MR" && entryS != null) validation.ReportIncorrectEntryValue(entryS);

				validation.Start("C");
				var entryC = EntryC;
				entryC?.Validate(validation);

				validation.Start("P");
				var entryP = EntryP;
				// P is validated only when present; a missing P is not reported from this method.
				entryP?.Validate(validation);

				validation.Start("SP");
				var entrySP = EntrySP;
				entrySP?.Validate(validation);
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region · Properties · 

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected MediaClipElement mEntryC = null;
		/// <summary>Gets or sets the entry.</summary>
		public MediaClipElement EntryC {
			// The autodetect factory is passed both when reading and when writing C, so the
			// element built for the clip is chosen from the stored dictionary rather than fixed by
			// the declared type. Reads and writes must use the same factory, or a value written
			// here could come back as a different element class.
			get => mEntryC ?? (mEntryC = GetElement<MediaClipElement>("C", false, ElementFactories.AutodetectFactory));
			set => mEntryC = SetElement("C", false, ElementFactories.AutodetectFactory, value);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected MediaPlayParametersElement mEntryP = null;
		/// <summary>Gets or sets the entry.</summary>
		public MediaPlayParametersElement EntryP {
			get => mEntryP ?? (mEntryP = GetElement<MediaPlayParametersElement>("P"));
			set => mEntryP = SetElement("P", false, null, value);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected MediaScreenParametersElement mEntrySP = null;
		/// <summary>Gets or sets the entry.</summary>
		public MediaScreenParametersElement EntrySP {
			get => mEntrySP ?? (mEntrySP = GetElement<MediaScreenParametersElement>("SP"));
			set => mEntrySP = SetElement("SP", false, null, value);
		}

		#endregion

		public override void ClearCache() {
			base.ClearCache();

			mEntryC = null;
			mEntryP = null;
			mEntrySP = null;
		}
	}

	#endregion

	#region MediaScreenParametersElement

	public class MediaScreenParametersElement
	: Element {
		#region · Constructors ·

		/// <summary>See <see cref="Element()"/>.</summary>
		public MediaScreenParametersElement()
		: base() {
		}

		/// <summary>The atom and host must have compatible types. The atom is used as the implementation object for the element.</summary>
		public MediaScreenParametersElement(Atom atom, IndirectObject host)
		: this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>The object's elements and attributes are cross-referenced.</summary>
		public MediaScreenParametersElement(IndirectObject obj)
		: this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <param name="relation">An element from which the new element forms a direct or indirect relation.</param>
		/// <param name="options">The creation options.</param>
		public MediaScreenParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region · Methods ·

		/// <summary>Returns <b>true</b> if the atom and host can be assigned to the element.</summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>See <see cref="ICloneable.Clone"/>.</summary>
		public override object Clone() {
			return Clone<MediaScreenParametersElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;

			#pragma warning disable CS0219, IDE0059
			if (entry == "Type") ret = PDFVersion.PDF10;
			else if (entry == "MH") ret = PDFVersion.PDF10;
			else if (entry == "BE") ret = PDFVersion.PDF10;
			#pragma warning restore CS0219, IDE0059

			return ret;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				string entryType = EntryType;
				// Type is optional, so null passes. Only a present value other than
				// MediaScreenParams is reported.
				if (entryType != "MediaScreenParams" && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				// Type, MH and BE are validated in sequence. A failure in MH stops the check of BE
				// for this pass.
				validation.Start("MH");
				var entryMH = EntryMH;
				entryMH?.Validate(validation);
				validation.Start("BE");
				var entryBE = EntryBE;
				entryBE?.Validate(validation);
			}
			catch (Exception exception) {
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region · Properties · 

		/// <summary>Gets or sets the entry.</summary>
		public string EntryType {
			get => GetName("Type");
			set => SetName("Type", value);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected MediaScreenParametersMhBeElement mEntryMH = null;
		/// <summary>Gets or sets the entry.</summary>
		public MediaScreenParametersMhBeElement EntryMH {
			get => mEntryMH ?? (mEntryMH = GetElement<MediaScreenParametersMhBeElement>("MH"));
			set => mEntryMH = SetElement("MH", false, null, value);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected MediaScreenParametersMhBeElement mEntryBE = null;
		/// <summary>Gets or sets the entry.</summary>
		public MediaScreenParametersMhBeElement EntryBE {
			get => mEntryBE ?? (mEntryBE = GetElement<MediaScreenParametersMhBeElement>("BE"));
			set => mEntryBE = SetElement("BE", false, null, value);
		}

		#endregion

		public override void ClearCache() {
			base.ClearCache();

			mEntryMH = null;
			mEntryBE = null;
		}
	}

	#endregion
}
