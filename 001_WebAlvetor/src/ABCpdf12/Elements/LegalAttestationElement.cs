using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Class that represents a legal attestation dictionary
	/// </summary>
	public class LegalAttestationElement : Element
	{

		/// <summary>
		/// Creates an uninitialized LegalAttestation
		/// </summary>
		public LegalAttestationElement() : base()
		{
		}

		/// <summary>
		/// Creates a LegalAttestation by wrapping an atom
		/// </summary>
		/// <param name="atom">The PDF atom</param>
		/// <param name="host">ObjectHost for definition</param>
		public LegalAttestationElement(Atom atom, IndirectObject host) : this()
		{
			// Assign reports false when the atom cannot back this element; throwing here means a
			// constructed instance is always bound to data.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Creates a LegalAttestation embedded in an IndirectObject
		/// </summary>
		/// <param name="obj">IndirectObject containing atom</param>
		public LegalAttestationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a LegalAttestation with default values
		/// </summary>
		/// <param name="relation">An element related to this one</param>
		/// <param name="options">Optional CreationOptions (Direct, Indirect, or Default). Default: Default</param>
		public LegalAttestationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only an explicit Indirect or Direct changes placement; Default leaves whatever the
			// base constructor chose.
			if ((options == CreationOptions.Indirect)) Indirect = true;
			if ((options == CreationOptions.Direct)) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Checks if the data in a specified atom is suitable for representation as an atom of this type
		/// </summary>
		/// <param name="atom">The PDF atom</param>
		/// <param name="host">ObjectHost for definition</param>
		/// <returns>True if atom is suitable, false if not</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base check runs first, and the Atom property it sets is then required to be a
			// dictionary; any other atom type is rejected, so the constructors above throw for it.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Returns a copy of this LegalAttestation
		/// </summary>
		/// <returns>The copy</returns>
		public override object Clone()
		{
			return Clone<LegalAttestationElement>(this, Indirect);
		}

		/// <summary>
		/// Gets the version range for a particular PDF dictionary entry
		/// </summary>
		/// <param name="entry">The PDF dictionary key</param>
		/// <returns>The version range</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base-class entries win; a zero result means the key is not known above this class
			// and falls through to this list.
			PDFVersion pdfv = base.GetEntryVersion(entry);
			if (pdfv != 0) return pdfv;
			if ((entry == am.bkj(1513008997))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008981))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008909))) return PDFVersion.PDF10;
			// Entries marked PDF20Deprecated are valid from PDF 1.0 but are reported as deprecated
			// for PDF 2.0; the rest are plain PDF 1.0 entries.
			if ((entry == am.bkj(1513008914))) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if ((entry == am.bkj(1513008353))) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if ((entry == am.bkj(1513008347))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008973))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008295))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008265))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008953))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008229))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008195))) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if ((entry == am.bkj(1513008170))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008189))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008131))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008145))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008372))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008615))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008629))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008603))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008275))) return PDFVersion.PDF10;
			if ((entry == am.bkj(1513008553))) return PDFVersion.PDF10;
			// A key not in this list returns the base result, which is zero here, meaning the key
			// has no version range for this dictionary.
			return pdfv;
		}

		/// <summary>
		/// Validates this attestation and its entries
		/// </summary>
		/// <param name="validation">The validation in progress</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start means this element needs no further checks here, so validation
				// stops before touching the context; the finally block still calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate so the base call cannot leave its own context in place;
				// the finally block clears it even when an entry throws.
				ValidationContext = validation;
				// Key Optional
				validation.Start(am.bkj(1513008997));
				int? entry = EntryJavaScriptActions;
				// Key Optional
				validation.Start(am.bkj(1513008981));
				int? entry2 = EntryLaunchActions;
				// Key Optional
				validation.Start(am.bkj(1513008909));
				int? entry3 = EntryURIActions;
				// Key Optional
				validation.Start(am.bkj(1513008914));
				int? entry4 = EntryMovieActions;
				// Key Optional
				validation.Start(am.bkj(1513008353));
				int? entry5 = EntrySoundActions;
				// Key Optional
				validation.Start(am.bkj(1513008347));
				int? entry6 = EntryHideAnnotationActions;
				// Key Optional
				validation.Start(am.bkj(1513008973));
				int? entry7 = EntryGoToRemoteActions;
				// Key Optional
				validation.Start(am.bkj(1513008295));
				int? entry8 = EntryAlternateImages;
				// Key Optional
				validation.Start(am.bkj(1513008265));
				int? entry9 = EntryExternalStreams;
				// Key Optional
				validation.Start(am.bkj(1513008953));
				int? entry10 = EntryTrueTypeFonts;
				// Key Optional
				validation.Start(am.bkj(1513008229));
				int? entry11 = EntryExternalRefXobjects;
				// Key Optional
				validation.Start(am.bkj(1513008195));
				int? entry12 = EntryExternalOPIdicts;
				// Key Optional
				validation.Start(am.bkj(1513008170));
				int? entry13 = EntryNonEmbeddedFonts;
				// Key Optional
				validation.Start(am.bkj(1513008189));
				int? entry14 = EntryDevDepGS_OP;
				// Key Optional
				validation.Start(am.bkj(1513008131));
				int? entry15 = EntryDevDepGS_HT;
				// Key Optional
				validation.Start(am.bkj(1513008145));
				int? entry16 = EntryDevDepGS_TR;
				// Key Optional
				validation.Start(am.bkj(1513008372));
				int? entry17 = EntryDevDepGS_UCR;
				// Key Optional
				validation.Start(am.bkj(1513008615));
				int? entry18 = EntryDevDepGS_BG;
				// Key Optional
				validation.Start(am.bkj(1513008629));
				int? entry19 = EntryDevDepGS_FL;
				// Key Optional
				validation.Start(am.bkj(1513008603));
				int? entry20 = EntryAnnotations;
				// Key Optional
				validation.Start(am.bkj(1513008275));
				bool? entry21 = EntryOptionalContent;
				// The attestation text is read last, and unlike the keys above it has no optional
				// marker before it.
				validation.Start(am.bkj(1513008553));
				string entry22 = EntryAttestation;
			}
			catch (Exception x) { validation.ReportException(this, x); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>
		/// Gets or sets the number of JavaScript actions
		/// </summary>
		public int? EntryJavaScriptActions
		{
			// Count entries are read as nullable integers, so an absent key gives null rather than
			// zero and a caller can tell the two apart.
			get { return GetNum(am.bkj(1513008997)); }
			set { SetNum(am.bkj(1513008997), value); }
		}

		/// <summary>
		/// Gets or sets the number of launch actions
		/// </summary>
		public int? EntryLaunchActions
		{
			get { return GetNum(am.bkj(1513008981)); }
			set { SetNum(am.bkj(1513008981), value); }
		}

		/// <summary>
		/// Gets or sets the number of URI actions
		/// </summary>
		public int? EntryURIActions
		{
			get { return GetNum(am.bkj(1513008909)); }
			set { SetNum(am.bkj(1513008909), value); }
		}

		/// <summary>
		/// Gets or sets the number of movie actions
		/// </summary>
		public int? EntryMovieActions
		{
			get { return GetNum(am.bkj(1513008914)); }
			set { SetNum(am.bkj(1513008914), value); }
		}

		/// <summary>
		/// Gets or sets the number of sound actions
		/// </summary>
		public int? EntrySoundActions
		{
			get { return GetNum(am.bkj(1513008353)); }
			set { SetNum(am.bkj(1513008353), value); }
		}

		/// <summary>
		/// Gets or sets the number of hide annotation actions
		/// </summary>
		public int? EntryHideAnnotationActions
		{
			get { return GetNum(am.bkj(1513008347)); }
			set { SetNum(am.bkj(1513008347), value); }
		}

		/// <summary>
		/// Gets or sets the number of remote go-to actions
		/// </summary>
		public int? EntryGoToRemoteActions
		{
			get { return GetNum(am.bkj(1513008973)); }
			set { SetNum(am.bkj(1513008973), value); }
		}

		/// <summary>
		/// Gets or sets the number of alternate images
		/// </summary>
		public int? EntryAlternateImages
		{
			get { return GetNum(am.bkj(1513008295)); }
			set { SetNum(am.bkj(1513008295), value); }
		}

		/// <summary>
		/// Gets or sets the number of external streams
		/// </summary>
		public int? EntryExternalStreams
		{
			get { return GetNum(am.bkj(1513008265)); }
			set { SetNum(am.bkj(1513008265), value); }
		}

		/// <summary>
		/// Gets or sets the number of TrueType fonts
		/// </summary>
		public int? EntryTrueTypeFonts
		{
			get { return GetNum(am.bkj(1513008953)); }
			set { SetNum(am.bkj(1513008953), value); }
		}

		/// <summary>
		/// Gets or sets the number of external reference XObjects
		/// </summary>
		public int? EntryExternalRefXobjects
		{
			get { return GetNum(am.bkj(1513008229)); }
			set { SetNum(am.bkj(1513008229), value); }
		}

		/// <summary>
		/// Gets or sets the number of external OPI dictionaries
		/// </summary>
		public int? EntryExternalOPIdicts
		{
			get { return GetNum(am.bkj(1513008195)); }
			set { SetNum(am.bkj(1513008195), value); }
		}

		/// <summary>
		/// Gets or sets the number of non-embedded fonts
		/// </summary>
		public int? EntryNonEmbeddedFonts
		{
			get { return GetNum(am.bkj(1513008170)); }
			set { SetNum(am.bkj(1513008170), value); }
		}

		/// <summary>
		/// Gets or sets the number of device-dependent overprint settings
		/// </summary>
		public int? EntryDevDepGS_OP
		{
			get { return GetNum(am.bkj(1513008189)); }
			set { SetNum(am.bkj(1513008189), value); }
		}

		/// <summary>
		/// Gets or sets the number of device-dependent halftone settings
		/// </summary>
		public int? EntryDevDepGS_HT
		{
			get { return GetNum(am.bkj(1513008131)); }
			set { SetNum(am.bkj(1513008131), value); }
		}

		/// <summary>
		/// Gets or sets the number of device-dependent transfer functions
		/// </summary>
		public int? EntryDevDepGS_TR
		{
			get { return GetNum(am.bkj(1513008145)); }
			set { SetNum(am.bkj(1513008145), value); }
		}

		/// <summary>
		/// Gets or sets the number of device-dependent undercolor removal functions
		/// </summary>
		public int? EntryDevDepGS_UCR
		{
			get { return GetNum(am.bkj(1513008372)); }
			set { SetNum(am.bkj(1513008372), value); }
		}

		/// <summary>
		/// Gets or sets the number of device-dependent black generation functions
		/// </summary>
		public int? EntryDevDepGS_BG
		{
			get { return GetNum(am.bkj(1513008615)); }
			set { SetNum(am.bkj(1513008615), value); }
		}

		/// <summary>
		/// Gets or sets the number of device-dependent flatness settings
		/// </summary>
		public int? EntryDevDepGS_FL
		{
			get { return GetNum(am.bkj(1513008629)); }
			set { SetNum(am.bkj(1513008629), value); }
		}

		/// <summary>
		/// Gets or sets the number of annotations
		/// </summary>
		public int? EntryAnnotations
		{
			get { return GetNum(am.bkj(1513008603)); }
			set { SetNum(am.bkj(1513008603), value); }
		}

		/// <summary>
		/// Gets or sets whether optional content is present
		/// </summary>
		public bool? EntryOptionalContent
		{
			// An absent key gives null, which is distinct from an explicit false.
			get { return GetBool(am.bkj(1513008275)); }
			set { SetBool(am.bkj(1513008275), value); }
		}

		/// <summary>
		/// Gets or sets the attestation text
		/// </summary>
		public string EntryAttestation
		{
			// An absent key is passed back as whatever GetString returns for a missing entry.
			get { return GetString(am.bkj(1513008553)); }
			set { SetString(am.bkj(1513008553), value); }
		}

		/// <summary>
		/// Clears all cached data for this object
		/// </summary>
		public override void ClearCache()
		{
			// This class caches no entries of its own, since every property reads the dictionary
			// directly, so only the base cache needs clearing.
			base.ClearCache();
		}
	}
}
