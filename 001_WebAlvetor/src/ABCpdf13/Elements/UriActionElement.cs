using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	///
	/// <summary>
	/// Create or load a Doc UriActionElement for use with Doc <see cref="M:WebAlvetor.ABCpdf13.Doc.ElementsFor(System.String)" />.
	/// </summary>
	///
	public class UriActionElement : ActionElement
	{
		///
		/// <summary>
		/// Called by ABCpdf, or automatically when wrapping an Element, to create and underlying <see cref="T:WebAlvetor.ABCpdf13.Atoms.Atom" />. You can use this method
		/// to create new Elements without a host <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" />. Use <see cref="M:WebAlvetor.ABCpdf13.Elements.UriActionElement.Create(WebAlvetor.ABCpdf13.Objects.IndirectObject)" /> to create an Element with a <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" /> host.
		/// </summary>
		///
		public UriActionElement()
		{
		}

		///
		/// <summary>
		/// Attach a UriActionElement to an exisiting Atom.
		/// </summary>
		/// <param name="atom">The <see cref="T:WebAlvetor.ABCpdf13.Atoms.Atom" />.</param>
		/// <param name="host">The host <see cref="T:WebAlvetor.ABCpdf13.Objects.IndirectObject" />.</param>
		///
		public UriActionElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returning false leaves this element unusable, so the constructor throws
			// rather than return a half-built wrapper.
			if ((!(Assign(atom, host))))
			{
				throw (new ArgumentException("Failed to create Element from Atom."));
			}
		}

		///
		/// <summary>
		/// Attach a UriActionElement to an exisiting PDF IndirectObject.
		/// </summary>
		/// <param name="obj">The IndirectObject (usually a <see cref="T:WebAlvetor.ABCpdf13.Objects.Stream" /> object).</param>
		///
		public UriActionElement(IndirectObject obj) : this()
		{
			if ((!(Assign(obj))))
			{
				throw (new ArgumentException("Failed to create Element from Object."));
			}
		}

		///
		/// <summary>
		/// Add a UriActionElement to the existing PDF, and associated it with the relation Element.
		/// </summary>
		/// <param name="relation">The Element host for the new Element.</param>
		/// <param name="options">The <see cref="T:WebAlvetor.ABCpdf13.Elements.CreationOptions" />.</param>
		///
		public UriActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only Indirect and Direct change the flag; any other option leaves Indirect at
			// whatever the base class set.
			if ((options == CreationOptions.Indirect))
			{
				Indirect = true;
			}

			if ((options == CreationOptions.Direct))
			{
				Indirect = false;
			}

			// The new atom is created against the relation's host, so the relation must already
			// have a host object.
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
			return (Element.Clone<UriActionElement>(this, Indirect));
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries come first; this type adds S and URI, the two entries Validate reports
			// when missing.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"S",
				"URI"
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// A base answer other than None wins; the local table gives PDF10 for S, URI
			// and IsMap.
			if ((result != PDFVersion.None))
			{
				return result;
			}

			if ((entry == "S"))
			{
				result = PDFVersion.PDF10;
			}
			else
			{
				if ((entry == "URI"))
				{
					result = PDFVersion.PDF10;
				}
				else
				{
					if ((entry == "IsMap"))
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
				// A false Start means this object was already checked or forms a loop, and the
				// finally block still calls Finish to balance it.
				if ((!(validation.Start(this))))
				{
					return;
				}

				base.Validate(validation);
				// The context is set after base.Validate so that base code runs without it, and
				// the finally block clears it even on an exception.
				ValidationContext = validation;
				validation.Start("S");

				string v = EntryS;
				if ((v == null))
				{
					validation.ReportMissingRequiredEntry();
				}

				// A missing S is reported once as missing; the null test stops it being reported a
				// second time as a wrong value.
				if ((!((v == "URI")))
					&& (v != null))
				{
					validation.ReportIncorrectEntryValue(v);
				}

				validation.Start("URI");

				if ((EntryURI == null))
				{
					validation.ReportMissingRequiredEntry();
				}

				validation.Start("IsMap");

				// IsMap is read only so that a malformed value throws here and is reported under
				// the IsMap entry.
				bool? b = EntryIsMap;
				return;
			}
			catch (Exception ex)
			{
				// Any exception is reported against this element instead of propagating, so
				// validating a parent carries on.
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
		/// <para>(Required; PDF 1.0) The uniform resource identifier to resolve, encoded in 7-bit ASCII.</para>
		/// </summary>
		///
		public string EntryURI
		{
			get
			{
				return (GetString("URI"));
			}
			set
			{
				SetString("URI", value);
			}
		}

		///
		/// <summary>
		/// <para>(Optional; PDF 1.0) A flag specifying whether to track the mouse position when the URI is resolved.
		///    Default value: false (See 12.6.4.7, "URI Actions." for further discussion).</para>
		/// </summary>
		///
		public bool? EntryIsMap
		{
			get
			{
				return (GetBool("IsMap"));
			}
			set
			{
				SetBool("IsMap", value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
