using System;
using WebAlvetor.ABCpdf13.Operations.Native;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// This element is used to denote that the document prohibits changes beyond those allowed by any 
	/// permissions granted by means of category P transforms.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Defined in PDF32000:2008 (ISO 32000-1:2008), section 12.8.3.4.
	/// </para>
	/// <para>
	/// Since this element's dimensions match that of <see cref="DictElement"/>, the methods described in
	/// <c>Element.AsType()</c> can be used to convert objects of the 
	/// <see cref="DictElement"/> class 
	/// to this class in a lossless manner. 
	/// </para>
	/// </remarks>
	public class LegalAttestationElement: Element
	{
		// construction

		/// <summary>
		/// Creates a new element.
		/// </summary>
		public LegalAttestationElement(): base()
		{
		}

		/// <summary>
		/// Creates an element of a suitable type from the given atom.
		/// </summary>
		/// <param name="atom">The atom to use as the element's atom.</param>
		/// <param name="host">The element's host.</param>
		public LegalAttestationElement(Atom atom, IndirectObject host): this()
		{
			// Assign here also demands a dictionary atom, so anything other than a dictionary
			// makes this constructor throw.
			if (!Assign(atom, host))
				throw new ArgumentException("The atom is not suitable for this element type.");
		}

		/// <summary>
		/// Creates an element of a suitable type from the given indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use as the element's host.</param>
		public LegalAttestationElement(IndirectObject obj): this()
		{
			// A false result from Assign on an indirect object becomes an ArgumentException.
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
		public LegalAttestationElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// Only Indirect and Direct change the Indirect flag; Default keeps the value set by
			// the parameterless constructor.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			// The host comes from the relation, so a null relation throws here.
			Create(relation.Host);
		}

		// element initialization

		/// <summary>
		/// This method is called after some more specific initializer, to do some additional position-independent checking.
		/// </summary>
		/// <param name="atom">The atom to use as the element's atom.</param>
		/// <param name="host">The element's host (can be null).</param>
		/// <returns><c>true</c> if the Element's type was as expected; <c>false</c> otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first and the dictionary test is made on the Atom it set,
			// so the order matters; a non-dictionary atom is rejected after the base has accepted
			// it.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		// cloning

		/// <summary>
		/// This method creates a new element of the same class with the same value. 
		/// See <see cref="Element.CloneAs{T}(T, bool)"/>. 
		/// </summary>
		/// <returns>A new clone of the original element.</returns>
		public override object Clone()
		{
			// The clone keeps this element's Indirect setting.
			return Element.Clone<LegalAttestationElement>(this, Indirect);
		}

		// element initialization

		/// <summary>
		/// Describes the PDF version in which this element's entry values are supported. 
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <remarks>
		/// <para>
		/// In some cases, an element's value might be introduced at one PDF version, and then be deprecated
		/// (see remarks in <see cref="PDFVersion"/>), or removed entirely in a later version. 
		/// The returned value accounts for all this.
		/// </para>
		/// </remarks>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A non-zero base answer wins over the table below.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != 0)
				return ret;
			// Every entry listed starts at PDF 1.0; MovieActions, SoundActions and
			// ExternalOPIdicts also carry the PDF 2.0 deprecated flag.
			if (entry == "JavaScriptActions")
				ret = PDFVersion.PDF10;
			else if (entry == "LaunchActions")
				ret = PDFVersion.PDF10;
			else if (entry == "URIActions")
				ret = PDFVersion.PDF10;
			else if (entry == "MovieActions")
				ret = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == "SoundActions")
				ret = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == "HideAnnotationActions")
				ret = PDFVersion.PDF10;
			else if (entry == "GoToRemoteActions")
				ret = PDFVersion.PDF10;
			else if (entry == "AlternateImages")
				ret = PDFVersion.PDF10;
			else if (entry == "ExternalStreams")
				ret = PDFVersion.PDF10;
			else if (entry == "TrueTypeFonts")
				ret = PDFVersion.PDF10;
			else if (entry == "ExternalRefXobjects")
				ret = PDFVersion.PDF10;
			else if (entry == "ExternalOPIdicts")
				ret = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == "NonEmbeddedFonts")
				ret = PDFVersion.PDF10;
			else if (entry == "DevDepGS_OP")
				ret = PDFVersion.PDF10;
			else if (entry == "DevDepGS_HT")
				ret = PDFVersion.PDF10;
			else if (entry == "DevDepGS_TR")
				ret = PDFVersion.PDF10;
			else if (entry == "DevDepGS_UCR")
				ret = PDFVersion.PDF10;
			else if (entry == "DevDepGS_BG")
				ret = PDFVersion.PDF10;
			else if (entry == "DevDepGS_FL")
				ret = PDFVersion.PDF10;
			else if (entry == "Annotations")
				ret = PDFVersion.PDF10;
			else if (entry == "OptionalContent")
				ret = PDFVersion.PDF10;
			else if (entry == "Attestation")
				ret = PDFVersion.PDF10;
			// An unknown entry name returns zero, meaning it is not recognised here.
			return ret;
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
				// A false result from Start skips all checks; the finally block still calls
				// Finish.
				if (!validation.Start(this))
					return;

				// The base class is checked before this element sets ValidationContext.
				base.Validate(validation);

				ValidationContext = validation;

				// Every entry here is optional, so nothing is reported as missing; each value is
				// only read.
				validation.Start("JavaScriptActions");
				// Reading a value is what forces a badly typed or unreadable entry to raise, and
				// the catch below reports it.
				int? _JavaScriptActions = EntryJavaScriptActions;
				// Each Start names the entry being read, so a failure is reported under the entry
				// that caused it.
				validation.Start("LaunchActions");
				int? _LaunchActions = EntryLaunchActions;
				validation.Start("URIActions");
				int? _URIActions = EntryURIActions;
				validation.Start("MovieActions");
				int? _MovieActions = EntryMovieActions;
				validation.Start("SoundActions");
				int? _SoundActions = EntrySoundActions;
				validation.Start("HideAnnotationActions");
				int? _HideAnnotationActions = EntryHideAnnotationActions;
				validation.Start("GoToRemoteActions");
				int? _GoToRemoteActions = EntryGoToRemoteActions;
				validation.Start("AlternateImages");
				int? _AlternateImages = EntryAlternateImages;
				validation.Start("ExternalStreams");
				int? _ExternalStreams = EntryExternalStreams;
				validation.Start("TrueTypeFonts");
				int? _TrueTypeFonts = EntryTrueTypeFonts;
				validation.Start("ExternalRefXobjects");
				int? _ExternalRefXobjects = EntryExternalRefXobjects;
				validation.Start("ExternalOPIdicts");
				int? _ExternalOPIdicts = EntryExternalOPIdicts;
				validation.Start("NonEmbeddedFonts");
				int? _NonEmbeddedFonts = EntryNonEmbeddedFonts;
				validation.Start("DevDepGS_OP");
				int? _DevDepGS_OP = EntryDevDepGS_OP;
				validation.Start("DevDepGS_HT");
				int? _DevDepGS_HT = EntryDevDepGS_HT;
				validation.Start("DevDepGS_TR");
				int? _DevDepGS_TR = EntryDevDepGS_TR;
				validation.Start("DevDepGS_UCR");
				int? _DevDepGS_UCR = EntryDevDepGS_UCR;
				validation.Start("DevDepGS_BG");
				int? _DevDepGS_BG = EntryDevDepGS_BG;
				validation.Start("DevDepGS_FL");
				int? _DevDepGS_FL = EntryDevDepGS_FL;
				validation.Start("Annotations");
				// The counts are not checked for range, so zero or negative numbers pass without a
				// report.
				int? _Annotations = EntryAnnotations;
				validation.Start("OptionalContent");
				// OptionalContent is the only flag among these entries; the rest are counts.
				bool? _OptionalContent = EntryOptionalContent;
				validation.Start("Attestation");
				// Attestation is read as text with no check on its content, and a missing value is
				// allowed.
				string _Attestation = EntryAttestation;
			}
			catch (Exception ex)
			{
				// Exceptions during checking are recorded against this element rather than passed
				// to the caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				// ValidationContext is cleared even after an early return or an exception, so no
				// later call can see a stale context.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// entries

		/// <summary>
		/// Gets or sets the number of JavaScript actions in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>JavaScriptActions</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryJavaScriptActions
		{
			// None of these entries is cached; each get reads the dictionary and returns null when
			// the entry is absent.
			get {return GetNum("JavaScriptActions");}
			// Each setter writes to the dictionary at once, so no cached value can go stale.
			set {SetNum("JavaScriptActions", value);}
		}

		/// <summary>
		/// Gets or sets the number of launch actions in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>LaunchActions</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryLaunchActions
		{
			get {return GetNum("LaunchActions");}
			set {SetNum("LaunchActions", value);}
		}

		/// <summary>
		/// Gets or sets the number of URI actions in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>URIActions</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryURIActions
		{
			get {return GetNum("URIActions");}
			set {SetNum("URIActions", value);}
		}

		/// <summary>
		/// Gets or sets the number of movie actions in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>MovieActions</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryMovieActions
		{
			get {return GetNum("MovieActions");}
			set {SetNum("MovieActions", value);}
		}

		/// <summary>
		/// Gets or sets the number of sound actions in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>SoundActions</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntrySoundActions
		{
			get {return GetNum("SoundActions");}
			set {SetNum("SoundActions", value);}
		}

		/// <summary>
		/// Gets or sets the number of hide actions in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>HideAnnotationActions</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryHideAnnotationActions
		{
			get {return GetNum("HideAnnotationActions");}
			set {SetNum("HideAnnotationActions", value);}
		}

		/// <summary>
		/// Gets or sets the number of remote go-to actions in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>GoToRemoteActions</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryGoToRemoteActions
		{
			get {return GetNum("GoToRemoteActions");}
			set {SetNum("GoToRemoteActions", value);}
		}

		/// <summary>
		/// Gets or sets the number of alternate images in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>AlternateImages</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryAlternateImages
		{
			get {return GetNum("AlternateImages");}
			set {SetNum("AlternateImages", value);}
		}

		/// <summary>
		/// Gets or sets the number of external streams in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>ExternalStreams</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryExternalStreams
		{
			get {return GetNum("ExternalStreams");}
			set {SetNum("ExternalStreams", value);}
		}

		/// <summary>
		/// Gets or sets the number of TrueType fonts in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>TrueTypeFonts</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryTrueTypeFonts
		{
			get {return GetNum("TrueTypeFonts");}
			set {SetNum("TrueTypeFonts", value);}
		}

		/// <summary>
		/// Gets or sets the number of reference XObjects in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>ExternalRefXobjects</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryExternalRefXobjects
		{
			get {return GetNum("ExternalRefXobjects");}
			set {SetNum("ExternalRefXobjects", value);}
		}

		/// <summary>
		/// Gets or sets the number of OPI dictionaries in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>ExternalOPIdicts</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryExternalOPIdicts
		{
			get {return GetNum("ExternalOPIdicts");}
			set {SetNum("ExternalOPIdicts", value);}
		}

		/// <summary>
		/// Gets or sets the number of non-embedded fonts in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>NonEmbeddedFonts</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryNonEmbeddedFonts
		{
			get {return GetNum("NonEmbeddedFonts");}
			set {SetNum("NonEmbeddedFonts", value);}
		}

		/// <summary>
		/// Gets or sets the number of references to the graphics state <c>OP</c> entry.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>DevDepGS_OP</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryDevDepGS_OP
		{
			get {return GetNum("DevDepGS_OP");}
			set {SetNum("DevDepGS_OP", value);}
		}

		/// <summary>
		/// Gets or sets the number of references to the graphics state <c>HT</c> entry.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>DevDepGS_HT</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryDevDepGS_HT
		{
			get {return GetNum("DevDepGS_HT");}
			set {SetNum("DevDepGS_HT", value);}
		}

		/// <summary>
		/// Gets or sets the number of references to the graphics state <c>TR</c> entry.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>DevDepGS_TR</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryDevDepGS_TR
		{
			get {return GetNum("DevDepGS_TR");}
			set {SetNum("DevDepGS_TR", value);}
		}

		/// <summary>
		/// Gets or sets the number of references to the graphics state <c>UCR</c> entry.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>DevDepGS_UCR</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryDevDepGS_UCR
		{
			get {return GetNum("DevDepGS_UCR");}
			set {SetNum("DevDepGS_UCR", value);}
		}

		/// <summary>
		/// Gets or sets the number of references to the graphics state <c>BG</c> entry.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>DevDepGS_BG</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryDevDepGS_BG
		{
			get {return GetNum("DevDepGS_BG");}
			set {SetNum("DevDepGS_BG", value);}
		}

		/// <summary>
		/// Gets or sets the number of references to the graphics state <c>FL</c> entry.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>DevDepGS_FL</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryDevDepGS_FL
		{
			get {return GetNum("DevDepGS_FL");}
			set {SetNum("DevDepGS_FL", value);}
		}

		/// <summary>
		/// Gets or sets the number of annotations in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>Annotations</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>int</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public int? EntryAnnotations
		{
			get {return GetNum("Annotations");}
			set {SetNum("Annotations", value);}
		}

		/// <summary>
		/// Gets or sets whether the document uses optional content.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>OptionalContent</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>bool</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public bool? EntryOptionalContent
		{
			// Like the counts, this flag is read directly each time and returns null when the
			// entry is absent.
			get {return GetBool("OptionalContent");}
			set {SetBool("OptionalContent", value);}
		}

		/// <summary>
		/// Gets or sets the attestation text.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This element corresponds to entry <c>Attestation</c> in the element's dictionary.
		/// </para>
		/// <para>
		/// This element's entry is a <c>string</c>.
		/// </para>
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "Approved")]
		public string EntryAttestation
		{
			// The attestation text is not cached and is null when the entry is absent.
			get {return GetString("Attestation");}
			set {SetString("Attestation", value);}
		}

		// cache management

		/// <summary>
		/// Clears any cached values of any properties of this element.
		/// </summary>
		/// <remarks>
		/// Properties do not follow their objects' cache management rules.
		/// They always cache values for performance reasons. For example, typed
		/// properties applied to <c>Name</c> or <c>Num</c> elements will cache
		/// their value forever. In general, it is not necessary to call 
		/// this method.
		/// </remarks>
		public override void ClearCache()
		{
			// This class caches no entries of its own, so only the base cache needs clearing.
			base.ClearCache();
		}
	}
}
