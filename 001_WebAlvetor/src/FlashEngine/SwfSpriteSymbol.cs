/*
 * A timeline definition for sprites: it holds the frame control list and builds the static display
 * list for any frame, replaying tags with no context or sprite. Lookups reuse up to 16 recently
 * built lists, keyed by frames rounded down to a multiple of 4. They also reuse checkpoints at
 * every 64th frame, so a sprite seeking backward replays only a few frames.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfSpriteSymbol : SwfSymbol
	{
		public SwfSpriteSymbol(SwfMovie movie, string assetName, SwfFrameControlList frameControlList)
			: base(movie, assetName)
		{
			this.frameControlList = frameControlList;
		}

		public int FrameCount
		{
			get
			{
				// One frame per entry in FrameControlEndIndexList.
				return this.frameControlList.FrameControlEndIndexList.Length;
			}
		}

		internal SwfFrameControlList FrameControlList
		{
			get
			{
				return this.frameControlList;
			}
		}

		public int Property_TotalFrames
		{
			get
			{
				return FrameCount;
			}
			// Writes are ignored; the count always follows the frame control list.
			set
			{
			}
		}

		public int Property_FramesLoaded
		{
			get
			{
				return Property_TotalFrames;
			}
			set
			{
			}
		}


		public string Property_Url
		{
			get
			{
				return this._movie.Property_Url;
			}
			set
			{
				this._movie.Property_Url = value;
			}
		}

		/// <summary>
		/// Starts from the closest known state at or before frameIndex, either a cache entry or a
		/// 64-frame checkpoint. It replays frame control tags from there and caches the state at
		/// the frame rounded down to a multiple of 4. For frame 150 with nothing cached,
		/// checkpoints for 64 and 128 are built, 148 is built and cached, and the returned list is
		/// advanced to 150.
		/// </summary>
		public SwfDisplayList GetStaticDisplayList(int frameIndex)
		{
			SwfDisplayList list;

			int bestKeyFrame = -1;
			list = null;
			if (this.displayListCache != null)
			{
				IList<int> keys = displayListCache.Keys;
				int bestKeyIndex = -1;

				// Scans the newest entries first. An exact hit is moved to the end, so the
				// eviction below, which drops index 0, removes the entry used least recently.
				for (int i = keys.Count; i > 0; )
				{
					int key = keys[i = i - 1];
					if (key <= frameIndex)
					{
						if (key == frameIndex)
						{
							list = displayListCache.GetValue(i);
							if (i < keys.Count - 1)
							{
								displayListCache.RemoveAt(i);
								displayListCache.Add(key, list);
							}
							return list;
						}
						else if (key > bestKeyFrame)
						{
							bestKeyFrame = key;
							bestKeyIndex = i;
						}
					}
				}

				if (bestKeyIndex >= 0)
				{
					list = displayListCache.GetValue(bestKeyIndex);
				}
			}

			int cacheIndex, frameModuloCache;
			// Checkpoint k holds the state at frame k × 64. Slot 0 is never filled here, so frames
			// below 64 rely on the small cache alone.
			cacheIndex = Math.DivRem(frameIndex, 64, out frameModuloCache);
			if (this.preCachedDisplayLists != null && cacheIndex > 0)
			{
				if (cacheIndex < preCachedDisplayListsCount)
				{
					// The checkpoint is used only if it is later than the best cache entry.
					if (bestKeyFrame < (frameIndex - frameModuloCache))
					{
						// use the closest
						if (frameModuloCache == 0)
						{
							// nothing more to do
							return this.preCachedDisplayLists[cacheIndex];
						}
						else
						{
							bestKeyFrame = frameIndex - frameModuloCache;
							list = this.preCachedDisplayLists[cacheIndex];
						}
					}
				}
				else if (preCachedDisplayListsCount > 1)
				{
					// Past the last built checkpoint, that last checkpoint serves as the starting
					// point if it is later than the best cache entry.
					int oldIndex = preCachedDisplayListsCount - 1;
					int oldFrame = oldIndex * 64;
					if (bestKeyFrame < oldFrame)
					{
						bestKeyFrame = oldFrame;
						list = this.preCachedDisplayLists[oldIndex];
					}
				}
			}

			// % binds tighter than -, so this rounds frameIndex down to a multiple of 4: 135 gives
			// 135 - 7 % 4 = 132.
			int cachedFrame = frameIndex - frameModuloCache % 4;
			int scratchFrame;
			// Missing checkpoints are built in order up to cacheIndex, each from the one before
			// it, starting at frame 64 when none exist yet.
			if (cacheIndex > 0 && cacheIndex >= preCachedDisplayListsCount)
			{
				if (preCachedDisplayListsCount > 0)
				{
					scratchFrame = preCachedDisplayListsCount * 64;
				}
				else
				{
					scratchFrame = 64;
				}
				if (list == null)
				{
					list = new SwfDisplayList();
				}
				else
				{
					list = new SwfDisplayList(list);
				}
				list.UpdateFrame(null, null, this.frameControlList, scratchFrame, bestKeyFrame);

				if (this.preCachedDisplayLists == null)
				{
					// Sized for every 64-frame boundary of the timeline. The count starts at 1
					// because slot 0 is not used.
					this.preCachedDisplayLists = new SwfDisplayList[this.frameControlList.FrameControlEndIndexList.Length / 64 + 1];
					preCachedDisplayListsCount = 1;
				}

				// Each checkpoint object is stored as is, and the next 64 frames are replayed into
				// a new SwfDisplayList built from it.
				while (preCachedDisplayListsCount < cacheIndex)
				{
					this.preCachedDisplayLists[preCachedDisplayListsCount++] = list;

					list = new SwfDisplayList(list);
					list.UpdateFrame(null, null, this.frameControlList, scratchFrame + 64, scratchFrame);
					scratchFrame += 64;
				}

				this.preCachedDisplayLists[preCachedDisplayListsCount++] = list;
				if (cachedFrame > scratchFrame)
				{
					list = new SwfDisplayList(list);
					list.UpdateFrame(null, null, this.frameControlList, cachedFrame, scratchFrame);
				}
			}
			else
			{
				// With a usable checkpoint, or for a frame below 64, only the frames between the
				// best starting point and cachedFrame are replayed.
				if (cachedFrame > 0 && cachedFrame > bestKeyFrame)
				{
					list = list == null ? new SwfDisplayList() : new SwfDisplayList(list);
					list.UpdateFrame(null, null, this.frameControlList, cachedFrame, bestKeyFrame);
				}
			}
			// Only states that cost new work are cached; the list stored is the one at
			// cachedFrame, and it is keyed by cachedFrame.
			if (cachedFrame > 0 && cachedFrame > bestKeyFrame)
			{
				if (displayListCache == null)
				{
					displayListCache = new KeyValueList<int, SwfDisplayList>(16);
					displayListCache.Add(cachedFrame, list);
				}
				else if (displayListCache.Count < 16)
				{
					displayListCache.Add(cachedFrame, list);
				}
				else
				{
					// At 16 entries, the oldest slot is dropped before the new entry is added.
					displayListCache.RemoveAt(0);
					displayListCache.Add(cachedFrame, list);
				}
			}
			// With no starting point at all (for example frame 2, where cachedFrame is 0), the
			// list is built from an empty one. Otherwise, the frames past cachedFrame are replayed
			// into a new list built from the cached state.
			if (list == null)
			{
				list = new SwfDisplayList();
				list.UpdateFrame(null, null, this.frameControlList, frameIndex, bestKeyFrame);
			}
			else if (frameIndex > cachedFrame)
			{
				list = new SwfDisplayList(list);
				list.UpdateFrame(null, null, this.frameControlList, frameIndex, cachedFrame);
			}

			return list;
		}

		private SwfFrameControlList frameControlList;
		/// <summary>
		/// Checkpoint lists indexed by frame / 64; preCachedDisplayListsCount is the next slot to
		/// fill.
		/// </summary>
		private SwfDisplayList[] preCachedDisplayLists;
		private int preCachedDisplayListsCount;
		/// <summary>
		/// Holds up to 16 frame-keyed lists, in least-recently-used order.
		/// </summary>
		private KeyValueList<int, SwfDisplayList> displayListCache;
	}
}
