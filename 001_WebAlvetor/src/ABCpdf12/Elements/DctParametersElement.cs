/*
 * Wraps a parameter dictionary holding a ColorTransform integer, which the property reads and
 * writes directly in the dictionary with no caching. The version table maps that key to PDF10 when
 * the base class has no answer. Validate accepts the value only when it is absent, 0 or 1.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using System;

	using WebAlvetor.ABCpdf12.Objects;

	public class DctParametersElement : ParameterElement
	{
		/// <summary>
		/// No Indirect value is set here, so CreationOptions.Default keeps whatever the base class
		/// sets.
		/// </summary>
		public					DctParametersElement()
		{
		}

		public					DctParametersElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				// Throws when the base Assign rejects the atom; this class adds no dictionary
				// check of its own.
				throw new ArgumentException(Local.GetValue(175));
			}
		}

		public					DctParametersElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Local.GetValue(74));
			}
		}

		public					DctParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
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

		public override object	Clone()
		{
			return Element.Clone<DctParametersElement>(this, Indirect);
		}

		#region Element Members

		public override PDFVersion	GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion (entry);
			if(ret != PDFVersion.None)
				return ret;
			switch (entry)
			{
				case "ColorTransform":
					ret = PDFVersion.PDF10;
					break;
				default:
					break;
			}
			return ret;
		}

		public override void	Validate(WebAlvetor.ABCpdf12.Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(Local.GetValue(86));
				int?	entryColorTransform = EntryColorTransform;
				int?	entryColorTransform_ = entryColorTransform;
				// Lifted comparisons with null are false, so an absent entry passes, while 2 or -1
				// is reported as its text.
				if ((entryColorTransform_ < 0 || entryColorTransform_ > 1))
				{
					validation.ReportIncorrectEntryValue(entryColorTransform.ToString());
				}
			}
			catch (Exception e)
			{
				// Failures are reported rather than thrown, and the finally block still clears the
				// context and runs Finish.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		public	int?								EntryColorTransform
		{
			get
			{
				return GetNum(Local.GetValue(86));
			}
			set
			{
				SetNum(Local.GetValue(86), value);
			}
		}

		public override void	ClearCache()
		{
			base.ClearCache();
		}

	}
}
