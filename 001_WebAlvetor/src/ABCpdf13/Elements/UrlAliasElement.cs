using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	///
	/// <summary>
	/// Create or load a Doc UrlAliasElement for use with Doc <see cref="M:WebAlvetor.ABCpdf13.Doc.ElementsFor(System.String)" />.
	/// </summary>
	///
	public class UrlAliasElement : Element
	{
		/// <summary>
		/// Cached wrapper for C, filled on first get and dropped by ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryC;

		///
		/// <summary>
		/// Called by ABCpdf, or automatically when wrapping an Element, to create and underlying <see cref="T:WebAlvetor.ABCpdf13.Atoms.Atom" />. You can use this method
		/// to create new Elements without a host <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" />. Use <see cref="M:WebAlvetor.ABCpdf13.Elements.UrlAliasElement.Create(WebAlvetor.ABCpdf13.Objects.IndirectObject)" /> to create an Element with a <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" /> host.
		/// </summary>
		///
		public UrlAliasElement()
		{
		}

		///
		/// <summary>
		/// Attach a UrlAliasElement to an exisiting Atom.
		/// </summary>
		/// <param name="atom">The <see cref="T:WebAlvetor.ABCpdf13.Atoms.Atom" />.</param>
		/// <param name="host">The host <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" />.</param>
		///
		public UrlAliasElement(Atom atom, IndirectObject host) : this()
		{
			if ((!(Assign(atom, host))))
			{
				throw (new ArgumentException("Failed to create Element from Atom."));
			}
		}

		///
		/// <summary>
		/// Attach a UrlAliasElement to an exisiting PDF IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject (usually a <see cref="T:WebAlvetor.ABCpdf13.Objects.Stream" /> object).</param>
		///
		public UrlAliasElement(IndirectObject obj) : this()
		{
			if ((!(Assign(obj))))
			{
				throw (new ArgumentException("Failed to create Element from Object."));
			}
		}

		///
		/// <summary>
		/// Add a UrlAliasElement to the existing PDF, and associated it with the relation Element.
		/// </summary>
		/// <param name="relation">The Element host for the new Element.</param>
		/// <param name="options">The <see cref="T:WebAlvetor.ABCpdf13.Elements.CreationOptions" />.</param>
		///
		public UrlAliasElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if ((options == CreationOptions.Indirect))
			{
				Indirect = true;
			}

			if ((options == CreationOptions.Direct))
			{
				Indirect = false;
			}

			Create(relation.Host);
		}

		///
		/// <summary>
		/// Assign an Atom to an existing Element.
		/// </summary>
		/// <param name="atom">The <see cref="T:WebAlvetor.ABCpdf13.Atoms.Atom" />.</param>
		/// <param name="host">The host <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" />.</param>
		///
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Base assignment must succeed and the atom must be a dictionary; any other atom type
			// makes the constructors throw.
			return ((base.Assign(atom, host))
				&& ((object)(Atom) is DictAtom));
		}

		///
		/// <summary>
		/// <para>Provides a deep-copy clone operation.</para>
		/// <para>If the object has an underlying PDF object any referenced subsidiary objects will also be cloned.
		///    If the object does not have an underlying PDF object it will have a new PDF object created and any entries
		///    set on the returned object.</para>
		/// </summary>
		///
		///
		public override object Clone()
		{
			return (Element.Clone<UrlAliasElement>(this, Indirect));
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "U" });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if ((result != PDFVersion.None))
			{
				return result;
			}

			if ((entry == "U"))
			{
				result = PDFVersion.PDF10;
			}
			else
			{
				if ((entry == "C"))
				{
					result = PDFVersion.PDF10;
				}
			}

			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if ((!(validation.Start(this))))
				{
					return;
				}

				base.Validate(validation);
				ValidationContext = validation;
				// Start records the entry name on the top stack node so that reports and stack
				// traces name the entry being checked.
				validation.Start("U");

				if ((EntryU == null))
				{
					validation.ReportMissingRequiredEntry();
				}

				validation.Start("C");

				// C is optional, so a null list is not reported.
				ArrayElement<Element> list = EntryC;
				if ((list != null))
				{
					int n = list.Count;
					try
					{
						// Reading EntryC above filled mEntryC, so it is not null here; its context
						// lasts only for the loop and is cleared in finally.
						mEntryC.ValidationContext = ValidationContext;
						for (int i = 0; (i < n); i++)
						{
							// Null items are skipped; each other item is checked against its own
							// detected type.
							Element item = list[i];
							if ((item != null))
							{
								item.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryC.ValidationContext = null;
					}
				}

				return;
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
				return;
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		///
		/// <summary>
		/// <para>(Required; PDF 1.0) String forming the base part of the alias URL (the part with no hex escapes).
		///    The base is combined with the mapped version of the trailing part of the real URL to create the actual
		///    URL that will be visited.  The trailing part consists of the part of the real URL following the initial
		///    matched part.  See 12.6.4.13 "URL Aliases", for more information and an example.</para>
		/// </summary>
		///
		public string EntryU
		{
			get
			{
				return (GetString("U"));
			}
			set
			{
				SetString("U", value);
			}
		}

		///
		/// <summary>
		/// <para>(Optional; PDF 1.0) Array of character decoding/encoding arrays that map hex escapes
		/// in real URLs to characters that will be combined with U to create the actual URL
		///    to be visited.  See 12.6.4.13 "URL Aliases", for more information and an example.</para>
		/// </summary>
		///
		public ArrayElement<Element> EntryC
		{
			get
			{
				if ((mEntryC == null))
				{
					// The autodetect factory picks each item's element type from its contents,
					// because C items are not all of one type.
					mEntryC = GetArrayElement<Element>("C", false, false, false, ElementFactories.AutodetectFactory);
				}

				return (mEntryC);
			}
			set
			{
				mEntryC = SetArrayElement<Element>("C", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Cached arrays must be dropped along with the base cache, or a later get would return
			// a wrapper over stale data.
			mEntryC = null;
		}
	}
}
