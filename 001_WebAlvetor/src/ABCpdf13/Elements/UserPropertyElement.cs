using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	///
	/// <summary>
	/// Create or load a Doc UserPropertyElement for use with Doc <see cref="M:WebAlvetor.ABCpdf13.Doc.ElementsFor(System.String)" />.
	/// </summary>
	///
	public class UserPropertyElement : Element
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryV;

		///
		/// <summary>
		/// Called by ABCpdf, or automatically when wrapping an Element, to create and underlying <see cref="T:WebAlvetor.ABCpdf13.Atoms.Atom" />. You can use this method
		/// to create new Elements without a host <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" />. Use <see cref="M:WebAlvetor.ABCpdf13.Elements.UserPropertyElement.Create(WebAlvetor.ABCpdf13.Objects.IndirectObject)" /> to create an Element with a <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" /> host.
		/// </summary>
		///
		public UserPropertyElement()
		{
		}

		///
		/// <summary>
		/// Attach a UserPropertyElement to an exisiting Atom.
		/// </summary>
		/// <param name="atom">The <see cref="T:WebAlvetor.ABCpdf13.Atoms.Atom" />.</param>
		/// <param name="host">The host <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" />.</param>
		///
		public UserPropertyElement(Atom atom, IndirectObject host) : this()
		{
			if ((!(Assign(atom, host))))
			{
				throw (new ArgumentException("Failed to create Element from Atom."));
			}
		}

		///
		/// <summary>
		/// Attach a UserPropertyElement to an exisiting PDF IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject (usually a <see cref="T:WebAlvetor.ABCpdf13.Objects.Stream" /> object).</param>
		///
		public UserPropertyElement(IndirectObject obj) : this()
		{
			if ((!(Assign(obj))))
			{
				throw (new ArgumentException("Failed to create Element from Object."));
			}
		}

		///
		/// <summary>
		/// Add a UserPropertyElement to the existing PDF, and associated it with the relation Element.
		/// </summary>
		/// <param name="relation">The Element host for the new Element.</param>
		/// <param name="options">The <see cref="T:WebAlvetor.ABCpdf13.Elements.CreationOptions" />.</param>
		///
		public UserPropertyElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return (Element.Clone<UserPropertyElement>(this, Indirect));
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"N",
				"V"
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if ((result != PDFVersion.None))
			{
				return result;
			}

			if ((entry == "N"))
			{
				result = PDFVersion.PDF10;
			}
			else
			{
				if ((entry == "V"))
				{
					result = PDFVersion.PDF10;
				}
				else
				{
					if ((entry == "F"))
					{
						result = PDFVersion.PDF10;
					}
					else
					{
						if ((entry == "H"))
						{
							result = PDFVersion.PDF10;
						}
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
				validation.Start("N");

				if ((EntryN == null))
				{
					validation.ReportMissingRequiredEntry();
				}

				validation.Start("V");

				// V can hold any PDF type, so it is wrapped as a plain Element and not validated
				// further.
				Element el = EntryV;
				if ((el == null))
				{
					validation.ReportMissingRequiredEntry();
				}

				// V is not recursed into; marking its reference as seen keeps it from being
				// checked again as an unvisited object.
				if ((el != null)
					&& (ValidationContext != null))
				{
					ValidationContext.Seen(el.Ref);
				}

				validation.Start("F");

				// F and H are read only so that type errors throw and are reported under their
				// entry names.
				string v = EntryF;
				validation.Start("H");

				bool? b = EntryH;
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
		/// <para>(Required; PDF 1.6) A text string to be used as the user property’s name.</para>
		/// </summary>
		///
		public string EntryN
		{
			get
			{
				return (GetString("N"));
			}
			set
			{
				SetString("N", value);
			}
		}

		///
		/// <summary>
		/// <para>(Required; PDF 1.6) The property value itself; can be of any PDF primitive type
		///    (text string, name, number, simple dictionary, array, or boolean).</para>
		/// </summary>
		///
		public Element EntryV
		{
			get
			{
				if ((mEntryV == null))
				{
					// A null factory gives a generic Element, because the value may be of any
					// primitive type.
					mEntryV = GetElement<Element>("V", false, null);
				}

				return (mEntryV);
			}
			set
			{
				mEntryV = SetElement<Element>("V", false, null, value);
			}
		}

		///
		/// <summary>
		/// <para>(Optional; PDF 1.6) A text string that identifies the format using an Internet Media type that should
		///    be associated with the value of this property. If no value is present for F, the format of the property’s
		///    value is assumed to be plain text.</para>
		/// </summary>
		///
		public string EntryF
		{
			get
			{
				return (GetString("F"));
			}
			set
			{
				SetString("F", value);
			}
		}

		///
		/// <summary>
		/// <para>(Optional; PDF 1.6) A flag indicating whether the property should be hidden from the user. Default value: false.</para>
		/// </summary>
		///
		public bool? EntryH
		{
			get
			{
				return (GetBool("H"));
			}
			set
			{
				SetBool("H", value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached V wrapper makes the next get read the dictionary again.
			mEntryV = null;
		}
	}
}
