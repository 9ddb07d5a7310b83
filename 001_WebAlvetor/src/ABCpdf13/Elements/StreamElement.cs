using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

using NetAtom = WebAlvetor.ABCpdf13.Atoms.Atom;
using NetDictAtom = WebAlvetor.ABCpdf13.Atoms.DictAtom;
using NetIndirectObject = WebAlvetor.ABCpdf13.Objects.IndirectObject;
using NetStreamObject = WebAlvetor.ABCpdf13.Objects.StreamObject;

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// StreamElement class.
	/// </summary>
	/// <remarks>
	/// This stream class represents a stream object in the PDF, i.e. contains both a dictionary and the
	/// corresponding stream. All stream objects shared the common Length entry demanded of all PDF streams.
	/// </remarks>
	[ComVisible(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class StreamElement : Element
	{
		#region Construction

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <remarks>This constructor initializes an empty incompletely defined instance - use Create to define it.</remarks>
		public StreamElement()
		{
			// Streams are made indirect by default, since a constructor with options may still
			// change that before Create runs.
			Indirect = true;
		}

		/// <summary>
		/// Partial implementation of Element.Assign.
		/// </summary>
		/// <param name="atom">The element atom to wrap.</param>
		/// <param name="host">The host doc the element belongs to.</param>
		public StreamElement(NetAtom atom, NetIndirectObject host) : this()
		{
			// Assign returns false for any atom that does not resolve to a stream object, so the
			// constructor throws rather than wrap a plain dictionary.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Localize.A_0004);
			}
		}

		/// <summary>
		/// Partial implementation of Element.Assign.
		/// </summary>
		/// <param name="obj">An indirect object referring to the element.</param>
		public StreamElement(NetIndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Localize.A_0003);
			}
		}

		/// <summary>
		/// Partial definition of Element.Create.
		/// </summary>
		/// <param name="host">The host doc for the element.</param>
		protected override void Create(NetIndirectObject host) => Assign(new NetStreamObject(host.Soup));

		/// <summary>
		/// Partial implementation of Element.Assign.
		/// </summary>
		/// <param name="atom">The atom proposed by a caller.</param>
		/// <param name="host">The host doc for the element.</param>
		/// <returns>If the element supports the atom type, true; otherwise, false.</returns>
		public override bool Assign(NetAtom atom, NetIndirectObject host) => base.Assign(atom, host) && Object is NetStreamObject;

		/// <summary>
		/// Partial definition of Element.Clone.
		/// </summary>
		/// <returns>The newly created member of this element class.</returns>
		public override object Clone() => Clone<StreamElement>(this, Indirect);

		/// <summary>
		/// Implementation of Element.Element(Element, CreationOptions).
		/// </summary>
		/// <param name="relation">The element which will be the parent of the new element.</param>
		/// <param name="options">The creation options.</param>
		public StreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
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
		/// Getter for StreamElement's Length entry, required, an int.
		/// </summary>
		public int? EntryLength
		{
			get => GetNum(Localize.A_0047);
			set => SetNum(Localize.A_0047, value);
		}

		/// <summary>
		/// Getter for StreamElement's Filter entry, optional, an array of atomic names.
		/// </summary>
		public IList<string> EntryFilter
		{
			// The true flag is passed for Filter and FFilter but not for Headers; that difference
			// is intended.
			get => mEntryFilter ??= GetAtomicArrayElement<string>(Localize.A_0048, true, AtomicTypes.Names);
			set => mEntryFilter = SetAtomicArrayElement(Localize.A_0048, AtomicTypes.Names, mEntryFilter, value);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryFilter;

		/// <summary>
		/// Getter for StreamElement's DecodeParms entry, optional, an array of parameter dictionaries.
		/// </summary>
		public ArrayElement<ParameterElement> EntryDecodeParms
		{
			// Each item is built through DecodeFactory, which picks the parameter class to match
			// the filter at the same index.
			get => mEntryDecodeParms ??= GetArrayElement<ParameterElement>(Localize.A_0049, false, true, true, (Atoms.Atom arg0, Objects.IndirectObject arg1, object arg2) => DecodeFactory(arg0, arg1, arg2));
			set => mEntryDecodeParms = SetArrayElement(Localize.A_0049, false, true, true, (Atoms.Atom arg0, Objects.IndirectObject arg1, object arg2) => DecodeFactory(arg0, arg1, arg2), value);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ParameterElement> mEntryDecodeParms;

		/// <summary>
		/// Getter for StreamElement's F entry, optional, a file specification element.
		/// </summary>
		public FileSpecificationElement EntryF
		{
			get => mEntryF ??= GetElement<FileSpecificationElement>(Localize.A_0053, false, ElementFactories.FileSpecificationFactory);
			set => mEntryF = SetElement(Localize.A_0053, false, ElementFactories.FileSpecificationFactory, value);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;

		/// <summary>
		/// Getter for StreamElement's FFilter entry, optional, an array of atomic names.
		/// </summary>
		public IList<string> EntryFFilter
		{
			get => mEntryFFilter ??= GetAtomicArrayElement<string>(Localize.A_0050, true, AtomicTypes.Names);
			set => mEntryFFilter = SetAtomicArrayElement(Localize.A_0050, AtomicTypes.Names, mEntryFFilter, value);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryFFilter;

		/// <summary>
		/// Getter for StreamElement's FDecodeParms entry, optional, an array of parameter dictionaries.
		/// </summary>
		public ArrayElement<ParameterElement> EntryFDecodeParms
		{
			// This differs from DecodeParms in the fourth flag, and DecodeFactory looks up
			// EntryFFilter, not EntryFilter, to pick the parameter class.
			get => mEntryFDecodeParms ??= GetArrayElement<ParameterElement>(Localize.A_0051, false, true, false, (Atoms.Atom arg0, Objects.IndirectObject arg1, object arg2) => DecodeFactory(arg0, arg1, arg2, EntryFFilter));
			set => mEntryFDecodeParms = SetArrayElement(Localize.A_0051, false, true, false, (Atoms.Atom arg0, Objects.IndirectObject arg1, object arg2) => DecodeFactory(arg0, arg1, arg2, EntryFFilter), value);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ParameterElement> mEntryFDecodeParms;

		/// <summary>
		/// Getter for StreamElement's DL entry, optional, an int.
		/// </summary>
		public int? EntryDL
		{
			get => GetNum(Localize.A_0052);
			set => SetNum(Localize.A_0052, value);
		}

		#endregion

		#region Versioning

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] {
				Localize.A_0047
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
			if (0 != ver)
			{
				return ver;
			}
			switch (entry)
			{
				case Localize.A_0047:
				case Localize.A_0049:
				{
					return PDFVersion.PDF10;
				}
				case Localize.A_0053:
				{
					return PDFVersion.PDF12;
				}
				case Localize.A_0048:
				{
					// The result is based on the filter names actually present. A list holding
					// A_0066 or A_0060 raises the requirement to PDF 1.5; otherwise it stays at
					// PDF 1.0.
					return ver | HasFilter(EntryFilter, PDFVersion.PDF10);
				}
				case Localize.A_0050:
				{
					// The same rule applies with a PDF 1.2 floor: FFilter with A_0060 gives PDF12
					// | PDF15.
					return ver | HasFilter(EntryFFilter, PDFVersion.PDF12);
				}
				case Localize.A_0051:
				{
					return PDFVersion.PDF12;
				}
				case Localize.A_0052:
				{
					return PDFVersion.PDF15;
				}
			}
			return ver;
		}

		/// <summary>
		/// Each matching filter name ORs in PDF15, so duplicate names do not change the result. A
		/// null list returns the floor version unchanged.
		/// </summary>
		private static PDFVersion HasFilter(IList<string> filter, PDFVersion ver)
		{
			if (null != filter)
			{
				foreach (string c in filter)
				{
					if (Localize.A_0066 == c || Localize.A_0060 == c)
					{
						ver |= PDFVersion.PDF15;
					}
				}
			}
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
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Localize.A_0047);
				{
					// Only whether Length is present is checked here; its value is not compared
					// with the stream data.
					if (null == EntryLength) validation.ReportMissingRequiredEntry();
				}
				validation.Start(Localize.A_0048);
				{
					IList<string> _vals = EntryFilter;
					if (null != _vals)
					{
						int _len = _vals.Count;
						try
						{
							mEntryFilter.ValidationContext = ValidationContext;
							// Every filter name must be one of the listed names, and each one that
							// is not is reported separately.
							for (int _i = 0; _i < _len; _i++)
							{
								string _val = _vals[_i];
								switch (_val)
								{
									case Localize.A_0062:
									case Localize.A_0064:
									case Localize.A_0067:
									case Localize.A_0065:
									case Localize.A_0066:
									case Localize.A_0068:
									case Localize.A_0069:
									case Localize.A_0070:
									case Localize.A_0071:
									case Localize.A_0060:
										break;
									default:
										if (null != _val) validation.ReportIncorrectEntryValue(_val);
										break;
								}
							}
						}
						finally
						{
							mEntryFilter.ValidationContext = null;
						}
					}
				}
				validation.Start(Localize.A_0049);
				{
					ArrayElement<ParameterElement> _vals = EntryDecodeParms;
					if (null != _vals)
					{
						int _len = _vals.Count;
						try
						{
							mEntryDecodeParms.ValidationContext = ValidationContext;
							for (int _i = 0; _i < _len; _i++)
							{
								ParameterElement _val = _vals[_i];
								// Items the factory could not type come back as null and are
								// skipped, since the factory has already reported an index that
								// has no matching filter.
								if (null != _val &&
									_val is ParameterElement _valParameterElement) _valParameterElement.Validate(validation);
							}
						}
						finally
						{
							mEntryDecodeParms.ValidationContext = null;
						}
					}
				}
				validation.Start(Localize.A_0053);
				{
					FileSpecificationElement _val = EntryF;
					if (null != _val) _val.Validate(validation);
				}
				validation.Start(Localize.A_0050);
				{
					IList<string> _vals = EntryFFilter;
					if (null != _vals)
					{
						int _len = _vals.Count;
						try
						{
							mEntryFFilter.ValidationContext = ValidationContext;
							for (int _i = 0; _i < _len; _i++)
							{
								string _val = _vals[_i];
								switch (_val)
								{
									case Localize.A_0062:
									case Localize.A_0064:
									case Localize.A_0067:
									case Localize.A_0065:
									case Localize.A_0066:
									case Localize.A_0068:
									case Localize.A_0069:
									case Localize.A_0070:
									case Localize.A_0071:
									case Localize.A_0060:
										break;
									default:
										if (null != _val) validation.ReportIncorrectEntryValue(_val);
										break;
								}
							}
						}
						finally
						{
							mEntryFFilter.ValidationContext = null;
						}
					}
				}
				validation.Start(Localize.A_0051);
				{
					ArrayElement<ParameterElement> _vals = EntryFDecodeParms;
					if (null != _vals)
					{
						int _len = _vals.Count;
						try
						{
							mEntryFDecodeParms.ValidationContext = ValidationContext;
							for (int _i = 0; _i < _len; _i++)
							{
								ParameterElement _val = _vals[_i];
								if (null != _val) _val.Validate(validation);
							}
						}
						finally
						{
							mEntryFDecodeParms.ValidationContext = null;
						}
					}
				}
				validation.Start(Localize.A_0052);
				{
					int? _val = EntryDL;
					// DL is a count, so a negative value is reported; zero is accepted.
					if (null != _val && _val < 0) validation.ReportIncorrectEntryValue(_val.ToString());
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

		private ParameterElement DecodeFactory(NetAtom atom, NetIndirectObject host, object arg) => DecodeFactory(atom, host, arg, EntryFilter);

		private ParameterElement DecodeFactory(NetAtom atom, NetIndirectObject host, object arg, IList<string> filter)
		{
			// Direct and referenced items are both resolved before their type is checked.
			NetAtom resolve = host.Resolve(atom);
			if (resolve is Atoms.NullAtom)
			{
				// A null item keeps its place in the array as a generic parameter element, so the
				// later items still line up with their filters.
				return new ParameterElement(atom, host);
			}
			if (resolve is NetDictAtom)
			{
				// The argument is the item's position in the array, and that position is matched
				// to the filter at the same index.
				int index = (int)arg;
				int numFilters = null != filter ? filter.Count : 0;
				// For example, three parameter dictionaries with two filters: the third one, at
				// index 2, is reported as 3 entries against 2 and is left untyped.
				if (index >= numFilters)
				{
					if (null != ValidationContext)
					{
						ValidationContext.ReportIncorrectNumberOfEntries(index + 1, numFilters);
					}
					return null;
				}
				string name = filter[index];
				switch (name)
				{
					// These filters take only generic parameters, so they get the base
					// ParameterElement.
					case Localize.A_0062:
					case Localize.A_0066:
					case Localize.A_0070:
					case Localize.A_0071:
						return new ParameterElement(atom, host);
					case Localize.A_0067:
						return new LzwParametersElement(atom, host);
					case Localize.A_0068:
						return new FlateParametersElement(atom, host);
					case Localize.A_0064:
						return new CcittParametersElement(atom, host);
					case Localize.A_0069:
						return new Jbig2ParametersElement(atom, host);
					case Localize.A_0065:
						return new DctParametersElement(atom, host);
					case Localize.A_0060:
						return new CryptParametersElement(atom, host);
				}
			}
			// Anything that is neither null nor a dictionary gives null, and a dictionary paired
			// with an unlisted filter name also gives null.
			return null;
		}

		/// <summary>
		/// Overloading of Element.ClearCache().
		/// </summary>
		public override void ClearCache()
		{
			// All the lazily built wrappers are reset together, so none can point at an entry that
			// has since been replaced.
			base.ClearCache();
			mEntryFilter = null;
			mEntryDecodeParms = null;
			mEntryF = null;
			mEntryFFilter = null;
			mEntryFDecodeParms = null;
		}

		#endregion
	}
}
