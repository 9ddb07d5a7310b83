using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	///
	/// <summary>
	/// Create or load a Doc UserPropertiesAttributesElement for use with Doc <see cref="M:WebAlvetor.ABCpdf13.Doc.ElementsFor(System.String)" />.
	/// </summary>
	///
	public class UserPropertiesAttributesElement : AttributesElement
	{
		/// <summary>
		/// Cached wrapper for P, filled on first get and cleared by ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<UserPropertyElement> mEntryP;

		///
		/// <summary>
		/// Called by ABCpdf, or automatically when wrapping an Element, to create and underlying <see cref="T:WebAlvetor.ABCpdf13.Atoms.Atom" />. You can use this method
		/// to create new Elements without a host <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" />. Use <see cref="M:WebAlvetor.ABCpdf13.Elements.UserPropertiesAttributesElement.Create(WebAlvetor.ABCpdf13.Objects.IndirectObject)" /> to create an Element with a <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" /> host.
		/// </summary>
		///
		public UserPropertiesAttributesElement()
		{
		}

		///
		/// <summary>
		/// Attach a UserPropertiesAttributesElement to an exisiting Atom.
		/// </summary>
		/// <param name="atom">The <see cref="T:WebAlvetor.ABCpdf13.Atoms.Atom" />.</param>
		/// <param name="host">The host <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" />.</param>
		///
		public UserPropertiesAttributesElement(Atom atom, IndirectObject host) : this()
		{
			if ((!(Assign(atom, host))))
			{
				throw (new ArgumentException("Failed to create Element from Atom."));
			}
		}

		///
		/// <summary>
		/// Attach a UserPropertiesAttributesElement to an exisiting PDF IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject (usually a <see cref="T:WebAlvetor.ABCpdf13.Objects.Stream" /> object).</param>
		///
		public UserPropertiesAttributesElement(IndirectObject obj) : this()
		{
			if ((!(Assign(obj))))
			{
				throw (new ArgumentException("Failed to create Element from Object."));
			}
		}

		///
		/// <summary>
		/// Add a UserPropertiesAttributesElement to the existing PDF, and associated it with the relation Element.
		/// </summary>
		/// <param name="relation">The Element host for the new Element.</param>
		/// <param name="options">The <see cref="T:WebAlvetor.ABCpdf13.Elements.CreationOptions" />.</param>
		///
		public UserPropertiesAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		/// <para>Provides a deep-copy clone operation.</para>
		/// <para>If the object has an underlying PDF object any referenced subsidiary objects will also be cloned.
		///    If the object does not have an underlying PDF object it will have a new PDF object created and any entries
		///    set on the returned object.</para>
		/// </summary>
		///
		///
		public override object Clone()
		{
			return (Element.Clone<UserPropertiesAttributesElement>(this, Indirect));
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"O",
				"P"
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if ((result != PDFVersion.None))
			{
				return result;
			}

			if ((entry == "O"))
			{
				result = PDFVersion.PDF10;
			}
			else
			{
				if ((entry == "P"))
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
				validation.Start("O");

				string v = EntryO;
				if ((v == null))
				{
					validation.ReportMissingRequiredEntry();
				}

				// O must be exactly UserProperties; a null value was already reported as missing.
				if ((!((v == "UserProperties")))
					&& (v != null))
				{
					validation.ReportIncorrectEntryValue(v);
				}

				validation.Start("P");

				ArrayElement<UserPropertyElement> lP = EntryP;
				// P is required; a null array is reported, but an empty array passes.
				if ((lP == null))
				{
					validation.ReportMissingRequiredEntry();
				}

				if ((lP != null))
				{
					int n = lP.Count;
					try
					{
						// mEntryP was filled by the EntryP read above; the context is scoped to
						// the loop and cleared in finally.
						mEntryP.ValidationContext = ValidationContext;
						for (int i = 0; (i < n); i++)
						{
							UserPropertyElement item = lP[i];
							if ((item != null))
							{
								item.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryP.ValidationContext = null;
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
		/// <para>(Required; PDF 1.6) An array of property dictionaries, one for each user property that should be attached
		///    to the associated structure element.</para>
		/// </summary>
		///
		public ArrayElement<UserPropertyElement> EntryP
		{
			get
			{
				if ((mEntryP == null))
				{
					mEntryP = GetArrayElement<UserPropertyElement>("P", false, false, false, null);
				}

				return (mEntryP);
			}
			set
			{
				mEntryP = SetArrayElement<UserPropertyElement>("P", false, false, false, null, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryP = null;
		}
	}
}
