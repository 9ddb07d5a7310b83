/*
 * Wraps a PDF sound object, which is held as a stream. Create builds a new StreamObject in the
 * host's soup, and Assign rejects any atom whose object is not a StreamObject. The Entry
 * properties give typed access to the Type, R, C, B, E, CO and CP entries, and only the CP wrapper
 * is cached until ClearCache. GetEntryVersion looks in the base table first, then in the stream
 * element's entries, then in this class's own keys. Validate checks the stream part, requires R,
 * and limits Type and E to fixed names.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundObjectStreamElement"]/*' />	
	public class SoundObjectStreamElement : Element
	{
		#region Construction
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundObjectStreamElement"]/Member[@name="DNEW"]/*' />
		public SoundObjectStreamElement()
		{
			// All constructors chain here, so the element starts as indirect unless
			// CreationOptions.Direct later turns the flag off.
			Indirect = true;
		}
			
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCS"]/*' />
		public SoundObjectStreamElement(Atom atom, IndirectObject host):this()
		{
			if(!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCS0"]/*' />
		public SoundObjectStreamElement(IndirectObject obj)	: this()
		{
			if(!Assign(obj))
				throw new ArgumentException("target");
		}

		/// <summary>
		/// Initializes a new instance of the SoundObjectStream class.
		/// </summary>
		/// <param name="relation">Parent-element from which nature of new element will be derived.</param>
		public SoundObjectStreamElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;

			// Calls the Create override below, so the new element is always backed by a new stream
			// object in relation.Host's soup.
			Create(relation.Host);
		}		
        /// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCC"]/*' />
        protected override void Create(IndirectObject host)
        {
            // Backs each newly created element with a fresh StreamObject from the host's soup. A
            // null host throws NullReferenceException.
            Assign(new WebAlvetor.ABCpdf12.Objects.StreamObject(host.Soup));
        }
        /// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCA"]/*' />
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Binding succeeds only when the base assignment succeeds and the resulting Object is
            // a StreamObject. Because of short-circuit evaluation, the type test runs only after a
            // successful base Assign.
            return base.Assign(atom, host) && Object is WebAlvetor.ABCpdf12.Objects.StreamObject;
        }
		#endregion

		#region Public
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCLO"]/*' />
		public override object Clone()
		{
			return (SoundObjectStreamElement)Element.Clone(this,Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// R is the only entry this class adds to the base required list.
			entries.AddRange(new string[]{EntryKeys.R});
		}
	
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCEV"]/*' />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Lookups go in order: the base element, then the stream element's own entries, then
			// the sound-specific keys below. The first answer that is not Unknown is returned.
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.Unknown)
				return ret;
            // When there is no stream element, the stream lookup is skipped and the switch
            // decides.
            StreamElement e1 = StreamElement;
			if(e1!=null)
			{
				ret = e1.GetEntryVersion(entry);
				if(ret != PDFVersion.Unknown)
					return ret;
			}
			switch(entry)
			{					
				case EntryKeys.Type: ret = PDFVersion.PDF10; break;//EntryType
				case EntryKeys.R: ret = PDFVersion.PDF10; break;//EntryR
				case EntryKeys.C: ret = PDFVersion.PDF10; break;//EntryC
				case EntryKeys.B: ret = PDFVersion.PDF10; break;//EntryB
				case EntryKeys.E: ret = PDFVersion.PDF10; break;//EntryE
				case EntryKeys.CO: ret = PDFVersion.PDF10; break;//EntryCO
				case EntryKeys.CP: ret = PDFVersion.PDF10; break;//EntryCP
			}
			return ret;
		}

		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundObjectStreamElement"]/Member[@name="V"]/*' />
		public override void Validate(Validation validation)
		{
			// The finally block resets ValidationContext and calls Finish even after an early
			// return or a caught exception.
			try
			{
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				{
                    // The stream part is validated before any key of this class is started. When
                    // there is no stream, ReportMissingRequiredEntry is called instead.
                    StreamElement se = StreamElement;
					if(se!=null)
						se.Validate(validation);
					if(se==null)
						validation.ReportMissingRequiredEntry();
				}
			{
				validation.Start(EntryKeys.Type);
				string val = EntryType;
				// Type may be absent. When present, it must equal the Sound key string, and any
				// other value is reported.
				if(val!=null&&val!=EntryKeys.Sound&&val!=null)
					validation.ReportIncorrectEntryValue(val);
			}
			{
				validation.Start(EntryKeys.R);
				// R is required, but its numeric value is not range-checked.
				if(EntryR==null)
					validation.ReportMissingRequiredEntry();
			}
			{
				validation.Start(EntryKeys.C);
				int? val = EntryC;
			}
			{
				validation.Start(EntryKeys.B);
				int? val = EntryB;
			}
			{
				validation.Start(EntryKeys.E);
				string val = EntryE;
				// E may be absent. When present, it must be one of the Raw, Signed or MuLaw key
				// names, and anything else is reported.
				if(val!=EntryKeys.Raw && val!=EntryKeys.Signed && val!=EntryKeys.MuLaw && val!=null)
					validation.ReportIncorrectEntryValue(val);
			}
			{
				validation.Start(EntryKeys.CO);
				string val = EntryCO;
			}
			{
				validation.Start(EntryKeys.CP);
				Element val = EntryCP;
				// CP gets no structural check. When it is present and a context exists, its Ref is
				// passed to ValidationContext.Seen.
				if(val!=null&&ValidationContext!=null)
					ValidationContext.Seen(val.Ref);
			}
			}
			catch(Exception error)
			{
			    validation.ReportException(this,error);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion Public		

		#region Properties
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundObjectStreamElement"]/Member[@name="PStreamElement"]/*' />
        public StreamElement StreamElement
        {
            // The stream element is fetched through GetStreamElement on every read and is not
            // cached here.
            get { return GetStreamElement(); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundObjectStreamElement"]/Member[@name="PType"]/*' />
        public string EntryType
        {
            get { return GetName(EntryKeys.Type); }
            set { SetName(EntryKeys.Type, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundObjectStreamElement"]/Member[@name="PR"]/*' />
        public double? EntryR
        {
            // R is read as a real number, while C and B below are read as integers. Each is taken
            // fresh from the dictionary.
            get { return GetReal(EntryKeys.R); }
            set { SetReal(EntryKeys.R, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundObjectStreamElement"]/Member[@name="PC"]/*' />
        public int? EntryC
        {
            get { return GetNum(EntryKeys.C); }
            set { SetNum(EntryKeys.C, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundObjectStreamElement"]/Member[@name="PB"]/*' />
        public int? EntryB
        {
            get { return GetNum(EntryKeys.B); }
            set { SetNum(EntryKeys.B, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundObjectStreamElement"]/Member[@name="PE"]/*' />
        public string EntryE
        {
            // E and CO are read as PDF names, so Validate compares E against name constants.
            get { return GetName(EntryKeys.E); }
            set { SetName(EntryKeys.E, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundObjectStreamElement"]/Member[@name="PCO"]/*' />
        public string EntryCO
        {
            get { return GetName(EntryKeys.CO); }
            set { SetName(EntryKeys.CO, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundObjectStreamElement"]/Member[@name="PCP"]/*' />
        public Element EntryCP
        {
            get
            {
                // CP is wrapped as a plain Element rather than a typed one. The wrapper is built
                // on first read and reused until ClearCache or the setter replaces it, and a null
                // result is not cached.
                if (mEntryCP == null)
                    mEntryCP = GetElement<Element>(EntryKeys.CP, false);
                return mEntryCP;
            }
            set { mEntryCP = SetElement(EntryKeys.CP, false, null, value); }
        }
		#endregion

		#region Cache
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCC"]/*' />
		public override void ClearCache()
		{
			base.ClearCache();
			// mEntryCP is the only cached wrapper in this class, so it is the only field that
			// needs resetting.
			mEntryCP = null;
		}
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundObjectStreamElement"]/Member[@name="PCP"]/*' />
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryCP;
		#endregion
	}
}
