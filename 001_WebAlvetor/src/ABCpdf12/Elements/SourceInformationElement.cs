/*
 * Wraps a PDF source information dictionary, and Assign refuses any atom that is not a DictAtom.
 * Its AU entry may hold either a string or a URL alias dictionary. EntryAU resolves the stored
 * atom to choose between a plain Element and a UrlAliasElement, and the setter follows the same
 * split. C holds a WebCaptureCommandElement. Both the AU and C wrappers are cached until
 * ClearCache, while Validate checks AU and C and only reads TS, E and S.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SourceInformationElement"]/*' />	
	public class SourceInformationElement : Element
	{
		#region Construction
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SourceInformationElement"]/Member[@name="DNEW"]/*' />
		public SourceInformationElement()
		{
		}
			
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCS"]/*' />
		public SourceInformationElement(Atom atom, IndirectObject host):this()
		{
			// A failed Assign, including a non-dictionary atom rejected by the override below,
			// throws ArgumentException.
			if(!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCS0"]/*' />
		public SourceInformationElement(IndirectObject obj)	: this()
		{
			if(!Assign(obj))
				throw new ArgumentException("target");
		}

		/// <summary>
		/// Initializes a new instance of the SourceInformation class.
		/// </summary>
		/// <param name="relation">Parent-element from which nature of new element will be derived.</param>
		public SourceInformationElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// The parameterless constructor sets no Indirect value, so with Default the flag keeps
			// the base's setting.
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}		
        /// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCA"]/*' />
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Unlike the sound stream, this tests the Atom itself rather than Object. Binding
            // succeeds only when the base Assign succeeds and the atom is a DictAtom.
            return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf12.Atoms.DictAtom;
        }
		#endregion

		#region Public
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCLO"]/*' />
		public override object Clone()
		{
			return (SourceInformationElement)Element.Clone(this,Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// AU is the only entry this class adds to the base required list.
			entries.AddRange(new string[]{EntryKeys.AU});
		}
	
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCEV"]/*' />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Keys the base knows keep its version. AU, TS, E, S and C fall through to PDF 1.0,
			// and any other key stays Unknown.
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.Unknown)
				return ret;
			switch(entry)
			{					
				case EntryKeys.AU: ret = PDFVersion.PDF10; break;//EntryAU
				case EntryKeys.TS: ret = PDFVersion.PDF10; break;//EntryTS
				case EntryKeys.E: ret = PDFVersion.PDF10; break;//EntryE
				case WebAlvetor.ABCpdf12.Atoms.Name.S: ret = PDFVersion.PDF10; break;//EntryS
				case EntryKeys.C: ret = PDFVersion.PDF10; break;//EntryC
			}
			return ret;
		}

		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SourceInformationElement"]/Member[@name="V"]/*' />
		public override void Validate(Validation validation)
		{
			// The try/finally ensures that ValidationContext is reset and Finish is called,
			// whatever happens in the checks.
			try
			{
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
			{
				validation.Start(EntryKeys.AU);
				{
                    // AU may be a string-backed Element or a UrlAliasElement, and either one is
                    // validated through its own Validate. A missing AU draws no report here.
                    Element val = EntryAU;
                    if (val != null && val.Atom is StringAtom)
                    {
                        string str1 = (val.Atom as StringAtom).Text;
                    }
					if(val!=null&&val!=null)
						val.Validate(validation);
				}
			}
			{
				validation.Start(EntryKeys.TS);
				string val=EntryTS;
			}
			{
				validation.Start(EntryKeys.E);
				string val=EntryE;
			}
			{
				validation.Start(WebAlvetor.ABCpdf12.Atoms.Name.S);
				// S is read as an integer, and its value is not checked.
				int? val=EntryS;
			}
			{
				validation.Start(EntryKeys.C);
				// C is optional. When present, a null Ref is reported as not indirect, and the
				// command element is validated either way.
				WebCaptureCommandElement val = EntryC;
				if(val!=null)
				{
					if(val.Ref==null&&ValidationContext!=null)
						ValidationContext.ReportNotIndirectObject();
					val.Validate(validation);
				}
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
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SourceInformationElement"]/Member[@name="PAU"]/*' />
        public Element EntryAU
        {
            get
            {
                if (mEntryAU == null)
                {
                    // The raw atom is kept for building the wrapper, and the resolved atom only
                    // decides its type. A string becomes a plain Element on the unresolved atom,
                    // and anything else goes through GetElement as a UrlAliasElement.
                    Atom og = DictAtom[EntryKeys.AU];
                    Atom rs = Host.Resolve(og);
                    // When resolution yields null, nothing is cached and null is returned, so the
                    // lookup is repeated on the next read.
                    if (rs != null)
                    {
                        if (rs is StringAtom)
                            mEntryAU = new Element(og, Host);
                        else
                            mEntryAU = GetElement<UrlAliasElement>(EntryKeys.AU, false);
                    }
                }
                return mEntryAU;
            }
            set 
            {
                // The first test is on a string atom, so even a UrlAliasElement backed by a string
                // goes through the autodetect factory. Other UrlAliasElements are stored as that
                // type, any other non-null element uses the autodetect factory, and null is passed
                // to SetElement with no factory.
                if (value != null && value.Atom is StringAtom)
                    mEntryAU = SetElement<Element>(EntryKeys.AU, false, ElementFactories.AutodetectFactory, value);
                else if (value is UrlAliasElement)
                    mEntryAU = SetElement<UrlAliasElement>(EntryKeys.AU, false, null, value as UrlAliasElement);
                else if (value != null)
                    mEntryAU = SetElement<Element>(EntryKeys.AU, false, ElementFactories.AutodetectFactory, value);
                else
                    mEntryAU = SetElement<Element>(EntryKeys.AU, false, null, null);
            }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SourceInformationElement"]/Member[@name="PTS"]/*' />
        public string EntryTS
        {
            // TS and E are read as PDF strings here, whereas the sound stream reads its E as a
            // name.
            get { return GetString(EntryKeys.TS); }
            set { SetString(EntryKeys.TS, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SourceInformationElement"]/Member[@name="PE"]/*' />
        public string EntryE
        {
            get { return GetString(EntryKeys.E); }
            set { SetString(EntryKeys.E, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SourceInformationElement"]/Member[@name="PS"]/*' />
        public int? EntryS
        {
            // The shared name constant S serves as the key, and the value is stored as an integer.
            get { return GetNum(WebAlvetor.ABCpdf12.Atoms.Name.S); }
            set { SetNum(WebAlvetor.ABCpdf12.Atoms.Name.S, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SourceInformationElement"]/Member[@name="PC"]/*' />
        public WebCaptureCommandElement EntryC
        {
            get
            {
                // The command wrapper is built on first read and reused afterwards. A missing C is
                // not cached, so it is looked up again on each read.
                if (mEntryC == null)
                    mEntryC = GetElement<WebCaptureCommandElement>(EntryKeys.C, true);
                return mEntryC;
            }
            set { mEntryC = SetElement(EntryKeys.C, true, null, value); }
        }
		#endregion
		#region Cache
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCC"]/*' />
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached wrappers are dropped, so the next reads rebuild them from the
			// dictionary.
			mEntryAU = null;
			mEntryC = null;
		}
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SourceInformationElement"]/Member[@name="PAU"]/*' />
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryAU;
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SourceInformationElement"]/Member[@name="PC"]/*' />
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected WebCaptureCommandElement mEntryC;
		#endregion
	}
}
