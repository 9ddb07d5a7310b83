using System;
using System.IO;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	public partial class CcittParametersElement : ParameterElement
	{
		/// <summary>
		/// Base for fax-image filter parameters; every entry is optional and read or written as a
		/// nullable value.
		/// </summary>
		public CcittParametersElement()
		{
		}
		public CcittParametersElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Invalid atom.");
			}
		}
		public CcittParametersElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Invalid atom.");
			}
		}

		public CcittParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Clone<CcittParametersElement>(this, this.Indirect);
		}

		/// <summary>
		/// Entries known to the base class keep the base version; all eight entries here report PDF
		/// 1.0, and any other name stays None.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None)
			{
				return result;
			}

			if (entry == Entries.K
				|| entry == Entries.EndOfLine
				|| entry == Entries.EncodedByteAlign
				|| entry == Entries.Columns
				|| entry == Entries.Rows
				|| entry == Entries.EndOfBlock
				|| entry == Entries.BlackIs1
				|| entry == Entries.DamagedRowsBeforeError)
			{
				result = PDFVersion.PDF10;
			}
			return result;
		}

		/// <summary>
		/// Each entry is read after Start so a read exception is reported against that entry; only
		/// Columns, Rows and DamagedRowsBeforeError get range checks.
		/// </summary>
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
				validation.Start(Entries.K);
				int? k = this.EntryK;
				validation.Start(Entries.EndOfLine);
				bool? endOfLine = this.EntryEndOfLine;
				validation.Start(Entries.EncodedByteAlign);
				bool? encodedByteAlign = this.EntryEncodedByteAlign;
				validation.Start(Entries.Columns);
				int? columns = this.EntryColumns;
				// A null Columns compares false, so an absent entry is not reported; zero passes
				// and only negatives are flagged.
				if (columns < 0)
				{
					validation.ReportIncorrectEntryValue(columns.ToString());
				}
				validation.Start(Entries.Rows);
				int? rows = this.EntryRows;
				// Zero passes because zero means the height is not fixed by the parameters; only
				// negative values are reported.
				if (rows < 0)
				{
					validation.ReportIncorrectEntryValue(rows.ToString());
				}
				validation.Start(Entries.EndOfBlock);
				bool? endOfBlock = this.EntryEndOfBlock;
				validation.Start(Entries.BlackIs1);
				bool? blackIs = this.EntryBlackIs1;
				validation.Start(Entries.DamagedRowsBeforeError);
				int? damagedRowsBeforeError = this.EntryDamagedRowsBeforeError;
				// Zero is the default and passes; only negative counts are reported.
				if (damagedRowsBeforeError < 0)
				{
					validation.ReportIncorrectEntryValue(damagedRowsBeforeError.ToString());
				}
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

		/**
         * A code identifying the algorithm used to encode the data.
         */
		public int? EntryK
		{
			get
			{
				return GetNum(Entries.K);
			}
			set
			{
				SetNum(Entries.K, value);
			}
		}
		/**
         * A flag indicating whether the filter expects to find
         * end-of-line (EOL) markers in the data. Default value: false.
         */
		public bool? EntryEndOfLine
		{
			get
			{
				return GetBool(Entries.EndOfLine);
			}
			set
			{
				SetBool(Entries.EndOfLine, value);
			}
		}
		/**
         * A flag indicating whether end-of-line (EOL) markers are byte-aligned. Default value: false.
         */
		public bool? EntryEncodedByteAlign
		{
			get
			{
				return GetBool(Entries.EncodedByteAlign);
			}
			set
			{
				SetBool(Entries.EncodedByteAlign, value);
			}
		}
		/**
         * The width (horizontal number of pixels) of the image.
         */
		public int? EntryColumns
		{
			get
			{
				return GetNum(Entries.Columns);
			}
			set
			{
				SetNum(Entries.Columns, value);
			}
		}
		/**
         * The height (vertical number of pixels, or scan lines) of the image.
         *
         * If the value is 0 or absent, the image's height is not predetermined
         * by the filter parameters.
         *
         * Image decoders should accomodate both conforming
         * and nonconforming `PDF` producers by using the actual encoded data
         * to determine the image height, overriding any height specified in the
         * filter parameters.
         */
		public int? EntryRows
		{
			get
			{
				return GetNum(Entries.Rows);
			}
			set
			{
				SetNum(Entries.Rows, value);
			}
		}
		/**
         * A flag indicating whether the filter shall expect
         * the encoded data to be terminated by an end-of-block bit
         * pattern or by the end of the data. Default value: true.
         */
		public bool? EntryEndOfBlock
		{
			get
			{
				return GetBool(Entries.EndOfBlock);
			}
			set
			{
				SetBool(Entries.EndOfBlock, value);
			}
		}
		/**
         * A flag indicating whether 1 bits shall be interpreted as black pixels
         * and 0 bits as white pixels, the reverse of the normal interpretation
         * of these values:
         *
         * true - interpret 1 bits as black pixels in the decompressed image,
         *        and 0 bits as white.
         * false - interpret 0 bits as black pixels in the decompressed image,
         *         and 1 bits as white.
         */
		public bool? EntryBlackIs1
		{
			get
			{
				return GetBool(Entries.BlackIs1);
			}
			set
			{
				SetBool(Entries.BlackIs1, value);
			}
		}
		/**
         * The expected number of damaged rows in the data stream before an error
         * is reported. Default value: 0.
         */
		public int? EntryDamagedRowsBeforeError
		{
			get
			{
				return GetNum(Entries.DamagedRowsBeforeError);
			}
			set
			{
				SetNum(Entries.DamagedRowsBeforeError, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
