using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	///
	/// <summary>
	/// Create or load a Doc UsageApplicationElement for use with Doc <see cref="M:WebAlvetor.ABCpdf13.Doc.ElementsFor(System.String)" />.
	/// </summary>
	///
	public class UsageApplicationElement : Element
	{
		/// <summary>
		/// Cached wrappers for OCGs and Category, filled on first get and cleared by ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryCategory;

		///
		/// <summary>
		/// Called by ABCpdf, or automatically when wrapping an Element, to create and underlying <see cref="T:WebAlvetor.ABCpdf13.Atoms.Atom" />. You can use this method
		/// to create new Elements without a host <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" />. Use <see cref="M:WebAlvetor.ABCpdf13.Elements.UsageApplicationElement.Create(WebAlvetor.ABCpdf13.Objects.IndirectObject)" /> to create an Element with a <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" /> host.
		/// </summary>
		///
		public UsageApplicationElement()
		{
		}

		///
		/// <summary>
		/// Attach a UsageApplicationElement to an exisiting Atom.
		/// </summary>
		/// <param name="atom">The <see cref="T:WebAlvetor.ABCpdf13.Atoms.Atom" />.</param>
		/// <param name="host">The host <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" />.</param>
		///
		public UsageApplicationElement(Atom atom, IndirectObject host) : this()
		{
			if ((!(Assign(atom, host))))
			{
				throw (new ArgumentException("Failed to create Element from Atom."));
			}
		}

		///
		/// <summary>
		/// Attach a UsageApplicationElement to an exisiting PDF IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject (usually a <see cref="T:WebAlvetor.ABCpdf13.Objects.Stream" /> object).</param>
		///
		public UsageApplicationElement(IndirectObject obj) : this()
		{
			if ((!(Assign(obj))))
			{
				throw (new ArgumentException("Failed to create Element from Object."));
			}
		}

		///
		/// <summary>
		/// Add a UsageApplicationElement to the existing PDF, and associated it with the relation Element.
		/// </summary>
		/// <param name="relation">The Element host for the new Element.</param>
		/// <param name="options">The <see cref="T:WebAlvetor.ABCpdf13.Elements.CreationOptions" />.</param>
		///
		public UsageApplicationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return (Element.Clone<UsageApplicationElement>(this, Indirect));
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// OCGs is optional and so is not listed; Event and Category are both reported when
			// absent.
			entries.AddRange(new string[] {
				"Event",
				"Category"
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if ((result != PDFVersion.None))
			{
				return result;
			}

			if ((entry == "Event"))
			{
				result = PDFVersion.PDF10;
			}
			else
			{
				if ((entry == "OCGs"))
				{
					result = PDFVersion.PDF10;
				}
				else
				{
					if ((entry == "Category"))
					{
						result = PDFVersion.PDF10;
					}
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
				validation.Start("Event");

				string v = EntryEvent;
				if ((v == null))
				{
					validation.ReportMissingRequiredEntry();
				}

				// Only View, Export and Print are accepted; a null value was already reported as
				// missing just above.
				if ((!((v == "View")))
					&& (!((v == "Export")))
					&& (!((v == "Print")))
					&& (v != null))
				{
					validation.ReportIncorrectEntryValue(v);
				}

				validation.Start("OCGs");

				ArrayElement<OptionalContentGroupElement> lOCGs = EntryOCGs;
				if ((lOCGs != null))
				{
					int n = lOCGs.Count;
					try
					{
						// mEntryOCGs was filled by the EntryOCGs read above, so setting its
						// context here cannot hit null.
						mEntryOCGs.ValidationContext = ValidationContext;
						for (int i = 0; (i < n); i++)
						{
							OptionalContentGroupElement item = lOCGs[i];
							if ((item != null))
							{
								// Each group validates itself, and Start on it stops a group
								// reached by more than one path from being rechecked in a loop.
								item.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryOCGs.ValidationContext = null;
					}
				}

				validation.Start("Category");

				// Category is required, so null is reported, but an empty list passes without a
				// report.
				IList<string> lCategory = EntryCategory;
				if ((lCategory == null))
				{
					validation.ReportMissingRequiredEntry();
				}

				if ((lCategory != null))
				{
					int n = lCategory.Count;
					try
					{
						mEntryCategory.ValidationContext = ValidationContext;
						for (int i = 0; (i < n); i++)
						{
							// Items are read only so that a bad entry throws and is reported under
							// Category; names are not compared with any list.
							string item = lCategory[i];
						}
					}
					finally
					{
						mEntryCategory.ValidationContext = null;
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
		/// <para>(Required; PDF 1.6) A name giving the type of event that should
		///    result in changes to the visibility of the content belonging to one or more optional content groups,
		///    as described above.  Values are View (for use when the document is viewed),
		///    Export (for use when the document is exported), and Print (for use when the document is printed).</para>
		/// </summary>
		///
		public string EntryEvent
		{
			get
			{
				return (GetName("Event"));
			}
			set
			{
				SetName("Event", value);
			}
		}

		///
		/// <summary>
		/// <para>(Optional; PDF 1.6) An array of references to optional content groups that should be
		///    turned on or off by the processing application in response to the indicated event.  The array shall
		///    be indirect and each of its entries shall be indirect. These references shall be processed in order,
		///    with later state settings overriding earlier ones in case of conflict.</para>
		/// </summary>
		///
		public ArrayElement<OptionalContentGroupElement> EntryOCGs
		{
			get
			{
				if ((mEntryOCGs == null))
				{
					mEntryOCGs = GetArrayElement<OptionalContentGroupElement>("OCGs", false, false, false, null);
				}

				return (mEntryOCGs);
			}
			set
			{
				mEntryOCGs = SetArrayElement<OptionalContentGroupElement>("OCGs", false, false, false, null, value);
			}
		}

		///
		/// <summary>
		/// <para>(Required; PDF 1.6) An array of arbitrary name objects categorizing
		///    the intent of the usage dictionaries for which this usage application dictionary is appropriate: RD
		///    (Reader Approved), Template (Template), and any other names added to the Usage dictionaries
		///    of specific optional content groups for which this usage application dictionary is appropriate.</para>
		/// </summary>
		///
		public IList<string> EntryCategory
		{
			get
			{
				if ((mEntryCategory == null))
				{
					// Items are stored as name objects, not strings, as the Names atomic type
					// fixes.
					mEntryCategory = GetAtomicArrayElement<string>("Category", false, AtomicTypes.Names);
				}

				return (mEntryCategory);
			}
			set
			{
				// The current cache is passed in so the setter can reuse or replace the existing
				// wrapper.
				mEntryCategory = SetAtomicArrayElement<string>("Category", AtomicTypes.Names, mEntryCategory, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryOCGs = null;
			mEntryCategory = null;
		}
	}
}
