/*
 * Wraps an ink annotation on top of MarkupAnnotationElement and exposes its ink-list,
 * border-style, intent and path entries as typed properties. Each element-valued property builds
 * its wrapper through the base class's Get helpers on first read and caches it in a protected
 * field. Setters write through the Set helpers and cache what those return. Validate checks the
 * entries in a fixed order against a Validation object, reporting a missing or wrong subtype and a
 * missing ink list, and recursing into child elements. ClearCache drops the cached wrappers so the
 * next read rebuilds them from the underlying atoms.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class InkAnnotationElement : MarkupAnnotationElement
	{
		#region Public Constructors

		/// <summary>
		/// Ink annotations start out indirect. The relation constructor chains here first, so its
		/// options can only override this default afterwards.
		/// </summary>
		public InkAnnotationElement()
		{
			Indirect = true;
		}

		/// <summary>
		/// Binds to an existing atom owned by host and throws ArgumentException when Assign rejects
		/// the pair, so a constructed instance is always bound.
		/// </summary>
		public InkAnnotationElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public InkAnnotationElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new object in relation's host, so relation must not be null.
		/// CreationOptions.Default leaves Indirect at the true set by the parameterless
		/// constructor; only Indirect or Direct change it.
		/// </summary>
		public InkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region Exposed Elements

		/// <summary>
		/// Cached ink-list wrapper. Null means it has not been read yet or was dropped by
		/// ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryInkList;
		/// <summary>
		/// On first get, AutodetectFactory picks each item's element type. The setter caches
		/// whatever SetArrayElement returns rather than value itself.
		/// </summary>
		public ArrayElement<Element> EntryInkList
		{
			get
			{
				if (mEntryInkList == null)
					mEntryInkList = GetArrayElement<Element>(am.bkj(1513009117), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryInkList;
			}
			set
			{
				mEntryInkList = SetArrayElement<Element>(am.bkj(1513009117), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Cached border-style wrapper, filled on first read of EntryBS and reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		public BorderStyleElement EntryBS
		{
			get
			{
				if (mEntryBS == null)
					mEntryBS = GetElement<BorderStyleElement>(am.bkj(1512992600), false, null);
				return mEntryBS;
			}
			set
			{
				mEntryBS = (BorderStyleElement)SetElement<BorderStyleElement>(am.bkj(1512992600), false, null, value);
			}
		}

		/// <summary>
		/// Plain name access with no cache: each get reads the dictionary again, so there is
		/// nothing for ClearCache to reset.
		/// </summary>
		public override string EntryIT
		{
			get
			{
				return GetName(am.bkj(1512991598));
			}
			set
			{
				SetName(am.bkj(1512991598), value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryPath;
		public ArrayElement<Element> EntryPath
		{
			get
			{
				if (mEntryPath == null)
					mEntryPath = GetArrayElement<Element>(am.bkj(1513009071), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryPath;
			}
			set
			{
				mEntryPath = SetArrayElement<Element>(am.bkj(1513009071), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		#endregion

		#region Element

		/// <summary>
		/// Clones as InkAnnotationElement and keeps this element's Indirect setting.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone<InkAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// Appends the key that Validate reads as EntrySubtype and the ink-list key to the base
		/// class's required keys, so callers get the union.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[]
				{
					am.bkj(1512964490), am.bkj(1513009117)
				});
		}

		/// <summary>
		/// The base class's answer wins. Only keys it reports as Unknown fall through to this
		/// table, where intent maps to PDF 1.6, path to PDF 2.0 and any unrecognised key stays
		/// Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown)
				return version;
			if (entry == am.bkj(1512964490))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513009117))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512992600))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991598))
				version = PDFVersion.PDF16;
			else if (entry == am.bkj(1513009071))
				version = PDFVersion.PDF20;
			return version;
		}

		/// <summary>
		/// If validation.Start(this) refuses the element, the method returns early and the finally
		/// block still calls Finish. Any exception from the checks is reported through
		/// ReportException instead of propagating.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
				// Set for the duration of the checks so child arrays can borrow it; the outer
				// finally clears it again.
				ValidationContext = validation;
				{
					// A null subtype reports only a missing entry, never an incorrect value; a
					// present subtype must equal one fixed name.
					validation.Start(am.bkj(1512964490));
					var STR = EntrySubtype;
					if (STR == null)
						validation.ReportMissingRequiredEntry();
					if (STR != am.bkj(1513009304) && STR != null)
						validation.ReportIncorrectEntryValue(STR);
				}
				{
					validation.Start(am.bkj(1513009117));
					var ARR1 = EntryInkList;
					if (ARR1 == null)
						validation.ReportMissingRequiredEntry();
					if (ARR1 != null)
					{
						var ARR1_n = ARR1.Count;
						try
						{
							// mEntryInkList is non-null here because reading EntryInkList just
							// cached it. The array borrows this element's context while its items
							// validate and drops it in finally, even if an item throws.
							mEntryInkList.ValidationContext = ValidationContext;
							for (var j = 0; j < ARR1_n; ++j)
							{
								var INK_LIST_INDEX = ARR1[j];
								if (INK_LIST_INDEX != null)
									INK_LIST_INDEX.Validate(validation);
							}
						}
						finally
						{
							mEntryInkList.ValidationContext = null;
						}
					}
				}
				{
					// Border style is optional and is validated only when present.
					validation.Start(am.bkj(1512992600));
					var M1 = EntryBS;
					if (M1 != null)
						M1.Validate(validation);
				}
				{
					validation.Start(am.bkj(1512991598));
					var STR6 = EntryIT;
				}
				{
					// Path is optional; null items inside it are skipped, as in the ink list.
					validation.Start(am.bkj(1513009071));
					var ARR7 = EntryPath;
					if (ARR7 != null)
					{
						var ARR7_n = ARR7.Count;
						try
						{
							mEntryPath.ValidationContext = ValidationContext;
							for (var k = 0; k < ARR7_n; ++k)
							{
								var LINE_ARRAY = ARR7[k];
								if (LINE_ARRAY != null)
									LINE_ARRAY.Validate(validation);
							}
						}
						finally
						{
							mEntryPath.ValidationContext = null;
						}
					}
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Clears cached state
		/// </summary>
		public override void ClearCache()
		{
			// Base cache first. EntryIT has no field because it is never cached.
			base.ClearCache();
			mEntryInkList = null;
			mEntryBS = null;
			mEntryPath = null;
		}
		#endregion
	}
}
