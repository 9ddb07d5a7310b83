/*
 * Wraps a PDF sound annotation: a markup annotation whose Subtype must be the Sound name and which
 * must refer to a sound stream. Instances start as indirect objects. The constructors either bind
 * an existing atom or object, or create a new one in a parent's host. Validate runs the
 * markup-annotation checks first, then checks Subtype, the Sound stream and Name in that order.
 * The Sound stream wrapper is cached until ClearCache resets it.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundAnnotationElement"]/*' />	
	public class SoundAnnotationElement : MarkupAnnotationElement
	{
		#region Construction
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundAnnotationElement"]/Member[@name="DNEW"]/*' />
		public SoundAnnotationElement()
		{
			// Every constructor chains here, so Indirect starts as true. Of the creation options,
			// only CreationOptions.Direct turns it off, and it does so before Create runs.
			Indirect = true;
		}
			
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCS"]/*' />
		public SoundAnnotationElement(Atom atom, IndirectObject host):this()
		{
			// A failed Assign throws ArgumentException, so no instance is returned unbound.
			if(!Assign(atom, host))
				throw new ArgumentException("atom");
		}

		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCS0"]/*' />
		public SoundAnnotationElement(IndirectObject obj)	: this()
		{
			if(!Assign(obj))
				throw new ArgumentException("target");
		}

		/// <summary>
		/// Initializes a new instance of the SoundAnnotation class.
		/// </summary>
		/// <param name="relation">Parent-element from which nature of new element will be derived.</param>
		public SoundAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;

			// Creates the annotation in the parent's host. A null relation throws
			// NullReferenceException here.
			Create(relation.Host);
		}		
		#endregion

		#region Public
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCLO"]/*' />
		public override object Clone()
		{
			return (SoundAnnotationElement)Element.Clone(this,Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype and Sound are appended after the markup-annotation entries. Name is not
			// added to the list.
			entries.AddRange(new string[]{EntryKeys.Subtype,EntryKeys.Sound});
		}
	
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCEV"]/*' />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Keys known to the base take the base's version. Only Unknown falls through to the
			// three PDF 1.0 keys below.
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.Unknown)
				return ret;
			switch(entry)
			{					
				case EntryKeys.Subtype: ret = PDFVersion.PDF10; break;
				case EntryKeys.Sound: ret = PDFVersion.PDF10; break;
				case EntryKeys.Name: ret = PDFVersion.PDF10; break;
			}
			return ret;
		}

		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundAnnotationElement"]/Member[@name="V"]/*' />
		public override void Validate(Validation validation)
		{
			// Finish and the reset of ValidationContext both run in the finally block, even when
			// Start returns false. Exceptions are reported instead of thrown.
			try
			{
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
			{
				validation.Start(EntryKeys.Subtype);
				string val = EntrySubtype;
				if(val == null)
					validation.ReportMissingRequiredEntry();
				// Subtype is compared with the Sound key string, so any other non-null subtype is
				// reported. A null value has already been reported as missing.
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
					// A null Ref means the stream is held directly instead of by reference. That
					// is reported, but the stream is still validated.
					if(e.Ref==null&&ValidationContext!=null)
						ValidationContext.ReportNotIndirectObject();
					e.Validate(validation);
				}
			}
			{
				// Name is started and read, but its value is not checked.
				validation.Start(EntryKeys.Name);
				string val = EntryName;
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
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundAnnotationElement"]/Member[@name="PSND"]/*' />
        public SoundObjectStreamElement EntrySound
        {
            get
            {
                // The wrapper is built on first access and reused afterwards. A missing entry
                // gives null, which is not cached, so the lookup repeats on later reads.
                if (mEntrySound == null)
                    mEntrySound = GetElement<SoundObjectStreamElement>(EntryKeys.Sound, true);
                return mEntrySound;
            }
            // Caching SetElement's result keeps mEntrySound in step with what was written.
            set { mEntrySound = SetElement(EntryKeys.Sound, true, null, value); }
        }
        /// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundAnnotationElement"]/Member[@name="PName"]/*' />
        public string EntryName
        {
            // Name is read as a PDF name on every access and is not cached.
            get { return GetName(EntryKeys.Name); }
            set { SetName(EntryKeys.Name, value); }
        }
		#endregion

		#region Cache
		/// <include file='.\..\..\Documentation\CommentsObjects.xml' path='//ElementGeneric/Member[@name="GCC"]/*' />
		public override void ClearCache()
		{
			base.ClearCache();
			// Resetting mEntrySound is enough here because Name is never cached.
			mEntrySound = null;
		}
		/// <include file='.\..\..\Documentation\CommentsElements.xml' path='//Element[@type="SoundAnnotationElement"]/Member[@name="PSND"]/*' />
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SoundObjectStreamElement mEntrySound;
		#endregion
	}
}
