/*
 * Wraps a dictionary with a type name, a binding name, a material name, a cue point array and two
 * entries that may hold either a string or a stream. For those two mixed entries, the getters
 * resolve the raw value through the host to choose between a plain Element over the atom and a
 * StreamElement. Their setters pick storage arguments by the kind of value given. Child elements
 * are cached in fields until ClearCache. Validate checks each key in turn and recurses into the
 * mixed entries and into every non-null cue point.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{

	public class RichMediaParamsElement : WebAlvetor.ABCpdf11.Elements.Element
	{
		/// <summary>
		/// Holds either a plain Element over a string atom or a StreamElement. It stays null until
		/// the key is found.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.ABCpdf11.Elements.Element mEntryFlashVars;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.ABCpdf11.Elements.ArrayElement<WebAlvetor.ABCpdf11.Elements.CuePointElement> mEntryCuePoints;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected WebAlvetor.ABCpdf11.Elements.Element mEntrySettings;

		public RichMediaParamsElement()
		{
		}

		public RichMediaParamsElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(StringTable.Get(1512992882));
			}
			return;
		}

		public RichMediaParamsElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(StringTable.Get(1512992830));
			}
			return;
		}

		public RichMediaParamsElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default) : this()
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

		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && ((Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom) != false);
		}

		public override object Clone()
		{
			return WebAlvetor.ABCpdf11.Elements.Element.Clone<WebAlvetor.ABCpdf11.Elements.RichMediaParamsElement>(this, Indirect);
		}

		// For internal ABCpdf use only
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the key read by EntryType is appended to the base list.
			entries.AddRange(new string[] {
				StringTable.Get(1512978064)
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// For example, a key that matches none of the comparisons below falls through and
			// returns the base's zero value.
			if (version != 0)
			{
				return version;
			}
			// Every key here needs PDF 1.7 extension level 3.
			if (!(entry == StringTable.Get(1512978064)))
			{
				if (entry != StringTable.Get(1513020567))
				{
					if (entry != StringTable.Get(1513020519))
					{
						if (entry != StringTable.Get(1513020606))
						{
							if (entry != StringTable.Get(1513020529))
							{
								if (entry != StringTable.Get(1513020548))
								{
									return version;
								}
								version = PDFVersion.PDF17Extension3;
								return version;
							}
							version = PDFVersion.PDF17Extension3;
							return version;
						}
						version = PDFVersion.PDF17Extension3;
						return version;
					}
					version = PDFVersion.PDF17Extension3;
					return version;
				}
				version = PDFVersion.PDF17Extension3;
				return version;
			}
			version = PDFVersion.PDF17Extension3;
			return version;
		}

		public override void Validate(WebAlvetor.ABCpdf11.Validation validation)
		{
			Element entryFlashVars;
			string entryBinding;
			ArrayElement<CuePointElement> entryCuePoints;
			Element entrySettings;

			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Get(1512978064));
				string entryType = EntryType;
				if ((entryType != StringTable.Get(1513009820)) && (entryType != null))
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(StringTable.Get(1513020567));
				entryFlashVars = EntryFlashVars;
				if (((entryFlashVars != null) && ((entryFlashVars.Atom is WebAlvetor.ABCpdf11.Atoms.StringAtom) != false)) && (((WebAlvetor.ABCpdf11.Atoms.StringAtom)entryFlashVars.Atom).Text != null))
				{
				}
				// FlashVars is validated in either of its two forms, string-backed or stream.
				if (((entryFlashVars != null) && (entryFlashVars != null)))
				{
					entryFlashVars.Validate(validation);
				}
				validation.Start(StringTable.Get(1513020519));
				entryBinding = EntryBinding;
				// An absent binding passes. A present name outside the four allowed values is
				// reported.
				if ((entryBinding != StringTable.Get(1512991603)) && (entryBinding != StringTable.Get(1513020481)) && (entryBinding != StringTable.Get(1512992560)) && (entryBinding != StringTable.Get(1513020502)) && (entryBinding != null))
				{
					validation.ReportIncorrectEntryValue(entryBinding);
				}
				validation.Start(StringTable.Get(1513020606));
				// The material name is read under its key but not checked. An exception from the
				// read goes to the catch below.
				string entryBindingMaterialName = EntryBindingMaterialName;
				validation.Start(StringTable.Get(1513020529));
				entryCuePoints = EntryCuePoints;
				if ((entryCuePoints != null))
				{
					int count;
					int i;
					CuePointElement item;
					// Count is taken once, so the loop covers the items present when it starts.
					count = entryCuePoints.Count;
					try
					{
						// The getter just filled mEntryCuePoints, so it is the same list as
						// entryCuePoints. Its context is set for the loop and cleared in the inner
						// finally even if an item throws.
						mEntryCuePoints.ValidationContext = ValidationContext;
						i = 0;
						while (i < count)
						{ 
							item = entryCuePoints[i];
							// Null items are skipped without a report.
							if ((item != null))
							{
								item.Validate(validation);
							}
							i = i + 1;
						}
					}
					finally
					{
						mEntryCuePoints.ValidationContext = null;
					}
				}
				validation.Start(StringTable.Get(1513020548));
				entrySettings = EntrySettings;
				if (((entrySettings != null) && ((entrySettings.Atom is WebAlvetor.ABCpdf11.Atoms.StringAtom) != false)) && (((WebAlvetor.ABCpdf11.Atoms.StringAtom)entrySettings.Atom).Text != null))
				{
				}
				if (((entrySettings != null) && (entrySettings != null)))
				{
					// Settings, like FlashVars, is validated in either form.
					entrySettings.Validate(validation);
				}
				return;
			}
			catch (System.Exception e)
			{
				validation.ReportException(this, e);
				return;
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType
		{
			get
			{
				return GetName(StringTable.Get(1512978064));
			}
			set
			{
				SetName(StringTable.Get(1512978064), value);
			}
		}

		public Element EntryFlashVars
		{
			get
			{
				Atoms.Atom atom;
				Atoms.Atom atom2;

				if ((mEntryFlashVars == null))
				{
					// The raw entry may be a reference. It is resolved only to decide which
					// wrapper to build.
					atom = DictAtom[StringTable.Get(1513020567)];
					atom2 = Host.Resolve(atom);
					// An absent key resolves to null. The cache then stays null and the next read
					// looks again.
					if ((atom2 != null))
					{
						if ((atom2 is Atoms.StringAtom))
						{
							// The plain Element wraps the unresolved atom, so a string reached
							// through a reference keeps its reference.
							mEntryFlashVars = new Element(atom, Host);
						}
						else
						{
							// Any value that is not a string is fetched as a stream element, with
							// true and no factory.
							mEntryFlashVars = GetElement<StreamElement>(StringTable.Get(1513020567), true, null);
						}
					}
				}
				return mEntryFlashVars;
			}
			set
			{
				// Storage depends on the value's kind. A string atom is stored with false and the
				// autodetect factory, a StreamElement with true and no factory, and any other
				// element with true and the autodetect factory.
				if (((value != null) && ((value.Atom is WebAlvetor.ABCpdf11.Atoms.StringAtom) != false)))
				{
					mEntryFlashVars = SetElement<Element>(StringTable.Get(1513020567), false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					if ((value is StreamElement))
					{
						mEntryFlashVars = SetElement<StreamElement>(StringTable.Get(1513020567), true, null, value as StreamElement);
					}
					else
					{
						if ((value != null))
						{
							mEntryFlashVars = SetElement<Element>(StringTable.Get(1513020567), true, ElementFactories.AutodetectFactory, value);
						}
						else
						{
							// A null value goes through SetElement with no factory, and the cache
							// takes its result.
							mEntryFlashVars = SetElement<Element>(StringTable.Get(1513020567), false, null, null);
						}
					}
				}
			}
		}

		public string EntryBinding
		{
			get
			{
				return GetName(StringTable.Get(1513020519));
			}
			set
			{
				SetName(StringTable.Get(1513020519), value);
			}
		}

		public string EntryBindingMaterialName
		{
			get
			{
				return GetString(StringTable.Get(1513020606));
			}
			set
			{
				SetString(StringTable.Get(1513020606), value);
			}
		}

		public ArrayElement<WebAlvetor.ABCpdf11.Elements.CuePointElement> EntryCuePoints
		{
			get
			{
				if ((mEntryCuePoints == null))
				{
					// All three flags are false and no factory is given. The result is cached
					// until ClearCache.
					mEntryCuePoints = GetArrayElement<WebAlvetor.ABCpdf11.Elements.CuePointElement>(StringTable.Get(1513020529), false, false, false, (WebAlvetor.ABCpdf11.Elements.Element.Factory) null);
				}
				return mEntryCuePoints;
			}
			set
			{
				mEntryCuePoints = SetArrayElement<WebAlvetor.ABCpdf11.Elements.CuePointElement>(StringTable.Get(1513020529), false, false, false, (WebAlvetor.ABCpdf11.Elements.Element.Factory) null, value);
			}
		}

		public Element EntrySettings
		{
			get
			{
				Atoms.Atom atom;
				Atoms.Atom atom2;

				if ((mEntrySettings == null))
				{
					// Same resolve-then-choose steps as EntryFlashVars, applied to the settings
					// key.
					atom = DictAtom[StringTable.Get(1513020548)];
					atom2 = Host.Resolve(atom);
					if ((atom2 != null))
					{
						if ((atom2 is Atoms.StringAtom))
						{
							mEntrySettings = new Element(atom, Host);
						}
						else
						{
							mEntrySettings = GetElement<StreamElement>(StringTable.Get(1513020548), true, null);
						}
					}
				}
				return mEntrySettings;
			}
			set
			{
				// Same three-way storage choice as the EntryFlashVars setter.
				if (((value != null) && ((value.Atom is WebAlvetor.ABCpdf11.Atoms.StringAtom) != false)))
				{
					mEntrySettings = SetElement<Element>(StringTable.Get(1513020548), false, ElementFactories.AutodetectFactory, value);
				}
				else
				{
					if ((value is StreamElement))
					{
						mEntrySettings = SetElement<StreamElement>(StringTable.Get(1513020548), true, null, value as StreamElement);
					}
					else
					{
						if ((value != null))
						{
							mEntrySettings = SetElement<Element>(StringTable.Get(1513020548), true, ElementFactories.AutodetectFactory, value);
						}
						else
						{
							mEntrySettings = SetElement<Element>(StringTable.Get(1513020548), false, null, null);
						}
					}
				}
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing all three caches makes the next read of each property go back to the
			// dictionary.
			mEntryFlashVars = null;
			mEntryCuePoints = null;
			mEntrySettings = null;
		}
	}
}
