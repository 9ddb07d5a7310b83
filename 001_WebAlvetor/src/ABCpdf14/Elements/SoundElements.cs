using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements {
	public class SoundActionElement : ActionElement {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected SoundObjectStreamElement mEntrySound;

		/// <summary>
        /// This constructor creates a new <b>SoundActionElement</b>.
        /// </summary>
		public SoundActionElement() : base (){
        }

        /// <summary>
        /// This constructor allows a <b>SoundActionElement</b> to be initialized 
        /// from an existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Atom.html">Atom</a>.
        /// </summary>
        /// <param name="atom">
        /// Existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Atom.html">Atom</a>. Will ArgumentException if null.
        /// </param>
        /// <param name="host">
        /// Host <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Host.html">IndirectObject</a>. Will ArgumentException if null.
        /// </param>
        /// <exception cref="ArgumentException">Thrown when an invalid Atom is supplied.</exception>
		public SoundActionElement(Atom atom, IndirectObject host) : this(){
            if (!Assign(atom, host))
                throw new ArgumentException("Cannot create new SoundActionElement using specified Atom type");
        }

        /// <summary>
        /// This constructor allows a <b>SoundActionElement</b> to be initialized 
        /// from an existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">IndirectObject</a>.
        /// </summary>
        /// <param name="obj">
        /// Existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">IndirectObject</a>. Will ArgumentException if null.
        /// </param>
        /// <exception cref="ArgumentException">Thrown when an invalid Atom is supplied.</exception>
        public SoundActionElement(IndirectObject obj) : this(){
            if (!Assign(obj))
                throw new ArgumentException("Cannot create new SoundActionElement using specified IndirectObject type");
        }

        /// <summary>
        /// This constructor allows a <b>SoundActionElement</b> to be initialized 
        /// from an existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">Relation</a> element.
        /// </summary>
        /// <param name="relation"><a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">Relation</a> 
        /// element from which the new SoundActionElement element's host 
        /// <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Host.html">IndirectObject</a> will be taken.</param>
        /// <param name="options"><a href="T_WebAlvetor_ABCpdf14_Elements_CreationOptions.html">CreationOptions</a> controlling how the relation 
        /// element will be initialized.</param>
        public SoundActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this(){
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <exclude/>
        override public object Clone() {
            return Element.Clone(this, Indirect);
        }

        /// <exclude/>
        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new String[] {"S","Sound"});
        }

        /// <exclude/>
        public override PDFVersion GetEntryVersion(String entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            if (entry == "S"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "Sound"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "Volume"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "Synchronous"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "Repeat"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "Mix"){
                version = PDFVersion.PDF10;
            }//fi
            return version;
        }

        /// <exclude/>
        override public void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;{
                    validation.Start("S");
                    String v = EntryS;
                    if (v == null) validation.ReportMissingRequiredEntry();
                    if (v != null && v != "Sound") validation.ReportIncorrectEntryValue(v);
                }{
                    validation.Start("Sound");
                    SoundObjectStreamElement v = EntrySound;
                    if (v == null) validation.ReportMissingRequiredEntry();
                    if (v != null) {
                        if (v.Ref == null) 
                            if (ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        v.Validate(validation);
                    }//fi
                }{
                    validation.Start("Volume");
                    Double? v = EntryVolume;
                    Double l = 0.0;
                    if (v < l) validation.ReportIncorrectEntryValue(v.ToString());
                    l = 1;
                    if (v > l) validation.ReportIncorrectEntryValue(v.ToString());
                }{
                    validation.Start("Synchronous");
                    Boolean? v = EntrySynchronous;
                }{
                    validation.Start("Repeat");
                    Boolean? v = EntryRepeat;
                }{
                    validation.Start("Mix");
                    Boolean? v = EntryMix;
                }
            } catch (Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

		/// <summary>
        /// Gets or sets the <b>Sound</b> entry of a <b>SoundActionElement</b>: 
        /// Sound to be played when the action is triggered. Required.
        /// </summary>
		public SoundObjectStreamElement EntrySound { 
			get {
                if (mEntrySound == null) mEntrySound = GetElement<SoundObjectStreamElement>("Sound", true);
				return mEntrySound; 
			}
			set {mEntrySound = SetElement<SoundObjectStreamElement>("Sound", true, null, value); }
		}

		/// <summary>
        /// Gets or sets the <b>Volume</b> entry of a <b>SoundActionElement</b>: 
        /// Volume at which to play the sound. Default value: the player's current 
        /// volume setting, which may be adjusted independently of this action.
        /// </summary>
		public Double? EntryVolume { 
			get {return GetReal("Volume");}
			set {SetReal("Volume", value);}
		}

		/// <summary>
        /// Gets or sets the <b>Synchronous</b> entry of a <b>SoundActionElement</b>: 
        /// Indicate whether the sound should be played synchronously or asynchronously. 
        /// Ignored unless <b>Repeat</b> is specified (PDF 1.2). Default value: false
        /// </summary>
		public Boolean? EntrySynchronous { 
			get {return GetBool("Synchronous");}
			set {SetBool("Synchronous", value);}
		}

		/// <summary>
        /// Gets or sets the <b>Repeat</b> entry of a <b>SoundActionElement</b>: 
        /// Repeat the sound indefinitely until interrupted by a subsequent action. 
        /// Overrides <b>Synchronous</b> (PDF 1.3). Default value: false.
        /// </summary>
		public Boolean? EntryRepeat { 
			get {return GetBool("Repeat");}
			set {SetBool("Repeat", value);}
		}

		/// <summary>
        /// Gets or sets the <b>Mix</b> entry of a <b>SoundActionElement</b>: 
        /// If true, mix this sound with any other sounds currently playing (PDF 1.3). 
        /// If false, stop any other sounds currently playing before playing this one. 
        /// Default value: false. This entry may not be fully supported by all PDF 
        /// processors (see Note 1 in Sequence 10).
        /// </summary>
		public Boolean? EntryMix { 
			get {return GetBool("Mix");}
			set {SetBool("Mix", value);}
		}
        
        /// <exclude/>
		public override void ClearCache() {
			base.ClearCache();
            mEntrySound = null;
		}
	}
}
namespace WebAlvetor.ABCpdf14.Elements {

	public class SoundAnnotationElement : MarkupAnnotationElement {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected SoundObjectStreamElement mEntrySound;

		/// <summary>
		/// This constructor initializes creates a new <b>SoundAnnotationElement</b> for
		/// for indirect referencing.
		/// </summary>
		public SoundAnnotationElement () : base()
		{ 
			Indirect = true;
        }

        /// <summary>
        /// This constructor allows a <b>SoundAnnotationElement</b> to be initialized with 
        /// specific <b>Atom</b> and host <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Host.html">IndirectObject</a>.
        /// </summary>
		public SoundAnnotationElement(Atom atom, IndirectObject host) : this(){
            if (!Assign(atom, host))
                throw new ArgumentException("Cannot create new SoundAnnotationElement using specified Atom type");
        }

        /// <summary>
        /// This constructor allows a <b>SoundAnnotationElement</b> to be initialized 
        /// from an existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Atom.html">Atom</a>.
        /// </summary>
        /// <param name="obj">
        /// Existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Atom.html">Atom</a>. Will ArgumentException if null.
        /// </param>
        /// <exception cref="ArgumentException">Thrown when an invalid Atom is supplied.</exception>
        public SoundAnnotationElement(IndirectObject obj) : this(){
            if (!Assign(obj))
                throw new ArgumentException("Cannot create new SoundAnnotationElement using specified IndirectObject type");
        }

        /// <summary>
        /// This constructor allows a <b>SoundAnnotationElement</b> to be initialized 
        /// from an existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">Relation</a> element.
        /// </summary>
        /// <param name="relation"><a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">Relation</a> 
        /// element from which the new SoundAnnotationElement element's host 
        /// <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Host.html">IndirectObject</a> will be taken.</param>
        /// <param name="options"><a href="T_WebAlvetor_ABCpdf14_Elements_CreationOptions.html">CreationOptions</a> controlling how the relation 
        /// element will be initialized.</param>
        public SoundAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this(){
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <exclude/>
        override public object Clone() {
            return Element.Clone(this, Indirect);
        }

        /// <exclude/>
        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new String[] {"Subtype","Sound"});
        }

        /// <exclude/>
        public override PDFVersion GetEntryVersion(String entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            if (entry == "Subtype"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "Sound"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "Name"){
                version = PDFVersion.PDF10;
            }//fi
            return version;
        }

        /// <exclude/>
        override public void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;{
                    validation.Start("Subtype");
                    String v = EntrySubtype;
                    if (v == null) validation.ReportMissingRequiredEntry();
                    if (v != null && v != "Sound") validation.ReportIncorrectEntryValue(v);
                }{
                    validation.Start("Sound");
                    SoundObjectStreamElement v = EntrySound;
                    if (v == null) validation.ReportMissingRequiredEntry();
                    if (v != null) {
                        if (v.Ref == null) 
                            if (ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        v.Validate(validation);
                    }//fi
                }{
                    validation.Start("Name");
                    String v = EntryName;
                }
            } catch (Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

		/// <summary>
        /// Gets or sets the <b>Sound</b> entry of a <b>SoundAnnotationElement</b>: 
        /// A sound object defining the sound to be played when the annotation is 
        /// activated. Required.
        /// </summary>
		public SoundObjectStreamElement EntrySound { 
			get {
                if (mEntrySound == null) mEntrySound = GetElement<SoundObjectStreamElement>("Sound", true);
				return mEntrySound; 
			}
			set {mEntrySound = SetElement<SoundObjectStreamElement>("Sound", true, null, value); }
		}

		/// <summary>
        /// Gets or sets the <b>Name</b> entry of a <b>SoundAnnotationElement</b>: 
        /// The name of an icon to be used in displaying the annotation. Viewer 
        /// applications should provide predefined icon appearances for at least 
        /// the following standard names: Speaker, Mic.
        /// </summary>
		public String EntryName { 
			get {return GetName("Name");}
			set {SetName("Name", value);}
		}
        
        /// <exclude/>
		public override void ClearCache() {
			base.ClearCache();
            mEntrySound = null;
		}
	}
}
namespace WebAlvetor.ABCpdf14.Elements {

	public class SoundObjectStreamElement : Element {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryCP;

		/// <summary>
		/// This constructor initializes creates a new <b>SoundObjectStreamElement</b> for
		/// for indirect referencing.
		/// </summary>
		public SoundObjectStreamElement () : base()
		{ 
			Indirect = true;
        }

        /// <summary>
        /// This constructor allows a <b>SoundObjectStreamElement</b> to be initialized with 
        /// specific <b>Atom</b> and host <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Host.html">IndirectObject</a>.
        /// </summary>
		public SoundObjectStreamElement(Atom atom, IndirectObject host) : this(){
            if (!Assign(atom, host))
                throw new ArgumentException("Cannot create new SoundObjectStreamElement using specified Atom type");
        }

        /// <summary>
        /// This constructor allows a <b>SoundObjectStreamElement</b> to be initialized 
        /// from an existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Atom.html">Atom</a>.
        /// </summary>
        /// <param name="obj">
        /// Existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Atom.html">Atom</a>. Will ArgumentException if null.
        /// </param>
        /// <exception cref="ArgumentException">Thrown when an invalid Atom is supplied.</exception>
        public SoundObjectStreamElement(IndirectObject obj) : this(){
            if (!Assign(obj))
                throw new ArgumentException("Cannot create new SoundObjectStreamElement using specified IndirectObject type");
        }

        /// <summary>
        /// This constructor allows a <b>SoundObjectStreamElement</b> to be initialized 
        /// from an existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">Relation</a> element.
        /// </summary>
        /// <param name="relation"><a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">Relation</a> 
        /// element from which the new SoundObjectStreamElement element's host 
        /// <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Host.html">IndirectObject</a> will be taken.</param>
        /// <param name="options"><a href="T_WebAlvetor_ABCpdf14_Elements_CreationOptions.html">CreationOptions</a> controlling how the relation 
        /// element will be initialized.</param>
        public SoundObjectStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this(){
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <exclude/>
        protected override void Create(IndirectObject host) {
            Assign(new StreamObject(host.Soup));
        }

        /// <exclude/>
        override public bool Assign(Atom atom, IndirectObject host){
            return base.Assign(atom, host) && Object is StreamObject;
        }

        /// <exclude/>
        override public object Clone() {
            return Element.Clone(this, Indirect);
        }

        /// <exclude/>
        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new String[] {"R"});
        }

        /// <exclude/>
        public override PDFVersion GetEntryVersion(String entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            {StreamElement element = StreamElement;
                if (element != null) {
                    version = element.GetEntryVersion(entry);
                    if (version != PDFVersion.None) return version;
                }}
            if (entry == "Type"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "R"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "C"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "B"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "E"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "CO"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "CP"){
                version = PDFVersion.PDF10;
            }//fi
            return version;
        }

        /// <exclude/>
        override public void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;{
                    String v;
                    {
                    StreamElement element = StreamElement;
                    if (element != null) {
                        element.Validate(validation);
                    }//fi
                    }{
                        if (StreamElement == null) validation.ReportMissingRequiredEntry();
                    }{
                        validation.Start("Type");
                        v = EntryType;
                        if (v != null && v != "Sound") validation.ReportIncorrectEntryValue(v);
                    }{
                        validation.Start("R");
                        if (!EntryR.HasValue) validation.ReportMissingRequiredEntry();
                    }{
                        validation.Start("C");
                        Int32? w = EntryC;
                    }{
                        validation.Start("B");
                        Int32? w = EntryB;
                    }{
                        validation.Start("E");
                        v = EntryE;
                        if (v != null && ((v != "Raw") && (v != "Signed") && (v != "muLaw") && (v != "ALaw"))) validation.ReportIncorrectEntryValue(v);
                    }{
                        validation.Start("CO");
                        String w = EntryCO;
                    }{
                        validation.Start("CP");
                        Element x = EntryCP;
                        if (x != null && ValidationContext != null) ValidationContext.Seen(x.Ref);
                    }}
            } catch (Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }



		/// <summary>
        /// Gets the <a href="T_WebAlvetor_ABCpdf14_Elements_StreamElement.html">StreamElement</a> from the Stream that is referenced by this Element.
        /// </summary>
		public StreamElement StreamElement { get { return GetStreamElement(); } }

		/// <summary>
        /// Gets or sets the <b>Type</b> entry of a <b>SoundObjectStreamElement</b>: 
        /// Shall be Sound for a sound stream.
        /// </summary>
		public String EntryType { 
			get {return GetName("Type");}
			set {SetName("Type", value);}
		}

		/// <summary>
        /// Gets or sets the <b>R</b> entry of a <b>SoundObjectStreamElement</b>: 
        /// The sampling rate, in samples per second. Required.
        /// </summary>
		public Double? EntryR { 
			get {return GetReal("R");}
			set {SetReal("R", value);}
		}

		/// <summary>
        /// Gets or sets the <b>C</b> entry of a <b>SoundObjectStreamElement</b>: 
        /// The number of sound channels. If the value is greater than 1, the sound 
        /// samples shall be interleaved. For example, in a two-channel stream, the 
        /// first sample of channel 0 shall be followed by the first sample of 
        /// channel 1, then the second sample of channel 0, and so on, with 
        /// alternation between channels.
        /// </summary>
		public Int32? EntryC { 
			get {return GetNum("C");}
			set {SetNum("C", value);}
		}

		/// <summary>
        /// Gets or sets the <b>B</b> entry of a <b>SoundObjectStreamElement</b>: 
        /// The number of bits per sample. If the compression method is AIS, the 
        /// value shall be unspecified, and shall be ignored.
        /// </summary>
		public Int32? EntryB { 
			get {return GetNum("B");}
			set {SetNum("B", value);}
		}

		/// <summary>
        /// Gets or sets the <b>E</b> entry of a <b>SoundObjectStreamElement</b>: 
        /// The encoding of the sound data. Valid values are:
        ///    Raw: unspecified or unsigned values in the range 
        ///       0 to 2 B - 1
        ///    Signed: twos-complement values
        ///    muLaw: mu-law-encoded samples
        ///    ALaw: A-law-encoded samples
        /// Default value: Raw.
        /// </summary>
		public String EntryE { 
			get {return GetName("E");}
			set {SetName("E", value);}
		}

		/// <summary>
        /// Gets or sets the <b>CO</b> entry of a <b>SoundObjectStreamElement</b>: 
        /// (PDF 1.5) A comment that shall be applied to uses of this stream that 
        /// do not specify a comment explicitly. Typically, the filter generates 
        /// such values, for example Optimize for size 22KHz Unsigned.
        /// </summary>
		public String EntryCO { 
			get {return GetName("CO");}
			set {SetName("CO", value);}
		}

		/// <summary>
        /// Gets or sets the <b>CP</b> entry of a <b>SoundObjectStreamElement</b>: 
        /// (PDF 1.5) A stream containing customized compression parameters.
        /// </summary>
		public Element EntryCP { 
			get {
                if (mEntryCP == null) mEntryCP = GetElement<Element>("CP");
				return mEntryCP; 
			}
			set {mEntryCP = SetElement<Element>("CP", false, null, value); }
		}


        /// <exclude/>
		public override void ClearCache() {
			base.ClearCache();
            mEntryCP = null;
		}
	}
}
namespace WebAlvetor.ABCpdf14.Elements {

	public class SourceInformationElement : Element {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryAU;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected WebCaptureCommandElement mEntryC;

		/// <summary>
        /// This constructor creates a new <b>SourceInformationElement</b>.
        /// </summary>
		public SourceInformationElement() : base (){
        }

        /// <summary>
        /// This constructor allows a <b>SourceInformationElement</b> to be initialized 
        /// from an existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Atom.html">Atom</a>.
        /// </summary>
        /// <param name="atom">
        /// Existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Atom.html">Atom</a>. Will ArgumentException if null.
        /// </param>
        /// <param name="host">
        /// Host <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Host.html">IndirectObject</a>. Will ArgumentException if null.
        /// </param>
        /// <exception cref="ArgumentException">Thrown when an invalid Atom is supplied.</exception>
		public SourceInformationElement(Atom atom, IndirectObject host) : this(){
            if (!Assign(atom, host))
                throw new ArgumentException("Cannot create new SourceInformationElement using specified Atom type");
        }

        /// <summary>
        /// This constructor allows a <b>SourceInformationElement</b> to be initialized 
        /// from an existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">IndirectObject</a>.
        /// </summary>
        /// <param name="obj">
        /// Existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">IndirectObject</a>. Will ArgumentException if null.
        /// </param>
        /// <exception cref="ArgumentException">Thrown when an invalid Atom is supplied.</exception>
        public SourceInformationElement(IndirectObject obj) : this(){
            if (!Assign(obj))
                throw new ArgumentException("Cannot create new SourceInformationElement using specified IndirectObject type");
        }

        /// <summary>
        /// This constructor allows a <b>SourceInformationElement</b> to be initialized 
        /// from an existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">Relation</a> element.
        /// </summary>
        /// <param name="relation"><a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">Relation</a> 
        /// element from which the new SourceInformationElement element's host 
        /// <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Host.html">IndirectObject</a> will be taken.</param>
        /// <param name="options"><a href="T_WebAlvetor_ABCpdf14_Elements_CreationOptions.html">CreationOptions</a> controlling how the relation 
        /// element will be initialized.</param>
        public SourceInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this(){
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <exclude/>
        override public bool Assign(Atom atom, IndirectObject host){
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        /// <exclude/>
        override public object Clone() {
            return Element.Clone(this, Indirect);
        }

        /// <exclude/>
        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new String[] {"AU"});
        }

        /// <exclude/>
        public override PDFVersion GetEntryVersion(String entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            if (entry == "AU"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "TS"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "E"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "S"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "C"){
                version = PDFVersion.PDF10;
            }//fi
            return version;
        }

        /// <exclude/>
        override public void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;{
                    validation.Start("AU");
                    Element v = EntryAU;
                    if (v != null && v.Atom is StringAtom) {
                        String u = ((StringAtom)v.Atom).Text;
                    }//fi
                    if (v != null) v.Validate(validation);
                }{
                    validation.Start("TS");
                    String v = EntryTS;
                }{
                    validation.Start("E");
                    String v = EntryE;
                }{
                    validation.Start("S");
                    Int32? v = EntryS;
                }{
                    validation.Start("C");
                    WebCaptureCommandElement v = EntryC;
                    if (v != null) {
                        if (v.Ref == null) 
                            if (ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        v.Validate(validation);
                    }//fi
                }}
            catch (Exception ex) {
                
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

		/// <summary>
        /// Gets or sets the <b>AU</b> entry of a <b>SourceInformationElement</b>: 
        /// A string or URL alias identifying the source. Required.
        /// </summary>
		public Element EntryAU { 
			get {
                if (mEntryAU == null) {
                    Atom atom = DictAtom["AU"];
                    Atom atom2 = Host.Resolve(atom);
                    if (atom2 != null) {
                        if (atom2 is StringAtom) mEntryAU = new Element(atom, Host);
                        else mEntryAU = GetElement<UrlAliasElement>("AU");
                    }
                }
				return mEntryAU; 
			}
			set {
			    if (value != null && value.Atom is StringAtom) mEntryAU = SetElement<Element>("AU", false, ElementFactories.AutodetectFactory, value);
				else if (value is UrlAliasElement) mEntryAU = SetElement<UrlAliasElement>("AU", false, null, value as UrlAliasElement);
				else if (value != null) mEntryAU = SetElement<Element>("AU", false, ElementFactories.AutodetectFactory, value);
				else mEntryAU = SetElement<Element>("AU", false, null, null);
            }
		}

		/// <summary>
        /// Gets or sets the <b>TS</b> entry of a <b>SourceInformationElement</b>: 
        /// The timestamp of the Web page or resource.
        /// </summary>
		public String EntryTS { 
			get {return GetString("TS");}
			set {SetString("TS", value);}
		}

		/// <summary>
        /// Gets or sets the <b>E</b> entry of a <b>SourceInformationElement</b>: 
        /// A date string.
        /// </summary>
		public String EntryE { 
			get {return GetString("E");}
			set {SetString("E", value);}
		}

		/// <summary>
        /// Gets or sets the <b>S</b> entry of a <b>SourceInformationElement</b>: 
        /// An integer value.
        /// </summary>
		public Int32? EntryS { 
			get {return GetNum("S");}
			set {SetNum("S", value);}
		}

		/// <summary>
        /// Gets or sets the <b>C</b> entry of a <b>SourceInformationElement</b>: 
        /// An indirect reference to a Web Capture command dictionary.
        /// </summary>
		public WebCaptureCommandElement EntryC { 
			get {
                if (mEntryC == null) mEntryC = GetElement<WebCaptureCommandElement>("C", true);
				return mEntryC; 
			}
			set {mEntryC = SetElement<WebCaptureCommandElement>("C", true, null, value); }
		}


		private static class singleton {
			public static Element.Factory factory;
		}

        /// <exclude/>
		public override void ClearCache() {
			base.ClearCache();
            mEntryAU = null;
            mEntryC = null;
		}
	}
}
namespace WebAlvetor.ABCpdf14.Elements {

	public class SquareAnnotationElement : MarkupAnnotationElement {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<Double> mEntryIC;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderEffectElement mEntryBE;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryRD;

		/// <summary>
		/// This constructor initializes creates a new <b>SquareAnnotationElement</b> for
		/// for indirect referencing.
		/// </summary>
		public SquareAnnotationElement () : base()
		{ 
			Indirect = true;
        }

        /// <summary>
        /// This constructor allows a <b>SquareAnnotationElement</b> to be initialized with 
        /// specific <b>Atom</b> and host <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Host.html">IndirectObject</a>.
        /// </summary>
		public SquareAnnotationElement(Atom atom, IndirectObject host) : this(){
            if (!Assign(atom, host))
                throw new ArgumentException("Cannot create new SquareAnnotationElement using specified Atom type");
        }

        /// <summary>
        /// This constructor allows a <b>SquareAnnotationElement</b> to be initialized 
        /// from an existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Atom.html">Atom</a>.
        /// </summary>
        /// <param name="obj">
        /// Existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Atom.html">Atom</a>. Will ArgumentException if null.
        /// </param>
        /// <exception cref="ArgumentException">Thrown when an invalid Atom is supplied.</exception>
        public SquareAnnotationElement(IndirectObject obj) : this(){
            if (!Assign(obj))
                throw new ArgumentException("Cannot create new SquareAnnotationElement using specified IndirectObject type");
        }

        /// <summary>
        /// This constructor allows a <b>SquareAnnotationElement</b> to be initialized 
        /// from an existing <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">Relation</a> element.
        /// </summary>
        /// <param name="relation"><a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Relation.html">Relation</a> 
        /// element from which the new SquareAnnotationElement element's host 
        /// <a href="Doc_P_WebAlvetor_ABCpdf14_Elements_Element_Host.html">IndirectObject</a> will be taken.</param>
        /// <param name="options"><a href="T_WebAlvetor_ABCpdf14_Elements_CreationOptions.html">CreationOptions</a> controlling how the relation 
        /// element will be initialized.</param>
        public SquareAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this(){
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <exclude/>
        override public object Clone() {
            return Element.Clone(this, Indirect);
        }

        /// <exclude/>
        internal override void GetRequiredEntries(List<String> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new String[] {"Subtype"});
        }

        /// <exclude/>
        public override PDFVersion GetEntryVersion(String entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
            if (entry == "Subtype"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "BS"){
                version = PDFVersion.PDF10;
            }//fi
            else if (entry == "IC"){
                version = PDFVersion.PDF14;
            }//fi
            else if (entry == "BE"){
                version = PDFVersion.PDF15;
            }//fi
            else if (entry == "RD"){
                version = PDFVersion.PDF15;
            }//fi
            else if (entry == "IT"){
                version = PDFVersion.PDF16;
            }//fi
            return version;
        }

        /// <exclude/>
        override public void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;{
                    validation.Start("Subtype");
                    String v = EntrySubtype;
                    if (v == null) validation.ReportMissingRequiredEntry();
                    if (v != null && v != "Square") validation.ReportIncorrectEntryValue(v);
                }{
                    validation.Start("BS");
                    BorderStyleElement v = EntryBS;
                    if (v != null) v.Validate(validation);
                }{
                    validation.Start("IC");
                    IList<Double> v = EntryIC;
                    if (v != null) {
                        try {
                            mEntryIC.ValidationContext = ValidationContext;
                            Int32 count = v.Count;
                            Double v2;
                            for (Int32 i = 0; i < count; i++){
                                v2 = v[i];
                                if (v2 < 0.0) validation.ReportIncorrectEntryValue(v2.ToString());
                                if (v2 > 1.0) validation.ReportIncorrectEntryValue(v2.ToString());
                            }//rof
                        } finally {
                            mEntryIC.ValidationContext = null;
                        }
                    }
                }{
                    validation.Start("BE");
                    BorderEffectElement v = EntryBE;
                    if (v != null) v.Validate(validation);
                }{
                    validation.Start("RD");
                    RectangleElement v = EntryRD;
                    if (v != null) v.Validate(validation);
                }{
                    validation.Start("IT");
                    String v = EntryIT;
                }
            } catch (Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

		/// <summary>
        /// Gets or sets the <b>BS</b> entry of a <b>SquareAnnotationElement</b>: 
        /// A border style dictionary specifying the width and dash pattern used 
        /// in drawing the line.
        /// </summary>
		public BorderStyleElement EntryBS { 
			get {
                if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>("BS");
				return mEntryBS; 
			}
			set {mEntryBS = SetElement<BorderStyleElement>("BS", false, null, value); }
		}

		/// <summary>
        /// Gets or sets the <b>IC</b> entry of a <b>SquareAnnotationElement</b>: 
        /// (PDF 1.4) An array of numbers in the range [0.0, 1.0] specifying the 
        /// interior colour with which to fill the annotation’s rectangle or ellipse. 
        /// The array can have 0, 1, 3, or 4 elements, in which case the colour is 
        /// represented using the following colour spaces: DeviceGray, DeviceRGB, 
        /// and DeviceCMYK
        /// </summary>
		public IList<Double> EntryIC { 
			get {
                if (mEntryIC == null) mEntryIC = GetAtomicArrayElement<Double>("IC", false, AtomicTypes.Numbers);
				return mEntryIC; 
			}
            set {mEntryIC = SetAtomicArrayElement<Double>("IC", AtomicTypes.Numbers, mEntryIC, value); }
		}

		/// <summary>
        /// Gets or sets the <b>BE</b> entry of a <b>SquareAnnotationElement</b>: 
        /// (PDF 1.5) A border effect dictionary specifying an effect to be applied 
        /// to the border of the annotation’s rectangle or ellipse
        /// </summary>
		public BorderEffectElement EntryBE { 
			get {
                if (mEntryBE == null) mEntryBE = GetElement<BorderEffectElement>("BE");
				return mEntryBE; 
			}
			set {mEntryBE = SetElement<BorderEffectElement>("BE", false, null, value); }
		}

		/// <summary>
        /// Gets or sets the <b>RD</b> entry of a <b>SquareAnnotationElement</b>: 
        /// (PDF 1.5) A set of four numbers specifying the differences between the 
        /// border’s outer rectangle and its inner rectangle. This can be used to 
        /// indicate the space that their border will take.
        /// </summary>
		public RectangleElement EntryRD { 
			get {
                if (mEntryRD == null) mEntryRD = GetElement<RectangleElement>("RD");
				return mEntryRD; 
			}
			set {mEntryRD = SetElement<RectangleElement>("RD", false, null, value); }
		}

		/// <summary>
        /// Gets or sets the <b>IT</b> entry of a <b>SquareAnnotationElement</b>: 
        /// (PDF 1.6) A name describing the intended use of the annotation, as 
        /// suggested by ISO 32000-1.
        /// </summary>
		public override String EntryIT { 
			get {return GetName("IT");}
			set {SetName("IT", value);}
		}
        
        /// <exclude/>
		public override void ClearCache() {
			base.ClearCache();
            mEntryBS = null;
            mEntryIC = null;
            mEntryBE = null;
            mEntryRD = null;
		}
	}
}
