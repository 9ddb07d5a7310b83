/*
 * Wraps a movie annotation dictionary on top of AnnotationElement, adding a text string, a
 * required movie dictionary and an activation entry that may be a boolean or a
 * MovieActivationElement. New instances default to indirect. The movie and activation wrappers are
 * built lazily and cached in fields that ClearCache resets, while the text is read directly each
 * time. Validate checks the subtype value and the presence of the movie entry, then lets the
 * nested movie and activation elements validate themselves.
 */
using System;
using System.Collections.Generic;
using System.Resources;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// NiL!NDocDebugQuote!NiL MovieAnnotationElement is a wrapper for the PDF specification element NiL!NDocDebugQuote!NiL Movie. NiL/!NDocDebugQuote!NiL
	/// </summary>
	public class MovieAnnotationElement : AnnotationElement
	{
		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieAnnotationElement"]/NDocConstructor[@paramscount="0"]/*' />
		public MovieAnnotationElement() : base()
		{
			// Every other constructor chains here, so each instance starts indirect; only the
			// relation constructor's Direct option can change that.
			Indirect = true;
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieAnnotationElement"]/NDocConstructor[@paramscount="2"]/*' />
		public MovieAnnotationElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieAnnotationElement"]/NDocConstructor[@paramscount="1"]/*' />
		public MovieAnnotationElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieAnnotationElement"]/NDocConstructor[@paramscount="2"]/*' />
		public MovieAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default the element stays indirect, as set by the parameterless
			// constructor.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieAnnotationElement"]/NDocMethod[@paramscount="0"]/*' />
		public override object Clone()
		{
			return Clone(this, Indirect);
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieAnnotationElement"]/NDocMethod[@paramscount="1"]/*' />
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base requirements are kept, and two keys are appended: the one Validate checks
			// through EntrySubtype and the one read by EntryMovie.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512964490), am.bkj(1512993155) });
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieAnnotationElement"]/NDocMethod[@paramscount="1"]/*' />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Unlike the other two classes, base versions pass through unchanged, and these four
			// keys report plain PDF 1.0 without the obsolescent flag.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None)
			{
				return v;
			}
			if (entry == am.bkj(1512964490)
				|| entry == am.bkj(1512991442)
				|| entry == am.bkj(1512993155)
				|| entry == am.bkj(1512987307))
			{
				return PDFVersion.PDF10;
			}
			return v;
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieAnnotationElement"]/NDocMethod[@paramscount="1"]/*' />
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					ValidationContext = validation;

					validation.Start(am.bkj(1512964490));
					{
						string t = EntrySubtype;
						// A missing subtype is reported as missing; a present one must equal the
						// same string used as EntryMovie's key, so the two reports never both
						// fire.
						if (t == null)
						{
							validation.ReportMissingRequiredEntry();
						}
						if (t != am.bkj(1512993155) && t != null)
						{
							validation.ReportIncorrectEntryValue(t);
						}
					}
					validation.Start(am.bkj(1512991442));
					{
						string t = EntryT;
					}
					validation.Start(am.bkj(1512993155));
					{
						MovieElement item = EntryMovie;
						// A missing movie is reported; a present one runs MovieElement.Validate,
						// which checks its own file and array entries.
						if (item == null)
						{
							validation.ReportMissingRequiredEntry();
						}
						if (item != null)
						{
							item.Validate(validation);
						}
					}
					validation.Start(am.bkj(1512987307));
					{
						// EntryA is either a plain Element over a boolean or a
						// MovieActivationElement, and either one validates itself, so the
						// activation range checks run in MovieActivationElement.Validate.
						Element entry = EntryA;
						if (entry != null)
						{
							if (entry != null)
							{
								entry.Validate(validation);
							}
						}
					}
				}
			}
			catch (Exception exn)
			{
				validation.ReportException(this, exn);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieAnnotationElement"]/NDocProperty[@name="EntryT"]/*' />
		public string EntryT
		{
			get
			{
				return GetString(am.bkj(1512991442));
			}
			set
			{
				SetString(am.bkj(1512991442), value);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieAnnotationElement"]/NDocProperty[@name="EntryMovie"]/*' />
		public MovieElement EntryMovie
		{
			get
			{
				if (mEntryMovie == null)
				{
					// Built with no factory and cached only when non-null, until ClearCache runs
					// or the setter replaces it.
					mEntryMovie = GetElement<MovieElement>(am.bkj(1512993155), false, null);
				}
				return mEntryMovie;
			}
			set
			{
				mEntryMovie = SetElement<MovieElement>(am.bkj(1512993155), false, null, value);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieAnnotationElement"]/NDocProperty[@name="EntryA"]/*' />
		public Element EntryA
		{
			get
			{
				if (mEntryA == null)
				{
					// Booleans become a plain Element over the unresolved atom, and any other
					// non-null value is requested from GetElement as a MovieActivationElement.
					Atoms.Atom atom = DictAtom[am.bkj(1512987307)];
					Atoms.Atom res = Host.Resolve(atom);
					if (res != null)
					{
						if (res is Atoms.BoolAtom)
						{
							mEntryA = new Element(atom, Host);
						}
						else
						{
							mEntryA = GetElement<MovieActivationElement>(am.bkj(1512987307), false, null);
						}
					}
				}
				return mEntryA;
			}
			set
			{
				// A boolean, a MovieActivationElement or any other element is each stored through
				// SetElement. Null clears the entry through a call with no factory or value.
				if (value != null && value.Atom is Atoms.BoolAtom)
				{
					mEntryA = SetElement<Element>(am.bkj(1512987307), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is MovieActivationElement)
				{
					mEntryA = SetElement<MovieActivationElement>(am.bkj(1512987307), false, null, value as MovieActivationElement);
				}
				else if (value != null)
				{
					mEntryA = SetElement<Element>(am.bkj(1512987307), false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryA = SetElement<Element>(am.bkj(1512987307), false, null, null);
				}
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieAnnotationElement"]/NDocMethod[@paramscount="0"]/*' />
		public override void ClearCache()
		{
			// Clears the two cached wrappers after the base cache, so EntryMovie and EntryA are
			// rebuilt on their next read.
			base.ClearCache();
			mEntryMovie = null;
			mEntryA = null;
		}


		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MovieElement mEntryMovie;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryA;
		static class CachedFactories
		{
			public static Element.Factory Primary = null;
		}
	}
}
