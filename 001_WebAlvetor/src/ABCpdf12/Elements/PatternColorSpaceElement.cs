using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// A Pattern colour space, either a bare name or an array whose index 1 holds the underlying
	/// colour space.
	/// </summary>
	public class PatternColorSpaceElement : ColorSpaceElement
	{
		private static class FactoryHolder
		{
			public static Factory Instance;
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PatternColorSpaceElement()
        {
        }

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PatternColorSpaceElement(Atom atom, IndirectObject host) : this()
        {
			if (!Assign(atom, host))
            {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PatternColorSpaceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Inner class. Not for public use.
		/// </summary>
		public PatternColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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

		/// <summary>
		/// Inner method. Not for public use.
		/// Takes a nonindirect PDF Atom object and tries to connect to it, rather than creating a new Atom.
		/// If the input is invalid, the function returns false.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Unlike the dictionary elements, this accepts an array or a name atom.
			return base.Assign(atom, host) && (Atom is ArrayAtom || Atom is NameAtom);
		}

		/// <summary>
		/// Inner method. Not for public use.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown)
			{
				return result;
			}
			// Every entry not known to the base is reported as PDF 1.2.
			return PDFVersion.PDF12;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1513019596));
				ColorSpaceElement entryUnderlyingColorSpace = EntryUnderlyingColorSpace;
				if (entryUnderlyingColorSpace != null)
				{
					entryUnderlyingColorSpace.Validate(validation);
				}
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

		public ColorSpaceElement EntryUnderlyingColorSpace
		{
			get
			{
				// A name form, or an array holding only the family name, has no underlying space,
				// so this returns null.
				if (ArrayAtom == null || ArrayAtom.Count <= 1)
				{
					return null;
				}
				return GetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory);
			}
			set
			{
				// A name-form colour space cannot hold an underlying space, so setting one throws.
				if (ArrayAtom == null && NameAtom != null)
				{
					throw new ArgumentException(am.bkj(1513019563));
				}
				// Pads a one-item array so that index 1 exists before it is set.
				if (ArrayAtom.Count == 1)
				{
					ArrayAtom.Add(new NullAtom());
				}
				SetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory, value);
			}
		}
	}
}
