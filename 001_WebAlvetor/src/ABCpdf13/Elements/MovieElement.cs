using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Typed view of a movie dictionary: the file, its aspect, rotation and poster. Every entry it
	/// reports a version for is flagged obsolescent from PDF 1.7 onward.
	/// </summary>
	public class MovieElement : Element
	{
		#region Class: Variables
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryAspect;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryPoster;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a MovieElement in an unlinked state.
		/// </summary>
		public MovieElement()
		{
		}

		/// <summary>
		/// Creates a MovieElement from the given atom.
		/// </summary>
		/// <param name="atom">Atom to create element from.</param>
		/// <param name="host">The document that the atom will be part of.</param>
		public MovieElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Bad cast");
		}

		/// <summary>
		/// Creates a MovieElement from the given IndirectObject. This is only 
		/// intended to be called by a derived class - for example, if you are deriving 
		/// a class for an XObject.
		/// </summary>
		/// <param name="obj">The indirect object to create from.</param>
		public MovieElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Bad cast");
		}

		/// <summary>
		/// Creates a MovieElement for the given document, with the same type as the specified element. 
		/// </summary>
		/// <param name="relation">An element in the document you want the new one to be part of.</param>
		/// <param name="options">Options for MovieElement.</param>
		public MovieElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Element
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Element.Clone<MovieElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			#region 1.2
			// F is the only entry this class adds to the required list.
			entries.AddRange(new string[] // Table 294
			{
				"F" 
			});
			#endregion
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Start by getting the default version
			PDFVersion ret = base.GetEntryVersion(entry);

			// The default has us covered
			if (ret != 0)
			{
				// the default may not have determined correct "Obsolete" status so fix it up
				return ret | PDFVersion.PDF17Obsolescent;
			}

			switch (entry)
			{
				// Register the version of each entry in the standards
				// that don't use the helper functions (GetString(), GetNum() etc)
				case ("F"):
					ret = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
					break;
				case ("Aspect"):
					ret = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
					break;
				case ("Rotate"):
					ret = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
					break;
				case ("Poster"):
					ret = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
					break;
			}
			return ret;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				int m; // used in for loops
				validation.Start("F");
				FileSpecificationElement f = EntryF;
				// A missing F is reported as a missing required entry; a present one is validated
				// in turn.
				if (f == null)
					validation.ReportMissingRequiredEntry();
				if (f != null)
					f.Validate(validation);


				validation.Start("Aspect");
				IList<int> aspectRatioListOfIntegers = EntryAspect;
				if (aspectRatioListOfIntegers != null)
				{
					int n = aspectRatioListOfIntegers.Count;
					// Aspect must hold exactly two entries, and each must be non-negative.
					if (n != 2)
						validation.ReportIncorrectNumberOfEntries(2, n);
					try
					{
						// Set on the cached array for the loop only and always reset in finally.
						this.mEntryAspect.ValidationContext = ValidationContext;
						for (m = 0; m < n; m++)
						{
							int listValue = aspectRatioListOfIntegers[m];
							if (listValue < 0) // A non-negative integer
								validation.ReportIncorrectEntryValue(listValue.ToString());
						}
					}
					finally
					{
						this.mEntryAspect.ValidationContext = null;
					}
				}


				validation.Start("Rotate");
				int? rotate = EntryRotate;


				validation.Start("Poster");
				Element element = EntryPoster;
				if (element != null && element != null)
					element.Validate(validation);
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region 1.2 [8.4.3.12] Table 294
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
					mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		#endregion
		#region 1.2 [8.4.3.12] Table 294
		public IList<int> EntryAspect
		{
			get
			{
				if (mEntryAspect == null)
					mEntryAspect = GetAtomicArrayElement<int>("Aspect", false, AtomicTypes.Numbers);
				return mEntryAspect;
			}
			set
			{
				mEntryAspect = SetAtomicArrayElement<int>("Aspect", AtomicTypes.Numbers, this.mEntryAspect, value);
			}
		}
		#endregion
		#region 1.2 [8.4.3.12] Table 294
		public int? EntryRotate
		{
			get
			{
				return GetNum("Rotate");
			}
			set
			{
				SetNum("Rotate", value);
			}
		}
		#endregion
		#region 1.2 [8.4.3.12] Table 294
		public Element EntryPoster
		{
			get
			{
				if (mEntryPoster == null)
				{
					Atom atomEntry = DictAtom["Poster"];
					Atom atomResolved = Host.Resolve(atomEntry);
					if (atomResolved != null)
					{
						// A boolean Poster is kept as a plain Element; anything else is read as an
						// image XObject.
						if (atomResolved is BoolAtom)
							mEntryPoster = new Element(atomEntry, Host);
						else // non generic
							mEntryPoster = GetElement<ImageXObjectElement>("Poster", true, null);
					}
				}
				return mEntryPoster;
			}
			set
			{
				if (value != null && value.Atom is BoolAtom)
					mEntryPoster = SetElement<Element>("Poster", false, ElementFactories.AutodetectFactory, value);
				// non-generic
				else if (value is ImageXObjectElement)
					mEntryPoster = SetElement<ImageXObjectElement>("Poster", true, null, value as ImageXObjectElement);
				else if (value != null)
					mEntryPoster = SetElement<Element>("Poster", true, ElementFactories.AutodetectFactory, value);
				else
					mEntryPoster = SetElement<Element>("Poster", false, null, null);
			}
		}
		#endregion
		#region Class: Methods
		/// <summary>
		/// Drops cached children so the next access reads the dictionary again.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryAspect = null;
			mEntryPoster = null;
		}
		#endregion
	} // class
} // NS
