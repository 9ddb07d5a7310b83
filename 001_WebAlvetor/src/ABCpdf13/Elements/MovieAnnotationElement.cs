using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Typed view of a movie annotation: the movie it shows and its activation setting.
	/// </summary>
	public class MovieAnnotationElement : AnnotationElement
	{
		#region Class: Variables
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MovieElement mEntryMovie;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryA;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a MovieAnnotationElement in an unlinked state. By default this object is indirect.
		/// </summary>
		public MovieAnnotationElement() : base()
		{
			// Set before any overload runs, so every constructor starts indirect unless told
			// otherwise.
			Indirect = true;
		}

		/// <summary>
		/// Creates a MovieAnnotationElement from the given atom.
		/// </summary>
		/// <param name="atom">Atom to create element from.</param>
		/// <param name="host">The document that the atom will be part of.</param>
		public MovieAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Bad cast");
		}

		/// <summary>
		/// Creates a MovieAnnotationElement from the given IndirectObject. This is only 
		/// intended to be called by a derived class - for example, if you are deriving 
		/// a class for an XObject.
		/// </summary>
		/// <param name="obj">The indirect object to create from.</param>
		public MovieAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Bad cast");
		}

		/// <summary>
		/// Creates a MovieAnnotationElement for the given document, with the same type as the specified element. By default this object is indirect.
		/// </summary>
		/// <param name="relation">An element in the document you want the new one to be part of.</param>
		/// <param name="options">Options for MovieAnnotationElement.</param>
		public MovieAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Element
		public override object Clone()
		{
			return Element.Clone<MovieAnnotationElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			#region 1.2
			// Subtype and Movie are reported as required on top of the base annotation's required
			// entries.
			entries.AddRange(new string[] // Table 164
			{
				"Subtype",
				"Movie" 
			});
			#endregion
		}
		/// <summary>
		/// Unlike the movie dictionaries, these entries are not marked obsolescent.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Start by getting the default version
			PDFVersion ret = base.GetEntryVersion(entry);

			// The default has us covered
			if (ret != 0)
				return ret;

			switch (entry)
			{
				// Register the version of each entry in the standards
				// that don't use the helper functions (GetString(), GetNum() etc)
				case ("Subtype"):
					ret = PDFVersion.PDF10;
					break;
				case ("T"):
					ret = PDFVersion.PDF10;
					break;
				case ("Movie"):
					ret = PDFVersion.PDF10;
					break;
				case ("A"):
					ret = PDFVersion.PDF10;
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


				validation.Start("Subtype");
				string subtype = EntrySubtype;
				if (subtype == null)
					validation.ReportMissingRequiredEntry();
				// A missing Subtype is reported once as missing, not again as a wrong value.
				if (subtype != "Movie" && subtype != null)
					validation.ReportIncorrectEntryValue(subtype);


				validation.Start("T");
				string myString = EntryT;


				validation.Start("Movie");
				MovieElement movie = EntryMovie;
				if (movie == null)
					validation.ReportMissingRequiredEntry();
				if (movie != null)
					movie.Validate(validation);


				validation.Start("A");
				Element element = EntryA;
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

		#region 1.5 [8.4.5] Table 131
		public string EntryT
		{
			get
			{
				return GetString("T");
			}
			set
			{
				SetString("T", value);
			}
		}
		#endregion
		#region 1.2 [8.4.5] Table 164
		public MovieElement EntryMovie
		{
			get
			{
				if (mEntryMovie == null)
					mEntryMovie = GetElement<MovieElement>("Movie", false, null);
				return mEntryMovie;
			}
			set
			{
				mEntryMovie = SetElement<MovieElement>("Movie", false, null, value);
			}
		}
		#endregion
		#region 1.2 [8.4.5] Table 164
		public Element EntryA
		{
			get
			{
				if (mEntryA == null)
				{
					Atom atomEntry = DictAtom["A"];
					Atom atomResolved = Host.Resolve(atomEntry);
					if (atomResolved != null)
					{
						// A boolean A is kept as a plain Element; any other resolved value is read
						// as an activation dictionary.
						if (atomResolved is BoolAtom)
							mEntryA = new Element(atomEntry, Host);
						else // non generic
							mEntryA = GetElement<MovieActivationElement>("A", false, null);
					}
				}
				return mEntryA;
			}
			set
			{
				// A boolean is checked first, then a typed activation element; any other element
				// is stored through the autodetect factory, and null removes the entry.
				if (value != null && value.Atom is BoolAtom)
					mEntryA = SetElement<Element>("A", false, ElementFactories.AutodetectFactory, value);
				// non-generic
				else if (value is MovieActivationElement)
					mEntryA = SetElement<MovieActivationElement>("A", false, null, value as MovieActivationElement);
				else if (value != null)
					mEntryA = SetElement<Element>("A", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryA = SetElement<Element>("A", false, null, null);
			}
		}
		#endregion
		#region Class: Methods
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryMovie = null;
			mEntryA = null;
		}
		#endregion
	} // class
} // NS
