using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a Movie. See PDF Reference 1.7 section 9.2.3 for more details.
	/// Movie elements are 'thunks' that lead to more useful entries. See Annotation for moreinformation about thunk elements.
	/// </summary>
	public class MovieElement : Element
	{
		/// <summary>
		/// A file specification describing the location of the movie file.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		/// <summary>
		/// An array of two integers giving the width and height in default user space units 
		/// of the movie’s bounding box.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryAspect;
		/// <summary>
		/// A bool giving the initial poster image display policy. A value of true 
		/// specifies that the first poster image (title frame) in the movie should be 
		/// displayed until the movie is activated. A value of false specifies that 
		/// no poster image should be displayed; instead, the first frame of the movie 
		/// should be displayed.Default value: false. The Poster entry shall not be 
		/// used if ShowControls is false.
		/// Or
		/// A stream providing the first poster image.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPoster;

		/// <summary>
		/// Initialize the MovieElement element.
		/// </summary>
		public MovieElement()
			: base() { }
		/// <summary>
		/// Initialize the MovieElement element from an existing atom.
		/// </summary>
		/// <param name="atom">An atom.</param>
		/// <param name="host">The host document.</param>
		public MovieElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Initialize a direct MovieElement element from an existing object.
		/// </summary>
		/// <param name="obj">An existing object.</param>
		public MovieElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Initialize a MovieElement element from an existing element.
		/// </summary>
		/// <param name="relation">An existing element.</param>
		/// <param name="options">Indicates how the connection to the host object is made. Options are: Default, Indirect or Direct.</param>
		public MovieElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		///  Assigns an atom to an existing MovieElement.
		/// </summary>
		/// <param name="atom">Atom to use.</param>
		/// <param name="host">Host that will own the existing MovieElement.</param>
		/// <returns>Returns true if successfull, otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clones an existing MovieElement.
		/// The new element has no connections with whatever host the old element was in.
		/// </summary>
		/// <returns>Cloned Element.</returns>
		public override object Clone() { return MovieElement.Clone<MovieElement>(this, Indirect); }

		/// <summary>
		/// The keys added here are the entries that must be present; Validate reports a missing
		/// required entry when EntryF is null.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] { am.bkj(1512980394) });
		}

		/// <summary>
		/// The PDF version associated with a named entry.
		/// </summary>
		/// <param name="entry">Entry to be tested i.e. 'Length'</param>
		/// <returns>The earliest PDFVersion that defines the entry and requires it to be present.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries the base class defines take precedence; only unknown keys fall through to
			// the movie-specific checks below.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Undefined) return ver;

			if (entry == am.bkj(1512980394)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkj(1513005856)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkj(1513005885)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			if (entry == am.bkj(1513005838)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
			// Any other key reaching here is still tagged obsolescent, because the whole movie
			// dictionary is obsolescent from PDF 1.7.
			return ver | PDFVersion.PDF17Obsolescent;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				// Each Start call names the entry that the following reports are attributed to, so
				// it must come before that entry is read.
				validation.Start(am.bkj(1512980394));
				FileSpecificationElement element = EntryF;
				if (element == null) validation.ReportMissingRequiredEntry();
				if (element != null) element.Validate(validation);

				validation.Start(am.bkj(1513005856));
				var array = EntryAspect;
				if (array != null)
				{
					int count = array.Count;
					// A count other than two is reported but the loop still checks every value
					// present, so a three-element array gets both reports.
					if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
					// The aspect array's context is set only for the loop and cleared in finally,
					// so an exception while reading an element does not leave it attached.
					try
					{
						mEntryAspect.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							var val = array[n];
							// Negative width or height is reported with the offending value; zero
							// passes.
							if (val < 0) validation.ReportIncorrectEntryValue(val.ToString());
						}
					}
					finally
					{
						mEntryAspect.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513005885));
				// Reading Rotate is enough to surface a malformed value through the validation
				// context; no range is checked.
				_ = EntryRotate;

				validation.Start(am.bkj(1513005838));
				Element element2 = EntryPoster;
				if (element2 != null && element2 != null) element2.Validate(validation);
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				// Runs even after the early return on a failed Start, so the context is always
				// cleared and Finish always pairs with Start.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the F entry.
		/// A file specification describing the location of the movie file.
		/// </summary>
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		/// <summary>
		/// Gets or sets the Aspect entry.
		/// An array of two integers giving the width and height in default user space units 
		/// of the movie’s bounding box.
		/// </summary>
		public IList<int> EntryAspect
		{
			get
			{
				if (mEntryAspect == null) mEntryAspect = GetAtomicArrayElement<int>(am.bkj(1513005856), false, AtomicTypes.Numbers);
				return mEntryAspect;
			}
			set
			{
				mEntryAspect = SetAtomicArrayElement<int>(am.bkj(1513005856), AtomicTypes.Numbers, mEntryAspect, value);
			}
		}
		/// <summary>
		/// Gets or sets the Rotate entry.
		/// An integer must be used.
		/// </summary>
		public int? EntryRotate
		{
			get { return GetNum(am.bkj(1513005885)); }
			set { SetNum(am.bkj(1513005885), value); }
		}
		/// <summary>
		/// Gets or sets the Poster entry.
		/// A bool giving the initial poster image display policy. A value of true 
		/// specifies that the first poster image (title frame) in the movie should be 
		/// displayed until the movie is activated. A value of false specifies that 
		/// no poster image should be displayed; instead, the first frame of the movie 
		/// should be displayed.Default value: false. The Poster entry shall not be 
		/// used if ShowControls is false.
		/// Or
		/// A stream providing the first poster image.
		/// </summary>
		public Element EntryPoster
		{
			get
			{
				// A Poster that resolves to null leaves the cache empty, so the lookup is repeated
				// on every read.
				if (mEntryPoster == null)
				{
					Atom atom = DictAtom.GetFromKey(am.bkj(1513005838));
					Atom atom2 = Host.Resolve(atom);

					if (atom2 != null)
					{
						// A boolean is kept as a plain Element on the unresolved atom; anything
						// else is read as an image XObject stream.
						if (atom2 is BoolAtom) mEntryPoster = new Element(atom, Host);
						else mEntryPoster = GetElement<ImageXObjectElement>(am.bkj(1513005838), true);
					}
				}
				return mEntryPoster;
			}
			set
			{
				// A boolean value is stored direct, while image and other elements are stored
				// indirect; null removes the entry.
				if (value != null && value.Atom is BoolAtom)
					mEntryPoster = SetElement<Element>(am.bkj(1513005838), false, ElementFactories.AutodetectFactory, value);
				else if (value is ImageXObjectElement)
					mEntryPoster = SetElement<ImageXObjectElement>(am.bkj(1513005838), true, null, value as ImageXObjectElement);
				else if (value != null)
					mEntryPoster = SetElement<Element>(am.bkj(1513005838), true, ElementFactories.AutodetectFactory, value);
				else mEntryPoster = SetElement<Element>(am.bkj(1513005838), false, null, null);
			}
		}
		/// <summary>
		/// Cached wrappers must be dropped when the underlying dictionary may have changed, or the
		/// getters return stale elements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryAspect = null;
			mEntryPoster = null;
		}

	}
}
