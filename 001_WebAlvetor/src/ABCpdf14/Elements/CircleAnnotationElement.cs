using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public partial class CircleAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Circle annotations default to indirect objects unless Direct is passed.
		/// </summary>
		public CircleAnnotationElement()
		{
			this.Indirect = true;
		}
		public CircleAnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Invalid atom.");
			}
		}
		public CircleAnnotationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Invalid atom.");
			}
		}

		public CircleAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				this.Indirect = false;
			}
			base.Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<CircleAnnotationElement>(this, this.Indirect);
		}

		/// <summary>
		/// Subtype is required in addition to the markup annotation base entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				Entries.Subtype
			});
		}

		/// <summary>
		/// BS reports PDF 1.0, IC 1.4, BE and RD 1.5, IT 1.6; entries the base knows keep its
		/// version.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None)
			{
				return result;
			}

			if (entry == Entries.Subtype || entry == AttributeEntries.BS)
			{
				result = PDFVersion.PDF10;
			}
			else if (entry == AttributeEntries.IC)
			{
				result = PDFVersion.PDF14;
			}
			else if (entry == AttributeEntries.BE || entry == AttributeEntries.RD)
			{
				result = PDFVersion.PDF15;
			}
			else if (entry == Entries.IT)
			{
				result = PDFVersion.PDF16;
			}

			return result;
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
				this.ValidationContext = validation;
				validation.Start(Entries.Subtype);
				string subtype = this.EntrySubtype;
				// A missing Subtype is reported once as missing; only a present value other than
				// Circle is reported as incorrect.
				if (subtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (subtype != "Circle" && subtype != null)
				{
					validation.ReportIncorrectEntryValue(subtype);
				}
				validation.Start(AttributeEntries.BS);
				BorderStyleElement bS = this.EntryBS;
				if (bS != null)
				{
					bS.Validate(validation);
				}
				validation.Start(AttributeEntries.IC);
				IList<double> ic = this.EntryIC;
				if (ic != null)
				{
					// The getter cached mEntryIC, so the context can be set on it while ic is not
					// null.
					int count = ic.Count;
					try
					{
						this.mEntryIC.ValidationContext = this.ValidationContext;
						for (int i = 0; i < count; i++)
						{
							double num = ic[i];
							// Each colour component must lie in 0.0 to 1.0 inclusive; for example
							// 1.2 is reported, and so is -0.1.
							if (num < 0.0)
							{
								validation.ReportIncorrectEntryValue(num.ToString());
							}
							if (num > 1.0)
							{
								validation.ReportIncorrectEntryValue(num.ToString());
							}
						}
					}
					finally
					{
						this.mEntryIC.ValidationContext = null;
					}
				}
				validation.Start(AttributeEntries.BE);
				BorderEffectElement bE = this.EntryBE;
				if (bE != null)
				{
					bE.Validate(validation);
				}
				validation.Start(AttributeEntries.RD);
				RectangleElement rD = this.EntryRD;
				if (rD != null)
				{
					rD.Validate(validation);
				}
				validation.Start(Entries.IT);
				// IT is read only so that a read failure is reported; its name is not checked.
				string it = this.EntryIT;
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		/**
         * The border style shall be used to draw the annotation’s border as described in
         * 12.5.4, “Border Styles”, when the border width is larger than zero.
         */
		public BorderStyleElement EntryBS
		{
			get
			{
				if (this.mEntryBS == null)
				{
					this.mEntryBS = GetElement<BorderStyleElement>(AttributeEntries.BS, false, null);
				}
				return this.mEntryBS;
			}
			set
			{
				this.mEntryBS = SetElement<BorderStyleElement>(AttributeEntries.BS, false, null, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		/**
         * (PDF 1.4) An array of numbers in the range 0.0 to 1.0 specifying the interior colour
         * that shall be used to fill the annotation’s interior. If this entry is
         * omitted, the interior area shall be transparent.
         *
         * The number of array elements shall determine the colour space in which the colour
         * shall be defined:
         * 0 - Transparent
         * 1 - DeviceGray
         * 3 - DeviceRGB
         * 4 - DeviceCMYK
         */
		public IList<double> EntryIC
		{
			get
			{
				if (this.mEntryIC == null)
				{
					this.mEntryIC = GetAtomicArrayElement<double>(AttributeEntries.IC, false, AtomicTypes.Numbers);
				}
				return this.mEntryIC;
			}
			set
			{
				this.mEntryIC = SetAtomicArrayElement<double>(AttributeEntries.IC, AtomicTypes.Numbers, this.mEntryIC, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderEffectElement mEntryBE;
		/**
         * The border effect dictionary shall be used to specify effect that shall be applied to
         * the border described by the annotation.
         */
		public BorderEffectElement EntryBE
		{
			get
			{
				if (this.mEntryBE == null)
				{
					this.mEntryBE = GetElement<BorderEffectElement>(AttributeEntries.BE, false, null);
				}
				return this.mEntryBE;
			}
			set
			{
				this.mEntryBE = SetElement<BorderEffectElement>(AttributeEntries.BE, false, null, value);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRD;
		/**
         * A rectangle containing numbers that shall represent the distance between the
         * annotation rectangle (as specified by the Rect entry) and the border that shall be
         * drawn.
         *
         * The runtime engine is expected to provide its own handling for narrow borders. For
         * example, thin borders may be rendered several time larger to make them easier to
         * read.
         */
		public RectangleElement EntryRD
		{
			get
			{
				if (this.mEntryRD == null)
				{
					this.mEntryRD = GetElement<RectangleElement>(AttributeEntries.RD, false, null);
				}
				return this.mEntryRD;
			}
			set
			{
				this.mEntryRD = SetElement<RectangleElement>(AttributeEntries.RD, false, null, value);
			}
		}
		/**
         * A name describing the intent of the markup annotation.
         */
		public override string EntryIT
		{
			get
			{
				return GetName(Entries.IT);
			}
			set
			{
				SetName(Entries.IT, value);
			}
		}
		/// <summary>
		/// Drops the cached sub-elements and the IC array so later reads reflect the current
		/// dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryBS = null;
			this.mEntryIC = null;
			this.mEntryBE = null;
			this.mEntryRD = null;
		}
	}
}
