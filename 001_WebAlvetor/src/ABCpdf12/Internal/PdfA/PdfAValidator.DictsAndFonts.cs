/*
 * Checks PDF/A dictionaries against their DictDef definitions and adds further checks for Type 1
 * and TrueType fonts. ValidateDict first runs any constraints. It then ties stream-typed
 * dictionaries to their resource chains and records page data in format.Context. Next it walks the
 * defined entries, taking and giving inherited values through the tree scope, and checks any extra
 * keys against KeyDef and MappedDef. Last, it hands the dictionary to a per-type custom validator.
 * The two font validators use HasStandardEncoding and WidthsMatchEmbeddedFont, record
 * clause-tagged errors through format, and report failure only through their return value.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Internal.Render;
using WebAlvetor.ABCpdf12.Internal.SdxCommon;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	internal partial class PdfAValidator : PdfValidator
	{
		/// <summary>
		/// Returns false if any check fails; errors are recorded on format as they are found. Most
		/// failures only clear valid, so later entries are still checked and reported. Early
		/// returns happen only for a null dict, a stream mismatch, or an item whose result flags
		/// contain AbortIfInvalid. dictObject is null for a direct dictionary, and parentObject is
		/// then used as the owner.
		/// </summary>
		private bool ValidateDict(FormatObjectDef<DictDef> format, PdfAClause clause, DictAtom dict, ValidationObject dictObject, ValidationObject parentObject)
		{
			// A null dict means the value was not a dictionary, so only a type error is reported.
			if (dict == null)
			{
				format.AddTypeError(this, clause);
				return false;
			}
			DictDef dictDef = format.Def;
			Atom resolved = null;
			ValidationObject owner;
			// If fyy returns true for the Constraints, the dictionary is accepted at once,
			// skipping item checks and custom validation.
			if (dictDef.Constraints != null)
			{
				string constraintError = null;
				if (fyy<DictDef, wv>(format, clause, new wv(null), ref constraintError, dictDef.Constraints, true))
				{
					return true;
				}
			}
			bool valid = true;
			// The generic stream definition needs the dictionary to belong to an indirect
			// StreamObject; a direct dictionary or a non-stream object fails, with the
			// definition's type name in the message.
			if (dictDef == PdfAObjectDefinitions.StreamDef)
			{
				if (dictObject == null || !(dictObject.Object is StreamObject))
				{
					format.AddErrorFormat(this, clause, fyw(ae.amy(-1438713839), new object[]
					{
						dictDef.TypeName
					}));
					return false;
				}
				this.fyw(dictObject);
			}
			else if ((dictDef.DictFlags & DictFlags.StreamMask) != 0)
			{
				// With no indirect object, there is no stream to check, so the error names the
				// generic stream type.
				if (dictObject == null)
				{
					format.AddErrorFormat(this, clause, fyw(ae.amy(-1438713839), new object[]
					{
						PdfAObjectDefinitions.StreamDef.TypeName
					}));
					valid = false;
				}
				else
				{
					dictObject.AddContext(new ValidationContext(PdfAObjectDefinitions.StreamDef, dict));
					EnqueueValidation(dictObject);
					// Content streams use the page's resources as they are. Form XObjects and
					// transparency groups add their own resources entry first when it resolves.
					// Type 3 glyph descriptions use the font's resources if any were recorded,
					// otherwise the page's. Tiling patterns never use the page's resources.
					switch (dictDef.Type)
					{
						case PdfObjectType.ContentStream:
							this.fyw(dictDef, dictObject, format.Context.PageId, format.Context.PageResourcesObject, format.Context.PageResourcesPath, (format.Context.PageResources as DictAtom), PdfColorProcessing.Color);
							break;
						case PdfObjectType.FormXObject:
						{
							Atom formResources = Resolve(dict[ae.amy(-1438950921)], dictObject);
							if (PdfValidator.IsNullResolved(formResources))
							{
								this.fyw(dictDef, dictObject, format.Context.PageId, format.Context.PageResourcesObject, format.Context.PageResourcesPath, (format.Context.PageResources as DictAtom), PdfColorProcessing.Color);
							}
							else
							{
								dictObject.MakeResourcesLists(true);
								dictObject.ResourcesList.Add(formResources);
								this.fyw(dictDef, dictObject, format.Context.PageId, format.Context.PageResourcesObject, format.Context.PageResourcesPath, (format.Context.PageResources as DictAtom), PdfColorProcessing.Color);
							}
							break;
						}
						case PdfObjectType.AlphaTransparencyGroupXObject:
						case PdfObjectType.LuminosityTransparencyGroupXObject:
						{
							Atom groupResources = Resolve(dict[ae.amy(-1438950921)], dictObject);
							if (!PdfValidator.IsNullResolved(groupResources))
							{
								dictObject.MakeResourcesLists(true);
								dictObject.ResourcesList.Add(groupResources);
							}
							// Transparency groups pass page id 0, and the group type picks alpha
							// or luminosity colour processing.
							this.fyw(dictDef, dictObject, 0, format.Context.PageResourcesObject, format.Context.PageResourcesPath, (format.Context.PageResources as DictAtom), (dictDef.Type == PdfObjectType.AlphaTransparencyGroupXObject) ? PdfColorProcessing.Alpha : PdfColorProcessing.Luminosity);
							break;
						}
						case PdfObjectType.Type3GlyphDescription:
							if (PdfValidator.IsNullResolved(format.Context.Type3FontResources))
							{
								this.fyw(dictDef, dictObject, 0, format.Context.PageResourcesObject, format.Context.PageResourcesPath, (format.Context.PageResources as DictAtom), PdfColorProcessing.None);
							}
							else
							{
								dictObject.MakeResourcesLists(false);
								dictObject.ResourcesList.Add(format.Context.Type3FontResources);
								this.fyw(dictDef, dictObject, 0, format.Context.Type3FontResourcesObject, format.Context.Type3FontResourcesPath, (format.Context.Type3FontResources as DictAtom), PdfColorProcessing.None);
							}
							break;
						case PdfObjectType.TilingPattern:
						{
							dictObject.MakeResourcesLists(true);
							Atom patternResources = Resolve(dict[ae.amy(-1438950921)], dictObject);
							// When the pattern has no resources entry, _cache.EmptyResources is
							// added, so the list is never empty.
							dictObject.ResourcesList.Add((!PdfValidator.IsNullResolved(patternResources)) ? patternResources : _cache.EmptyResources);
							this.fyw(dictDef, dictObject, 0, (IndirectObject)null, (string)null, (DictAtom)null, PdfColorProcessing.Color);
							break;
						}
					}
				}
			}
			// Page-tree nodes are marked resources-independent. The first Page reached sets
			// PageId; 0 means unset. Later content streams under that context then pass this
			// page's ID.
			switch (dictDef.Type)
			{
				case PdfObjectType.Pages:
				case PdfObjectType.Page:
				case PdfObjectType.Template:
				case PdfObjectType.NamedPage:
					if (dictObject != null)
					{
						dictObject.SetResourcesIndependent();
						if (dictDef.Type == PdfObjectType.Page && format.Context.PageId == 0)
						{
							format.Context.PageId = dictObject.Object.ID;
						}
					}
					break;
			}
			KeyValuePair<string, ItemDef>[] itemDefs = dictDef.ItemDefs;
			// Entries are walked when there are fixed item definitions, or when key rules exist
			// and the dictionary has at least one key. An empty dictionary with only key rules has
			// nothing to check.
			if (itemDefs != null || ((dictDef.KeyDef != null || dictDef.MappedDef != null) && dict.Count > 0))
			{
				FormatObjectDef<ObjectDef> formatObjectDef = format.ToDef();
				if (dictDef.Signals != null)
				{
					// Each signal is tested against this dictionary and recorded on the owner when
					// it fires. When Unoperate(signalled) is true and the signal's Def is an
					// ItemRef, the dictionary is also validated as that referenced type. This is
					// queued for indirect objects, or run at once under a fresh child context for
					// direct ones.
					for (int i = 0; i < dictDef.Signals.Length; i++)
					{
						DefSignal signal = dictDef.Signals[i];
						bool signalled = this.fyw(format.Context, format.Object, dict, dictObject, parentObject, signal);
						if (signalled)
						{
							this.fyw(format.Context, dictObject ?? parentObject, (Signal)signal);
						}
						ItemRef itemRef = signal.Unoperate(signalled) ? (signal.Def as ItemRef) : null;
						if (itemRef != null)
						{
							ValidationContext validationContext = new ValidationContext(PdfAObjectDefinitions.GetDef(itemRef.Type), dict);
							if (dictObject != null)
							{
								dictObject.AddContext(validationContext);
								EnqueueValidation(dictObject);
							}
							else
							{
								validationContext.SetDirectParent(format.Context);
								if (!this.ValidateObject(new FormatObjectDef<ObjectDef>(ref formatObjectDef, validationContext), PdfAClause.None, dict, dictObject, dictObject ?? parentObject))
								{
									valid = false;
								}
								// The context made for immediate validation is completed here,
								// because it is not queued anywhere.
								validationContext.Complete();
							}
						}
					}
				}
				// When treeScope is null, items flagged TreeChildInherited, TreeChildInheritedOnly
				// or TreeInherited are not validated.
				TreeScope treeScope = format.Context.TreeScope;
				// presentCount counts defined keys present in dict. For example, 5 keys of which 3
				// are defined gives presentCount 3, so the other 2 go to the KeyDef/MappedDef pass
				// below.
				int presentCount = 0;
				if (itemDefs != null)
				{
					FormatObjectDef<ObjectDef> itemFormat = formatObjectDef;
					owner = (dictObject ?? parentObject);
					for (int j = 0; j < itemDefs.Length; j++)
					{
						string key = itemDefs[j].Key;
						ItemDef value = itemDefs[j].Value;
						ItemFlags inheritFlags = value.Flags & ItemFlags.TreeInherited;
						// The tree scope is cloned at most once per dictionary: after the first
						// clone, itemFormat.Context no longer equals the original context. Later
						// tree-child items reuse that clone, and the abort path completes it.
						if (treeScope != null && itemFormat.Context == formatObjectDef.Context)
						{
							if (inheritFlags == ItemFlags.TreeChildInherited || inheritFlags == ItemFlags.TreeChildInheritedOnly || (value.Flags & ItemFlags.IsTreeChild) != 0)
							{
								itemFormat = new FormatObjectDef<ObjectDef>(formatObjectDef.Def, formatObjectDef.Object, formatObjectDef.Context.CloneTreeScope(), formatObjectDef.Format, formatObjectDef.FormatArg);
							}
						}
						Atom entry = dict[key];
						if (entry != null)
						{
							presentCount++;
						}
						// entryResolved stops the page and Type 3 step from resolving the entry
						// again. located marks that holder, and where needed indirectName, are
						// already set. holder and indirectName tell where the value came from.
						bool entryResolved = false;
						bool located = false;
						bool resolveFlag = false;
						ValidationObject entryObject = null;
						IndirectObject holder = null;
						string indirectName = null;
						bool validateEntry = true;
						// TreeChildInherited stores an own value in the scope for descendants;
						// with no own value, it takes the inherited one and validates that.
						// TreeChildInheritedOnly is never validated here; it only stores a present
						// value. TreeInherited takes a missing value from the scope but does not
						// store its own.
						switch (inheritFlags)
						{
							case ItemFlags.TreeChildInherited:
								if (treeScope == null)
								{
									validateEntry = false;
								}
								else
								{
									entryResolved = true;
									entryObject = ResolveObj(entry, owner, out resolved, ref resolveFlag);
									// A resolved validation object supplies its atom. Otherwise
									// SanitizeNullResolved normalises the direct result, so a
									// null-like value counts as missing.
									resolved = ((entryObject != null) ? entryObject.Atom : PdfValidator.SanitizeNullResolved(resolved));
									if (resolved == null)
									{
										// entry is overwritten too, so the item check below sees
										// the ancestor's value, or null when no ancestor set one.
										entry = (resolved = treeScope.GetInherited(key, out holder, out indirectName, out entryObject));
									}
									else
									{
										if (entryObject != null)
										{
											holder = entryObject.Object;
										}
										else
										{
											holder = itemFormat.Object;
											// For a direct value, the holder is the enclosing
											// object and indirectName comes from fyx for this key.
											indirectName = this.fyx<ObjectDef>(ref itemFormat, key);
										}
										itemFormat.Context.TreeScope.SetInherited(key, resolved, holder, indirectName, entryObject);
									}
									located = true;
								}
								break;
							case ItemFlags.TreeChildInheritedOnly:
								validateEntry = false;
								if (treeScope != null)
								{
									entryResolved = true;
									// Only a value that resolves is stored; an absent value leaves
									// the scope unchanged.
									entryObject = ResolveObj(entry, owner, out resolved, ref resolveFlag);
									resolved = ((entryObject != null) ? entryObject.Atom : PdfValidator.SanitizeNullResolved(resolved));
									if (entryObject != null)
									{
										holder = entryObject.Object;
										located = true;
									}
									else
									{
										holder = itemFormat.Object;
										if (resolved != null)
										{
											indirectName = this.fyx<ObjectDef>(ref itemFormat, key);
											located = true;
										}
									}
									if (resolved != null)
									{
										itemFormat.Context.TreeScope.SetInherited(key, resolved, holder, indirectName, entryObject);
									}
								}
								break;
							case ItemFlags.TreeInherited:
								if (treeScope == null)
								{
									validateEntry = false;
								}
								else
								{
									entryResolved = true;
									entryObject = ResolveObj(entry, owner, out resolved, ref resolveFlag);
									resolved = ((entryObject != null) ? entryObject.Atom : PdfValidator.SanitizeNullResolved(resolved));
									if (resolved == null)
									{
										entry = (resolved = treeScope.GetInherited(key, out holder, out indirectName, out entryObject));
										located = true;
									}
									else if (entryObject != null)
									{
										holder = entryObject.Object;
										located = true;
									}
									else
									{
										// A direct own value is validated as it is and is not
										// stored in the scope.
										holder = itemFormat.Object;
									}
								}
								break;
						}
						if (value.Signals != null)
						{
							// Only the first SkipValidationSignal whose Operate(!validateEntry) is
							// true is reported; the loop then stops.
							for (int k = 0; k < value.Signals.Length; k++)
							{
								SkipValidationSignal skipValidationSignal = value.Signals[k] as SkipValidationSignal;
								if (skipValidationSignal != null && skipValidationSignal.Operate(!validateEntry))
								{
									this.fyw(format.Context, dictObject ?? parentObject, (Signal)skipValidationSignal);
									break;
								}
							}
						}
						if (validateEntry)
						{
							switch (dictDef.Type)
							{
								case PdfObjectType.Pages:
								case PdfObjectType.Page:
								case PdfObjectType.Template:
								case PdfObjectType.NamedPage:
									// The resources entry of a page-tree node is resolved here
									// unless inheritance already did it. It is recorded in the
									// context and then added to the resource lists of both the
									// dictionary object and the entry object, using
									// _cache.EmptyResources when nothing resolves.
									if (key == ae.amy(-1438950921))
									{
										if (!entryResolved)
										{
											entryObject = ResolveObj(entry, owner, out resolved, ref resolveFlag);
											resolved = ((entryObject != null) ? entryObject.Atom : PdfValidator.SanitizeNullResolved(resolved));
											if (entryObject != null)
											{
												holder = entryObject.Object;
												located = true;
											}
											else
											{
												holder = itemFormat.Object;
											}
										}
										// When no object location was found, indirectName is built
										// from the key.
										if (!located)
										{
											located = true;
											indirectName = this.fyx<ObjectDef>(ref itemFormat, key);
										}
										// Stream dictionaries validated later under this context
										// read PageResources, PageResourcesObject and
										// PageResourcesPath from here.
										itemFormat.Context.SetPageResources(holder, indirectName, resolved);
										if (dictObject != null || entryObject != null)
										{
											Atom pageResources = PdfValidator.IsNullResolved(itemFormat.Context.PageResources) ? _cache.EmptyResources : itemFormat.Context.PageResources;
											if (dictObject != null)
											{
												dictObject.MakeResourcesLists(true);
												dictObject.PageResourcesList.Add(pageResources);
												dictObject.ResourcesList.Add(pageResources);
											}
											if (entryObject != null)
											{
												entryObject.MakeResourcesLists(true);
												entryObject.ResourcesList.Add(pageResources);
											}
										}
									}
									break;
								case PdfObjectType.Type3Font:
									// The font's resources are stored in the context, where the
									// Type3GlyphDescription branch above reads them for glyph
									// streams.
									if (key == ae.amy(-1438950921))
									{
										if (!entryResolved)
										{
											entryObject = ResolveObj(entry, owner, out resolved, ref resolveFlag);
											resolved = ((entryObject != null) ? entryObject.Atom : PdfValidator.SanitizeNullResolved(resolved));
											if (entryObject != null)
											{
												holder = entryObject.Object;
												located = true;
											}
											else
											{
												holder = itemFormat.Object;
											}
										}
										if (!located)
										{
											indirectName = this.fyx<ObjectDef>(ref itemFormat, key);
										}
										itemFormat.Context.SetType3FontResources(holder, indirectName, resolved);
									}
									break;
							}
							ItemFlags resultFlags;
							// Each item is checked with a DirectParent of (dict, key). A failure
							// clears valid; with AbortIfInvalid in the flags, it instead completes
							// any cloned context and returns false.
							if (!this.fyw(true, new FormatItemDef(ref itemFormat, key), value, entry, dictObject, parentObject, ref entryObject, format.Context, new DirectParent(dict, key, false), out resultFlags))
							{
								if ((resultFlags & ItemFlags.AbortIfInvalid) != 0)
								{
									if (itemFormat.Context != formatObjectDef.Context)
									{
										itemFormat.Context.Complete();
									}
									return false;
								}
								valid = false;
							}
						}
					}
				}
				if (dictDef.KeyDef != null || dictDef.MappedDef != null)
				{
					// Keys not in itemDefs are checked as names through KeyDef, with the format
					// argument a prefix string plus the key, and their values through MappedDef.
					// Defined keys are skipped by a linear search over itemDefs.
					if (dict.Count > presentCount)
					{
						// KeyDef.ObjectDef is cast to NameDef, so a KeyDef here must describe
						// names.
						NameDef nameDef = (dictDef.KeyDef == null) ? null : ((NameDef)dictDef.KeyDef.ObjectDef);
						foreach (KeyValuePair<string, Atom> pair in dict)
						{
							if (itemDefs != null)
							{
								bool known = false;
								for (int l = 0; l < itemDefs.Length; l++)
								{
									if (itemDefs[l].Key == pair.Key)
									{
										known = true;
										break;
									}
								}
								if (known)
								{
									continue;
								}
							}
							if (nameDef != null)
							{
								ValidationContext keyContext = format.Context.GetChild(nameDef, dictDef.KeyDef.Flags, pair.Value, false);
								if (!this.fyw(new FormatObjectDef<NameDef>(nameDef, format.Object, keyContext, format.EntryFormat, ae.amy(-1438713119) + pair.Key), clause, (NameAtom)null, pair.Key, (ValidationObject)null, dictObject ?? parentObject))
								{
									valid = false;
								}
								keyContext.Complete();
							}
							if (dictDef.MappedDef != null)
							{
								ValidationObject mappedObject = null;
								ItemFlags mappedFlags;
								if (!this.fyw(true, new FormatItemDef(ref formatObjectDef, pair.Key), dictDef.MappedDef, pair.Value, dictObject, parentObject, ref mappedObject, format.Context, new DirectParent(dict, pair.Key), out mappedFlags))
								{
									if ((mappedFlags & ItemFlags.AbortIfInvalid) != 0)
									{
										return false;
									}
									valid = false;
								}
							}
						}
					}
				}
			}
			// Custom checks run after the generic ones, even when those failed. Each failure only
			// clears valid.
			if ((dictDef.DictFlags & DictFlags.CustomValidate) != 0)
			{
				switch (dictDef.Type)
				{
					case PdfObjectType.Type1Font:
					case PdfObjectType.MMType1Font:
						if (!this.ValidateType1Font(ref format, dict, dictObject))
						{
							valid = false;
						}
						break;
					case PdfObjectType.TrueTypeFont:
						if (!this.ValidateTrueTypeFont(ref format, dict, dictObject))
						{
							valid = false;
						}
						break;
					case PdfObjectType.Type3Font:
						if (!this.fyy(ref format, dict, dictObject))
						{
							valid = false;
						}
						break;
					case PdfObjectType.CMap:
						if (!this.fyz(ref format, dict, dictObject))
						{
							valid = false;
						}
						break;
					case PdfObjectType.Type0Font:
						if (!this.fyx(ref format, dict))
						{
							valid = false;
						}
						break;
					case PdfObjectType.EmbeddedFile:
						if (!PdfAValidator.fza(ref format, dict, dictObject))
						{
							valid = false;
						}
						break;
				}
			}
			return valid;
		}

		/// <summary>
		/// Returns true in three cases. The encoding is a name that fyw accepts. Or it is a
		/// dictionary whose name entry passes fyw and whose array entry is missing or empty. Or,
		/// for Type1Font only, fyx accepts the font's name with any subset prefix removed. A
		/// dictionary with no name entry, or an encoding that is neither name nor dictionary, goes
		/// to the Type 1 name check.
		/// </summary>
		private bool HasStandardEncoding(ref FormatObjectDef<DictDef> format, DictAtom font)
		{
			Atom encoding = Resolve(font[ae.amy(-1438946909)], null);
			NameAtom nameAtom = encoding as NameAtom;
			if (nameAtom != null)
			{
				return this.fyw(nameAtom.Text);
			}
			DictAtom encodingDict = encoding as DictAtom;
			if (encodingDict != null)
			{
				nameAtom = (Resolve(encodingDict[ae.amy(-1438923315)], null) as NameAtom);
				if (nameAtom != null)
				{
					if (!this.fyw(nameAtom.Text))
					{
						return false;
					}
					ArrayAtom differences = Resolve(encodingDict[ae.amy(-1438923272)], null) as ArrayAtom;
					return differences == null || differences.Count <= 0;
				}
			}
			// MMType1 and TrueType fonts with no qualifying encoding are not standard.
			if (format.Def.Type != PdfObjectType.Type1Font)
			{
				return false;
			}
			nameAtom = Resolve(font[ae.amy(-1438973546)], null) as NameAtom;
			return nameAtom != null && this.fyx(ContentProcessor.GetNonSubsetFontName(nameAtom.Text));
		}

		/// <summary>
		/// Returns true when there is nothing to compare: no embedded stream, no widths array, a
		/// missing first or last code, or firstChar &gt; lastChar. Returns false when a code is
		/// outside 0..255, when widths is shorter than the range, or when the decoder reports fewer
		/// entries than the range. Example: firstChar 32 and lastChar 126 give 95, so widths needs
		/// at least 95 items and GetEmbeddedGlyphWidths must return at least 95.
		/// </summary>
		private bool WidthsMatchEmbeddedFont(ref FormatObjectDef<DictDef> format, DictAtom font, ValidationObject fontObject, DictAtom descriptor)
		{
			bool resolveFlag = false;
			ValidationObject validationObject;
			Atom fontFile;
			switch (format.Def.Type)
			{
				case PdfObjectType.Type1Font:
				case PdfObjectType.MMType1Font:
				{
					validationObject = ResolveObj(descriptor[ae.amy(-1438923256)], null, out fontFile, ref resolveFlag);
					break;
				}
				case PdfObjectType.TrueTypeFont:
				{
					validationObject = ResolveObj(descriptor[ae.amy(-1438923205)], null, out fontFile, ref resolveFlag);
					break;
				}
				default:
					return true;
			}
			// A non-null direct value under the type's font-file key is not an indirect object, so
			// nothing is checked. Only an absent value falls back to the alternate key.
			// resolveFlag is reset because ResolveObj takes it by ref.
			if (validationObject == null)
			{
				if (!PdfValidator.IsNullResolved(fontFile))
				{
					return true;
				}
				resolveFlag = false;
				validationObject = ResolveObj(descriptor[ae.amy(-1438947025)], null, out fontFile, ref resolveFlag);
				if (validationObject == null)
				{
					return true;
				}
			}
			if (!(validationObject.Object is StreamObject))
			{
				return true;
			}
			ArrayAtom widths = Resolve(font[ae.amy(-1438932817)], null) as ArrayAtom;
			int count = (widths == null) ? 0 : widths.Count;
			if (count <= 0)
			{
				return true;
			}
			NumAtom numAtom = Resolve(font[ae.amy(-1438932852)], null) as NumAtom;
			if (numAtom == null)
			{
				return true;
			}
			int firstChar = numAtom.Num;
			if (firstChar < 0 || firstChar >= 256)
			{
				return false;
			}
			numAtom = (Resolve(font[ae.amy(-1438932804)], null) as NumAtom);
			if (numAtom == null)
			{
				return true;
			}
			int lastChar = numAtom.Num;
			if (lastChar < 0 || lastChar >= 256)
			{
				return false;
			}
			if (firstChar > lastChar)
			{
				return true;
			}
			if (count < lastChar - firstChar + 1)
			{
				return false;
			}
			// The decoder gets the indirect font object when there is one. Otherwise it gets the
			// direct atom with the enclosing object's ID and the result of fyw.
			AtomOrObject atomOrObject = (fontObject == null) ? new AtomOrObject(font, format.Object.ID, this.fyw<DictDef>(ref format)) : new AtomOrObject(fontObject.Object);
			wl widthsReader = new wl();
			widthsReader.fzg = this;
			widthsReader.fzf = Marshal.SizeOf(typeof(int));
			widthsReader.fzh = widths;
			int expected = lastChar - firstChar + 1;
			// widthsReader holds this validator, the widths array and the size of int, and its fzi
			// is passed as the callback; the range is sent as one pair of codes.
			count = fyv.Page.GetEmbeddedGlyphWidths(fyv.FontDecoder, atomOrObject.FullNameBytes, atomOrObject.Object, atomOrObject.Atom, 1, new uint[]
			{
				(uint)firstChar,
				(uint)lastChar
			}, 1, new ManagedDelegate(widthsReader.fzi));
			return count >= expected;
		}

		/// <summary>
		/// Only PDF/A parts 1, 2 and 3 are checked. First come the descriptor checks: part 1 subset
		/// fonts need a char set, widths must match the embedded font, and the font file stream
		/// goes to fyw. At levels 1a, 2u and 3u, the font must then have the mapping entry, a
		/// standard encoding, an encoding name fyw accepts, or usable glyph names.
		/// </summary>
		private bool ValidateType1Font(ref FormatObjectDef<DictDef> format, DictAtom font, ValidationObject fontObject)
		{
			wn glyphNames = new wn();
			if (!this.IsPdfAPart2Or3 && !this.IsPdfAPart1)
			{
				return true;
			}
			bool result = true;
			DictAtom descriptor = Resolve(font[ae.amy(-1438947022)], null) as DictAtom;
			Atom charSet = null;
			if (descriptor != null)
			{
				charSet = Resolve(descriptor[ae.amy(-1438947158)], null);
				// Part 1 only: a descriptor with no char set is an error when FontNameIsSubset
				// reports a subset name.
				if (this.IsPdfAPart1 && PdfValidator.IsNullResolved(charSet))
				{
					NameAtom fontName = Resolve(descriptor[ae.amy(-1438922914)], null) as NameAtom;
					if (fontName != null && ContentProcessor.FontNameIsSubset(fontName.Text))
					{
						format.AddErrorFormat(this, PdfAClause.Part1_3_5, ae.amy(-1438713324));
						result = false;
					}
				}
				if (!this.WidthsMatchEmbeddedFont(ref format, font, fontObject, descriptor))
				{
					format.AddErrorFormat(this, this.IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_5 : PdfAClause.Part1_3_6, ae.amy(-1438713283));
					result = false;
				}
				bool resolveFlag = false;
				Atom fontFile;
				// As in WidthsMatchEmbeddedFont, the alternate font-file key is tried only when
				// the primary key gives nothing at all.
				ValidationObject fontFileObject = ResolveObj(descriptor[ae.amy(-1438923256)], null, out fontFile, ref resolveFlag);
				if (fontFileObject == null && PdfValidator.IsNullResolved(fontFile))
				{
					resolveFlag = false;
					fontFileObject = ResolveObj(descriptor[ae.amy(-1438947025)], null, out fontFile, ref resolveFlag);
				}
				if (fontFileObject != null && fontFileObject.Object is StreamObject)
				{
					this.fyw(fontFileObject.Atom as DictAtom, false);
				}
			}
			// The glyph-name checks below apply only at levels 2u, 3u and 1a.
			if (!this.IsPdfAPart2uOr3u && !this.IsPdfAPart1a)
			{
				return result;
			}
			if (!PdfValidator.IsNullResolved(Resolve(font[ae.amy(-1438952717)], null)) || this.HasStandardEncoding(ref format, font))
			{
				return result;
			}
			NameAtom encoding = Resolve(font[ae.amy(-1438946909)], null) as NameAtom;
			if (encoding != null && this.fyw(encoding.Text))
			{
				return result;
			}
			// fzt starts true and is cleared at the first rejected name; one error is then
			// reported for the whole font.
			glyphNames.fzt = true;
			if (this.IsPdfAPart1)
			{
				// Part 1 reads names from the char set string. Each '/' starts a name that
				// DecodeRegularNameUtf8 decodes, and it moves i through its out argument. Each
				// decoded name goes to fyy, and the first rejection ends the scan.
				StringAtom charSetText = charSet as StringAtom;
				if (charSetText != null)
				{
					char[] buffer = null;
					string text = charSetText.Text;
					for (int i = 0; i < text.Length; i++)
					{
						if (text[i] == '/')
						{
							i++;
							if (!this.fyy(ContentStream.DecodeRegularNameUtf8(text, i, text.Length - i, ref buffer, out i)))
							{
								glyphNames.fzt = false;
								break;
							}
						}
					}
				}
			}
			else
			{
				// Other parts ask the decoder for glyph names over the code range. A first or last
				// code outside 0..255 fails the font and skips the lookup. An inverted or missing
				// range skips it without failing.
				int firstChar = 0;
				int lastChar = 0;
				NumAtom numAtom = Resolve(font[ae.amy(-1438932852)], null) as NumAtom;
				if (numAtom != null)
				{
					firstChar = numAtom.Num;
					if (firstChar < 0 || firstChar >= 256)
					{
						result = false;
						numAtom = null;
					}
					else
					{
						numAtom = Resolve(font[ae.amy(-1438932804)], null) as NumAtom;
					}
				}
				if (numAtom != null)
				{
					lastChar = numAtom.Num;
					if (lastChar < 0 || lastChar >= 256)
					{
						result = false;
						numAtom = null;
					}
					else if (firstChar > lastChar)
					{
						numAtom = null;
					}
				}
				if (numAtom != null)
				{
					AtomOrObject atomOrObject = (fontObject == null) ? new AtomOrObject(font, format.Object.ID, this.fyw<DictDef>(ref format)) : new AtomOrObject(fontObject.Object);
					// The int and IntPtr sizes are set on glyphNames before the native call, which
					// gets glyphNames.fzw as its callback.
					glyphNames.fzu = Marshal.SizeOf(typeof(int));
					glyphNames.fzv = Marshal.SizeOf(typeof(IntPtr));
					// For example, firstChar 0 and lastChar 255 give 256; a smaller count from
					// GetGlyphNames fails the font.
					int expected = lastChar - firstChar + 1;
					if (this.fyv.Page.GetGlyphNames(this.fyv.FontDecoder, atomOrObject.FullNameBytes, atomOrObject.Object, atomOrObject.Atom, (uint)firstChar, (uint)lastChar, new ManagedDelegate(glyphNames.fzw)) < expected)
					{
						result = false;
					}
				}
			}
			if (!glyphNames.fzt)
			{
				format.AddErrorFormat(this, this.IsPdfAPart2Or3 ? PdfAClause.Part2u_2_11_7_2 : PdfAClause.Part1a_3_8, this.fyw(ae.amy(-1438713219), new object[]
				{
					ae.amy(-1438952717)
				}));
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Gated to parts 1, 2 and 3 like the Type 1 check, and starts with the same widths check.
		/// Parts 2 and 3 only read the symbolic flag. Part 1 also checks the font file, the
		/// encoding rules picked by flag bit 32, and the embedded cmap count. Last, levels 2u, 3u
		/// and 1a need the mapping entry or a standard encoding.
		/// </summary>
		private bool ValidateTrueTypeFont(ref FormatObjectDef<DictDef> format, DictAtom font, ValidationObject fontObject)
		{
			if (!this.IsPdfAPart2Or3 && !this.IsPdfAPart1)
			{
				return true;
			}
			bool result = true;
			ValidationObject validationObject = null;
			bool symbolic = false;
			DictAtom descriptor = Resolve(font[ae.amy(-1438947022)], null) as DictAtom;
			if (descriptor != null)
			{
				if (!this.WidthsMatchEmbeddedFont(ref format, font, fontObject, descriptor))
				{
					format.AddErrorFormat(this, this.IsPdfAPart2Or3 ? PdfAClause.Part2_2_11_5 : PdfAClause.Part1_3_6, ae.amy(-1438713283));
					result = false;
				}
				NumAtom fontFlags = Resolve(descriptor[ae.amy(-1438922943)], null) as NumAtom;
				if (!this.IsPdfAPart1)
				{
					// Flag value 4 marks the font as symbolic; at part 2/3 symbolic fonts skip the
					// Unicode mapping check below.
					if (fontFlags != null && (fontFlags.Num & 4) != 0)
					{
						symbolic = true;
					}
				}
				else
				{
					bool resolveFlag = false;
					Atom fontFile;
					// Lookup order is the TrueType font-file key, then the alternate key. A
					// non-stream result is dropped, which also skips the cmap count check.
					validationObject = ResolveObj(descriptor[ae.amy(-1438923205)], null, out fontFile, ref resolveFlag);
					if (validationObject == null && PdfValidator.IsNullResolved(fontFile))
					{
						resolveFlag = false;
						validationObject = ResolveObj(descriptor[ae.amy(-1438947025)], null, out fontFile, ref resolveFlag);
					}
					if (validationObject != null)
					{
						if (!(validationObject.Object is StreamObject))
						{
							validationObject = null;
						}
						else
						{
							this.fyw(validationObject.Atom as DictAtom, false);
						}
					}
					if (fontFlags != null)
					{
						if ((fontFlags.Num & 32) != 0)
						{
							// Part 1 non-symbolic TrueType fonts (flag value 32) must use one of
							// two named encodings.
							NameAtom nameAtom = Resolve(font[ae.amy(-1438946909)], null) as NameAtom;
							string text = (nameAtom == null) ? null : nameAtom.Text;
							if (text != ae.amy(-1438949539) && text != ae.amy(-1438950173))
							{
								format.AddErrorFormat(this, PdfAClause.Part1_3_7, ae.amy(-1438718565));
								result = false;
							}
							symbolic = true;
						}
						else
						{
							// Symbolic part 1 TrueType fonts must not carry an encoding, and
							// their embedded font must have exactly one cmap; the count is only
							// compared when the decoder could read it.
							if (!PdfValidator.IsNullResolved(Resolve(font[ae.amy(-1438946909)], null)))
							{
								format.AddErrorFormat(this, PdfAClause.Part1_3_7, ae.amy(-1438718475));
								result = false;
							}
							if (validationObject != null)
							{
								// The count is compared only when GetFontPropInt32 succeeds; a
								// failed read adds no error.
								AtomOrObject atomOrObject = (fontObject == null) ? new AtomOrObject(font, format.Object.ID, this.fyw<DictDef>(ref format)) : new AtomOrObject(fontObject.Object);
								int cmapCount;
								if (this.fyv.Page.GetFontPropInt32(this.fyv.FontDecoder, atomOrObject.FullNameBytes, atomOrObject.Object, atomOrObject.Atom, XMethod.EmbeddedCMapCount, 0, 0, out cmapCount) && cmapCount != 1)
								{
									format.AddErrorFormat(this, PdfAClause.Part1_3_7, ae.amy(-1438718693));
									result = false;
								}
							}
						}
					}
				}
			}
			if (!this.IsPdfAPart2uOr3u && !this.IsPdfAPart1a)
			{
				return result;
			}
			// symbolic exempts a font only outside part 1. At part 1 every font reaching this
			// point still needs the mapping entry or a standard encoding.
			if (!this.IsPdfAPart1 & symbolic)
			{
				return result;
			}
			if (PdfValidator.IsNullResolved(Resolve(font[ae.amy(-1438952717)], null)) && !this.HasStandardEncoding(ref format, font))
			{
				format.AddErrorFormat(this, this.IsPdfAPart2Or3 ? PdfAClause.Part2u_2_11_7_2 : PdfAClause.Part1a_3_8, this.fyw(ae.amy(-1438713219), new object[]
				{
					ae.amy(-1438952717)
				}));
				result = false;
			}
			return result;
		}
	}
}
