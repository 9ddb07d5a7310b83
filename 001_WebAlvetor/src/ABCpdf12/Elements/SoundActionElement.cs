/*
 * Wraps a PDF sound action dictionary as a typed element. The constructors either bind an existing
 * atom or indirect object, or create a new element in a parent's host, and the Entry properties
 * read and write its keys. GetRequiredEntries adds S and Sound to the base list, and
 * GetEntryVersion tags all six of its keys as PDF 1.0 once the base table has no answer. Validate
 * walks the keys in a fixed order and reports a missing or wrong S, a missing or non-indirect
 * Sound stream, and a Volume outside 0 to 1. The Sound stream wrapper is cached in mEntrySound
 * until ClearCache or the setter replaces it.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundActionElement"]/*' />	
	public class SoundActionElement : ActionElement
	{
		#region Construction
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundActionElement"]/Member[@name="DNEW"]/*' />
		public SoundActionElement()
		{
		}
			
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCS"]/*' />
		public SoundActionElement(Atom atom, IndirectObject host):this()
		{
			// If Assign reports failure, construction throws ArgumentException naming the atom, so
			// no instance is returned after a failed bind.
			if(!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCS0"]/*' />
		public SoundActionElement(IndirectObject obj)	: this()
		{
			if(!Assign(obj))
				throw new ArgumentException("target");
		}

		/// <summary>
		/// Initializes a new instance of the SoundAction class.
		/// </summary>
		/// <param name="relation">Parent-element from which nature of new element will be derived.</param>
		public SoundActionElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// With Default, Indirect keeps whatever value the constructor chain left, and the
			// parameterless constructor here sets none. Only the Indirect and Direct options
			// change the flag, and it is settled before Create is called.
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;

			// The new element is created in the parent's host rather than stored under one of the
			// parent's keys. A null relation throws NullReferenceException here.
			Create(relation.Host);
		}		
		#endregion

		#region Public
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCLO"]/*' />
		public override object Clone()
		{
			// Passes the current Indirect flag to Element.Clone. The cast throws
			// InvalidCastException if the result is not a SoundActionElement.
			return (SoundActionElement)Element.Clone(this,Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S and Sound are appended after the base entries. AddRange does not remove
			// duplicates, so a key that the base already listed would appear twice.
			entries.AddRange(new string[]{WebAlvetor.ABCpdf12.Atoms.Name.S,EntryKeys.Sound});
		}
	
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCEV"]/*' />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base class answers first. Only keys it reports as Unknown reach the switch
			// below, and a key found in neither table returns Unknown.
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.Unknown)
				return ret;
			switch(entry)
			{					
				case WebAlvetor.ABCpdf12.Atoms.Name.S: ret = PDFVersion.PDF10; break;
				case EntryKeys.Sound: ret = PDFVersion.PDF10; break;
				case EntryKeys.Volume: ret = PDFVersion.PDF10; break;
				case EntryKeys.Synchronous: ret = PDFVersion.PDF10; break;
				case EntryKeys.Repeat: ret = PDFVersion.PDF10; break;
				case EntryKeys.Mix: ret = PDFVersion.PDF10; break;
			}
			return ret;
		}

		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundActionElement"]/Member[@name="V"]/*' />
		public override void Validate(Validation validation)
		{
			// The finally block always clears ValidationContext and calls Finish, even when Start
			// declines this element and the method returns early. Exceptions from any entry check
			// are passed to ReportException rather than thrown to the caller.
			try
			{
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				// This is set only after base.Validate returns, so the checks below see this run's
				// context. The Sound check needs it to be non-null before it can report a directly
				// held stream.
				ValidationContext = validation;
			{
				validation.Start(WebAlvetor.ABCpdf12.Atoms.Name.S);
				string val = EntryS;
				if(val == null)
					validation.ReportMissingRequiredEntry();
				// Any S value other than the Sound key string is reported as incorrect. A null
				// value has already been reported as missing and is not checked again.
				if(val != null&&val!=EntryKeys.Sound)
					validation.ReportIncorrectEntryValue(val);
			}
			{
				validation.Start(EntryKeys.Sound);
				SoundObjectStreamElement e = EntrySound;
				if(e == null)
					validation.ReportMissingRequiredEntry();
				if(e!=null)
				{
					// A Sound stream held directly rather than by reference has a null Ref. It is
					// reported as not indirect, but it is still validated on the next line.
					if(e.Ref==null&&ValidationContext!=null)
						ValidationContext.ReportNotIndirectObject();
					e.Validate(validation);
				}
			}
			{
				validation.Start(EntryKeys.Volume);
				double? val = EntryVolume;
				// Comparisons with a null nullable are false, so an absent Volume passes. For
				// example, 1.5 and -0.2 are both reported, while 0 and 1 are accepted.
				if(val<0)
					validation.ReportIncorrectEntryValue(val.ToString());
				if(val>1)
					validation.ReportIncorrectEntryValue(val.ToString());
			}
			{
				// Synchronous, Repeat and Mix are started and read, but no rule is applied to
				// their values.
				validation.Start(EntryKeys.Synchronous);
				bool? val = EntrySynchronous;
			}
			{
				validation.Start(EntryKeys.Repeat);
				bool? val = EntryRepeat;
			}
			{
				validation.Start(EntryKeys.Mix);
				bool? val = EntryMix;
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
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundActionElement"]/Member[@name="PSND"]/*' />
        public SoundObjectStreamElement EntrySound
        {
            get
            {
                // The wrapper is built on first read and reused afterwards. A null result is not
                // cached, so a missing Sound entry is looked up again on every read.
                if (mEntrySound == null)
                    mEntrySound = GetElement<SoundObjectStreamElement>(EntryKeys.Sound, true);
                return mEntrySound;
            }
            // Storing SetElement's return value keeps the cache matching what was written to the
            // dictionary.
            set { mEntrySound = SetElement(EntryKeys.Sound, true, null, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundActionElement"]/Member[@name="PVOL"]/*' />
        public double? EntryVolume
        {
            // Volume is read from the dictionary on every access and is never cached.
            get { return GetReal(EntryKeys.Volume); }
            set { SetReal(EntryKeys.Volume, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundActionElement"]/Member[@name="PSYN"]/*' />
        public bool? EntrySynchronous
        {
            get { return GetBool(EntryKeys.Synchronous); }
            set { SetBool(EntryKeys.Synchronous, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundActionElement"]/Member[@name="PREP"]/*' />
        public bool? EntryRepeat
        {
            get { return GetBool(EntryKeys.Repeat); }
            set { SetBool(EntryKeys.Repeat, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundActionElement"]/Member[@name="PMIX"]/*' />
        public bool? EntryMix
        {
            get { return GetBool(EntryKeys.Mix); }
            set { SetBool(EntryKeys.Mix, value); }
        }
		#endregion

		#region Cache
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCC"]/*' />
		public override void ClearCache()
		{
			base.ClearCache();
			// Only the Sound wrapper is cached in this class. The Volume and flag entries are read
			// fresh each time, so they need no reset.
			mEntrySound = null;
		}
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundActionElement"]/Member[@name="PSND"]/*' />
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SoundObjectStreamElement mEntrySound;
		#endregion
	}
}
