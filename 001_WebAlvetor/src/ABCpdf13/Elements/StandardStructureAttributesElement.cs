using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

using NetAtom = WebAlvetor.ABCpdf13.Atoms.Atom;
using NetIndirectObject = WebAlvetor.ABCpdf13.Objects.IndirectObject;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// StandardStructureAttributesElement class.
	/// </summary>
	/// <remarks>
	/// This element represents a Standard structure attribute object. It should only ever appear
	/// as a member of a StructElement's A array.
	/// </remarks>
	[ComVisible(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class StandardStructureAttributesElement : AttributesElement
	{
		#region Construction

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <remarks>This constructor initializes an empty incompletely defined instance - use Create to define it.</remarks>
		public StandardStructureAttributesElement() {}

		/// <summary>
		/// Partial implementation of Element.Assign.
		/// </summary>
		/// <param name="atom">The element atom to wrap.</param>
		/// <param name="host">The host doc the element belongs to.</param>
		public StandardStructureAttributesElement(NetAtom atom, NetIndirectObject host) : this()
		{
			// Assign rejects an atom this element type cannot wrap, and the constructor turns that
			// rejection into an exception, so a constructed instance is always assigned.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Localize.A_0004);
			}
		}

		/// <summary>
		/// Partial implementation of Element.Assign.
		/// </summary>
		/// <param name="obj">An indirect object referring to the element.</param>
		public StandardStructureAttributesElement(NetIndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Localize.A_0003);
			}
		}

		/// <summary>
		/// Partial definition of Element.Clone.
		/// </summary>
		/// <returns>The newly created member of this element class.</returns>
		public override object Clone() => Clone<StandardStructureAttributesElement>(this, Indirect);

		/// <summary>
		/// Implementation of Element.Element(Element, CreationOptions).
		/// </summary>
		/// <param name="relation">The element which will be the parent of the new element.</param>
		/// <param name="options">The creation options.</param>
		public StandardStructureAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options change the flag; Default keeps
			// whatever the base default set, and that is decided before Create builds the object.
			if (CreationOptions.Indirect == options)
			{
				Indirect = true;
			}
			else if (CreationOptions.Direct == options)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Getter/Setter for StandardStructureAttributesElement's ListNumbering entry, a name.
		/// </summary>
		public string EntryListNumbering
		{
			get => GetName(Localize.A_0010);
			set => SetName(Localize.A_0010, value);
		}

		/// <summary>
		/// Getter for StandardStructureAttributesElement's ContinuedList entry, a boolean.
		/// </summary>
		public bool? EntryContinuedList
		{
			get => GetBool(Localize.A_0011);
			set => SetBool(Localize.A_0011, value);
		}

		/// <summary>
		/// Getter for StandardStructureAttributesElement's ContinuedFrom entry, a byte string.
		/// </summary>
		public string EntryContinuedFrom
		{
			get => GetString(Localize.A_0012);
			set => SetString(Localize.A_0012, value);
		}

		/// <summary>
		/// Getter for StandardStructureAttributesElement's Role entry, a name.
		/// </summary>
		public string EntryRole
		{
			get => GetName(Localize.A_0013);
			set => SetName(Localize.A_0013, value);
		}

		/// <summary>
		/// Getter for StandardStructureAttributesElement's checked entry, a name.
		/// </summary>
		public string Entry_checked
		{
			get => GetName(Localize.A_0014);
			set => SetName(Localize.A_0014, value);
		}

		/// <summary>
		/// Getter for StandardStructureAttributesElement's Checked entry, a name.
		/// </summary>
		public string EntryChecked
		{
			get => GetName(Localize.A_0015);
			set => SetName(Localize.A_0015, value);
		}

		/// <summary>
		/// Getter for StandardStructureAttributesElement's Desc entry, a text string.
		/// </summary>
		public string EntryDesc
		{
			get => GetString(Localize.A_0016);
			set => SetString(Localize.A_0016, value);
		}

		/// <summary>
		/// Getter for StandardStructureAttributesElement's RowSpan entry, an int.
		/// </summary>
		public int? EntryRowSpan
		{
			get => GetNum(Localize.A_0017);
			set => SetNum(Localize.A_0017, value);
		}

		/// <summary>
		/// Getter for StandardStructureAttributesElement's ColSpan entry, an int.
		/// </summary>
		public int? EntryColSpan
		{
			get => GetNum(Localize.A_0018);
			set => SetNum(Localize.A_0018, value);
		}

		/// <summary>
		/// Getter for StandardStructureAttributesElement's Headers entry, an array of element names.
		/// </summary>
		public IList<string> EntryHeaders
		{
			// The wrapper is cached on first read, so later reads return the same list until
			// ClearCache drops it.
			get => mEntryHeaders ??= GetAtomicArrayElement<string>(Localize.A_0019, false, AtomicTypes.Strings);
			// The setter stores the wrapper that SetAtomicArrayElement returns, so the cache keeps
			// matching the entry that was written.
			set => mEntryHeaders = SetAtomicArrayElement(Localize.A_0019, AtomicTypes.Strings, mEntryHeaders, value);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryHeaders;

		/// <summary>
		/// Getter for StandardStructureAttributesElement's Scope entry, a name.
		/// </summary>
		public string EntryScope
		{
			get => GetName(Localize.A_0020);
			set => SetName(Localize.A_0020, value);
		}

		/// <summary>
		/// Getter for StandardStructureAttributesElement's Summary entry, a text string.
		/// </summary>
		public string EntrySummary
		{
			get => GetString(Localize.A_0021);
			set => SetString(Localize.A_0021, value);
		}

		/// <summary>
		/// Getter for StandardStructureAttributesElement's Short entry, a text string.
		/// </summary>
		public string EntryShort
		{
			get => GetString(Localize.A_0022);
			set => SetString(Localize.A_0022, value);
		}

		#endregion

		#region Versioning

		/// <summary>
		/// The O entry is required in addition to the entries the base demands; Validate reports it
		/// as missing when it is absent.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] {
				Localize.A_0009
			});
		}

		/// <summary>
		/// Implementation of Element.GetEntryVersion().
		/// </summary>
		/// <param name="entry">The name of the entry to check.</param>
		/// <returns>The acrobat version required to support the specified entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			// A nonzero answer from the base means the entry is one of its own, and that answer
			// wins over the cases below.
			if (0 != ver)
			{
				return ver;
			}
			switch (entry)
			{
				case Localize.A_0009:
				case Localize.A_0010:
				{
					return PDFVersion.PDF10;
				}
				case Localize.A_0011:
				case Localize.A_0012:
				{
					return PDFVersion.PDF20;
				}
				case Localize.A_0013:
				{
					return PDFVersion.PDF10;
				}
				case Localize.A_0014:
				{
					// The flags are combined, so the result says the entry needs PDF 1.0 and is
					// also marked deprecated in PDF 2.0.
					return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
				}
				case Localize.A_0015:
				{
					return PDFVersion.PDF20;
				}
				case Localize.A_0016:
				{
					return PDFVersion.PDF10;
				}
				case Localize.A_0017:
				{
					return PDFVersion.PDF10;
				}
				case Localize.A_0018:
				{
					return PDFVersion.PDF10;
				}
				case Localize.A_0019:
				{
					return PDFVersion.PDF15;
				}
				case Localize.A_0020:
				{
					return PDFVersion.PDF15;
				}
				case Localize.A_0021:
				{
					return PDFVersion.PDF17;
				}
				case Localize.A_0022:
				{
					return PDFVersion.PDF20;
				}
			}
			// Here ver is still zero, so an entry this class does not know gets no version
			// requirement.
			return ver;
		}

		#endregion

		#region Miscellany

		/// <summary>
		/// Implementation of Element.Validate(Validation).
		/// </summary>
		/// <param name="validation">the context requesting validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false, validation stops before any entry is checked, but the
				// finally block still calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// ValidationContext is set only after base.Validate runs, and it is cleared in
				// finally, so lazy wrappers can report problems only while this pass is running.
				ValidationContext = validation;
				validation.Start(Localize.A_0009);
				{
					string _val = EntryO;
					// A missing O entry is reported once as missing; the null guard on the value
					// check keeps it from also being reported as an incorrect value.
					if (null == _val) validation.ReportMissingRequiredEntry();
					if (Localize.A_0023 != _val &&
						Localize.A_0028 != _val &&
						Localize.A_0025 != _val &&
						Localize.A_0026 != _val &&
						null != _val) validation.ReportIncorrectEntryValue(_val);
				}
				validation.Start(Localize.A_0010);
				{
					string _val = EntryListNumbering;
					switch (_val)
					{
						case Localize.A_0027:
						case Localize.A_0024:
						case Localize.A_0030:
						case Localize.A_0031:
						case Localize.A_0034:
						case Localize.A_0035:
						case Localize.A_0032:
						case Localize.A_0033:
						case Localize.A_0036:
							break;
						default:
							if (null != _val) validation.ReportIncorrectEntryValue(_val);
							break;
					}
				}
				validation.Start(Localize.A_0011);
				{
					// Reading these values is enough to check them, because any exception raised
					// while reading is caught below and reported against this element.
					_ = EntryContinuedList;
				}
				validation.Start(Localize.A_0012);
				{
					_ = EntryContinuedFrom;
				}
				validation.Start(Localize.A_0013);
				{
					string _val = EntryRole;
					if (Localize.A_0037 != _val &&
						Localize.A_0038 != _val &&
						Localize.A_0039 != _val &&
						Localize.A_0040 != _val &&
						null != _val) validation.ReportIncorrectEntryValue(_val);
				}
				validation.Start(Localize.A_0014);
				{
					string _val = Entry_checked;
					if (Localize.A_0041 != _val &&
						Localize.A_0042 != _val &&
						Localize.A_0043 != _val &&
						null != _val) validation.ReportIncorrectEntryValue(_val);
				}
				validation.Start(Localize.A_0015);
				{
					string _val = EntryChecked;
					if (Localize.A_0041 != _val &&
						Localize.A_0042 != _val &&
						Localize.A_0043 != _val &&
						null != _val) validation.ReportIncorrectEntryValue(_val);
				}
				validation.Start(Localize.A_0016);
				{
					_ = EntryDesc;
				}
				validation.Start(Localize.A_0017);
				{
					_ = EntryRowSpan;
				}
				validation.Start(Localize.A_0018);
				{
					_ = EntryColSpan;
				}
				validation.Start(Localize.A_0019);
				{
					IList<string> _vals = EntryHeaders;
					if (null != _vals)
					{
						int _len = _vals.Count;
						try
						{
							// The headers wrapper gets the context only while its items are being
							// read, and it is reset even when a read throws.
							mEntryHeaders.ValidationContext = ValidationContext;
							for (int _i = 0; _i < _len; _i++)
							{
								_ = _vals[_i];
							}
						}
						finally
						{
							mEntryHeaders.ValidationContext = null;
						}
					}
				}
				validation.Start(Localize.A_0020);
				{
					string _val = EntryScope;
					if (Localize.A_0044 != _val &&
						Localize.A_0045 != _val &&
						Localize.A_0046 != _val &&
						null != _val) validation.ReportIncorrectEntryValue(_val);
				}
				validation.Start(Localize.A_0021);
				{
					_ = EntrySummary;
				}
				validation.Start(Localize.A_0022);
				{
					_ = EntryShort;
				}
			}
			catch (Exception ex)
			{
				// An exception thrown while checking any entry ends checking of the rest of this
				// element, but validation of the whole document goes on.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Overloading of Element.ClearCache().
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// The cached wrappers are dropped so the next read builds them again from the current
			// dictionary.
			mEntryHeaders = null;
		}

		#endregion
	}
}
