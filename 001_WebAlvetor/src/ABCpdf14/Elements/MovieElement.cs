/*
 * Wraps a movie dictionary with a required file entry exposed as a FileSpecificationElement, an
 * integer pair array, an integer rotation, and a poster entry that may be a boolean or an image
 * XObject. Assign accepts only dictionary atoms. The file, array and poster wrappers are built
 * lazily and cached, and ClearCache drops them; the rotation is read on each access. Validate
 * requires the file entry, checks the pair array's count and sign, and delegates to the nested
 * file and poster elements.
 */
using System;
using System.Collections.Generic;
using System.Resources;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// NiL!NDocDebugQuote!NiL MovieElement is a wrapper for the PDF specification element NiL!NDocDebugQuote!NiL Movie. NiL/!NDocDebugQuote!NiL
	/// </summary>
	public class MovieElement : Element
	{
		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocConstructor[@paramscount="0"]/*' />
		public MovieElement()
		{
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocConstructor[@paramscount="2"]/*' />
		public MovieElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocConstructor[@paramscount="1"]/*' />
		public MovieElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocConstructor[@paramscount="2"]/*' />
		public MovieElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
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


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocMethod[@paramscount="2"]/*' />
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// Fails when base assignment fails or when the bound atom is not a dictionary; the
			// constructors turn a false result into ArgumentException.
			return base.Assign(atom, host) && (Atom is Atoms.DictAtom);
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocMethod[@paramscount="0"]/*' />
		public override object Clone()
		{
			return Clone(this, Indirect);
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocMethod[@paramscount="1"]/*' />
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the key read by EntryF is added to the base list of required entries.
			entries.AddRange(new string[] { am.bkj(1512980394) });
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocMethod[@paramscount="1"]/*' />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// As in MovieActivationElement, base versions gain PDF17Obsolescent, and this class's
			// four keys report PDF 1.0 plus obsolescent.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None)
			{
				return v | PDFVersion.PDF17Obsolescent;
			}
			if (entry == am.bkj(1512980394)
				|| entry == am.bkj(1513005856)
				|| entry == am.bkj(1513005885)
				|| entry == am.bkj(1513005838))
			{
				return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			}
			return v;
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocMethod[@paramscount="1"]/*' />
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					ValidationContext = validation;

					validation.Start(am.bkj(1512980394));
					{
						FileSpecificationElement item = EntryF;
						// A missing file is reported; a present one validates itself as a
						// FileSpecificationElement.
						if (item == null)
						{
							validation.ReportMissingRequiredEntry();
						}
						if (item != null)
						{
							item.Validate(validation);
						}
					}
					validation.Start(am.bkj(1513005856));
					{
						IList<int> a = EntryAspect;
						if (a != null)
						{
							int n = a.Count;
							// The count must be 2 and each item at least 0. For [4, -3], -3 is
							// reported; for [4], the count 1 is reported and 4 passes.
							if (n != 2)
							{
								validation.ReportIncorrectNumberOfEntries(2, n);
							}
							try
							{
								// mEntryAspect is non-null here because EntryAspect just returned
								// it, and finally resets its context even if an item read throws.
								mEntryAspect.ValidationContext = ValidationContext;
								for (int i = 0; i < n; ++i)
								{
									int item = a[i];
									if (item < 0)
									{
										validation.ReportIncorrectEntryValue(item.ToString());
									}
								}
							}
							finally
							{
								mEntryAspect.ValidationContext = null;
							}
						}
					}
					validation.Start(am.bkj(1513005885));
					{
						int? t = EntryRotate;
					}
					validation.Start(am.bkj(1513005838));
					{
						// Either a plain boolean Element or an image element, and whichever it is
						// validates itself.
						Element entry = EntryPoster;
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


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocProperty[@name="EntryF"]/*' />
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
				{
					// Built with the file-specification factory on first read and cached until
					// ClearCache runs or the setter replaces it.
					mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocProperty[@name="EntryAspect"]/*' />
		public IList<int> EntryAspect
		{
			get
			{
				if (mEntryAspect == null)
				{
					mEntryAspect = GetAtomicArrayElement<int>(am.bkj(1513005856), false, AtomicTypes.Numbers);
				}
				return mEntryAspect;
			}
			set
			{
				mEntryAspect = SetAtomicArrayElement<int>(am.bkj(1513005856), AtomicTypes.Numbers, mEntryAspect, value);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocProperty[@name="EntryRotate"]/*' />
		public int? EntryRotate
		{
			get
			{
				// Read from the dictionary on each access and never cached.
				return GetNum(am.bkj(1513005885));
			}
			set
			{
				SetNum(am.bkj(1513005885), value);
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocProperty[@name="EntryPoster"]/*' />
		public Element EntryPoster
		{
			get
			{
				if (mEntryPoster == null)
				{
					Atoms.Atom atom = DictAtom[am.bkj(1513005838)];
					Atoms.Atom res = Host.Resolve(atom);
					if (res != null)
					{
						// Booleans become a plain Element over the unresolved atom. Any other
						// value goes to GetElement as an ImageXObjectElement with true as the
						// second argument, which the setter also passes for image and other
						// non-null values but not for booleans or null.
						if (res is Atoms.BoolAtom)
						{
							mEntryPoster = new Element(atom, Host);
						}
						else
						{
							mEntryPoster = GetElement<ImageXObjectElement>(am.bkj(1513005838), true, null);
						}
					}
				}
				return mEntryPoster;
			}
			set
			{
				if (value != null && value.Atom is Atoms.BoolAtom)
				{
					mEntryPoster = SetElement<Element>(am.bkj(1513005838), false, ElementFactories.AutodetectFactory, value);
				}
				else if (value is ImageXObjectElement)
				{
					mEntryPoster = SetElement<ImageXObjectElement>(am.bkj(1513005838), true, null, value as ImageXObjectElement);
				}
				else if (value != null)
				{
					mEntryPoster = SetElement<Element>(am.bkj(1513005838), true, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					mEntryPoster = SetElement<Element>(am.bkj(1513005838), false, null, null);
				}
			}
		}


		/// <include file='NDocDoc.xml' path='/NDocDoc/NDocClass[@name="MovieElement"]/NDocMethod[@paramscount="0"]/*' />
		public override void ClearCache()
		{
			// Clears the three cached wrappers after the base cache; EntryRotate is not cached and
			// needs no reset.
			base.ClearCache();
			mEntryF = null;
			mEntryAspect = null;
			mEntryPoster = null;
		}


		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryAspect;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryPoster;
		static class CachedFactories
		{
			public static Element.Factory Primary = null;
			public static Element.Factory Secondary = null;
		}
	}
}
