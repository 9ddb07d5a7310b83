/*
 * Rewrites font-name style abbreviations and picks a standard 14 substitute for a font name, and
 * keeps groups of stored fonts (FontShare) that can be merged into one. MergeShare folds two
 * shares' FontMap and PathFontMap into a single FontShareConcrete and points each merged-away
 * share's RedirectShare at it, so shares form chains that callers resolve by following
 * RedirectShare. The chain walkers lock every share they pass, and ShortenRedirectionAndUnlock
 * must be called afterwards to release those locks and repoint the chain at its end. MappedFont
 * records, per font path and per store id, which StoredFont entries are used. It uses StoreId 0 to
 * mean an empty slot, which is why share ids are kept nonzero.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class FontUtils
	{
		/// <summary>
		/// Spells out the style abbreviations of font names, such as "Arial,BdIt" as
		/// "Arial,BoldItalic".
		/// </summary>
		public static string ExpandAbbreviatedNames(string name)
		{
			// Null or empty input is returned unchanged.
			if (string.IsNullOrEmpty(name)) return name;
			// Replacements are computed against the original string, so in "Arial,BdIt" the "Bd"
			// (after a comma, before "It") and the "It" (after the lowercase "d", at the end) both
			// match, giving "Arial,BoldItalic"; the match is case-sensitive, so a lowercase "bd"
			// is left alone.
			return System.Text.RegularExpressions.Regex.Replace(name, "(?<=[,-]|[a-z])(Bd|Blk|It|Obl)(?=It|Obl|$|[,-])", m =>
				m.Value == "Bd" ? "Bold" : m.Value == "Blk" ? "Black" : m.Value == "It" ? "Italic" : "Oblique");
		}

		/// <summary>
		/// The standard 14 font that stands in for a font name: the family by its name (serif
		/// Times, sans Helvetica, fixed Courier, Symbol, ZapfDingbats) and the style by the words
		/// Bold and Italic or Oblique. Null when the name suggests no family.
		/// </summary>
		public static string FindBase14SubstituteFont(string name)
		{
			// Returns null for null or empty names, the same as for names that suggest no family.
			if (string.IsNullOrEmpty(name)) return null;
			// Lowercasing once makes every Contains test below case-insensitive.
			string n = name.ToLowerInvariant();
			// Dingbat and symbol names are tested first and take no bold or italic variant.
			if (n.Contains("dingbat")) return "ZapfDingbats";
			if (n.Contains("symbol")) return "Symbol";
			bool bold = n.Contains("bold") || n.Contains("black") || n.Contains("heavy");
			bool italic = n.Contains("italic") || n.Contains("oblique");
			// Courier and mono are tested before serif or sans, so "DejaVu Sans Mono Bold" gives
			// Courier-Bold rather than Helvetica-Bold.
			if (n.Contains("courier") || n.Contains("mono"))
				return bold ? (italic ? "Courier-BoldOblique" : "Courier-Bold") : (italic ? "Courier-Oblique" : "Courier");
			// Because && binds tighter than ||, "serif" counts only when "sans" is absent, while
			// "times" or "roman" count on their own; "Times New Roman Italic" gives Times-Italic
			// and "Microsoft Sans Serif" falls through to Helvetica.
			if (n.Contains("times") || n.Contains("roman") || n.Contains("serif") && !n.Contains("sans"))
				return bold ? (italic ? "Times-BoldItalic" : "Times-Bold") : (italic ? "Times-Italic" : "Times-Roman");
			// "Arial Black Italic" sets both flags here and gives Helvetica-BoldOblique.
			if (n.Contains("arial") || n.Contains("helvetica") || n.Contains("sans"))
				return bold ? (italic ? "Helvetica-BoldOblique" : "Helvetica-Bold") : (italic ? "Helvetica-Oblique" : "Helvetica");
			// A name such as "Garamond" matches no family and yields null.
			return null;
		}

		/// <summary>
		/// Base of the per-font stored record; its protected constructor means outside code can
		/// only get the shared DisposedFont instance or a subclass.
		/// </summary>
		public class StoredFontBase
		{
			private static StoredFontBase s_disposedFont;
			protected StoredFontBase()
			{
			}
			/// <summary>
			/// Lazily creates one sentinel: CompareExchange returns null when this thread's
			/// instance was stored, so the trailing ?? reads whichever instance won a race.
			/// </summary>
			public static StoredFontBase DisposedFont => s_disposedFont ?? Interlocked.CompareExchange(ref s_disposedFont, new StoredFontBase(), null) ?? s_disposedFont;
		}
		/// <summary>
		/// A share whose GetFileKeeper always returns null, so MergeShare combines its PathShare
		/// values directly.
		/// </summary>
		public sealed class FontShareConcrete<XFontT> : FontShare<XFontT> where XFontT : class, IStorableFont
		{
			public FileKeeper.PathShare PathShare;
			internal override FileKeeper GetFileKeeper()
			{
				return null;
			}
		}
		/// <summary>
		/// The fields are public and changed only while the share is locked through the
		/// redirect-and-lock methods.
		/// </summary>
		public abstract class FontShare<XFontT> where XFontT : class, IStorableFont
		{
			/// <summary>
			/// Static in a generic class, so each XFontT has its own counter.
			/// </summary>
			private static int s_shareCounter;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public readonly long ShareId;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public Dictionary<NFont, XFontT> FontMap;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public Dictionary<string, MappedFont> PathFontMap;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public FontShareConcrete<XFontT> RedirectShare;
			public FontShare()
			{
				// The low 32 bits hold the hash code (cast to uint so a negative hash does not
				// fill the high bits) and the high 32 bits hold the counter; a hash of 0x10 with
				// counter 3 gives 0x0000000300000010.
				ShareId = (uint)GetHashCode() | ((long)Interlocked.Increment(ref s_shareCounter) << 32);
				// MappedFont treats store id 0 as empty, so more counter values are ORed in until
				// the id is nonzero.
				while (ShareId == 0)
				{
					ShareId |= (long)Interlocked.Increment(ref s_shareCounter) << 32;
				}
			}
			internal abstract FileKeeper GetFileKeeper();
			/// <summary>
			/// Locks this share if asked, then every share along the redirect chain, and returns
			/// the chain's end with all those locks still held.
			/// </summary>
			public FontShare<XFontT> GetFinalRedirectAndLock(bool lockThis)
			{
				if (lockThis)
				{
					Monitor.Enter(this);
				}
				FontShare<XFontT> fontShare = this;
				while (fontShare.RedirectShare != null)
				{
					fontShare = fontShare.RedirectShare;
					// Each hop is locked before its RedirectShare is read, so the next link is
					// read under that share's lock.
					Monitor.Enter(fontShare);
				}
				return fontShare;
			}
			/// <summary>
			/// Walks both chains at once, each step locking and advancing whichever current share
			/// has the smaller ShareId (ids 5 and 9 lock the share with 5 first). On return both
			/// refs hold their chain ends, which may be the same object.
			/// </summary>
			public static void GetFinalRedirectAndLock2(ref FontShare<XFontT> share0, ref FontShare<XFontT> share1, bool lockThis)
			{
				bool lockThis2 = lockThis;
				bool lockThis3 = lockThis;
				while (true)
				{
					if (share0.ShareId <= share1.ShareId)
					{
						if (lockThis2)
						{
							Monitor.Enter(share0);
						}
						// Only the first share on each side may be left unlocked by request; every
						// later hop is locked.
						lockThis2 = true;
						if (share0.RedirectShare == null)
						{
							// Once share0 has reached its end, the rest of share1's chain is
							// locked in chain order whatever the ids.
							share1 = share1.GetFinalRedirectAndLock(lockThis3);
							break;
						}
						share0 = share0.RedirectShare;
					}
					else
					{
						if (lockThis3)
						{
							Monitor.Enter(share1);
						}
						lockThis3 = true;
						if (share1.RedirectShare == null)
						{
							share0 = share0.GetFinalRedirectAndLock(lockThis2);
							break;
						}
						share1 = share1.RedirectShare;
					}
				}
			}
			/// <summary>
			/// Releases the locks taken along this share's chain and, when redirect is non-null,
			/// repoints every share on the chain straight at redirect. Example: A→B→C with redirect
			/// C leaves A and B pointing at C and unlocks A and B, with C unlocked only if
			/// unlockRedirect is set. Redirect must lie on the chain, since the loop runs until it
			/// reaches it.
			/// </summary>
			public void ShortenRedirectionAndUnlock(bool unlockThis, FontShare<XFontT> redirect, bool unlockRedirect)
			{
				// This share is the chain end and holds one lock, released only when both flags
				// ask for it.
				if (this == redirect)
				{
					if (unlockThis & unlockRedirect)
					{
						Monitor.Exit(this);
					}
					return;
				}
				// A single hop needs no repointing; the two locks are released independently.
				if (RedirectShare == redirect)
				{
					if (unlockThis)
					{
						Monitor.Exit(this);
					}
					if (unlockRedirect && redirect != null)
					{
						Monitor.Exit(redirect);
					}
					return;
				}
				// The old first hop is kept before RedirectShare is overwritten, because the loop
				// walks the old chain.
				FontShare<XFontT> redirectShare = RedirectShare;
				if (redirect != null)
				{
					// The cast throws unless redirect is a FontShareConcrete.
					RedirectShare = (FontShareConcrete<XFontT>)redirect;
				}
				if (unlockThis)
				{
					Monitor.Exit(this);
				}
				do
				{
					// The next link is read before this hop is repointed, because repointing
					// overwrites it.
					FontShareConcrete<XFontT> redirectShare2 = redirectShare.RedirectShare;
					if (redirect != null)
					{
						redirectShare.RedirectShare = RedirectShare;
					}
					Monitor.Exit(redirectShare);
					redirectShare = redirectShare2;
				}
				while (redirectShare != redirect);
				if (unlockRedirect && redirect != null)
				{
					Monitor.Exit(redirect);
				}
			}
			/// <summary>
			/// Merges the two shares' maps into one FontShareConcrete and returns it; afterwards
			/// each input share resolves to it through RedirectShare.
			/// </summary>
			public FontShare<XFontT> MergeShare(FontShare<XFontT> share, bool addShareToStore = false)
			{
				if (this == share)
				{
					return this;
				}
				FontShare<XFontT> fontShare = this;
				FontShare<XFontT> fontShare2 = share;
				FontShare<XFontT> fontShare3 = null;
				// Both chains are locked and resolved to their ends before any map is read.
				GetFinalRedirectAndLock2(ref fontShare, ref fontShare2, lockThis: true);
				try
				{
					// The two chains already end at the same share, so nothing is merged.
					if (fontShare == fontShare2)
					{
						fontShare3 = fontShare;
						return fontShare3;
					}
					FontShareConcrete<XFontT> fontShareConcrete;
					Dictionary<NFont, XFontT> fontMap;
					Dictionary<string, MappedFont> pathFontMap;
					// The target is fontShare when it is concrete and the other is not, or its
					// FontMap is non-null and at least as large. With 10 fonts against 3, the 3
					// entries are copied in.
					if (fontShare is FontShareConcrete<XFontT> && (!(fontShare2 is FontShareConcrete<XFontT>) || (fontShare.FontMap != null && (fontShare2.FontMap == null || fontShare2.FontMap.Count <= fontShare.FontMap.Count))))
					{
						fontShareConcrete = (FontShareConcrete<XFontT>)fontShare;
						// If the target has no map, the other map object is taken over whole and
						// the copy below is skipped.
						fontMap = fontShare.FontMap ?? fontShare2.FontMap;
						if (fontShare2.FontMap != null && fontShare2.FontMap.Count > 0)
						{
							foreach (KeyValuePair<NFont, XFontT> item in fontShare2.FontMap)
							{
								// Every moved StoredFont is relinked to the target so its
								// FontShare matches the map holding it.
								if (item.Value.Stored is StoredFont storedFont)
								{
									storedFont.FontShare = fontShareConcrete;
								}
								if (fontMap != null && fontMap != fontShare2.FontMap)
								{
									// The indexer lets a key present in both maps take the other
									// share's value.
									fontMap[item.Key] = item.Value;
								}
							}
						}
					}
					else if (fontShare2 is FontShareConcrete<XFontT>)
					{
						fontShareConcrete = (FontShareConcrete<XFontT>)fontShare2;
						fontMap = fontShare2.FontMap ?? fontShare.FontMap;
						if (fontShare.FontMap != null && fontShare.FontMap.Count > 0)
						{
							foreach (KeyValuePair<NFont, XFontT> item2 in fontShare.FontMap)
							{
								if (item2.Value.Stored is StoredFont storedFont2)
								{
									storedFont2.FontShare = fontShareConcrete;
								}
								if (fontMap != null && fontMap != fontShare.FontMap)
								{
									fontMap[item2.Key] = item2.Value;
								}
							}
						}
					}
					else
					{
						// Neither end is concrete, so a new target is made; it adopts the larger
						// map (ties go to fontShare) and both maps' stored fonts are relinked to
						// it.
						fontShareConcrete = new FontShareConcrete<XFontT>();
						fontMap = ((fontShare.FontMap == null || (fontShare2.FontMap != null && fontShare2.FontMap.Count > fontShare.FontMap.Count)) ? fontShare2.FontMap : fontShare.FontMap);
						if (fontShare2.FontMap != null && fontShare2.FontMap.Count > 0)
						{
							foreach (KeyValuePair<NFont, XFontT> item3 in fontShare2.FontMap)
							{
								if (item3.Value.Stored is StoredFont storedFont3)
								{
									storedFont3.FontShare = fontShareConcrete;
								}
								if (fontMap != fontShare2.FontMap)
								{
									fontMap[item3.Key] = item3.Value;
								}
							}
						}
						if (fontShare.FontMap != null && fontShare.FontMap.Count > 0)
						{
							foreach (KeyValuePair<NFont, XFontT> item4 in fontShare.FontMap)
							{
								if (item4.Value.Stored is StoredFont storedFont4)
								{
									storedFont4.FontShare = fontShareConcrete;
								}
								if (fontMap != fontShare.FontMap)
								{
									fontMap[item4.Key] = item4.Value;
								}
							}
						}
					}
					// With addShareToStore, fontShare's path map is kept whenever it is non-empty;
					// otherwise the larger map is kept, ties going to fontShare.
					if (fontShare.PathFontMap != null && (addShareToStore ? fontShare.PathFontMap.Count > 0 : (fontShare2.PathFontMap == null || fontShare2.PathFontMap.Count <= fontShare.PathFontMap.Count)))
					{
						pathFontMap = fontShare.PathFontMap;
						if (fontShare2.PathFontMap != null && fontShare2.PathFontMap.Count > 0)
						{
							foreach (KeyValuePair<string, MappedFont> item5 in fontShare2.PathFontMap)
							{
								// A new path is added as is; a path already present absorbs the
								// other MappedFont's store entries.
								if (!pathFontMap.TryGetValue(item5.Key, out var value))
								{
									pathFontMap.Add(item5.Key, item5.Value);
								}
								else
								{
									value.AddAndSetShared(item5.Value);
								}
								// Gives each path's font an entry for this share's ShareId copied
								// from share's entry; the ids are those of the original arguments,
								// not the resolved ends.
								if (addShareToStore)
								{
									(value ?? item5.Value).AddToStore(ShareId, share.ShareId);
								}
							}
						}
					}
					else
					{
						pathFontMap = fontShare2.PathFontMap;
						if (addShareToStore && pathFontMap != null && pathFontMap.Count > 0)
						{
							foreach (KeyValuePair<string, MappedFont> item6 in pathFontMap)
							{
								// Only paths that fontShare's map does not also hold get the store
								// copy here.
								if (fontShare.PathFontMap == null || !fontShare.PathFontMap.ContainsKey(item6.Key))
								{
									item6.Value.AddToStore(ShareId, share.ShareId);
								}
							}
						}
						if (fontShare.PathFontMap != null && fontShare.PathFontMap.Count > 0)
						{
							foreach (KeyValuePair<string, MappedFont> item7 in fontShare.PathFontMap)
							{
								if (!pathFontMap.TryGetValue(item7.Key, out var value2))
								{
									pathFontMap.Add(item7.Key, item7.Value);
								}
								else
								{
									value2.AddAndSetShared(item7.Value);
								}
							}
						}
					}
					// The old ends give up their maps before the target takes them, so the target
					// keeps them even when it is fontShare or fontShare2.
					fontShare.FontMap = null;
					fontShare2.FontMap = null;
					fontShareConcrete.FontMap = fontMap;
					fontShare.PathFontMap = null;
					fontShare2.PathFontMap = null;
					fontShareConcrete.PathFontMap = pathFontMap;
					// When either side has a FileKeeper, the other side's keeper or PathShare is
					// joined into it and its _pathShare becomes the target's; otherwise both
					// PathShare values are merged, or a new one is made when neither has one.
					FileKeeper fileKeeper = fontShare.GetFileKeeper();
					FileKeeper fileKeeper2 = fontShare2.GetFileKeeper();
					if (fileKeeper != null)
					{
						if (fileKeeper2 != null)
						{
							fileKeeper.JoinManage(fileKeeper2);
						}
						else
						{
							FontShareConcrete<XFontT> fontShareConcrete2 = ((fontShareConcrete == fontShare2) ? fontShareConcrete : (fontShare2 as FontShareConcrete<XFontT>));
							fileKeeper.JoinManage(fontShareConcrete2.PathShare);
						}
						fontShareConcrete.PathShare = fileKeeper._pathShare;
					}
					else
					{
						FontShareConcrete<XFontT> fontShareConcrete2 = ((fontShareConcrete == fontShare) ? fontShareConcrete : (fontShare as FontShareConcrete<XFontT>));
						if (fileKeeper2 != null)
						{
							fileKeeper2.JoinManage(fontShareConcrete2.PathShare);
							fontShareConcrete.PathShare = fileKeeper2._pathShare;
						}
						else
						{
							FontShareConcrete<XFontT> fontShareConcrete3 = ((fontShareConcrete == fontShare2) ? fontShareConcrete : (fontShare2 as FontShareConcrete<XFontT>));
							if (fontShareConcrete2.PathShare != null)
							{
								if (fontShareConcrete3.PathShare != null)
								{
									fontShareConcrete.PathShare = fontShareConcrete2.PathShare.Merge(fontShareConcrete3.PathShare);
								}
								else
								{
									fontShareConcrete.PathShare = fontShareConcrete2.PathShare;
								}
							}
							else if (fontShareConcrete3.PathShare != null)
							{
								fontShareConcrete.PathShare = fontShareConcrete3.PathShare;
							}
							else
							{
								fontShareConcrete.PathShare = new FileKeeper.PathShare();
							}
						}
					}
					// Each input end that is not the target now redirects to it, and a concrete
					// one drops its PathShare because the target owns it.
					if (!fontShare.Equals(fontShareConcrete))
					{
						fontShare.RedirectShare = fontShareConcrete;
						FontShareConcrete<XFontT> fontShareConcrete4 = fontShare as FontShareConcrete<XFontT>;
						if (fontShareConcrete4 != null)
						{
							fontShareConcrete4.PathShare = null;
						}
					}
					if (!fontShare2.Equals(fontShareConcrete))
					{
						fontShare2.RedirectShare = fontShareConcrete;
						FontShareConcrete<XFontT> fontShareConcrete5 = fontShare2 as FontShareConcrete<XFontT>;
						if (fontShareConcrete5 != null)
						{
							fontShareConcrete5.PathShare = null;
						}
					}
					fontShare3 = fontShareConcrete;
					return fontShare3;
				}
				finally
				{
					// Runs on every exit and shortens both original chains to the result (or to
					// the resolved ends on failure). Each end is released as the redirect only
					// when it is the result. A merged-away end now redirects to the result and is
					// released as an ordinary hop, and a newly made result was never locked.
					ShortenRedirectionAndUnlock(unlockThis: true, fontShare3 ?? fontShare, fontShare3 == null || fontShare3 == fontShare);
					share.ShortenRedirectionAndUnlock(unlockThis: true, fontShare3 ?? fontShare2, fontShare3 == null || fontShare3 == fontShare2);
				}
			}
			/// <summary>
			/// Removes a store's use of each listed font. Private entries are also dropped from
			/// FontMap, and a path leaves PathFontMap once its MappedFont has no stores left.
			/// </summary>
			public void RemoveStore(long storeId, IList<NFont.XConstruct> list)
			{
				if (FontMap == null || FontMap.Count <= 0)
				{
					return;
				}
				StoredFont storedFont = null;
				int num = list.Count;
				// Walks the list from its last entry to its first.
				while (num-- > 0)
				{
					NFont nFont = new NFont(list[num].Font);
					// Entries whose font gives a null NFont or is not in this share's FontMap are
					// skipped.
					if (nFont.IsNull || !FontMap.TryGetValue(nFont, out var value))
					{
						continue;
					}
					// storedFont remembers the last record handled, so adjacent entries sharing
					// one StoredFont remove its store membership only once.
					if (value.Stored is StoredFont storedFont2 && storedFont2 != storedFont)
					{
						MappedFont mapped = storedFont2.Mapped;
						bool flag = mapped.Remove(storeId, storedFont2);
						// The path is dropped only when this entry is private or a removal
						// happened, and no store of the MappedFont remains.
						if (list[num].IsPrivate || flag)
						{
							if (mapped.StoreCount <= 0 && mapped.Path != null && PathFontMap != null)
							{
								PathFontMap.Remove(mapped.Path);
							}
						}
						storedFont = storedFont2;
					}
					if (list[num].IsPrivate)
					{
						// The font's link is set to the shared DisposedFont sentinel before the
						// font leaves the map.
						value.Stored = StoredFontBase.DisposedFont;
						FontMap.Remove(nFont);
					}
				}
			}
			/// <summary>
			/// Links a font to its path record and owning share.
			/// </summary>
			public sealed class StoredFont : StoredFontBase
			{
				public MappedFont Mapped;
				public FontShare<XFontT> FontShare;
				public XFontT Font;
				public XFontT[] Fonts;
			}
			/// <summary>
			/// Per-path record of which stores use which StoredFonts: the first store sits in
			/// StoreId/FontFile, any others in Map keyed by store id, and StoreId 0 marks the first
			/// slot empty.
			/// </summary>
			public sealed class MappedFont
			{
				public string Path;
				public bool AutoDelete;
				public long StoreId;
				public FontFile FontFile;
				public Dictionary<long, FontFile> Map;
				/// <summary>
				/// StoreId 5 with two Map entries gives 3.
				/// </summary>
				public int StoreCount => (StoreId != 0L ? 1 : 0) + (Map == null ? 0 : Map.Count);
				/// <summary>
				/// Returns false when the store already holds this record. Otherwise it adds the
				/// record to the store's file, or fills the empty first slot, or adds a Map entry,
				/// and returns true.
				/// </summary>
				public bool Add(long storeId, StoredFont stored)
				{
					if (StoreId == storeId)
					{
						if (FontFile.Contains(@stored))
						{
							return false;
						}
						FontFile.Add(@stored);
						return true;
					}
					FontFile fontFile;
					if (Map != null && Map.TryGetValue(storeId, out fontFile))
					{
						if (fontFile.Contains(@stored))
						{
							return false;
						}
						fontFile.Add(@stored);
						return true;
					}
					// A first slot emptied by Remove is refilled before Map is used.
					if (StoreId == 0L)
					{
						StoreId = storeId;
						FontFile = new FontFile
						{
							Stored = @stored
						};
					}
					else
					{
						Map ??= new Dictionary<long, FontFile>();
						Map.Add(storeId, new FontFile
						{
							Stored = @stored
						});
					}
					return true;
				}
				/// <summary>
				/// The caller must ensure storeId is not already in Map, since Map.Add throws on a
				/// duplicate key.
				/// </summary>
				public void AddToNewStore(long storeId, FontFile file)
				{
					if (StoreId == 0L)
					{
						FontFile = file.CloneForNewStore();
						StoreId = storeId;
					}
					else
					{
						Map ??= new Dictionary<long, FontFile>();
						Map.Add(storeId, file.CloneForNewStore());
					}
				}
				/// <summary>
				/// Mapped is set only when the record was actually added.
				/// </summary>
				public void AddAndSetShared(long storeId, StoredFont stored)
				{
					if (!Add(storeId, @stored))
					{
						return;
					}
					@stored.Mapped = this;
				}
				public void AddAndSetShared(long storeId, FontFile file)
				{
					if (file.Stored != null)
					{
						AddAndSetShared(storeId, file.Stored);
					}
					if (file.Storeds != null)
					{
						for (int i = 0; i < file.Storeds.Count; i++)
						{
							AddAndSetShared(storeId, file.Storeds[i]);
						}
					}
				}
				/// <summary>
				/// Copies every store of v into this record; AutoDelete stays set if either record
				/// had it.
				/// </summary>
				public void AddAndSetShared(MappedFont v)
				{
					AutoDelete |= v.AutoDelete;
					if (v.StoreId != 0L)
					{
						AddAndSetShared(v.StoreId, v.FontFile);
					}
					if (v.Map != null && v.Map.Count > 0)
					{
						foreach (KeyValuePair<long, FontFile> item in v.Map)
						{
							AddAndSetShared(item.Key, item.Value);
						}
					}
				}
				/// <summary>
				/// An emptied first slot goes back to StoreId 0 and an emptied Map entry is
				/// removed; returns true only when the record was found and removed.
				/// </summary>
				public bool Remove(long storeId, StoredFont stored)
				{
					if (StoreId == storeId)
					{
						if (FontFile != null && FontFile.Remove(@stored))
						{
							if (FontFile.StoredCount <= 0)
							{
								StoreId = 0L;
							}
							return true;
						}
					}
					else if (Map != null && Map.TryGetValue(storeId, out var value) && value.Remove(@stored))
					{
						if (value.StoredCount <= 0)
						{
							Map.Remove(storeId);
						}
						return true;
					}
					return false;
				}
				/// <summary>
				/// Gives storeId a copy of fromStoreId's file. Returns true when storeId is already
				/// present or equals fromStoreId, and false when fromStoreId is unknown; with
				/// StoreId 7, AddToStore(9, 7) sets Map[9] to a clone of FontFile.
				/// </summary>
				public bool AddToStore(long storeId, long fromStoreId)
				{
					if (storeId == fromStoreId || StoreId == storeId || (Map != null && Map.ContainsKey(storeId)))
					{
						return true;
					}
					FontFile value;
					if (StoreId == fromStoreId)
					{
						value = FontFile;
					}
					else if (Map == null || !Map.TryGetValue(fromStoreId, out value))
					{
						return false;
					}
					AddToNewStore(storeId, value);
					return true;
				}
				/// <summary>
				/// Returns null when the store already has a font (stored is its first record),
				/// true after adding the store with an existing record, and false with stored null
				/// when no store exists.
				/// </summary>
				public bool? TryGetFontOrAddToStore(long storeId, out StoredFont stored)
				{
					if (StoreId == storeId)
					{
						stored = FontFile.GetFirst();
						return null;
					}
					FontFile value;
					if (Map != null && Map.Count > 0)
					{
						if (Map.TryGetValue(storeId, out value))
						{
							stored = value.GetFirst();
							return null;
						}
						// With the first slot empty, the first entry Map enumerates supplies the
						// record for the new first slot.
						if (StoreId == 0L && Map.GetEnumerator() is IEnumerator<KeyValuePair<long, FontFile>> enumerator && enumerator.MoveNext())
						{
							value = enumerator.Current.Value;
							stored = value.GetFirst();
							FontFile = new FontFile
							{
								Stored = stored
							};
							StoreId = storeId;
							return true;
						}
					}
					// With the first slot taken, the store gets a Map entry that shares the first
					// slot's first record.
					if (StoreId != 0L)
					{
						Map ??= new Dictionary<long, FontFile>();
						stored = FontFile.GetFirst();
						value = new FontFile
						{
							Stored = stored
						};
						Map.Add(storeId, value);
						return true;
					}
					stored = null;
					return false;
				}
				/// <summary>
				/// Returns null when the store already holds this record, and true after adding it
				/// to the store's file or creating the store.
				/// </summary>
				public bool? ContainsFontOrAddToStore(long storeId, StoredFont stored)
				{
					FontFile fontFile = null;
					if (StoreId == storeId)
					{
						if (FontFile.Contains(@stored))
						{
							return null;
						}
						fontFile = FontFile;
					}
					else if (Map != null && Map.TryGetValue(storeId, out fontFile) && fontFile.Contains(@stored))
					{
						return null;
					}
					if (fontFile != null)
					{
						fontFile.Add(@stored);
						return true;
					}
					fontFile = new FontFile
					{
						Stored = @stored
					};
					// AddToNewStore clones this file, so the store receives a copy rather than
					// this object.
					AddToNewStore(storeId, fontFile);
					return true;
				}
			}
			/// <summary>
			/// An ordered set of records whose first entry is held inline in Stored and the rest in
			/// Storeds.
			/// </summary>
			public sealed class FontFile
			{
				public StoredFont Stored;
				public List<StoredFont> Storeds;
				public int StoredCount => (Stored == null ? 0 : 1) + ((Storeds == null) ? 0 : Storeds.Count);
				/// <summary>
				/// The clone shares the StoredFont objects but gets its own Storeds list, so later
				/// Add or Remove on one store leaves the other unchanged.
				/// </summary>
				public FontFile CloneForNewStore()
				{
					FontFile fontFile = new FontFile();
					fontFile.Stored = Stored;
					if (Storeds != null)
					{
						fontFile.Storeds = new List<StoredFont>(Storeds);
					}
					return fontFile;
				}
				public bool Contains(StoredFont stored)
				{
					if (Stored != stored)
					{
						return Storeds?.Contains(stored) ?? false;
					}
					return true;
				}
				public StoredFont GetFirst()
				{
					// Falls back to Storeds when Remove has cleared the inline slot; at least one
					// record must be present.
					return Stored ?? Storeds[0];
				}
				public void Add(StoredFont stored)
				{
					// The inline slot is refilled first, even after Remove emptied it.
					if (Stored == null)
					{
						Stored = stored;
						return;
					}
					Storeds ??= new List<StoredFont>();
					Storeds.Add(stored);
				}
				public bool Remove(StoredFont stored)
				{
					if (Stored == stored)
					{
						Stored = null;
						return true;
					}
					return Storeds?.Remove(stored) ?? false;
				}
			}
		}
		/// <summary>
		/// A font that carries its StoredFontBase link, which MergeShare and RemoveStore read and
		/// replace.
		/// </summary>
		public interface IStorableFont
		{
			StoredFontBase Stored { get; set; }
		}
	}
}
