using System;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// PDF Legal Attestation Element
	/// </summary>
	public class LegalAttestationElement : Element {
#pragma warning disable 1591
		#region 'Constructors'
		/// <summary>
		/// Parameterless constructor leaves the element unbound; the other constructors chain here
		/// first.
		/// </summary>
		public LegalAttestationElement() {
		}
		public LegalAttestationElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this() {
			// Assign fails both when the base cannot bind and when the atom is not a dictionary,
			// so this throws for non-dictionary atoms.
			if (Assign(atom, host) == false) throw new ArgumentException(am.bkj(1512992882));
		}
		public LegalAttestationElement(Objects.IndirectObject obj)
			: this() {
			if (Assign(obj) == false) throw new ArgumentException(am.bkj(1512992830));
		}
		public LegalAttestationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// Only an explicit Indirect or Direct option changes Indirect; Default keeps the
			// inherited setting.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region 'Atom'
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) {
			// Binding succeeds only for dictionary atoms; the base assignment still happens first,
			// so Atom is populated before the type test.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
		#endregion
		#region 'Clone'
		public override object Clone() {
			// Clone keeps the current Indirect setting, so a copy of an indirect object is created
			// indirect too.
			return Clone<LegalAttestationElement>(this, Indirect);
		}
		#endregion
		#region 'Entries'
		#region 'Properties'
		#region 'JavaScriptActions'
		/// <summary>
		/// PDF entry JavaScriptActions; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryJavaScriptActions {
			get {
				// Counts are read through GetNum and not cached, so every read reflects the
				// current dictionary and null means the entry is absent.
				return GetNum(am.bkj(1513008997));
			}
			set {
				// Assigning null through SetNum is how callers express an absent count; none of
				// these setters checks for negative values.
				SetNum(am.bkj(1513008997), value);
			}
		}
		#endregion
		#region 'LaunchActions'
		/// <summary>
		/// PDF entry LaunchActions; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryLaunchActions {
			get {
				return GetNum(am.bkj(1513008981));
			}
			set {
				SetNum(am.bkj(1513008981), value);
			}
		}
		#endregion
		#region 'URIActions'
		/// <summary>
		/// PDF entry URIActions; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryURIActions {
			get {
				return GetNum(am.bkj(1513008909));
			}
			set {
				SetNum(am.bkj(1513008909), value);
			}
		}
		#endregion
		#region 'MovieActions'
		/// <summary>
		/// PDF entry MovieActions; - 
		/// PDF1.0; Direct ObsolescentPDF2.0
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryMovieActions {
			get {
				// This count and SoundActions and ExternalOPIdicts are the entries flagged as
				// deprecated in PDF 2.0 by GetEntryVersion.
				return GetNum(am.bkj(1513008914));
			}
			set {
				SetNum(am.bkj(1513008914), value);
			}
		}
		#endregion
		#region 'SoundActions'
		/// <summary>
		/// PDF entry SoundActions; - 
		/// PDF1.0; Direct ObsolescentPDF2.0
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntrySoundActions {
			get {
				return GetNum(am.bkj(1513008353));
			}
			set {
				SetNum(am.bkj(1513008353), value);
			}
		}
		#endregion
		#region 'HideAnnotationActions'
		/// <summary>
		/// PDF entry HideAnnotationActions; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryHideAnnotationActions {
			get {
				return GetNum(am.bkj(1513008347));
			}
			set {
				SetNum(am.bkj(1513008347), value);
			}
		}
		#endregion
		#region 'GoToRemoteActions'
		/// <summary>
		/// PDF entry GoToRemoteActions; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryGoToRemoteActions {
			get {
				return GetNum(am.bkj(1513008973));
			}
			set {
				SetNum(am.bkj(1513008973), value);
			}
		}
		#endregion
		#region 'AlternateImages'
		/// <summary>
		/// PDF entry AlternateImages; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryAlternateImages {
			get {
				return GetNum(am.bkj(1513008295));
			}
			set {
				SetNum(am.bkj(1513008295), value);
			}
		}
		#endregion
		#region 'ExternalStreams'
		/// <summary>
		/// PDF entry ExternalStreams; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryExternalStreams {
			get {
				return GetNum(am.bkj(1513008265));
			}
			set {
				SetNum(am.bkj(1513008265), value);
			}
		}
		#endregion
		#region 'TrueTypeFonts'
		/// <summary>
		/// PDF entry TrueTypeFonts; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryTrueTypeFonts {
			get {
				return GetNum(am.bkj(1513008953));
			}
			set {
				SetNum(am.bkj(1513008953), value);
			}
		}
		#endregion
		#region 'ExternalRefXobjects'
		/// <summary>
		/// PDF entry ExternalRefXobjects; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryExternalRefXobjects {
			get {
				return GetNum(am.bkj(1513008229));
			}
			set {
				SetNum(am.bkj(1513008229), value);
			}
		}
		#endregion
		#region 'ExternalOPIdicts'
		/// <summary>
		/// PDF entry ExternalOPIdicts; - 
		/// PDF1.0; Direct ObsolescentPDF2.0
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryExternalOPIdicts {
			get {
				return GetNum(am.bkj(1513008195));
			}
			set {
				SetNum(am.bkj(1513008195), value);
			}
		}
		#endregion
		#region 'NonEmbeddedFonts'
		/// <summary>
		/// PDF entry NonEmbeddedFonts; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryNonEmbeddedFonts {
			get {
				return GetNum(am.bkj(1513008170));
			}
			set {
				SetNum(am.bkj(1513008170), value);
			}
		}
		#endregion
		#region 'DevDepGS_OP'
		/// <summary>
		/// PDF entry DevDepGS_OP; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryDevDepGS_OP {
			get {
				return GetNum(am.bkj(1513008189));
			}
			set {
				SetNum(am.bkj(1513008189), value);
			}
		}
		#endregion
		#region 'DevDepGS_HT'
		/// <summary>
		/// PDF entry DevDepGS_HT; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryDevDepGS_HT {
			get {
				return GetNum(am.bkj(1513008131));
			}
			set {
				SetNum(am.bkj(1513008131), value);
			}
		}
		#endregion
		#region 'DevDepGS_TR'
		/// <summary>
		/// PDF entry DevDepGS_TR; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryDevDepGS_TR {
			get {
				return GetNum(am.bkj(1513008145));
			}
			set {
				SetNum(am.bkj(1513008145), value);
			}
		}
		#endregion
		#region 'DevDepGS_UCR'
		/// <summary>
		/// PDF entry DevDepGS_UCR; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryDevDepGS_UCR {
			get {
				return GetNum(am.bkj(1513008372));
			}
			set {
				SetNum(am.bkj(1513008372), value);
			}
		}
		#endregion
		#region 'DevDepGS_BG'
		/// <summary>
		/// PDF entry DevDepGS_BG; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryDevDepGS_BG {
			get {
				return GetNum(am.bkj(1513008615));
			}
			set {
				SetNum(am.bkj(1513008615), value);
			}
		}
		#endregion
		#region 'DevDepGS_FL'
		/// <summary>
		/// PDF entry DevDepGS_FL; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryDevDepGS_FL {
			get {
				return GetNum(am.bkj(1513008629));
			}
			set {
				SetNum(am.bkj(1513008629), value);
			}
		}
		#endregion
		#region 'Annotations'
		/// <summary>
		/// PDF entry Annotations; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the int element or null if the 
		/// entry is not present.
		/// </remarks>
		public int? EntryAnnotations {
			get {
				return GetNum(am.bkj(1513008603));
			}
			set {
				SetNum(am.bkj(1513008603), value);
			}
		}
		#endregion
		#region 'OptionalContent'
		/// <summary>
		/// PDF entry OptionalContent; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the bool element or null if the 
		/// entry is not present.
		/// </remarks>
		public bool? EntryOptionalContent {
			get {
				// OptionalContent is the only boolean entry in this dictionary; the rest are
				// integer counts apart from the Attestation string.
				return GetBool(am.bkj(1513008275));
			}
			set {
				SetBool(am.bkj(1513008275), value);
			}
		}
		#endregion
		#region 'Attestation'
		/// <summary>
		/// PDF entry Attestation; - 
		/// PDF1.0; Direct
		/// </summary>
		/// <remarks>
		/// This value returns the entry content or null 
		/// if the entry is missing.
		/// </remarks>
		public string EntryAttestation {
			get {
				// Attestation is read as a string; null means the entry is absent, not empty.
				return GetString(am.bkj(1513008553));
			}
			set {
				SetString(am.bkj(1513008553), value);
			}
		}
		#endregion
		#endregion
		#endregion
		#region 'Version'
		/// <summary>
		/// Gets the required PDF version.
		/// </summary>
		/// <param name="entry">Required entry name.</param>
		/// <returns>Required PDF version.</returns>
		/// <remarks>
		/// PDF files are versioned using a major.minor scheme that <i>usually</i> 
		/// associates new features with the version in which the minor 
		/// number increments. Within ABCpdf PDF versions are bitflags, 
		/// which are defined in PDFVersion.
		/// </remarks>
		public override PDFVersion GetEntryVersion(string entry) {
			// A non-zero base version takes priority; unmatched keys fall through and return zero.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != 0) return ver;
			if (entry == am.bkj(1513008997)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008981)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008909)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008914)) ver = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == am.bkj(1513008353)) ver = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == am.bkj(1513008347)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008973)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008295)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008265)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008953)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008229)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008195)) ver = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == am.bkj(1513008170)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008189)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008131)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008145)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008372)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008615)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008629)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008603)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008275)) ver = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008553)) ver = PDFVersion.PDF10;
			return ver;
		}
		#endregion
		#region 'Validate'
		public override void Validate(Validation validation) {
			try {
				// A false Start skips every check; the finally block still clears the context and
				// calls Finish.
				if (validation.Start(this) == false) return;
				base.Validate(validation);
				// The context is set before any entry is read and cleared in finally, so it never
				// outlives this call.
				ValidationContext = validation;
				// No entry here is required or range-checked: each is only read after Start names
				// it, so a value that cannot be parsed throws and is reported against this
				// element.
				validation.Start(am.bkj(1513008997));
				// The locals are unused apart from the read itself; removing a read would stop
				// that entry from being checked for a readable type.
				int? EntryJavaScriptActions = this.EntryJavaScriptActions;
				validation.Start(am.bkj(1513008981));
				int? EntryLaunchActions = this.EntryLaunchActions;
				validation.Start(am.bkj(1513008909));
				int? EntryURIActions = this.EntryURIActions;
				validation.Start(am.bkj(1513008914));
				int? EntryMovieActions = this.EntryMovieActions;
				validation.Start(am.bkj(1513008353));
				int? EntrySoundActions = this.EntrySoundActions;
				validation.Start(am.bkj(1513008347));
				int? EntryHideAnnotationActions = this.EntryHideAnnotationActions;
				validation.Start(am.bkj(1513008973));
				int? EntryGoToRemoteActions = this.EntryGoToRemoteActions;
				validation.Start(am.bkj(1513008295));
				int? EntryAlternateImages = this.EntryAlternateImages;
				validation.Start(am.bkj(1513008265));
				int? EntryExternalStreams = this.EntryExternalStreams;
				validation.Start(am.bkj(1513008953));
				int? EntryTrueTypeFonts = this.EntryTrueTypeFonts;
				validation.Start(am.bkj(1513008229));
				int? EntryExternalRefXobjects = this.EntryExternalRefXobjects;
				validation.Start(am.bkj(1513008195));
				int? EntryExternalOPIdicts = this.EntryExternalOPIdicts;
				validation.Start(am.bkj(1513008170));
				int? EntryNonEmbeddedFonts = this.EntryNonEmbeddedFonts;
				validation.Start(am.bkj(1513008189));
				int? EntryDevDepGS_OP = this.EntryDevDepGS_OP;
				validation.Start(am.bkj(1513008131));
				int? EntryDevDepGS_HT = this.EntryDevDepGS_HT;
				validation.Start(am.bkj(1513008145));
				int? EntryDevDepGS_TR = this.EntryDevDepGS_TR;
				validation.Start(am.bkj(1513008372));
				int? EntryDevDepGS_UCR = this.EntryDevDepGS_UCR;
				validation.Start(am.bkj(1513008615));
				int? EntryDevDepGS_BG = this.EntryDevDepGS_BG;
				validation.Start(am.bkj(1513008629));
				int? EntryDevDepGS_FL = this.EntryDevDepGS_FL;
				validation.Start(am.bkj(1513008603));
				int? EntryAnnotations = this.EntryAnnotations;
				validation.Start(am.bkj(1513008275));
				bool? EntryOptionalContent = this.EntryOptionalContent;
				validation.Start(am.bkj(1513008553));
				string EntryAttestation = this.EntryAttestation;
			} catch (Exception error) {
				// Any exception while reading entries is reported against this element instead of
				// propagating, so validation continues with other objects.
				validation.ReportException(this, error);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region 'ClearCache'
		public override void ClearCache() {
			// This class caches no entries, so clearing only needs the base cache.
			base.ClearCache();
		}
		#endregion
#pragma warning restore 1591
	}
}
