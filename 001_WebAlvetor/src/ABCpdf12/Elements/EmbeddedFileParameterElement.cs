using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Text;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements {
    /// <summary>
    /// Type EmbeddedFileParameter, Table 45
    /// </summary>
    public class EmbeddedFileParameterElement : Element, ICloneable {

        // protected fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MacOSFileInformationElement mEntryMac;
        
        /// <summary>
        /// Creates a new, empty EmbeddedFileParameter element.
        /// </summary>
        public EmbeddedFileParameterElement() : base() {}

        /// <summary>
        /// Creates an EmbeddedFileParameter element from the PDF atom specified
        /// in the context of a particular PDF host.
        /// </summary>
        /// <param name="atom">A PDF atom describing an EmbeddedFileParameter element.</param>
        /// <param name="host">The PDF IndirectObject that has the specified atom within its scope.</param>
        /// <exception cref="System.ArgumentException">If the specified atom is not an EmbeddedFileParameter element.</exception>
        public EmbeddedFileParameterElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Creates an EmbeddedFileParameter element from the PDF object specified.
        /// </summary>
        /// <param name="obj">A PDF object describing an EmbeddedFileParameter element.</param>
        /// <exception cref="System.ArgumentException">If the specified object is not an EmbeddedFileParameter element.</exception>
        public EmbeddedFileParameterElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new EmbeddedFileParameter element and adds it to the same host as *relation*.
        /// </summary>
        /// <param name="relation">An existing PDF element, the new element will be added to the same host.</param>
        /// <param name="options">Options for the new element.</param>
        public EmbeddedFileParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Binds an atom and a host to this element.<br />
        /// Called internally during Element construction or Cloning.
        /// </summary>
        /// <param name="atom">An atom.</param>
        /// <param name="host">A host.</param>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// A shallow copy of this EmbeddedFileParameter element, retaining its relation with the original.<br />
        /// </summary>
        public override object Clone() {
            return Element.Clone(this, Indirect);
        }

        /// <summary>
        /// Gets the PDF version of a particular entry, PDFVersion.None if no version is determined, or not known.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            // A version supplied by the base class wins, so these local entries only fill gaps it
            // leaves.
            if (version != PDFVersion.None) return version;
            if (entry == am.bkj(1512991803)) // Size
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512991744)) // CreationDate
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512991798)) // ModDate
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512980408)) // Mac
                version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            else if (entry == am.bkj(1513010805)) // CheckSum
                version = PDFVersion.PDF10;
            return version;
        }

        /// <summary>
        /// Validates this element, reporting any problems to the validation.<br />
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                // Start returning false means this element was already visited or must be skipped,
                // and the early return still runs Finish through the finally block.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // ValidationContext is set only for the duration of the entry checks and is always
                // cleared in finally, even after an exception.
                ValidationContext = validation;
                // Size
                validation.Start(am.bkj(1512991803));
                // Reading a value is the check itself: an entry of the wrong type throws and is
                // reported through ReportException as belonging to this element.
                _ = EntrySize;

                // CreationDate
                validation.Start(am.bkj(1512991744));
                _ = EntryCreationDate;

                // ModDate
                validation.Start(am.bkj(1512991798));
                _ = EntryModDate;

                // Mac
                validation.Start(am.bkj(1512980408));
                var elementMac = EntryMac;
                if (elementMac != null) elementMac.Validate(validation);

                // CheckSum
                validation.Start(am.bkj(1513010805));
                _ = EntryCheckSum;
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// (Optional; PDF 1.0) The size of the uncompressed embedded file, in bytes
        /// </summary>
        public int? EntrySize {
            get { return GetNum(am.bkj(1512991803)); }
            set { SetNum(am.bkj(1512991803), value); }
        }

        /// <summary>
        /// (Optional; PDF 1.0) The date and time when the embedded file was created.
        /// </summary>
        public string EntryCreationDate {
            get { return GetString(am.bkj(1512991744)); }
            set { SetString(am.bkj(1512991744), value); }
        }

        /// <summary>
        /// (Optional; PDF 1.0) The date and time when the embedded file was last modified.
        /// </summary>
        public string EntryModDate {
            get { return GetString(am.bkj(1512991798)); }
            set { SetString(am.bkj(1512991798), value); }
        }

        /// <summary>
        /// (Optional; PDF 1.0; deprecated in PDF 2.0) A subdictionary containing additional file information specific to the Mac OS file system.
        /// </summary>
        public MacOSFileInformationElement EntryMac {
            // The wrapper is cached after the first read; ClearCache must be called if the
            // underlying dictionary changes elsewhere, or the stale wrapper is returned.
            get { return mEntryMac = mEntryMac ?? GetElement<MacOSFileInformationElement>(am.bkj(1512980408), false, null); }
            // The setter keeps the returned wrapper as the cache so a read after a write sees the
            // stored element.
            set { mEntryMac = SetElement<MacOSFileInformationElement>(am.bkj(1512980408), false, null, value); }
        }

        /// <summary>
        /// (Optional; PDF 1.0) A 16-byte string that is the checksum of the bytes
        /// of the embedded file.
        /// </summary>
        public string EntryCheckSum {
            get { return GetString(am.bkj(1513010805)); }
            set { SetString(am.bkj(1513010805), value); }
        }

        /// <summary>
        /// Drops cached child wrappers so the next read rebuilds them from the current dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryMac = null;
        }

    }

    /// <summary>
    /// Type EmbeddedFileSet
    /// </summary>
    public class EmbeddedFileSetElement : Element, ICloneable {

        // protected fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFileStreamElement mEntryF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFileStreamElement mEntryUF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFileStreamElement mEntryDOS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFileStreamElement mEntryMac;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFileStreamElement mEntryUnix;
        
        /// <summary>
        /// Creates a new, empty EmbeddedFileSet element.
        /// </summary>
        public EmbeddedFileSetElement() : base() {}

        /// <summary>
        /// Creates an EmbeddedFileSet element from the PDF atom specified
        /// in the context of a particular PDF host.
        /// </summary>
        /// <param name="atom">A PDF atom describing an EmbeddedFileSet element.</param>
        /// <param name="host">The PDF IndirectObject that has the specified atom within its scope.</param>
        /// <exception cref="System.ArgumentException">If the specified atom is not an EmbeddedFileSet element.</exception>
        public EmbeddedFileSetElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Creates an EmbeddedFileSet element from the PDF object specified.
        /// </summary>
        /// <param name="obj">A PDF object describing an EmbeddedFileSet element.</param>
        /// <exception cref="System.ArgumentException">If the specified object is not an EmbeddedFileSet element.</exception>
        public EmbeddedFileSetElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new EmbeddedFileSet element and adds it to the same host as *relation*.
        /// </summary>
        /// <param name="relation">An existing PDF element, the new element will be added to the same host.</param>
        /// <param name="options">Options for the new element.</param>
        public EmbeddedFileSetElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Binds an atom and a host to this element.<br />
        /// Called internally during Element construction or Cloning.
        /// </summary>
        /// <param name="atom">An atom.</param>
        /// <param name="host">A host.</param>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <summary>
        /// A shallow copy of this EmbeddedFileSet element, retaining its relation with the original.<br />
        /// </summary>
        public override object Clone() {
            return Element.Clone(this, Indirect);
        }

        /// <summary>
        /// Gets the PDF version of a particular entry, PDFVersion.None if no version is determined, or not known.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            if (entry == am.bkj(1512980394)) // F
                version = PDFVersion.PDF13;
            else if (entry == am.bkj(1512980445)) // UF
                version = PDFVersion.PDF17;
            else if (entry == am.bkj(1512980386)) // DOS
                version = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
            else if (entry == am.bkj(1512980408)) // Mac
                version = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
            else if (entry == am.bkj(1512980406)) // Unix
                version = PDFVersion.PDF13 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
            return version;
        }

        /// <summary>
        /// Validates this element, reporting any problems to the validation.<br />
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                // F
                validation.Start(am.bkj(1512980394));
                var elementF = EntryF;
                if (elementF != null) {
                    // Each platform file stream must be referenced indirectly; a direct stream is
                    // reported yet still validated so its own problems also surface.
                    if (elementF.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    elementF.Validate(validation);
                }

                // UF
                validation.Start(am.bkj(1512980445));
                var elementUF = EntryUF;
                if (elementUF != null) {
                    if (elementUF.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    elementUF.Validate(validation);
                }

                // DOS
                validation.Start(am.bkj(1512980386));
                var elementDOS = EntryDOS;
                if (elementDOS != null) {
                    if (elementDOS.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    elementDOS.Validate(validation);
                }

                // Mac
                validation.Start(am.bkj(1512980408));
                var elementMac = EntryMac;
                if (elementMac != null) {
                    if (elementMac.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    elementMac.Validate(validation);
                }

                // Unix
                validation.Start(am.bkj(1512980406));
                var elementUnix = EntryUnix;
                if (elementUnix != null) {
                    if (elementUnix.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    elementUnix.Validate(validation);
                }
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// (PDF 1.3) The embedded file stream for the file.
        /// </summary>
        public EmbeddedFileStreamElement EntryF {
            // The true flag, unlike the false used for dictionary children, requests the indirect
            // form for these stream entries.
            get { return mEntryF = mEntryF ?? GetElement<EmbeddedFileStreamElement>(am.bkj(1512980394), true, null); }
            set { mEntryF = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980394), true, null, value); }
        }

        /// <summary>
        /// (Optional; PDF 1.7) An embedded file stream for the file, encoded in a cross-platform-compatible way to represent Unicode file names.
        /// </summary>
        public EmbeddedFileStreamElement EntryUF {
            get { return mEntryUF = mEntryUF ?? GetElement<EmbeddedFileStreamElement>(am.bkj(1512980445), true, null); }
            set { mEntryUF = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980445), true, null, value); }
        }

        /// <summary>
        /// (Optional; PDF 1.3, obsolescent in PDF 1.7, deprecated in PDF 2.0) An embedded file stream specific to the MS-DOS file system
        /// </summary>
        public EmbeddedFileStreamElement EntryDOS {
            get { return mEntryDOS = mEntryDOS ?? GetElement<EmbeddedFileStreamElement>(am.bkj(1512980386), true, null); }
            set { mEntryDOS = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980386), true, null, value); }
        }

        /// <summary>
        /// (Optional; PDF 1.3, obsolescent in PDF 1.7, deprecated in PDF 2.0) An embedded file stream specific to the Mac OS file system
        /// </summary>
        public EmbeddedFileStreamElement EntryMac {
            get { return mEntryMac = mEntryMac ?? GetElement<EmbeddedFileStreamElement>(am.bkj(1512980408), true, null); }
            set { mEntryMac = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980408), true, null, value); }
        }

        /// <summary>
        /// (Optional; PDF 1.3, obsolescent in PDF 1.7, deprecated in PDF 2.0) An embedded file stream specific to the Unix file system.
        /// </summary>
        public EmbeddedFileStreamElement EntryUnix {
            get { return mEntryUnix = mEntryUnix ?? GetElement<EmbeddedFileStreamElement>(am.bkj(1512980406), true, null); }
            set { mEntryUnix = SetElement<EmbeddedFileStreamElement>(am.bkj(1512980406), true, null, value); }
        }

        /// <summary>
        /// All five cached platform streams must be dropped together, or one stale entry survives a
        /// refresh.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryF = null;
            mEntryUF = null;
            mEntryDOS = null;
            mEntryMac = null;
            mEntryUnix = null;
        }

    }

    /// <summary>
    /// Type EmbeddedFile
    /// </summary>
    public class EmbeddedFileStreamElement : Element, ICloneable {

        // protected fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFileParameterElement mEntryParams;
        
        /// <summary>
        /// Creates a new, empty EmbeddedFileStream element.
        /// </summary>
        public EmbeddedFileStreamElement() : base() { Indirect = true; }

        /// <summary>
        /// Creates an EmbeddedFileStream element from the PDF atom specified
        /// in the context of a particular PDF host.
        /// </summary>
        /// <param name="atom">A PDF atom describing an EmbeddedFileStream element.</param>
        /// <param name="host">The PDF IndirectObject that has the specified atom within its scope.</param>
        /// <exception cref="System.ArgumentException">If the specified atom is not an EmbeddedFileStream element.</exception>
        public EmbeddedFileStreamElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Creates an EmbeddedFileStream element from the PDF object specified.
        /// </summary>
        /// <param name="obj">A PDF object describing an EmbeddedFileStream element.</param>
        /// <exception cref="System.ArgumentException">If the specified object is not an EmbeddedFileStream element.</exception>
        public EmbeddedFileStreamElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new EmbeddedFileStream element and adds it to the same host as *relation*.
        /// </summary>
        /// <param name="relation">An existing PDF element, the new element will be added to the same host.</param>
        /// <param name="options">Options for the new element.</param>
        public EmbeddedFileStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// When overridden in a derived class creates and assigns an object host for this element.<br />
        /// Called internally during Element construction or Cloning.
        /// </summary>
        /// <param name="host">The host that has been created.</param>
        protected override void Create(IndirectObject host) {
                // The stream host is built from host.Soup rather than reusing host, so the new
                // element always gets its own stream object even when relation is a plain
                // dictionary element.
                Assign(new StreamObject(host.Soup));
        }

        /// <summary>
        /// Binds an atom and a host to this element.<br />
        /// Called internally during Element construction or Cloning.
        /// </summary>
        /// <param name="atom">An atom.</param>
        /// <param name="host">A host.</param>
        public override bool Assign(Atom atom, IndirectObject host) {
            // Binding fails unless the bound object is a stream, so the constructors taking an
            // atom or object throw ArgumentException for a dictionary-only object.
            return base.Assign(atom, host) && Object is StreamObject;
        }

        /// <summary>
        /// A shallow copy of this EmbeddedFileStream element, retaining its relation with the original.<br />
        /// </summary>
        public override object Clone() {
            return Element.Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // The listed entry is declared required even though its property is documented as
            // optional; that list is what conformance checks use.
            entries.AddRange(new string[]{am.bkj(1513010756)});
        }

        /// <summary>
        /// Gets the PDF version of a particular entry, PDFVersion.None if no version is determined, or not known.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            // Stream-level entries are resolved through the stream wrapper first, so common stream
            // keys get their version from there before the embedded-file keys below are checked.
            var stream = StreamElement;
            if (stream != null) {
                version = stream.GetEntryVersion(entry);
                if (version != PDFVersion.None) return version;
            }
            if (entry == am.bkj(1512978064)) // Type
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512964490)) // Subtype
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513011805)) // Params
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513010756)) // EncryptionRevision
                version = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
            return version;
        }

        /// <summary>
        /// Validates this element, reporting any problems to the validation.<br />
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                // A missing stream wrapper is reported as a missing required entry and validation
                // then carries on with the dictionary entries.
                var streamElement = StreamElement;
                if (streamElement != null) streamElement.Validate(validation);
                else validation.ReportMissingRequiredEntry();

                // Type
                validation.Start(am.bkj(1512978064));
                var typeValue = EntryType;
                // An absent Type passes; any value other than the single accepted name is reported
                // as incorrect.
                if (typeValue == am.bkj(1512979251) || typeValue == null) {
                } else validation.ReportIncorrectEntryValue(typeValue);

                // Subtype
                validation.Start(am.bkj(1512964490));
                _ = EntrySubtype;

                // Params
                validation.Start(am.bkj(1513011805));
                var elementParams = EntryParams;
                if (elementParams != null) elementParams.Validate(validation);

                // EncryptionRevision
                validation.Start(am.bkj(1513010756));
                _ = EntryEncryptionRevision;
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public StreamElement StreamElement { get { return GetStreamElement(); } }

        /// <summary>
        /// (Optional; PDF 1.0) The type of PDF object that this stream dictionary describes; if present, shall be EmbeddedFile.
        /// </summary>
        public string EntryType {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }

        /// <summary>
        /// (Optional; PDF 1.0) The subtype of the embedded file.
        /// </summary>
        public string EntrySubtype {
            get { return GetName(am.bkj(1512964490)); }
            set { SetName(am.bkj(1512964490), value); }
        }

        /// <summary>
        /// (Optional; PDF 1.0) An embedded file parameter dictionary containing additional, 
        /// file-specific information
        /// </summary>
        public EmbeddedFileParameterElement EntryParams {
            get { return mEntryParams = mEntryParams ?? GetElement<EmbeddedFileParameterElement>(am.bkj(1513011805), false, null); }
            set { mEntryParams = SetElement<EmbeddedFileParameterElement>(am.bkj(1513011805), false, null, value); }
        }

        /// <summary>
        /// (Optional; PDF 1.4; deprecated in PDF 2.0) The revision number of the security handler (see 7.6.3, "Standard Security Handler")
        /// used to validate user password and owner password.
        /// </summary>
        public int? EntryEncryptionRevision {
            get { return GetNum(am.bkj(1513010756)); }
            set { SetNum(am.bkj(1513010756), value); }
        }

        public override void ClearCache() {
            base.ClearCache();
            mEntryParams = null;
        }

    }

    /// <summary>
    /// Type EmbeddedFontStream
    /// </summary>
    public partial class EmbeddedFontStreamElement : Element, ICloneable {
        
        /// <summary>
        /// Creates a new, empty EmbeddedFontStream element.
        /// </summary>
        public EmbeddedFontStreamElement() : base() { Indirect = true; }

        /// <summary>
        /// Creates an EmbeddedFontStream element from the PDF atom specified
        /// in the context of a particular PDF host.
        /// </summary>
        /// <param name="atom">A PDF atom describing an EmbeddedFontStream element.</param>
        /// <param name="host">The PDF IndirectObject that has the specified atom within its scope.</param>
        /// <exception cref="System.ArgumentException">If the specified atom is not an EmbeddedFontStream element.</exception>
        public EmbeddedFontStreamElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Creates an EmbeddedFontStream element from the PDF object specified.
        /// </summary>
        /// <param name="obj">A PDF object describing an EmbeddedFontStream element.</param>
        /// <exception cref="System.ArgumentException">If the specified object is not an EmbeddedFontStream element.</exception>
        public EmbeddedFontStreamElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new EmbeddedFontStream element and adds it to the same host as *relation*.
        /// </summary>
        /// <param name="relation">An existing PDF element, the new element will be added to the same host.</param>
        /// <param name="options">Options for the new element.</param>
        public EmbeddedFontStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// When overridden in a derived class creates and assigns an object host for this element.<br />
        /// Called internally during Element construction or Cloning.
        /// </summary>
        /// <param name="host">The host that has been created.</param>
        protected override void Create(IndirectObject host) {
                // Always creates a fresh stream object in the relation's soup, so the font program
                // gets its own stream object rather than sharing one with relation.
                Assign(new StreamObject(host.Soup));
        }

        /// <summary>
        /// Binds an atom and a host to this element.<br />
        /// Called internally during Element construction or Cloning.
        /// </summary>
        /// <param name="atom">An atom.</param>
        /// <param name="host">A host.</param>
        public override bool Assign(Atom atom, IndirectObject host) {
            // Only a stream object is accepted; an atom that resolves to a plain dictionary makes
            // the constructors throw.
            return base.Assign(atom, host) && Object is StreamObject;
        }

        /// <summary>
        /// A shallow copy of this EmbeddedFontStream element, retaining its relation with the original.<br />
        /// </summary>
        public override object Clone() {
            return Element.Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // The three length entries and Subtype are declared required here, although each
            // applies only to certain font program types.
            entries.AddRange(new string[]{am.bkj(1513010733),am.bkj(1513010751),am.bkj(1513010697),am.bkj(1512964490)});
        }

        /// <summary>
        /// Gets the PDF version of a particular entry, PDFVersion.None if no version is determined, or not known.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            // Stream-level keys are answered by the stream wrapper before the font-specific
            // entries below; a null stream simply skips to the local table.
            var stream = StreamElement;
            if (stream != null) {
                version = stream.GetEntryVersion(entry);
                if (version != PDFVersion.None) return version;
            }
            if (entry == am.bkj(1513010733)) // Length1
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513010751)) // Length2
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513010697)) // Length3
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512964490)) // Subtype
                version = PDFVersion.PDF12;
            else if (entry == am.bkj(1512990833)) // Metadata
                version = PDFVersion.PDF14;
            return version;
        }

        /// <summary>
        /// Validates this element, reporting any problems to the validation.<br />
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                // Without a stream wrapper the element is reported incomplete, but the remaining
                // entries are still checked.
                var streamElement = StreamElement;
                if (streamElement != null) streamElement.Validate(validation);
                else validation.ReportMissingRequiredEntry();

                // Length1
                validation.Start(am.bkj(1513010733));
                _ = EntryLength1;

                // Length2
                validation.Start(am.bkj(1513010751));
                _ = EntryLength2;

                // Length3
                validation.Start(am.bkj(1513010697));
                _ = EntryLength3;

                // Subtype
                validation.Start(am.bkj(1512964490));
                var subtypeValue = EntrySubtype;
                // Three subtype names are accepted and absence also passes; anything else is
                // reported, though the subtype is only meaningful for Type 1 programs.
                if (subtypeValue == am.bkj(1512964423) || subtypeValue == am.bkj(1512964432) || subtypeValue == am.bkj(1513010715) || subtypeValue == null) {
                } else validation.ReportIncorrectEntryValue(subtypeValue);

                // Metadata
                validation.Start(am.bkj(1512990833));
                var elementMetadata = EntryMetadata;
                if (elementMetadata != null) {
                    // Metadata must be an indirect object; a direct one is reported but still
                    // validated.
                    if (elementMetadata.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    elementMetadata.Validate(validation);
                }
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public StreamElement StreamElement { get { return GetStreamElement(); } }

        /// <summary>
        /// (Required for a TrueType font program; not used for any other font type) The length in bytes of the
        /// decoded font program after it has been decoded using the filters specified by the stream’s Filter entry
        /// </summary>
        public int? EntryLength1 {
            get { return GetNum(am.bkj(1513010733)); }
            set { SetNum(am.bkj(1513010733), value); }
        }

        /// <summary>
        /// (Required for a Type 1 font program; not used for any other font type) The length in bytes of the decoded
        /// cleartext portion of the Type 1 font program after it has been decoded using the filters specified by
        /// the stream’s Filter entry
        /// </summary>
        public int? EntryLength2 {
            get { return GetNum(am.bkj(1513010751)); }
            set { SetNum(am.bkj(1513010751), value); }
        }

        /// <summary>
        /// (Required for a Type 1 font program; not used for any other font type) The length in bytes of the fixed-content
        /// portion of the Type 1 font program (see the discussion of encoding later in this section) after it has been decoded using
        /// the filters specified by the stream’s Filter entry
        /// </summary>
        public int? EntryLength3 {
            get { return GetNum(am.bkj(1513010697)); }
            set { SetNum(am.bkj(1513010697), value); }
        }

        /// <summary>
        /// (Optional; PDF 1.2; meaningful only in Type 1 font programs) A name specifying the format
        /// of the embedded font program.
        /// </summary>
        public string EntrySubtype {
            get { return GetName(am.bkj(1512964490)); }
            set { SetName(am.bkj(1512964490), value); }
        }

        public override void ClearCache() {
            base.ClearCache();
        }

    }

    /// <summary>
    /// Type EmbeddedGoTo
    /// </summary>
    public class EmbeddedGoToActionElement : ActionElement, ICloneable {

        // protected fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryD;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected TargetElement mEntryT;
        
        /// <summary>
        /// Creates a new, empty EmbeddedGoToAction element.
        /// </summary>
        public EmbeddedGoToActionElement() : base() {}

        /// <summary>
        /// Creates an EmbeddedGoToAction element from the PDF atom specified
        /// in the context of a particular PDF host.
        /// </summary>
        /// <param name="atom">A PDF atom describing an EmbeddedGoToAction element.</param>
        /// <param name="host">The PDF IndirectObject that has the specified atom within its scope.</param>
        /// <exception cref="System.ArgumentException">If the specified atom is not an EmbeddedGoToAction element.</exception>
        public EmbeddedGoToActionElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Creates an EmbeddedGoToAction element from the PDF object specified.
        /// </summary>
        /// <param name="obj">A PDF object describing an EmbeddedGoToAction element.</param>
        /// <exception cref="System.ArgumentException">If the specified object is not an EmbeddedGoToAction element.</exception>
        public EmbeddedGoToActionElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new EmbeddedGoToAction element and adds it to the same host as *relation*.
        /// </summary>
        /// <param name="relation">An existing PDF element, the new element will be added to the same host.</param>
        /// <param name="options">Options for the new element.</param>
        public EmbeddedGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// A shallow copy of this EmbeddedGoToAction element, retaining its relation with the original.<br />
        /// </summary>
        public override object Clone() {
            return Element.Clone(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // S, D and T are listed as required; F is not in this list even though its
            // documentation calls it required.
            entries.AddRange(new string[]{am.bkj(1512988249),am.bkj(1512994389),am.bkj(1512991442)});
        }

        /// <summary>
        /// Gets the PDF version of a particular entry, PDFVersion.None if no version is determined, or not known.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            if (entry == am.bkj(1512988249)) // S
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512980394)) // F
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994389)) // D
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513011178)) // NewWindow
                version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512991442)) // T
                version = PDFVersion.PDF10;
            return version;
        }

        /// <summary>
        /// Validates this element, reporting any problems to the validation.<br />
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                // S
                validation.Start(am.bkj(1512988249));
                var sValue = EntryS;
                // A missing S is reported here, and the next check lets null through so the same
                // absence is not reported a second time as an incorrect value.
                if (sValue == null) validation.ReportMissingRequiredEntry();
                if (sValue == am.bkj(1512993211) || sValue == null) {
                } else validation.ReportIncorrectEntryValue(sValue);

                // F
                validation.Start(am.bkj(1512980394));
                var elementF = EntryF;
                if (elementF != null) elementF.Validate(validation);

                // D
                validation.Start(am.bkj(1512994389));
                var elementD = EntryD;
                // Reading Text only forces the name or string to decode, so a bad value fails here
                // and is caught as a validation exception.
                if (elementD != null && elementD.Atom is NameAtom) _ = ((NameAtom)elementD.Atom).Text;
                if (elementD != null && elementD.Atom is StringAtom) _ = ((StringAtom)elementD.Atom).Text;
                // A name or string destination is wrapped in a plain Element, so this validation
                // applies only the base rules to it.
                if (elementD != null) {
                    if (elementD != null) elementD.Validate(validation);
                }

                // NewWindow
                validation.Start(am.bkj(1513011178));
                _ = EntryNewWindow;

                // T
                validation.Start(am.bkj(1512991442));
                var elementT = EntryT;
                if (elementT != null) elementT.Validate(validation);
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// (Required) The file containing the destination, specified as a 7.11.3, "File specification dictionary".
        /// </summary>
        public FileSpecificationElement EntryF {
            // The file specification factory picks the concrete wrapper, so F may come back as a
            // subtype of FileSpecificationElement.
            get { return mEntryF = mEntryF ?? GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory); }
            set { mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value); }
        }

        /// <summary>
        /// (Optional) The destination to be jumped to (see 12.3.2, "Destinations").
        /// </summary>
        public Element EntryD {
            get {
                if (mEntryD == null) {
                    // The raw entry is kept for wrapping while the resolved atom decides the kind,
                    // so an indirect reference to a name or string is still treated as a named
                    // destination.
                    var dest=DictAtom[am.bkj(1512994389)];
                    var dg=Host.Resolve(dest);
                    // A missing entry leaves mEntryD null, and the lookup is then repeated on
                    // every read until a value appears.
                    if (dg != null) {
                        if (dg is NameAtom) {
                            mEntryD = new Element(dest, Host);
                        } else if (dg is StringAtom) {
                            mEntryD = new Element(dest, Host);
                        } else {
                            // Anything other than a name or string is read as an explicit
                            // destination through the autodetecting factory.
                            mEntryD = GetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory);
                        }
                    }
                }
                return mEntryD;
            }
            set {
                // Names and strings are stored as they are; only a DestinationElement is stored
                // through the typed overload so its array form is kept.
                if (value is not null && value.Atom is NameAtom) {
                    mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
                } else if (value is not null && value.Atom is StringAtom) {
                    mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
                } else if (value is DestinationElement valueEl) {
                    mEntryD = SetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value as DestinationElement);
                } else if (value is not null) {
                    mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
                } else {
                    // Assigning null removes the D entry and clears the cache.
                    mEntryD = SetElement<Element>(am.bkj(1512994389), false, null, null);
                }
            }
        }

        /// <summary>
        /// (Optional) A flag indicating whether to open the destination document in a new window. If 
        /// *false*, the destination document will replace the current document in the same window. If this 
        /// entry is absent, the viewer application should behave in accordance with the current user preference.
        /// </summary>
        public bool? EntryNewWindow {
            get { return GetBool(am.bkj(1513011178)); }
            set { SetBool(am.bkj(1513011178), value); }
        }

        /// <summary>
        /// (Optional; PDF 1.6) An array defining a target dictionary specifying the path of one or more 
        /// linked file attachment annotations referring to the destination PDF file.
        /// </summary>
        public TargetElement EntryT {
            get { return mEntryT = mEntryT ?? GetElement<TargetElement>(am.bkj(1512991442), false, null); }
            set { mEntryT = SetElement<TargetElement>(am.bkj(1512991442), false, null, value); }
        }

        /// <summary>
        /// Clears all three cached child wrappers; D in particular must be re-resolved because its
        /// kind can change between a name, a string and an explicit destination.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryF = null;
            mEntryD = null;
            mEntryT = null;
        }

    }}
