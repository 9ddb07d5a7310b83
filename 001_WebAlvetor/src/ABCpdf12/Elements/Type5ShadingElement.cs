/*
 * Wraps a shading stream whose dictionary must describe type 5, and exposes its bit-size, Decode,
 * Function and vertices-per-row entries as typed properties over that dictionary. Constructors
 * either bind to an existing atom or object, throwing when it is not a stream, or build a fresh
 * stream in the related element's soup. The Decode and Function arrays are cached lazily in two
 * fields that ClearCache drops. Validate checks the stream and then each entry in order, reporting
 * missing or wrong values to the Validation object and catching any exception so that Finish still
 * runs.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#endregion

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Native support for shading type 5: lattice-form Gouraud-shaded triangle mesh.
	/// </summary>
	public class Type5ShadingElement : ShadingElement
	{
		/// <summary>
		/// Cached Decode wrapper, built on the first read of EntryDecode; Validate attaches its
		/// ValidationContext while reading the items.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDecode;
		/// <summary>
		/// Cached Function array wrapper, filled by EntryFunction and reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
		#region Create
		/// <summary>
		/// Create a new empty element.
		/// </summary>
		public Type5ShadingElement()
		{
			// New shadings default to indirect objects; only CreationOptions.Direct in the
			// relation constructor turns this off.
			Indirect = true;
		}
		/// <summary>
		/// Construct an element from an atom.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public Type5ShadingElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the base binding fails or the object is not a
			// StreamObject, which becomes an ArgumentException here.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Constructs an element from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object.</param>
		public Type5ShadingElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new element related to an existing element.
		/// </summary>
		/// <param name="relation">A reference element.</param>
		/// <param name="options">The CreationOptions.</param>
		public Type5ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// CreationOptions.Default matches neither branch, so the true set by the chained
			// constructor stays.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host)
		{
			// A new, empty StreamObject in the host's soup is bound, which meets the stream test
			// in Assign.
			Assign(new StreamObject(host.Soup));
		}
		#endregion
		#region Assign
		/// <summary>
		/// Assigns the element to an atom.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		/// <returns>True if successful.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The stream test runs only after the base binding has set Object, because of
			// short-circuit evaluation.
			return base.Assign(atom, host) && Object is StreamObject;
		}
		#endregion

		#region Clone
		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>A clone object.</returns>
		public override object Clone()
		{
			return Clone<Type5ShadingElement>(this, Indirect);
		}
		#endregion

		#region Dict
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Five keys are required; the key EntryFunction uses gets a version below but is not
			// added here.
			entries.AddRange(new string[] { am.bkj(1513009554), am.bkj(1513016957), am.bkj(1512974987), am.bkj(1513008691), am.bkj(1513016882) });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Versions come first from the base class, then from the underlying stream element,
			// then from this class's keys; any result other than Uninitialized ends the lookup.
			PDFVersion p = base.GetEntryVersion(entry);
			if (p != PDFVersion.Uninitialized)
				return p;
			StreamElement se = StreamElement;
			if (se != null)
			{
				p = se.GetEntryVersion(entry);
				if (p != PDFVersion.Uninitialized)
					return p;
			}
			// Example: for the key EntryVerticesPerRow uses, base and stream give Uninitialized,
			// so this chain returns PDF10; an unmatched key stays Uninitialized.
			if (entry == am.bkj(1513009554))
				p = PDFVersion.PDF10;
			if (entry == am.bkj(1513016957))
				p = PDFVersion.PDF10;
			if (entry == am.bkj(1512974987))
				p = PDFVersion.PDF10;
			if (entry == am.bkj(1513008691))
				p = PDFVersion.PDF10;
			if (entry == am.bkj(1513017025))
				p = PDFVersion.PDF10;
			if (entry == am.bkj(1513016882))
				p = PDFVersion.PDF10;
			return p;
		}
		#endregion
		#region Validation
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still passes through finally, so Finish runs even when Start
				// declines this element.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Base validation runs before the context is set; the finally block clears it
				// again.
				ValidationContext = validation;
				StreamElement streamElement = StreamElement;
				if (streamElement != null)
					streamElement.Validate(validation);
				// A missing stream element is reported, and validation goes on with the dictionary
				// entries.
				if (streamElement == null)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1513009554));
				int? shadingType = EntryShadingType;
				if (!shadingType.HasValue)
					validation.ReportMissingRequiredEntry();
				// Example: 5 passes; 4 is reported as the incorrect value "4"; an absent value is
				// reported only as missing.
				if (shadingType.HasValue && shadingType.GetValueOrDefault() != 5)
					validation.ReportIncorrectEntryValue(shadingType.ToString());
				validation.Start(am.bkj(1513016957));
				int? bitsPerCoordinate = EntryBitsPerCoordinate;
				if (!bitsPerCoordinate.HasValue)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1512974987));
				int? bitsPerComponent = EntryBitsPerComponent;
				if (!bitsPerComponent.HasValue)
					validation.ReportMissingRequiredEntry();
				validation.Start(am.bkj(1513008691));
				System.Collections.Generic.IList<double> list = EntryDecode;
				if (list == null)
					validation.ReportMissingRequiredEntry();
				// EntryDecode returns the cached field, so a non-null list guarantees mEntryDecode
				// is set before its context is assigned.
				if (list != null)
				{
					int range = list.Count;
					try
					{
						mEntryDecode.ValidationContext = ValidationContext;
						// Items are read only for what the indexer does under the attached
						// context; their values are thrown away.
						for (int lpC = 0; lpC < range; lpC++)
							_ = list[lpC];
					}
					finally
					{
						// Clearing in finally keeps the array from holding this validation when an
						// item read throws.
						mEntryDecode.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513017025));
				ArrayElement<FunctionElement> functionElement = EntryFunction;
				// An absent Function array is not reported; members of a present one are validated
				// one by one.
				if (functionElement != null)
				{
					int range = functionElement.Count;
					try
					{
						mEntryFunction.ValidationContext = ValidationContext;
						for (int lpC = 0; lpC < range; lpC++)
						{
							FunctionElement entry = functionElement[lpC];
							// Null members are skipped without a report.
							if (entry != null)
								entry.Validate(validation);
						}
					}
					finally
					{
						mEntryFunction.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513016882));
				int? verticesPerRow = EntryVerticesPerRow;
				// An absent vertices-per-row value is reported as missing; its size is not checked
				// here.
				if (!verticesPerRow.HasValue)
					validation.ReportMissingRequiredEntry();
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region StreamElement
		/// <summary>
		/// The element that underlies this stream.
		/// </summary>
		public StreamElement StreamElement => GetStreamElement();
		#endregion
		#region EntryBitsPerCoordinate
		/// <summary>
		/// The BitsPerCoordinate entry.
		/// </summary>
		public int? EntryBitsPerCoordinate
		{
			// An absent entry reads as null, which Validate reports as missing.
			get => GetNum(am.bkj(1513016957));
			set => SetNum(am.bkj(1513016957), value);
		}
		#endregion
		#region EntryBitsPerComponent
		/// <summary>
		/// The BitsPerComponent entry.
		/// </summary>
		public int? EntryBitsPerComponent
		{
			get => GetNum(am.bkj(1512974987));
			set => SetNum(am.bkj(1512974987), value);
		}
		#endregion
		#region EntryDecode
		/// <summary>
		/// The Decode entry.
		/// </summary>
		public System.Collections.Generic.IList<double> EntryDecode
		{
			get
			{
				// The wrapper is built on first read and reused until ClearCache runs or the
				// setter replaces it; a null result leaves the field null for a later retry.
				if (mEntryDecode == null)
					mEntryDecode = GetAtomicArrayElement<double>(am.bkj(1513008691), false, AtomicTypes.Numbers);
				return mEntryDecode;
			}
			// The setter caches whatever SetAtomicArrayElement returns.
			set => mEntryDecode = SetAtomicArrayElement<double>(am.bkj(1513008691), AtomicTypes.Numbers, mEntryDecode, value);
		}
		#endregion
		#region EntryFunction
		/// <summary>
		/// The Function entry.
		/// </summary>
		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				if (mEntryFunction == null)
					mEntryFunction = GetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory);
				return mEntryFunction;
			}
			set => mEntryFunction = SetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory, value);
		}
		#endregion
		#region EntryVerticesPerRow
		/// <summary>
		/// The VerticesPerRow entry.
		/// </summary>
		public int? EntryVerticesPerRow
		{
			get => GetNum(am.bkj(1513016882));
			set => SetNum(am.bkj(1513016882), value);
		}
		#endregion

		#region Cache
		/// <summary>
		/// Clear the element cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping both wrappers makes the next read of EntryDecode or EntryFunction rebuild
			// from the dictionary.
			mEntryDecode = null;
			mEntryFunction = null;
		}
		#endregion
	}
}
