/*
 * Wraps a PDF dictionary atom and exposes each of its entries as a typed property. Sub-element
 * properties are read lazily through the base Element helpers and cached in protected fields.
 * Setters write through the same helpers and keep whatever those return, and ClearCache drops
 * every cache so the next read goes back to the dictionary. GetEntryVersion maps known entry keys
 * to PDFVersion values after asking the base class first, and GetRequiredEntries adds the two keys
 * that Validate treats as mandatory. Validate walks the entries in a fixed order, announcing each
 * key to the Validation object before checking or recursing into it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Instances are built in one of two ways: around an existing dictionary atom through the
	/// Assign-based constructors, or as a new object in a related element's host through the
	/// relation constructor.
	/// </summary>
	public class CatalogElement : Element
	{
		/// <summary>
		/// Every other constructor chains here, so Indirect is already true before any Assign or
		/// Create call runs.
		/// </summary>
		public CatalogElement() : base()
		{
			Indirect = true;
		}

		/// <summary>
		/// Wraps an existing atom belonging to host. The Assign override below rejects any atom
		/// that is not a DictAtom, and a rejected atom makes this constructor throw
		/// ArgumentException, so no half-built element is returned.
		/// </summary>
		public CatalogElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Wraps an existing indirect object; as with the atom overload, an Assign failure becomes
		/// an ArgumentException.
		/// </summary>
		public CatalogElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Creates a new object in the same host as relation. With CreationOptions.Default the true
		/// value from the parameterless constructor is kept, while Indirect and Direct set the flag
		/// explicitly before Create runs. A null relation throws NullReferenceException when its
		/// Host is read.
		/// </summary>
		public CatalogElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		/// Succeeds only when the base assignment succeeds and the resulting Atom is a DictAtom.
		/// Because &amp;&amp; short-circuits, the type test runs only after the base accepted the
		/// atom; a non-dictionary atom that the base accepts still yields false here.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Copies through the shared Element.Clone helper and passes along this element's current
		/// Indirect flag.
		/// </summary>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// Appends the keys used by EntryType and EntryPages after whatever the base class lists.
		/// Validate reports ReportMissingRequiredEntry for both of these keys when they are absent.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				am.bkj(1512978064),
				am.bkj(1512991566)
			});
		}

		/// <summary>
		/// The base class is asked first, and any non-default answer wins, so keys the base knows
		/// are never looked up here. Otherwise the key is dispatched on its length and then on one
		/// character, and a full string comparison alone decides the result. A null or unknown key
		/// falls through and returns the base's default value.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != default(PDFVersion))
			{
				return entryVersion;
			}
			string text = entry;
			if (text != null)
			{
				int length = text.Length;
				// The length switch narrows the candidates before any string comparison. Within a
				// length, the code switches on a character that separates the candidates: the
				// first for most lengths, the second for length 2 and the fourth for length 8.
				switch (length)
				{
				case 2:
					switch (text[1])
					{
					case 'A':
						// Example: a two-character key whose second character is 'A' reaches this
						// test, and it yields PDF14 only if it equals the key used by EntryAA.
						if (text == am.bkj(1512990803))
						{
							return PDFVersion.PDF14;
						}
						break;
					case 'F':
						if (text == am.bkj(1512994759))
						{
							return PDFVersion.PDF20;
						}
						break;
					}
					break;
				case 3:
					switch (text[0])
					{
					case 'D':
						if (text == am.bkj(1512990760))
						{
							return PDFVersion.PDF20;
						}
						break;
					case 'F':
						if (text == am.bkj(1512990758))
						{
							return PDFVersion.PDF10;
						}
						break;
					case 'U':
						if (text == am.bkj(1512993118))
						{
							return PDFVersion.PDF11;
						}
						break;
					}
					break;
				case 4:
					switch (text[0])
					{
					case 'L':
						if (text == am.bkj(1512994795))
						{
							return PDFVersion.PDF14;
						}
						break;
					case 'T':
						// Example: a four-character key starting with 'T' lands here. If it equals
						// the key used by EntryType it maps to PDF10; any other such key breaks
						// out and returns the base default.
						if (text == am.bkj(1512978064))
						{
							return PDFVersion.PDF10;
						}
						break;
					}
					break;
				case 5:
					switch (text[0])
					{
					case 'D':
						if (text == am.bkj(1512990932))
						{
							return PDFVersion.PDF11;
						}
						break;
					case 'L':
						if (text == am.bkj(1512990880))
						{
							return PDFVersion.PDF15;
						}
						break;
					case 'N':
						if (text == am.bkj(1512965828))
						{
							return PDFVersion.PDF12;
						}
						break;
					case 'P':
						// Two candidate keys share length 5 and a leading 'P', so they are
						// compared in turn. The key used by EntryPages gives PDF10, and the key
						// used by EntryPerms gives PDF15.
						if (text == am.bkj(1512991566))
						{
							return PDFVersion.PDF10;
						}
						if (text == am.bkj(1512990936))
						{
							return PDFVersion.PDF15;
						}
						break;
					}
					break;
				case 7:
					switch (text[0])
					{
					case 'T':
						if (text == am.bkj(1512991572))
						{
							return PDFVersion.PDF11;
						}
						break;
					case 'V':
						if (text == am.bkj(1512991578))
						{
							return PDFVersion.PDF14;
						}
						break;
					}
					break;
				case 8:
					// Length-8 keys are switched on the character at index 3 rather than the
					// first. The keys used by EntryMetadata, EntryPageMode, EntryMarkInfo,
					// EntryOutlines and EntryAcroForm are separated here.
					switch (text[3])
					{
					case 'a':
						if (text == am.bkj(1512990833))
						{
							return PDFVersion.PDF14;
						}
						break;
					case 'e':
						if (text == am.bkj(1512990852))
						{
							return PDFVersion.PDF10;
						}
						break;
					case 'k':
						if (text == am.bkj(1512990784))
						{
							return PDFVersion.PDF14;
						}
						break;
					case 'l':
						if (text == am.bkj(1512990871))
						{
							return PDFVersion.PDF10;
						}
						break;
					case 'o':
						if (text == am.bkj(1512990822))
						{
							return PDFVersion.PDF12;
						}
						break;
					}
					break;
				case 9:
					switch (text[0])
					{
					case 'D':
						if (text == am.bkj(1512991182))
						{
							return PDFVersion.PDF20;
						}
						break;
					case 'P':
						if (text == am.bkj(1512991230))
						{
							return PDFVersion.PDF14;
						}
						break;
					}
					break;
				case 10:
					switch (text[0])
					{
					case 'C':
						if (text == am.bkj(1512990923))
						{
							return PDFVersion.PDF17;
						}
						break;
					case 'E':
						if (text == am.bkj(1512991526))
						{
							return PDFVersion.PDF10;
						}
						break;
					case 'O':
						if (text == am.bkj(1512991509))
						{
							return PDFVersion.PDF11;
						}
						break;
					case 'P':
						// Two ten-character keys beginning with 'P' are tested in turn. The
						// EntryPageLabels key gives PDF13 and the EntryPageLayout key gives PDF10.
						if (text == am.bkj(1512991543))
						{
							return PDFVersion.PDF13;
						}
						if (text == am.bkj(1512991492))
						{
							return PDFVersion.PDF10;
						}
						break;
					case 'S':
						if (text == am.bkj(1512990970))
						{
							return PDFVersion.PDF13;
						}
						break;
					}
					break;
				case 12:
					switch (text[0])
					{
					case 'O':
						if (text == am.bkj(1512991198))
						{
							return PDFVersion.PDF15;
						}
						break;
					case 'R':
						if (text == am.bkj(1512991149))
						{
							return PDFVersion.PDF17;
						}
						break;
					}
					break;
				case 13:
					// Only one key of length 13 is known, the one used by EntryOutputIntents, so
					// no character switch is needed before the comparison.
					if (text == am.bkj(1512991210))
					{
						return PDFVersion.PDF14;
					}
					break;
				case 14:
					switch (text[0])
					{
					case 'N':
						if (text == am.bkj(1512990721))
						{
							// The key used by EntryNeedsRendering returns the bitwise OR of PDF17
							// and PDF20Deprecated rather than a single member.
							return PDFVersion.PDF17 | PDFVersion.PDF20Deprecated;
						}
						break;
					case 'S':
						if (text == am.bkj(1512990780))
						{
							return PDFVersion.PDF13;
						}
						break;
					}
					break;
				case 17:
					// The single length-17 key, used by EntryViewerPreferences, maps to PDF12.
					if (text == am.bkj(1512990908))
					{
						return PDFVersion.PDF12;
					}
					break;
				}
			}
			// Reached for null, unmatched or unknown keys, and entryVersion still holds the base's
			// default value here.
			return entryVersion;
		}

		/// <summary>
		/// Each validation.Start(key) call sets the entry that the following Report calls refer to,
		/// so a report must come after its own Start and before the next one. Any exception is
		/// caught and handed to ReportException, which also ends the checks of the entries still
		/// left. The finally block clears ValidationContext and calls Finish on every exit path.
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false result from Start(this) skips all checks, but the finally block still
				// runs, so Finish is called even on this early return.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// The context is set only for the length of this call; the not-indirect reports
				// below go through it, and the finally block resets it to null.
				this.ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = this.EntryType;
				// A missing entry is reported once as missing. The value test below skips null, so
				// that entry is not also reported as incorrect.
				if (entryType == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (!(entryType == am.bkj(1512991152)))
				{
					if (entryType != null)
					{
						validation.ReportIncorrectEntryValue(entryType);
					}
				}
				validation.Start(am.bkj(1512991578));
				string entryVersion = this.EntryVersion;
				validation.Start(am.bkj(1512991526));
				// Optional child dictionaries like this one are validated only when present, and
				// their absence produces no report.
				if (this.EntryExtensions != null)
				{
					this.EntryExtensions.Validate(validation);
				}
				validation.Start(am.bkj(1512991566));
				PageTreeNodeElement entryPages = this.EntryPages;
				// Pages is the other required entry from GetRequiredEntries, so a missing value is
				// reported here.
				if (entryPages == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryPages != null)
				{
					// The page tree is flagged with ValidateAsRoot before its own validation runs.
					// A node without a Ref is reported as not indirect but is still validated.
					entryPages.ValidateAsRoot = true;
					if (entryPages.Ref == null && this.ValidationContext != null)
					{
						this.ValidationContext.ReportNotIndirectObject();
					}
					entryPages.Validate(validation);
				}
				validation.Start(am.bkj(1512991543));
				if (this.EntryPageLabels != null)
				{
					this.EntryPageLabels.Validate(validation);
				}
				validation.Start(am.bkj(1512965828));
				if (this.EntryNames != null)
				{
					this.EntryNames.Validate(validation);
				}
				validation.Start(am.bkj(1512990932));
				if (this.EntryDests != null)
				{
					// Named destinations are validated one by one, and entries whose value is null
					// are skipped without a report.
					foreach (KeyValuePair<string, Element> keyValuePair in this.EntryDests)
					{
						if (keyValuePair.Value != null)
						{
							keyValuePair.Value.Validate(validation);
						}
					}
				}
				validation.Start(am.bkj(1512990908));
				if (this.EntryViewerPreferences != null)
				{
					this.EntryViewerPreferences.Validate(validation);
				}
				validation.Start(am.bkj(1512991492));
				string entryPageLayout = this.EntryPageLayout;
				// A missing value passes. Any value other than the six compared names is reported,
				// carrying that value.
				if (!(entryPageLayout == am.bkj(1512991106)) && !(entryPageLayout == am.bkj(1512991123)) && !(entryPageLayout == am.bkj(1512991075)) && !(entryPageLayout == am.bkj(1512991095)) && !(entryPageLayout == am.bkj(1512991064)) && !(entryPageLayout == am.bkj(1512991022)) && entryPageLayout != null)
				{
					validation.ReportIncorrectEntryValue(entryPageLayout);
				}
				validation.Start(am.bkj(1512990852));
				string entryPageMode = this.EntryPageMode;
				// This uses the same rule as the layout check: null passes, and anything outside
				// the six compared names is reported with its value.
				if (!(entryPageMode == am.bkj(1512991037)) && !(entryPageMode == am.bkj(1512990991)) && !(entryPageMode == am.bkj(1512991005)) && !(entryPageMode == am.bkj(1512992493)) && !(entryPageMode == am.bkj(1512992498)) && !(entryPageMode == am.bkj(1512992462)) && entryPageMode != null)
				{
					validation.ReportIncorrectEntryValue(entryPageMode);
				}
				validation.Start(am.bkj(1512990871));
				if (this.EntryOutlines != null)
				{
					// Outlines, like Pages, are reported when they carry no Ref, and are then
					// validated anyway.
					if (this.EntryOutlines.Ref == null && this.ValidationContext != null)
					{
						this.ValidationContext.ReportNotIndirectObject();
					}
					this.EntryOutlines.Validate(validation);
				}
				validation.Start(am.bkj(1512991572));
				ArrayElement<ThreadElement> entryThreads = this.EntryThreads;
				if (entryThreads != null)
				{
					int count = entryThreads.Count;
					// While the items are checked, the array element shares this
					// ValidationContext. The finally block clears it even if an item throws, so
					// the array keeps no context after this call. The field and the local are the
					// same object, because the EntryThreads getter caches into mEntryThreads.
					try
					{
						this.mEntryThreads.ValidationContext = this.ValidationContext;
						// Count is read once before the loop, and null items are skipped.
						for (int i = 0; i < count; i++)
						{
							ThreadElement threadElement = entryThreads[i];
							if (threadElement != null)
							{
								threadElement.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryThreads.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512991509));
				if (this.EntryOpenAction != null)
				{
					this.EntryOpenAction.Validate(validation);
				}
				validation.Start(am.bkj(1512990803));
				if (this.EntryAA != null)
				{
					this.EntryAA.Validate(validation);
				}
				validation.Start(am.bkj(1512993118));
				if (this.EntryURI != null)
				{
					this.EntryURI.Validate(validation);
				}
				validation.Start(am.bkj(1512990822));
				if (this.EntryAcroForm != null)
				{
					this.EntryAcroForm.Validate(validation);
				}
				validation.Start(am.bkj(1512990833));
				if (this.EntryMetadata != null)
				{
					// Metadata gets the same indirectness check as Pages and Outlines: it is
					// reported when it has no Ref and is validated regardless.
					if (this.EntryMetadata.Ref == null && this.ValidationContext != null)
					{
						this.ValidationContext.ReportNotIndirectObject();
					}
					this.EntryMetadata.Validate(validation);
				}
				validation.Start(am.bkj(1512990780));
				if (this.EntryStructTreeRoot != null)
				{
					this.EntryStructTreeRoot.Validate(validation);
				}
				validation.Start(am.bkj(1512990784));
				if (this.EntryMarkInfo != null)
				{
					this.EntryMarkInfo.Validate(validation);
				}
				validation.Start(am.bkj(1512994795));
				string entryLang = this.EntryLang;
				validation.Start(am.bkj(1512990970));
				if (this.EntrySpiderInfo != null)
				{
					this.EntrySpiderInfo.Validate(validation);
				}
				validation.Start(am.bkj(1512991210));
				ArrayElement<OutputIntentElement> entryOutputIntents = this.EntryOutputIntents;
				if (entryOutputIntents != null)
				{
					int count2 = entryOutputIntents.Count;
					try
					{
						// This follows the same pattern as the threads array: the context is lent
						// to the array for the loop and cleared in finally.
						this.mEntryOutputIntents.ValidationContext = this.ValidationContext;
						for (int j = 0; j < count2; j++)
						{
							OutputIntentElement outputIntentElement = entryOutputIntents[j];
							if (outputIntentElement != null)
							{
								outputIntentElement.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryOutputIntents.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512991230));
				if (this.EntryPieceInfo != null)
				{
					this.EntryPieceInfo.Validate(validation);
				}
				validation.Start(am.bkj(1512991198));
				if (this.EntryOCProperties != null)
				{
					this.EntryOCProperties.Validate(validation);
				}
				validation.Start(am.bkj(1512990936));
				if (this.EntryPerms != null)
				{
					this.EntryPerms.Validate(validation);
				}
				validation.Start(am.bkj(1512990880));
				if (this.EntryLegal != null)
				{
					this.EntryLegal.Validate(validation);
				}
				validation.Start(am.bkj(1512991149));
				ArrayElement<RequirementElement> entryRequirements = this.EntryRequirements;
				if (entryRequirements != null)
				{
					int count3 = entryRequirements.Count;
					try
					{
						// This also uses the borrowed-context pattern, and null requirement items
						// are skipped.
						this.mEntryRequirements.ValidationContext = this.ValidationContext;
						for (int k = 0; k < count3; k++)
						{
							RequirementElement requirementElement = entryRequirements[k];
							if (requirementElement != null)
							{
								requirementElement.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryRequirements.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512990923));
				if (this.EntryCollection != null)
				{
					this.EntryCollection.Validate(validation);
				}
				validation.Start(am.bkj(1512990721));
				bool? entryNeedsRendering = this.EntryNeedsRendering;
				validation.Start(am.bkj(1512990760));
				if (this.EntryDSS != null)
				{
					this.EntryDSS.Validate(validation);
				}
				validation.Start(am.bkj(1512994759));
				ArrayElement<FileSpecificationElement> entryAF = this.EntryAF;
				if (entryAF != null)
				{
					int count4 = entryAF.Count;
					try
					{
						// File specifications are validated with the array holding the context for
						// the loop only.
						this.mEntryAF.ValidationContext = this.ValidationContext;
						for (int l = 0; l < count4; l++)
						{
							FileSpecificationElement fileSpecificationElement = entryAF[l];
							if (fileSpecificationElement != null)
							{
								fileSpecificationElement.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryAF.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512991182));
				if (this.EntryDPartRoot != null)
				{
					this.EntryDPartRoot.Validate(validation);
				}
				validation.Start(am.bkj(1512990758));
				if (this.EntryFDF != null)
				{
					this.EntryFDF.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// The exception is reported against this element instead of propagating, so a
				// failure inside one entry stops this dictionary's checks without throwing to the
				// caller.
				validation.ReportException(this, ex);
			}
			finally
			{
				// The context is cleared before Finish so that it does not outlive this call.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Name-valued entries call GetName and SetName on every access and have no cache field, so
		/// ClearCache has nothing to reset for them.
		/// </summary>
		public string EntryType
		{
			get
			{
				return this.GetName(am.bkj(1512978064));
			}
			set
			{
				this.SetName(am.bkj(1512978064), value);
			}
		}

		public string EntryVersion
		{
			get
			{
				return this.GetName(am.bkj(1512991578));
			}
			set
			{
				this.SetName(am.bkj(1512991578), value);
			}
		}

		/// <summary>
		/// Typed entries share one pattern. The getter builds the wrapper once through GetElement
		/// and keeps it in the matching field, and the setter stores whatever SetElement returns,
		/// so the cache follows the latest write. A null result is not cached, so a getter that
		/// found nothing looks again on its next call.
		/// </summary>
		public ExtensionsElement EntryExtensions
		{
			get
			{
				if (this.mEntryExtensions == null)
				{
					this.mEntryExtensions = base.GetElement<ExtensionsElement>(am.bkj(1512991526), false, null);
				}
				return this.mEntryExtensions;
			}
			set
			{
				this.mEntryExtensions = base.SetElement<ExtensionsElement>(am.bkj(1512991526), false, null, value);
			}
		}

		public PageTreeNodeElement EntryPages
		{
			get
			{
				if (this.mEntryPages == null)
				{
					// Pages passes true for GetElement's second argument, where most
					// single-element entries pass false.
					this.mEntryPages = base.GetElement<PageTreeNodeElement>(am.bkj(1512991566), true, null);
				}
				return this.mEntryPages;
			}
			set
			{
				this.mEntryPages = base.SetElement<PageTreeNodeElement>(am.bkj(1512991566), true, null, value);
			}
		}

		public NumberTreeNodeElement<PageLabelElement> EntryPageLabels
		{
			get
			{
				if (this.mEntryPageLabels == null)
				{
					this.mEntryPageLabels = base.GetElement<NumberTreeNodeElement<PageLabelElement>>(am.bkj(1512991543), false, null);
					if (this.mEntryPageLabels != null)
					{
						// The node's ElementFactory is cleared only on this first load in the
						// getter; a tree stored through the setter is not changed this way.
						this.mEntryPageLabels.ElementFactory = null;
					}
				}
				return this.mEntryPageLabels;
			}
			set
			{
				this.mEntryPageLabels = base.SetElement<NumberTreeNodeElement<PageLabelElement>>(am.bkj(1512991543), false, null, value);
			}
		}

		public NameDictionaryElement EntryNames
		{
			get
			{
				if (this.mEntryNames == null)
				{
					this.mEntryNames = base.GetElement<NameDictionaryElement>(am.bkj(1512965828), false, null);
				}
				return this.mEntryNames;
			}
			set
			{
				this.mEntryNames = base.SetElement<NameDictionaryElement>(am.bkj(1512965828), false, null, value);
			}
		}

		public DictElement<Element> EntryDests
		{
			get
			{
				if (this.mEntryDests == null)
				{
					// The getter and the setter both pass NamedDestinationFactory, so reads and
					// writes use the same factory.
					this.mEntryDests = base.GetDictElement<Element>(am.bkj(1512990932), false, ElementFactories.NamedDestinationFactory);
				}
				return this.mEntryDests;
			}
			set
			{
				this.mEntryDests = base.SetDictElement<Element>(am.bkj(1512990932), false, ElementFactories.NamedDestinationFactory, value);
			}
		}

		public ViewerPreferencesElement EntryViewerPreferences
		{
			get
			{
				if (this.mEntryViewerPreferences == null)
				{
					this.mEntryViewerPreferences = base.GetElement<ViewerPreferencesElement>(am.bkj(1512990908), false, null);
				}
				return this.mEntryViewerPreferences;
			}
			set
			{
				this.mEntryViewerPreferences = base.SetElement<ViewerPreferencesElement>(am.bkj(1512990908), false, null, value);
			}
		}

		public string EntryPageLayout
		{
			get
			{
				return this.GetName(am.bkj(1512991492));
			}
			set
			{
				this.SetName(am.bkj(1512991492), value);
			}
		}

		public string EntryPageMode
		{
			get
			{
				return this.GetName(am.bkj(1512990852));
			}
			set
			{
				this.SetName(am.bkj(1512990852), value);
			}
		}

		public OutlineElement EntryOutlines
		{
			get
			{
				if (this.mEntryOutlines == null)
				{
					// Outlines is the other single-element entry that passes true here, like
					// Pages.
					this.mEntryOutlines = base.GetElement<OutlineElement>(am.bkj(1512990871), true, null);
				}
				return this.mEntryOutlines;
			}
			set
			{
				this.mEntryOutlines = base.SetElement<OutlineElement>(am.bkj(1512990871), true, null, value);
			}
		}

		public ArrayElement<ThreadElement> EntryThreads
		{
			get
			{
				if (this.mEntryThreads == null)
				{
					// The first flag is true here, while the other array entries in this class
					// pass false for all three flags.
					this.mEntryThreads = base.GetArrayElement<ThreadElement>(am.bkj(1512991572), true, false, false, null);
				}
				return this.mEntryThreads;
			}
			set
			{
				this.mEntryThreads = base.SetArrayElement<ThreadElement>(am.bkj(1512991572), true, false, false, null, value);
			}
		}

		public Element EntryOpenAction
		{
			get
			{
				// The entry can hold two kinds of wrapper, so the getter inspects the value first.
				// A resolved dictionary containing the tested key is wrapped as an ActionElement;
				// anything else, such as a dictionary without that key or a non-dictionary value,
				// is wrapped as a DestinationElement.
				if (this.mEntryOpenAction == null)
				{
					Atom atom = this.DictAtom[am.bkj(1512991509)];
					// The raw atom is passed through Host.Resolve, and the type test uses the
					// result, not the raw atom.
					Atom atom2 = this.Host.Resolve(atom);
					// When resolution gives null, nothing is cached, so the lookup repeats on
					// every call until the entry exists.
					if (atom2 != null)
					{
						if (atom2 is DictAtom && ((DictAtom)atom2)[am.bkj(1512988249)] != null)
						{
							this.mEntryOpenAction = base.GetElement<ActionElement>(am.bkj(1512991509), false, ElementFactories.AutodetectFactory);
						}
						else
						{
							this.mEntryOpenAction = base.GetElement<DestinationElement>(am.bkj(1512991509), false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return this.mEntryOpenAction;
			}
			set
			{
				// The setter dispatches on the runtime type so that SetElement gets the matching
				// type argument. Other Element types are stored as plain Element. Null clears the
				// entry and passes no factory.
				if (value is ActionElement)
				{
					this.mEntryOpenAction = base.SetElement<ActionElement>(am.bkj(1512991509), false, ElementFactories.AutodetectFactory, value as ActionElement);
				}
				else if (value is DestinationElement)
				{
					this.mEntryOpenAction = base.SetElement<DestinationElement>(am.bkj(1512991509), false, ElementFactories.AutodetectFactory, value as DestinationElement);
				}
				else if (value != null)
				{
					this.mEntryOpenAction = base.SetElement<Element>(am.bkj(1512991509), false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					this.mEntryOpenAction = base.SetElement<Element>(am.bkj(1512991509), false, null, null);
				}
			}
		}

		public DocumentCatalogAdditionalActionsElement EntryAA
		{
			get
			{
				if (this.mEntryAA == null)
				{
					this.mEntryAA = base.GetElement<DocumentCatalogAdditionalActionsElement>(am.bkj(1512990803), false, null);
				}
				return this.mEntryAA;
			}
			set
			{
				this.mEntryAA = base.SetElement<DocumentCatalogAdditionalActionsElement>(am.bkj(1512990803), false, null, value);
			}
		}

		public CatalogUriElement EntryURI
		{
			get
			{
				if (this.mEntryURI == null)
				{
					this.mEntryURI = base.GetElement<CatalogUriElement>(am.bkj(1512993118), false, null);
				}
				return this.mEntryURI;
			}
			set
			{
				this.mEntryURI = base.SetElement<CatalogUriElement>(am.bkj(1512993118), false, null, value);
			}
		}

		public InteractiveFormElement EntryAcroForm
		{
			get
			{
				if (this.mEntryAcroForm == null)
				{
					this.mEntryAcroForm = base.GetElement<InteractiveFormElement>(am.bkj(1512990822), false, null);
				}
				return this.mEntryAcroForm;
			}
			set
			{
				this.mEntryAcroForm = base.SetElement<InteractiveFormElement>(am.bkj(1512990822), false, null, value);
			}
		}

		public StructureTreeRootElement EntryStructTreeRoot
		{
			get
			{
				if (this.mEntryStructTreeRoot == null)
				{
					this.mEntryStructTreeRoot = base.GetElement<StructureTreeRootElement>(am.bkj(1512990780), false, null);
				}
				return this.mEntryStructTreeRoot;
			}
			set
			{
				this.mEntryStructTreeRoot = base.SetElement<StructureTreeRootElement>(am.bkj(1512990780), false, null, value);
			}
		}

		public MarkInformationElement EntryMarkInfo
		{
			get
			{
				if (this.mEntryMarkInfo == null)
				{
					this.mEntryMarkInfo = base.GetElement<MarkInformationElement>(am.bkj(1512990784), false, null);
				}
				return this.mEntryMarkInfo;
			}
			set
			{
				this.mEntryMarkInfo = base.SetElement<MarkInformationElement>(am.bkj(1512990784), false, null, value);
			}
		}

		public string EntryLang
		{
			get
			{
				// Lang is read and written as a string through GetString and SetString, not as a
				// name, and it is not cached.
				return this.GetString(am.bkj(1512994795));
			}
			set
			{
				this.SetString(am.bkj(1512994795), value);
			}
		}

		public WebCaptureInformationElement EntrySpiderInfo
		{
			get
			{
				if (this.mEntrySpiderInfo == null)
				{
					this.mEntrySpiderInfo = base.GetElement<WebCaptureInformationElement>(am.bkj(1512990970), false, null);
				}
				return this.mEntrySpiderInfo;
			}
			set
			{
				this.mEntrySpiderInfo = base.SetElement<WebCaptureInformationElement>(am.bkj(1512990970), false, null, value);
			}
		}

		public ArrayElement<OutputIntentElement> EntryOutputIntents
		{
			get
			{
				if (this.mEntryOutputIntents == null)
				{
					this.mEntryOutputIntents = base.GetArrayElement<OutputIntentElement>(am.bkj(1512991210), false, false, false, null);
				}
				return this.mEntryOutputIntents;
			}
			set
			{
				this.mEntryOutputIntents = base.SetArrayElement<OutputIntentElement>(am.bkj(1512991210), false, false, false, null, value);
			}
		}

		public Element EntryPieceInfo
		{
			get
			{
				if (this.mEntryPieceInfo == null)
				{
					// PieceInfo is exposed only as an untyped Element, so callers must cast or
					// inspect it themselves.
					this.mEntryPieceInfo = base.GetElement<Element>(am.bkj(1512991230), false, null);
				}
				return this.mEntryPieceInfo;
			}
			set
			{
				this.mEntryPieceInfo = base.SetElement<Element>(am.bkj(1512991230), false, null, value);
			}
		}

		public OptionalContentPropertiesElement EntryOCProperties
		{
			get
			{
				if (this.mEntryOCProperties == null)
				{
					this.mEntryOCProperties = base.GetElement<OptionalContentPropertiesElement>(am.bkj(1512991198), false, null);
				}
				return this.mEntryOCProperties;
			}
			set
			{
				this.mEntryOCProperties = base.SetElement<OptionalContentPropertiesElement>(am.bkj(1512991198), false, null, value);
			}
		}

		public PermissionsElement EntryPerms
		{
			get
			{
				if (this.mEntryPerms == null)
				{
					this.mEntryPerms = base.GetElement<PermissionsElement>(am.bkj(1512990936), false, null);
				}
				return this.mEntryPerms;
			}
			set
			{
				this.mEntryPerms = base.SetElement<PermissionsElement>(am.bkj(1512990936), false, null, value);
			}
		}

		public Element EntryLegal
		{
			get
			{
				if (this.mEntryLegal == null)
				{
					// Legal, like PieceInfo, is handled as a plain Element with no factory.
					this.mEntryLegal = base.GetElement<Element>(am.bkj(1512990880), false, null);
				}
				return this.mEntryLegal;
			}
			set
			{
				this.mEntryLegal = base.SetElement<Element>(am.bkj(1512990880), false, null, value);
			}
		}

		public ArrayElement<RequirementElement> EntryRequirements
		{
			get
			{
				if (this.mEntryRequirements == null)
				{
					this.mEntryRequirements = base.GetArrayElement<RequirementElement>(am.bkj(1512991149), false, false, false, null);
				}
				return this.mEntryRequirements;
			}
			set
			{
				this.mEntryRequirements = base.SetArrayElement<RequirementElement>(am.bkj(1512991149), false, false, false, null, value);
			}
		}

		public CollectionElement EntryCollection
		{
			get
			{
				if (this.mEntryCollection == null)
				{
					this.mEntryCollection = base.GetElement<CollectionElement>(am.bkj(1512990923), false, null);
				}
				return this.mEntryCollection;
			}
			set
			{
				this.mEntryCollection = base.SetElement<CollectionElement>(am.bkj(1512990923), false, null, value);
			}
		}

		public bool? EntryNeedsRendering
		{
			get
			{
				// Returns bool? and passes GetBool's result through unchanged; like the other
				// scalar entries, it has no cache.
				return this.GetBool(am.bkj(1512990721));
			}
			set
			{
				this.SetBool(am.bkj(1512990721), value);
			}
		}

		public DocumentSecurityStoreElement EntryDSS
		{
			get
			{
				if (this.mEntryDSS == null)
				{
					this.mEntryDSS = base.GetElement<DocumentSecurityStoreElement>(am.bkj(1512990760), false, null);
				}
				return this.mEntryDSS;
			}
			set
			{
				this.mEntryDSS = base.SetElement<DocumentSecurityStoreElement>(am.bkj(1512990760), false, null, value);
			}
		}

		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				if (this.mEntryAF == null)
				{
					// The getter and the setter both use FileSpecificationFactory for the array
					// items.
					this.mEntryAF = base.GetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, false, ElementFactories.FileSpecificationFactory);
				}
				return this.mEntryAF;
			}
			set
			{
				this.mEntryAF = base.SetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		public DocumentPartRootElement EntryDPartRoot
		{
			get
			{
				if (this.mEntryDPartRoot == null)
				{
					// Document part roots follow the usual lazy pattern with no factory.
					this.mEntryDPartRoot = base.GetElement<DocumentPartRootElement>(am.bkj(1512991182), false, null);
				}
				return this.mEntryDPartRoot;
			}
			set
			{
				this.mEntryDPartRoot = base.SetElement<DocumentPartRootElement>(am.bkj(1512991182), false, null, value);
			}
		}

		public FDFElement EntryFDF
		{
			get
			{
				if (this.mEntryFDF == null)
				{
					// This is the last cached entry; any entry added after it needs a field below
					// and a reset in ClearCache.
					this.mEntryFDF = base.GetElement<FDFElement>(am.bkj(1512990758), false, null);
				}
				return this.mEntryFDF;
			}
			set
			{
				this.mEntryFDF = base.SetElement<FDFElement>(am.bkj(1512990758), false, null, value);
			}
		}

		/// <summary>
		/// Drops every cached wrapper after the base clears its own state, so each typed getter
		/// reads the dictionary again on next use. A cached field that is not reset here would keep
		/// returning its old wrapper after the underlying dictionary changes.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryExtensions = null;
			this.mEntryPages = null;
			this.mEntryPageLabels = null;
			this.mEntryNames = null;
			this.mEntryDests = null;
			this.mEntryViewerPreferences = null;
			this.mEntryOutlines = null;
			this.mEntryThreads = null;
			this.mEntryOpenAction = null;
			this.mEntryAA = null;
			this.mEntryURI = null;
			this.mEntryAcroForm = null;
			this.mEntryStructTreeRoot = null;
			this.mEntryMarkInfo = null;
			this.mEntrySpiderInfo = null;
			this.mEntryOutputIntents = null;
			this.mEntryPieceInfo = null;
			this.mEntryOCProperties = null;
			this.mEntryPerms = null;
			this.mEntryLegal = null;
			this.mEntryRequirements = null;
			this.mEntryCollection = null;
			this.mEntryDSS = null;
			this.mEntryAF = null;
			this.mEntryDPartRoot = null;
			this.mEntryFDF = null;
		}

		/// <summary>
		/// These fields back the typed entry properties: each is filled lazily by its getter,
		/// replaced by its setter and reset by ClearCache. They are hidden from the debugger, so
		/// debugger views list the properties instead.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ExtensionsElement mEntryExtensions;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageTreeNodeElement mEntryPages;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NumberTreeNodeElement<PageLabelElement> mEntryPageLabels;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameDictionaryElement mEntryNames;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DictElement<Element> mEntryDests;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ViewerPreferencesElement mEntryViewerPreferences;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineElement mEntryOutlines;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ThreadElement> mEntryThreads;

		/// <summary>
		/// Typed as Element because the OpenAction getter stores either an ActionElement or a
		/// DestinationElement here.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryOpenAction;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentCatalogAdditionalActionsElement mEntryAA;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CatalogUriElement mEntryURI;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected InteractiveFormElement mEntryAcroForm;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StructureTreeRootElement mEntryStructTreeRoot;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MarkInformationElement mEntryMarkInfo;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected WebCaptureInformationElement mEntrySpiderInfo;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OutputIntentElement> mEntryOutputIntents;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryPieceInfo;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentPropertiesElement mEntryOCProperties;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PermissionsElement mEntryPerms;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryLegal;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RequirementElement> mEntryRequirements;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CollectionElement mEntryCollection;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentSecurityStoreElement mEntryDSS;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartRootElement mEntryDPartRoot;

		/// <summary>
		/// This cache is reset in ClearCache along with all the fields above.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FDFElement mEntryFDF;
	}
}
