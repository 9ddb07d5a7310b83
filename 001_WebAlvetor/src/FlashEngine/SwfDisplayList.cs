/*
 * Keeps one timeline's display list: a depth-ordered map of placement records, the current
 * background-colour tag and a list of dynamic shape paths. Each public operation creates a
 * short-lived ControlTagsUpdater bound to this list, an SwfContext and a container, and delegates
 * to it. The updater changes the map and appends follow-up work to context.SpriteActionsList:
 * display actions for placed objects, removal actions, and frame and init scripts. UpdateFrame
 * replays a frame range of control tags, and Revert merges the list back toward a static display
 * list. PlaceMultiObjectTag stacks several placements that share a depth, and the nested
 * DisplayObjectTag classes wrap live display objects so they can stand in as characters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed partial class SwfDisplayList : IEnumerable<KeyValuePair<int, ISwfDisplayTag>> {

		/// <summary>
		/// Copy constructor: takes the background tag reference as is and fills a new sorted
		/// dictionary with Clone() of every display tag, so later changes to this copy's placements
		/// do not reach v's tags. dynamicShapes is not carried over and starts as null.
		/// </summary>
		public SwfDisplayList(SwfDisplayList v) {
			this.backgroundTag = v.backgroundTag;
			this.displayTags = new SortedDictionary<int, ISwfDisplayTag>();
			foreach (KeyValuePair<int, ISwfDisplayTag> kv in v.displayTags) {
				this.displayTags.Add(kv.Key, kv.Value.Clone());
			}
		}

		/// <summary>
		/// Starts with no background tag, an empty depth map and null dynamicShapes.
		/// </summary>
		public SwfDisplayList() {
			this.displayTags = new SortedDictionary<int, ISwfDisplayTag>();
		}

		/// <summary>
		/// Nulls the background and removes every depth through the updater, which queues removal
		/// actions for sprites as it goes.
		/// </summary>
		public void Clear(SwfContext context, SwfDisplayContainerObject container) {
			ControlTagsUpdater controlTagsUpdater = new ControlTagsUpdater(this, context, container);
			controlTagsUpdater.Clear();
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SwfSetBackgroundColorTag backgroundTag;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SortedDictionary<int, ISwfDisplayTag> displayTags;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<List<SwfPath>> dynamicShapes;

		public SwfSetBackgroundColorTag BackgroundTag {
			get {
				return this.backgroundTag;
			}
		}

		/// <summary>
		/// Null when no SetBackgroundColor tag has been applied; otherwise wraps the tag's colour.
		/// </summary>
		public Argb? BackgroundColor {
			get {
				if (this.backgroundTag != null) {
					return new Argb?(this.backgroundTag.Color);
				}
				return null;
			}
		}

		/// <summary>
		/// Yields the tags in ascending depth order.
		/// </summary>
		public IEnumerable<ISwfDisplayTag> DisplayTags {
			get {
				return this.displayTags.Values;
			}
		}

		public int DisplayTagCount {
			get {
				return this.displayTags.Count;
			}
		}

		/// <summary>
		/// The index is a depth key, not a position. An unknown depth throws KeyNotFoundException
		/// from the SortedDictionary indexer.
		/// </summary>
		public ISwfDisplayTag this[int index] {
			get {
				return this.displayTags[index];
			}
		}

		/// <summary>
		/// Enumerates (depth, tag) pairs in ascending depth.
		/// </summary>
		public IEnumerator<KeyValuePair<int, ISwfDisplayTag>> GetEnumerator() {
			return this.displayTags.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		public List<List<SwfPath>> DynamicShapes {
			get {
				return this.dynamicShapes;
			}
			set {
				this.dynamicShapes = value;
			}
		}

		/// <summary>
		/// Because keys ascend, the loop leaves num at the largest depth plus one. Keys {1, 5, 20}
		/// give 21, and an empty list gives 0.
		/// </summary>
		public int GetNextHighestDepth() {
			int num = 0;
			foreach (int num2 in this.displayTags.Keys) {
				num = num2 + 1;
			}
			return num;
		}

		/// <summary>
		/// FrameControlEndIndexList[f] is the exclusive end of frame f's tags in ControlList. The
		/// call replays tags from the end of completedFrameIndex (0 when it is negative) to the end
		/// of frameIndex, and runs DoAction only for tags from the end of frameIndex-1. With ends
		/// [3,7,10], completed 0 and frame 2, tags 3..9 are applied and only DoActions in 7..9 are
		/// queued. It returns the new completed index, or completedFrameIndex unchanged when
		/// frameIndex is past the last frame.
		/// </summary>
		public int UpdateFrame(SwfContext context, SwfSprite sprite, SwfFrameControlList frameControlList, int frameIndex, int completedFrameIndex) {
			if (frameIndex >= frameControlList.FrameControlEndIndexList.Length) {
				return completedFrameIndex;
			}
			ControlTagsUpdater controlTagsUpdater = new ControlTagsUpdater(this, context, sprite);
			controlTagsUpdater.UpdateControlTags(frameControlList.ControlList, (completedFrameIndex < 0) ? 0 : frameControlList.FrameControlEndIndexList[completedFrameIndex], frameControlList.FrameControlEndIndexList[frameIndex], (frameIndex > 0) ? frameControlList.FrameControlEndIndexList[frameIndex - 1] : 0);
			return frameIndex;
		}

		/// <summary>
		/// Restores the background and display tags from staticDisplayList without queuing any
		/// frame scripts.
		/// </summary>
		public void Revert(SwfContext context, SwfDisplayContainerObject container, SwfDisplayList staticDisplayList) {
			ControlTagsUpdater controlTagsUpdater = new ControlTagsUpdater(this, context, container);
			controlTagsUpdater.Revert(staticDisplayList);
		}

		/// <summary>
		/// Returns false, and changes nothing, when frameIndex is past the last frame. Otherwise it
		/// reverts to the static list and then queues only that frame's DoAction tags, from the
		/// previous frame's end index to this frame's end index.
		/// </summary>
		public bool Revert(SwfContext context, SwfDisplayContainerObject container, SwfDisplayList staticDisplayList, SwfFrameControlList frameControlList, int frameIndex) {
			if (frameIndex >= frameControlList.FrameControlEndIndexList.Length) {
				return false;
			}
			ControlTagsUpdater controlTagsUpdater = new ControlTagsUpdater(this, context, container);
			controlTagsUpdater.Revert(staticDisplayList, frameControlList.ControlList, (frameIndex > 0) ? frameControlList.FrameControlEndIndexList[frameIndex - 1] : 0, frameControlList.FrameControlEndIndexList[frameIndex]);
			return true;
		}

		/// <summary>
		/// Direct placement: the tag object itself is stored at its depth, with no copy.
		/// </summary>
		public void PlaceObject(SwfContext context, SwfSprite sprite, SwfPlaceObjectTag tag) {
			ControlTagsUpdater controlTagsUpdater = new ControlTagsUpdater(this, context, sprite);
			controlTagsUpdater.PlaceObjectDirect(tag);
		}

		public void PlaceObject2(SwfContext context, SwfSprite sprite, SwfPlaceObject2BaseTag tag) {
			ControlTagsUpdater controlTagsUpdater = new ControlTagsUpdater(this, context, sprite);
			controlTagsUpdater.PlaceObject2Direct(tag);
		}

		public void PlaceObject3(SwfContext context, SwfSprite sprite, SwfPlaceObject3Tag tag) {
			ControlTagsUpdater controlTagsUpdater = new ControlTagsUpdater(this, context, sprite);
			controlTagsUpdater.PlaceObject3Direct(tag);
		}

		/// <summary>
		/// Removes the placement at tag.Depth only if the RemoveDirectPredicate built from tag
		/// accepts the placed character. No statically-modifiable check is made. Returns whether
		/// something was removed.
		/// </summary>
		public bool RemoveObject(SwfContext context, SwfDisplayContainerObject container, SwfPlaceObjectBaseTag tag) {
			ControlTagsUpdater controlTagsUpdater = new ControlTagsUpdater(this, context, container);
			return controlTagsUpdater.RemoveObjectDirect(tag);
		}

		/// <summary>
		/// A visual tag that forwards bounds and hit tests to a live SwfDisplayObject and ignores
		/// the ratio argument. Placements can hold one as their Character in place of a definition
		/// tag.
		/// </summary>
		public abstract class DisplayObjectTag : SwfVisualTag {

			public abstract SwfDisplayObject Object {
				get;
			}

			public override RefRectD GetBounds(SwfContext context, ushort ratio, MatrixD matrix) {
				return this.Object.GetBounds(context, matrix);
			}

			public override bool HitTest(SwfContext context, ushort ratio, double x, double y) {
				return this.Object.HitTest(context, x, y);
			}

			public override bool HitTest(SwfContext context, ushort ratio, RefRectD rect) {
				return this.Object.HitTest(context, rect);
			}
		}

		/// <summary>
		/// Adds access to the object as a container, for sprites and buttons.
		/// </summary>
		public abstract class DisplayContainerObjectTag : DisplayObjectTag {

			public abstract SwfDisplayContainerObject Container {
				get;
			}
		}

		/// <summary>
		/// Wraps a live edit-text object under the character id it was created from.
		/// </summary>
		public sealed class EditTextTag : DisplayObjectTag {
			public EditTextTag(ushort characterId, SwfEditText editText) {
				base.CharacterId = characterId;
				this.EditText = editText;
			}

			public override SwfTagType TagType {
				get {
					return SwfTagType.EditTextNonTag;
				}
			}

			public override SwfDisplayObject Object {
				get {
					return this.EditText;
				}
			}

			public SwfEditText EditText;
		}

		/// <summary>
		/// Wraps a live sprite; Object and Container both return it.
		/// </summary>
		public sealed class SpriteTag : DisplayContainerObjectTag {
			public SpriteTag(ushort characterId, SwfSprite sprite) {
				base.CharacterId = characterId;
				this.Sprite = sprite;
			}

			public override SwfTagType TagType {
				get {
					return SwfTagType.SpriteNonTag;
				}
			}

			public override SwfDisplayObject Object {
				get {
					return this.Sprite;
				}
			}

			public override SwfDisplayContainerObject Container {
				get {
					return this.Sprite;
				}
			}

			public SwfSprite Sprite;
		}

		/// <summary>
		/// Wraps a live button; Object and Container both return it.
		/// </summary>
		public sealed class ButtonTag : DisplayContainerObjectTag {
			public ButtonTag(ushort characterId, SwfButton button) {
				base.CharacterId = characterId;
				this.Button = button;
			}

			public override SwfTagType TagType {
				get {
					return SwfTagType.ButtonNonTag;
				}
			}

			public override SwfDisplayObject Object {
				get {
					return this.Button;
				}
			}

			public override SwfDisplayContainerObject Container {
				get {
					return this.Button;
				}
			}

			public SwfButton Button;
		}

		/// <summary>
		/// Stacks several placements at one depth: an optional PlaceObject2-family tag
		/// (TopPlaceObject2) plus an ordered list of plain PlaceObject tags, oldest first.
		/// PlaceObjectInto creates it when a PlaceObject tag lands on a depth that already holds a
		/// single placement. Bounds and hit tests combine all parts.
		/// </summary>
		public sealed class PlaceMultiObjectTag : SwfControlTag, ISwfDisplayTag {
			/// <summary>
			/// The existing PlaceObject2-family placement becomes the top and the new tag the first
			/// list entry. Neither is cloned.
			/// </summary>
			public PlaceMultiObjectTag(SwfPlaceObject2BaseTag oldTag, SwfPlaceObjectTag tag) {
				this.PlaceObjectList = new List<SwfPlaceObjectTag>();
				this.PlaceObjectList.Add(tag);
				this.TopPlaceObject2 = oldTag;
			}

			/// <summary>
			/// Both plain placements go into the list, the existing one first. There is no top.
			/// </summary>
			public PlaceMultiObjectTag(SwfPlaceObjectTag oldTag, SwfPlaceObjectTag tag) {
				this.PlaceObjectList = new List<SwfPlaceObjectTag>();
				this.PlaceObjectList.Add(oldTag);
				this.PlaceObjectList.Add(tag);
			}

			/// <summary>
			/// Deep copy: every list entry and the top are cloned through the index-0 constructor.
			/// </summary>
			public PlaceMultiObjectTag(SwfDisplayList.PlaceMultiObjectTag v)
				: this(v.TopPlaceObject2, v.PlaceObjectList, 0) {
			}

			/// <summary>
			/// Clones placeObjectList from index onward and clones the top when present. A list of
			/// 3 with index 1 yields clones of entries 1 and 2. RevertToStatic passes Math.Min(1,
			/// count) to skip an entry whose placement was already applied to the new top.
			/// </summary>
			public PlaceMultiObjectTag(SwfPlaceObject2BaseTag topPlaceObject2, List<SwfPlaceObjectTag> placeObjectList, int index) {
				int count = placeObjectList.Count;
				this.PlaceObjectList = new List<SwfPlaceObjectTag>(count - index);
				for (int i = index; i < count; i++) {
					this.PlaceObjectList.Add(placeObjectList[i].Clone());
				}
				if (topPlaceObject2 != null) {
					this.TopPlaceObject2 = topPlaceObject2.Clone();
				}
			}

			public override SwfTagType TagType {
				get {
					return SwfTagType.PlaceMultiObjectNonTag;
				}
			}

			/// <summary>
			/// Follows the most recently added list entry, and falls back to the top when the list
			/// is empty. An empty multi with no top counts as modifiable.
			/// </summary>
			public bool StaticallyModifiable {
				get {
					int count = this.PlaceObjectList.Count;
					if (count > 0) {
						return this.PlaceObjectList[count - 1].StaticallyModifiable;
					}
					return this.TopPlaceObject2 == null || this.TopPlaceObject2.StaticallyModifiable;
				}
			}

			/// <summary>
			/// True only if the top, when present, and every list entry are statically modifiable.
			/// </summary>
			public bool AllStaticallyModifiable {
				get {
					if (this.TopPlaceObject2 != null && !this.TopPlaceObject2.StaticallyModifiable) {
						return false;
					}
					int i = 0;
					int count = this.PlaceObjectList.Count;
					while (i < count) {
						if (!this.PlaceObjectList[i].StaticallyModifiable) {
							return false;
						}
						i++;
					}
					return true;
				}
			}

			/// <summary>
			/// True if the top is dynamic or its ratio differs from ratio. Any non-empty list also
			/// gives true for a nonzero ratio, and so does any dynamic list entry. With no top,
			/// list [A,B] not dynamic: ratio 0 gives false and ratio 5 gives true.
			/// </summary>
			public bool IsDynamicOrRatioIsDifferent(ushort ratio) {
				if (this.TopPlaceObject2 != null && (this.TopPlaceObject2.Dynamic || this.TopPlaceObject2.Ratio != ratio)) {
					return true;
				}
				int count = this.PlaceObjectList.Count;
				if (count > 0 && ratio != 0) {
					return true;
				}
				for (int i = 0; i < count; i++) {
					if (this.PlaceObjectList[i].Dynamic) {
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Compares the tops' ratios, counting a missing static top as 0. When this tag has no
			/// top, a static top with a nonzero ratio counts as different. Dynamic list entries
			/// also give true; the static list is not examined.
			/// </summary>
			public bool IsDynamicOrRatioIsDifferent(PlaceMultiObjectTag staticTag) {
				if (this.TopPlaceObject2 != null) {
					ushort ratio = this.TopPlaceObject2.Ratio;
					int num;
					if (staticTag.TopPlaceObject2 != null) {
						num = staticTag.TopPlaceObject2.Ratio;
					} else {
						num = 0;
					}
					if (this.TopPlaceObject2.Dynamic || ratio != num) {
						return true;
					}
				} else if (staticTag.TopPlaceObject2 != null && staticTag.TopPlaceObject2.Ratio != 0) {
					return true;
				}
				int i = 0;
				int count = this.PlaceObjectList.Count;
				while (i < count) {
					if (this.PlaceObjectList[i].Dynamic) {
						return true;
					}
					i++;
				}
				return false;
			}

			/// <summary>
			/// Deep clone through the copy constructor, used when whole display lists are copied.
			/// </summary>
			ISwfDisplayTag ISwfDisplayTag.Clone() {
				return new SwfDisplayList.PlaceMultiObjectTag(this);
			}

			/// <summary>
			/// Gives the union of every non-null part bound, accumulated into the first non-null
			/// rectangle through Union. Returns null when no part has bounds.
			/// </summary>
			public RefRectD GetBounds(SwfContext context, MatrixD matrix) {
				RefRectD refRectD = (this.TopPlaceObject2 == null) ? null : this.TopPlaceObject2.GetBounds(context, matrix);
				int i = 0;
				int count = this.PlaceObjectList.Count;
				while (i < count) {
					RefRectD refRectD2 = this.PlaceObjectList[i].GetBounds(context, matrix);
					if (refRectD2 != null) {
						if (refRectD == null) {
							refRectD = refRectD2;
						} else {
							refRectD.Union(refRectD2);
						}
					}
					i++;
				}
				return refRectD;
			}

			/// <summary>
			/// A point hits if the top or any list entry hits; the top is tested first.
			/// </summary>
			public bool HitTest(SwfContext context, double x, double y) {
				if (this.TopPlaceObject2 != null && this.TopPlaceObject2.HitTest(context, x, y)) {
					return true;
				}
				int i = 0;
				int count = this.PlaceObjectList.Count;
				while (i < count) {
					if (this.PlaceObjectList[i].HitTest(context, x, y)) {
						return true;
					}
					i++;
				}
				return false;
			}

			/// <summary>
			/// Same any-part rule as the point test, for a rectangle.
			/// </summary>
			public bool HitTest(SwfContext context, RefRectD rect) {
				if (this.TopPlaceObject2 != null && this.TopPlaceObject2.HitTest(context, rect)) {
					return true;
				}
				int i = 0;
				int count = this.PlaceObjectList.Count;
				while (i < count) {
					if (this.PlaceObjectList[i].HitTest(context, rect)) {
						return true;
					}
					i++;
				}
				return false;
			}

			/// <summary>
			/// Null when the depth holds only plain PlaceObject placements.
			/// </summary>
			public SwfPlaceObject2BaseTag TopPlaceObject2;

			/// <summary>
			/// Ordered oldest to newest; Move and the statically-modifiable checks treat the last
			/// entry as current.
			/// </summary>
			public List<SwfPlaceObjectTag> PlaceObjectList;
		}

		[StructLayout(LayoutKind.Auto)]
		public partial struct ControlTagsUpdater {

			/// <summary>
			/// The list being changed; the updater writes its private fields directly.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private SwfDisplayList displayList;

			/// <summary>
			/// May be null. Every action-queuing path checks for that and then skips the actions
			/// while still changing the map.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private SwfContext context;

			/// <summary>
			/// Owner of the list; receives display and removal actions and named-child removals,
			/// and must be an SwfSprite for scripts to be queued.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private SwfDisplayContainerObject container;

			/// <summary>
			/// The struct keeps no state beyond these three references, so each public call on
			/// SwfDisplayList can build a fresh one cheaply.
			/// </summary>
			public ControlTagsUpdater(SwfDisplayList displayList, SwfContext context, SwfDisplayContainerObject container) {
				this.displayList = displayList;
				this.context = context;
				this.container = container;
			}

			/// <summary>
			/// Applies controlList[controlStartIndex..controlEndIndex) in order. Placement and
			/// removal tags change the depth map, script tags queue sprite actions,
			/// SetBackgroundColor replaces the background, and other tag types are ignored. Order
			/// matters because a Place followed by a Remove at the same depth must end empty.
			/// </summary>
			public void UpdateControlTags(List<SwfControlTag> controlList, int controlStartIndex, int controlEndIndex, int doActionStartIndex) {
				for (int i = controlStartIndex; i < controlEndIndex; i++) {
					SwfControlTag swfControlTag = controlList[i];
					SwfTagType tagType = swfControlTag.TagType;
					switch (tagType) {
					case SwfTagType.PlaceObject:
						this.HandlePlaceObject((SwfPlaceObjectTag)swfControlTag);
						break;
					case SwfTagType.PlaceObject2:
						this.HandlePlaceObject2((SwfPlaceObject2Tag)swfControlTag);
						break;
					case SwfTagType.PlaceObject3:
						this.HandlePlaceObject3((SwfPlaceObject3Tag)swfControlTag);
						break;
					default:
						if (tagType != SwfTagType.RemoveObject) {
							if (tagType == SwfTagType.RemoveObject2) {
								this.HandleRemoveObject2((SwfRemoveObject2Tag)swfControlTag);
							}
						} else {
							this.HandleRemoveObject((SwfRemoveObjectTag)swfControlTag);
						}
						break;
					case SwfTagType.DoAction:
						// DoAction tags before doActionStartIndex belong to earlier frames that
						// are only being caught up, so their scripts are not queued again.
						if (i >= doActionStartIndex && this.context != null) {
							SwfSprite swfSprite = this.container as SwfSprite;
							if (swfSprite != null) {
								this.context.SpriteActionsList.Add(new SwfDoSpriteActions(swfSprite, ((SwfDoActionTag)swfControlTag).Actions));
							}
						}
						break;
					case SwfTagType.DoInitAction:
						// Unlike DoAction, init actions are queued for every tag in the range,
						// including catch-up frames.
						if (this.context != null) {
							SwfSprite swfSprite2 = this.container as SwfSprite;
							if (swfSprite2 != null) {
								this.context.SpriteActionsList.Add(new SwfDoInitSpriteActions(swfSprite2, (SwfDoInitActionTag)swfControlTag));
							}
						}
						break;
					case SwfTagType.SetBackgroundColor:
						// A later SetBackgroundColor in the range overwrites an earlier one.
						this.displayList.backgroundTag = (SwfSetBackgroundColorTag)swfControlTag;
						break;
					}
				}
			}

			/// <summary>
			/// Depths are copied into an array first because RemoveAtDepth deletes from the
			/// dictionary, which cannot change while it is being enumerated.
			/// </summary>
			public void Clear() {
				this.displayList.backgroundTag = null;
				int[] depths = new int[this.displayList.displayTags.Count];
				this.displayList.displayTags.Keys.CopyTo(depths, 0);
				foreach (int num in depths) {
					// Depths ascend, so once one reaches 1064960 every remaining entry is dropped
					// at once without removal actions. Depths {1, 2, 1064960} remove 1 and 2 one
					// by one and then clear the rest.
					if (num >= 1064960) {
						this.displayList.displayTags.Clear();
						break;
					}
					// With no check and no predicate, RemoveAtDepth removes the whole depth,
					// whatever it holds.
					this.RemoveAtDepth(false, num, null);
				}
			}

			public void Revert(SwfDisplayList staticDisplayList) {
				this.displayList.backgroundTag = staticDisplayList.backgroundTag;
				this.RevertToStatic(staticDisplayList);
			}

			/// <summary>
			/// After reverting, queues only SwfDoActionTag entries of the given range, and only for
			/// a sprite container. Without a context the revert still happens but nothing is
			/// queued.
			/// </summary>
			public void Revert(SwfDisplayList staticDisplayList, List<SwfControlTag> controlList, int controlStartIndex, int controlEndIndex) {
				this.displayList.backgroundTag = staticDisplayList.backgroundTag;
				this.RevertToStatic(staticDisplayList);
				if (this.context == null) {
					return;
				}
				List<SwfSpriteActions> spriteActionsList = this.context.SpriteActionsList;
				for (int i = controlStartIndex; i < controlEndIndex; i++) {
					SwfDoActionTag swfDoActionTag = controlList[i] as SwfDoActionTag;
					if (swfDoActionTag != null) {
						SwfSprite swfSprite = this.container as SwfSprite;
						if (swfSprite != null) {
							spriteActionsList.Add(new SwfDoSpriteActions(swfSprite, swfDoActionTag.Actions));
						}
					}
				}
			}

			/// <summary>
			/// Merge walk over two ascending sequences: a snapshot of the current depths and the
			/// static list's entries. Current depths below the next static depth are removed. Equal
			/// depths are reconciled, keeping the live object where placement and ratio allow.
			/// Static depths missing from the current list get a clone. The walk returns at the
			/// first depth of 16384 or more on either side, so such depths are never touched or
			/// added.
			/// </summary>
			private void RevertToStatic(SwfDisplayList staticDisplayList) {
				SortedDictionary<int, ISwfDisplayTag> sortedDictionary = this.displayList.displayTags;
				int[] array = new int[sortedDictionary.Count];
				sortedDictionary.Keys.CopyTo(array, 0);
				int num = 0;
				foreach (KeyValuePair<int, ISwfDisplayTag> keyValuePair in staticDisplayList.displayTags) {
					int key = keyValuePair.Key;
					// When current depths are exhausted, control drops to the clone step after the
					// branches.
					if (num < array.Length) {
						int num2 = array[num];
						// Removes current depths that the static list does not have below key.
						while (num2 < key) {
							if (num2 >= 16384) {
								return;
							}
							this.RemoveAtDepth(false, num2, null);
							num++;
							if (num >= array.Length) {
								break;
							}
							num2 = array[num];
						}
						if (num2 == key) {
							if (num2 >= 16384) {
								return;
							}
							num++;
							ISwfDisplayTag swfDisplayTag;
							// The depth may no longer be present after removals, in which case the
							// static entry is simply cloned in.
							if (!sortedDictionary.TryGetValue(num2, out swfDisplayTag)) {
								sortedDictionary[num2] = this.CloneDisplayTag(keyValuePair.Value);
								continue;
							}
							// The current placement is PlaceObject2-family. If it is not dynamic
							// and its ratio matches the static one, its live object is kept and
							// only the static placement is applied. Anything else falls through to
							// removal and a fresh clone.
							SwfPlaceObject2BaseTag swfPlaceObject2BaseTag = swfDisplayTag as SwfPlaceObject2BaseTag;
							if (swfPlaceObject2BaseTag != null) {
								if (!swfPlaceObject2BaseTag.Dynamic) {
									SwfPlaceObjectBaseTag swfPlaceObjectBaseTag = keyValuePair.Value as SwfPlaceObjectBaseTag;
									if (swfPlaceObjectBaseTag != null) {
										if (swfPlaceObject2BaseTag.Ratio == swfPlaceObjectBaseTag.EffectiveRatio) {
											this.ApplyStaticPlacement(swfPlaceObject2BaseTag, swfPlaceObjectBaseTag);
											continue;
										}
									} else {
										PlaceMultiObjectTag placeMultiObjectTag = keyValuePair.Value as SwfDisplayList.PlaceMultiObjectTag;
										// A static multi counts as ratio 0 when it has no top.
										if (placeMultiObjectTag != null && swfPlaceObject2BaseTag.Ratio == ((placeMultiObjectTag.TopPlaceObject2 != null) ? placeMultiObjectTag.TopPlaceObject2.Ratio : 0)) {
											int count = placeMultiObjectTag.PlaceObjectList.Count;
											if (placeMultiObjectTag.TopPlaceObject2 != null) {
												this.ApplyStaticPlacement(swfPlaceObject2BaseTag, placeMultiObjectTag.TopPlaceObject2);
											} else if (count > 0) {
												this.ApplyStaticPlacement(swfPlaceObject2BaseTag, placeMultiObjectTag.PlaceObjectList[0]);
											}
											// The constructor clones the adjusted current tag as
											// the new top, plus the static entries after those
											// already applied. With a static multi that has no top
											// and list [A,B,C], the current tag takes A's
											// placement and the new multi holds that clone plus
											// clones of B and C.
											PlaceMultiObjectTag placeMultiObjectTag2 = new SwfDisplayList.PlaceMultiObjectTag(swfPlaceObject2BaseTag, placeMultiObjectTag.PlaceObjectList, (placeMultiObjectTag.TopPlaceObject2 != null) ? 0 : Math.Min(1, count));
											sortedDictionary[num2] = placeMultiObjectTag2;
											this.AddMultiDisplayActions(placeMultiObjectTag2);
											continue;
										}
									}
								}
								// Dynamic placement, ratio mismatch or unrecognised static type:
								// the object's removal is queued and the static entry is cloned in
								// at the end of the iteration.
								this.RemovePlaceObject2(swfPlaceObject2BaseTag);
							} else {
								// Current depth holds a multi. Against a single static placement,
								// the top (or else the first list entry) takes the static
								// placement and the remaining entries are removed.
								PlaceMultiObjectTag placeMultiObjectTag3 = swfDisplayTag as PlaceMultiObjectTag;
								if (placeMultiObjectTag3 != null) {
									SwfPlaceObjectBaseTag swfPlaceObjectBaseTag2 = keyValuePair.Value as SwfPlaceObjectBaseTag;
									if (swfPlaceObjectBaseTag2 != null) {
										if (!placeMultiObjectTag3.IsDynamicOrRatioIsDifferent(swfPlaceObjectBaseTag2.EffectiveRatio)) {
											List<SwfPlaceObjectTag> placeObjectList = placeMultiObjectTag3.PlaceObjectList;
											// Keeps the first list entry only when there is no
											// top, because that entry took the static placement.
											// No top and [A,B,C] keeps A and removes B and C.
											int num3 = (placeMultiObjectTag3.TopPlaceObject2 == null) ? 1 : 0;
											int count2 = placeObjectList.Count;
											if (placeMultiObjectTag3.TopPlaceObject2 != null) {
												this.ApplyStaticPlacement(placeMultiObjectTag3.TopPlaceObject2, swfPlaceObjectBaseTag2);
											} else if (count2 > 0) {
												this.ApplyStaticPlacement(placeObjectList[0], swfPlaceObjectBaseTag2);
											}
											if (num3 < count2) {
												for (int i = num3; i < count2; i++) {
													this.RemovePlaceObject(placeObjectList[i]);
												}
												placeObjectList.RemoveRange(num3, count2 - num3);
											}
											continue;
										}
									} else {
										PlaceMultiObjectTag placeMultiObjectTag4 = keyValuePair.Value as PlaceMultiObjectTag;
										// Both sides are multis. The current list is trimmed or
										// extended so the total part count, with the top counted
										// as one, matches the static side. Entries that are kept
										// are left as they are.
										if (placeMultiObjectTag4 != null && !placeMultiObjectTag3.IsDynamicOrRatioIsDifferent(placeMultiObjectTag4)) {
											List<SwfPlaceObjectTag> placeObjectList2 = placeMultiObjectTag3.PlaceObjectList;
											List<SwfPlaceObjectTag> placeObjectList3 = placeMultiObjectTag4.PlaceObjectList;
											int count3 = placeObjectList2.Count;
											int count4 = placeObjectList3.Count;
											// num4 is the top-count difference, so num5 is the
											// current list length expressed in the static side's
											// terms. Current top+[A,B,C] against static no-top
											// [X,Y] gives num4=1 and num5=4>2, so num6=1 and B and
											// C are removed.
											int num4 = ((placeMultiObjectTag3.TopPlaceObject2 != null) ? 1 : 0) - ((placeMultiObjectTag4.TopPlaceObject2 != null) ? 1 : 0);
											int num5 = count3 + num4;
											if (num5 > count4) {
												int num6 = count4 - num4;
												if (num6 < 0) {
													// A negative target length cannot be reached by
													// trimming, so the depth is left unchanged.
													continue;
												}
												for (int j = num6; j < count3; j++) {
													this.RemovePlaceObject(placeObjectList2[j]);
												}
												placeObjectList2.RemoveRange(num6, count3 - num6);
											} else if (num5 < count4) {
												// Current no-top [A] against static no-top [X,Y,Z]
												// gives num5=1, so clones of Y and Z are appended
												// with display actions queued.
												placeObjectList2.Capacity += count4 - num5;
												for (int k = num5; k < count4; k++) {
													placeObjectList2.Add(this.ClonePlaceObject(placeObjectList3[k]));
												}
											}
											continue;
										}
									}
									// No match: removal is queued for every part and the static
									// entry replaces the multi below.
									this.RemovePlaceMultiObject(placeMultiObjectTag3);
								} else {
									// Current single plain placement: reused when not dynamic and
									// the static side is a single placement with equal
									// EffectiveRatio, or a multi with a matching top ratio that
									// holds at most one placement.
									SwfPlaceObjectBaseTag swfPlaceObjectBaseTag3 = swfDisplayTag as SwfPlaceObjectBaseTag;
									if (swfPlaceObjectBaseTag3 != null) {
										if (!swfPlaceObjectBaseTag3.Dynamic) {
											SwfPlaceObjectBaseTag swfPlaceObjectBaseTag4 = keyValuePair.Value as SwfPlaceObjectBaseTag;
											if (swfPlaceObjectBaseTag4 != null) {
												if (swfPlaceObjectBaseTag3.EffectiveRatio == swfPlaceObjectBaseTag4.EffectiveRatio) {
													this.ApplyStaticPlacement(swfPlaceObjectBaseTag3, swfPlaceObjectBaseTag4);
													continue;
												}
											} else {
												PlaceMultiObjectTag placeMultiObjectTag5 = keyValuePair.Value as SwfDisplayList.PlaceMultiObjectTag;
												if (placeMultiObjectTag5 != null && swfPlaceObjectBaseTag3.EffectiveRatio == ((placeMultiObjectTag5.TopPlaceObject2 != null) ? placeMultiObjectTag5.TopPlaceObject2.Ratio : 0)) {
													int count5 = placeMultiObjectTag5.PlaceObjectList.Count;
													// Holds when the static multi has an empty list, or
													// exactly one entry and no top. With no top and an
													// empty list nothing is applied, but the depth is
													// still kept.
													if (count5 <= 0 || (count5 <= 1 && placeMultiObjectTag5.TopPlaceObject2 == null)) {
														if (placeMultiObjectTag5.TopPlaceObject2 != null) {
															this.ApplyStaticPlacement(swfPlaceObjectBaseTag3, placeMultiObjectTag5.TopPlaceObject2);
															continue;
														}
														if (count5 > 0) {
															this.ApplyStaticPlacement(swfPlaceObjectBaseTag3, placeMultiObjectTag5.PlaceObjectList[0]);
														}
														continue;
													}
												}
											}
										}
										this.RemoveDisplayObject(null, swfPlaceObjectBaseTag3, SwfClipEventActions.Empty);
									}
								}
							}
						}
					}
					// Reached for unmatched or replaced depths; static entries at 16384 or above
					// are never cloned in.
					if (key >= 16384) {
						return;
					}
					// CloneDisplayTag also queues display actions for the new placement(s).
					sortedDictionary[key] = this.CloneDisplayTag(keyValuePair.Value);
				}
				// Current depths above the last static depth are removed, stopping at the same
				// 16384 bound.
				while (num < array.Length) {
					int num7 = array[num];
					if (num7 >= 16384) {
						return;
					}
					this.RemoveAtDepth(false, num7, null);
					num++;
				}
			}

			/// <summary>
			/// Copies the static colour transform and matrix onto tag. For PlaceObject2-family tags
			/// the Has flags come from the static tag's flags, or from non-null values when the
			/// static tag is a plain placement. The character is then swapped unless tag is marked
			/// StaticallySwapped or already holds a live object of the same character id. On a
			/// swap, the old object's removal is queued before the new display action.
			/// </summary>
			private void ApplyStaticPlacement(SwfPlaceObjectBaseTag tag, SwfPlaceObjectBaseTag staticTag) {
				SwfPlaceObject2BaseTag swfPlaceObject2BaseTag = tag as SwfPlaceObject2BaseTag;
				if (swfPlaceObject2BaseTag != null) {
					SwfPlaceObject2BaseTag swfPlaceObject2BaseTag2 = staticTag as SwfPlaceObject2BaseTag;
					if (swfPlaceObject2BaseTag2 == null) {
						swfPlaceObject2BaseTag.PlacementFlags.HasColorTransform = (staticTag.ColorTransform != null);
						swfPlaceObject2BaseTag.PlacementFlags.HasMatrix = (staticTag.Matrix != null);
					} else {
						swfPlaceObject2BaseTag.PlacementFlags.HasColorTransform = swfPlaceObject2BaseTag2.PlacementFlags.HasColorTransform;
						swfPlaceObject2BaseTag.PlacementFlags.HasMatrix = swfPlaceObject2BaseTag2.PlacementFlags.HasMatrix;
					}
				}
				tag.ColorTransform = staticTag.ColorTransform;
				tag.Matrix = staticTag.Matrix;
				if (tag.StaticallySwapped) {
					return;
				}
				SwfDisplayList.DisplayObjectTag displayObjectTag = tag.Character as SwfDisplayList.DisplayObjectTag;
				if (displayObjectTag != null && displayObjectTag.CharacterId == staticTag.Character.CharacterId) {
					return;
				}
				SwfPlaceObject2BaseTag swfPlaceObject2BaseTag3 = tag as SwfPlaceObject2BaseTag;
				if (swfPlaceObject2BaseTag3 != null) {
					this.RemovePlaceObject2(swfPlaceObject2BaseTag3);
				} else {
					this.RemoveDisplayObject(null, tag, SwfClipEventActions.Empty);
				}
				tag.Character = staticTag.Character;
				this.AddDisplayActions(tag);
			}

			/// <summary>
			/// Clones a plain placement and queues its display action.
			/// </summary>
			private SwfPlaceObjectTag ClonePlaceObject(SwfPlaceObjectTag v) {
				SwfPlaceObjectTag swfPlaceObjectTag = v.Clone();
				this.AddDisplayActions(swfPlaceObjectTag);
				return swfPlaceObjectTag;
			}

			/// <summary>
			/// Clones a single or multi display tag and queues display actions for every placement
			/// it holds.
			/// </summary>
			private ISwfDisplayTag CloneDisplayTag(ISwfDisplayTag v) {
				ISwfDisplayTag swfDisplayTag = v.Clone();
				SwfPlaceObjectBaseTag swfPlaceObjectBaseTag = swfDisplayTag as SwfPlaceObjectBaseTag;
				if (swfPlaceObjectBaseTag != null) {
					this.AddDisplayActions(swfPlaceObjectBaseTag);
				} else {
					SwfDisplayList.PlaceMultiObjectTag placeMultiObjectTag = swfDisplayTag as SwfDisplayList.PlaceMultiObjectTag;
					if (placeMultiObjectTag != null) {
						this.AddMultiDisplayActions(placeMultiObjectTag);
					}
				}
				return swfDisplayTag;
			}

			/// <summary>
			/// The Direct variants pass null so the caller's tag object is stored at its depth
			/// without a copy and without statically-modifiable checks.
			/// </summary>
			public void PlaceObjectDirect(SwfPlaceObjectTag tag) {
				this.PlaceObjectInto(tag, null);
			}

			public void PlaceObject2Direct(SwfPlaceObject2BaseTag tag) {
				this.PlaceObject2Into(tag, null);
			}

			public void PlaceObject3Direct(SwfPlaceObject3Tag tag) {
				this.PlaceObject3Into(tag, null);
			}

			/// <summary>
			/// Unlike HandleRemoveObject, this does not check StaticallyModifiable.
			/// </summary>
			public bool RemoveObjectDirect(SwfPlaceObjectBaseTag tag) {
				SwfDisplayList.ControlTagsUpdater.RemoveDirectPredicate predicate = new SwfDisplayList.ControlTagsUpdater.RemoveDirectPredicate();
				predicate.Tag = tag;
				return this.RemoveAtDepth(false, predicate.Tag.Depth, new Predicate<SwfVisualTag>(predicate.Matches));
			}

			/// <summary>
			/// Passing the tag as its own target stores it unchanged; the copy in PlaceObjectInto
			/// is skipped because both arguments are the same object.
			/// </summary>
			public void PlaceObjectStatic(SwfPlaceObjectTag tag) {
				this.PlaceObjectInto(tag, tag);
			}

			/// <summary>
			/// With a non-null target, PlaceObject2Into applies its statically-modifiable checks.
			/// CopyPlaceObject2 then skips copying, since source and target match, and only queues
			/// the display action.
			/// </summary>
			public void PlaceObject3Static(SwfPlaceObject3Tag tag) {
				this.PlaceObject3Into(tag, tag);
			}

			/// <summary>
			/// Queues a display action only for sprite, button or edit-text definitions, or for an
			/// already live DisplayObjectTag. Other character types queue nothing, and nothing is
			/// queued without a context.
			/// </summary>
			private void AddDisplayActions(SwfPlaceObjectBaseTag tag) {
				if (this.context == null) {
					return;
				}
				if (tag.Character is SwfDefineSpriteTag || tag.Character is SwfDefineButtonBaseTag || tag.Character is SwfDefineEditTextTag || tag.Character is SwfDisplayList.DisplayObjectTag) {
					this.context.SpriteActionsList.Add(new SwfDisplaySpriteActions(this.container, tag));
				}
			}

			/// <summary>
			/// Top first, then list entries in order, matching the order they were stacked.
			/// </summary>
			private void AddMultiDisplayActions(SwfDisplayList.PlaceMultiObjectTag tag) {
				if (tag.TopPlaceObject2 != null) {
					this.AddDisplayActions(tag.TopPlaceObject2);
				}
				int count = tag.PlaceObjectList.Count;
				for (int i = 0; i < count; i++) {
					this.AddDisplayActions(tag.PlaceObjectList[i]);
				}
			}

			/// <summary>
			/// Plain placements carry no name or clip actions, so none are passed on.
			/// </summary>
			private void RemovePlaceObject(SwfPlaceObjectTag tag) {
				this.RemoveDisplayObject(null, tag, SwfClipEventActions.Empty);
			}

			/// <summary>
			/// Passes the name, so a live sprite is also removed as a named child, and the clip
			/// actions, so an unload handler can be honoured.
			/// </summary>
			private void RemovePlaceObject2(SwfPlaceObject2BaseTag tag) {
				this.RemoveDisplayObject(tag.Name, tag, tag.ClipActions);
			}

			/// <summary>
			/// Queues removals for the top and then every list entry; it does not touch the depth
			/// map itself.
			/// </summary>
			private void RemovePlaceMultiObject(SwfDisplayList.PlaceMultiObjectTag tag) {
				if (this.context == null) {
					return;
				}
				if (tag.TopPlaceObject2 != null) {
					this.RemovePlaceObject2(tag.TopPlaceObject2);
				}
				List<SwfPlaceObjectTag> placeObjectList = tag.PlaceObjectList;
				int i = 0;
				int count = placeObjectList.Count;
				while (i < count) {
					this.RemovePlaceObject(placeObjectList[i]);
					i++;
				}
			}

			/// <summary>
			/// Only sprites produce work here. A live SpriteTag gets a removal action and, when
			/// named, is removed from the container. A sprite definition that was never made live
			/// either cancels its pending display action or is made live through
			/// SwfMovie.ToDisplayObjectTag when its clip actions have an unload handler. Other
			/// characters are ignored.
			/// </summary>
			private void RemoveDisplayObject(string name, SwfPlaceObjectBaseTag tag, SwfClipEventActions clipActions) {
				if (this.context == null) {
					return;
				}
				List<SwfSpriteActions> spriteActionsList = this.context.SpriteActionsList;
				SwfDisplayList.SpriteTag spriteTag = tag.Character as SwfDisplayList.SpriteTag;
				if (spriteTag == null) {
					if (!(tag.Character is SwfDefineSpriteTag)) {
						return;
					}
					// Without an unload handler, the newest pending SwfDisplaySpriteActions for
					// this exact tag is cancelled. Its slot is set to null rather than removed, so
					// the list keeps its count and readers of SpriteActionsList meet a null entry.
					if (!clipActions.EventFlags.HasUnload) {
						int num = spriteActionsList.Count;
						while (num > 0) {
							num--;
							SwfDisplaySpriteActions swfDisplaySpriteActions = spriteActionsList[num] as SwfDisplaySpriteActions;
							if (swfDisplaySpriteActions != null && swfDisplaySpriteActions.DisplayTag == tag) {
								spriteActionsList[num] = null;
								return;
							}
						}
						return;
					}
					spriteTag = (SwfMovie.ToDisplayObjectTag(this.context, this.container, tag, null) as SwfDisplayList.SpriteTag);
					if (spriteTag == null) {
						return;
					}
				}
				spriteActionsList.Add(new SwfDisplayRemovalSpriteActions(spriteTag.Sprite, clipActions));
				if (name != null) {
					this.container.RemoveChild(name, spriteTag.Sprite);
				}
			}

			/// <summary>
			/// Stores a fresh SwfPlaceObjectTag filled from the control tag, so later Move merges
			/// and static placements change that copy and not the tag held in the control list.
			/// </summary>
			private void HandlePlaceObject(SwfPlaceObjectTag v) {
				this.PlaceObjectInto(v, new SwfPlaceObjectTag());
			}

			/// <summary>
			/// On an empty depth the placement is stored. A multi gets it appended. A single plain
			/// or PlaceObject2-family placement is wrapped together with it in a new multi without
			/// removal, so both stay displayed. Any other placement is removed and overwritten. The
			/// display action for the new placement is queued in every case.
			/// </summary>
			private void PlaceObjectInto(SwfPlaceObjectTag placeObjectTag, SwfPlaceObjectTag placeMultiObject) {
				if (placeMultiObject == null) {
					placeMultiObject = placeObjectTag;
				} else if (placeMultiObject != placeObjectTag) {
					placeMultiObject.Depth = placeObjectTag.Depth;
					placeMultiObject.Character = placeObjectTag.Character;
					placeMultiObject.ColorTransform = placeObjectTag.ColorTransform;
					placeMultiObject.Matrix = placeObjectTag.Matrix;
				}
				ISwfDisplayTag swfDisplayTag;
				if (!this.displayList.displayTags.TryGetValue(placeObjectTag.Depth, out swfDisplayTag)) {
					this.displayList.displayTags[placeObjectTag.Depth] = placeMultiObject;
				} else {
					SwfDisplayList.PlaceMultiObjectTag placeMultiObjectTag = swfDisplayTag as SwfDisplayList.PlaceMultiObjectTag;
					if (placeMultiObjectTag != null) {
						placeMultiObjectTag.PlaceObjectList.Add(placeMultiObject);
					} else {
						SwfPlaceObjectTag swfPlaceObjectTag = swfDisplayTag as SwfPlaceObjectTag;
						if (swfPlaceObjectTag != null) {
							this.displayList.displayTags[placeObjectTag.Depth] = new SwfDisplayList.PlaceMultiObjectTag(swfPlaceObjectTag, placeMultiObject);
						} else {
							SwfPlaceObject2BaseTag swfPlaceObject2BaseTag = swfDisplayTag as SwfPlaceObject2BaseTag;
							if (swfPlaceObject2BaseTag != null) {
								this.displayList.displayTags[placeObjectTag.Depth] = new SwfDisplayList.PlaceMultiObjectTag(swfPlaceObject2BaseTag, placeMultiObject);
							} else {
								SwfPlaceObjectBaseTag swfPlaceObjectBaseTag = swfDisplayTag as SwfPlaceObjectBaseTag;
								if (swfPlaceObjectBaseTag != null) {
									this.RemoveDisplayObject(null, swfPlaceObjectBaseTag, SwfClipEventActions.Empty);
								}
								this.displayList.displayTags[placeObjectTag.Depth] = placeMultiObject;
							}
						}
					}
				}
				this.AddDisplayActions(placeMultiObject);
			}

			private void HandlePlaceObject2(SwfPlaceObject2Tag v) {
				this.ApplyPlaceObject2(v);
			}

			/// <summary>
			/// Dispatches on the placement's ObjectAction. Place always builds a fresh
			/// SwfPlaceObject3Tag copy. Move changes whatever already sits at the depth. Replace
			/// builds a new SwfPlaceObject3Tag that inherits from the old placement.
			/// </summary>
			private void ApplyPlaceObject2(SwfPlaceObject2BaseTag v) {
				switch (v.PlacementFlags.ObjectAction) {
				case SwfPlaceObjectAction.Place: {
					SwfPlaceObject3Tag swfPlaceObject3Tag = new SwfPlaceObject3Tag();
					this.PlaceObject2Into(v, swfPlaceObject3Tag);
					break;
				}
				case SwfPlaceObjectAction.Move: {
					ISwfDisplayTag swfDisplayTag;
					// A Move on an empty depth, or on a placement that is not statically
					// modifiable, is ignored.
					if (this.displayList.displayTags.TryGetValue(v.Depth, out swfDisplayTag) && swfDisplayTag.StaticallyModifiable) {
						SwfPlaceObject2BaseTag swfPlaceObject2BaseTag = swfDisplayTag as SwfPlaceObject2BaseTag;
						if (swfPlaceObject2BaseTag != null) {
							this.MergePlaceObject2(swfPlaceObject2BaseTag, v);
							return;
						}
						SwfPlaceObjectTag swfPlaceObjectTag = swfDisplayTag as SwfPlaceObjectTag;
						if (swfPlaceObjectTag == null) {
							SwfDisplayList.PlaceMultiObjectTag placeMultiObjectTag = swfDisplayTag as SwfDisplayList.PlaceMultiObjectTag;
							if (placeMultiObjectTag != null) {
								// For a multi the newest list entry moves. When the list is empty
								// the top is merged instead, and control then reaches the break.
								int count = placeMultiObjectTag.PlaceObjectList.Count;
								if (count > 0) {
									swfPlaceObjectTag = placeMultiObjectTag.PlaceObjectList[count - 1];
								} else if (placeMultiObjectTag.TopPlaceObject2 != null) {
									this.MergePlaceObject2(placeMultiObjectTag.TopPlaceObject2, v);
								}
							}
						}
						// Plain placements take only non-null colour and matrix; ratio is not
						// applied to them.
						if (swfPlaceObjectTag != null) {
							if (v.ColorTransform != null) {
								swfPlaceObjectTag.ColorTransform = v.ColorTransform;
							}
							if (v.Matrix != null) {
								swfPlaceObjectTag.Matrix = v.Matrix;
								return;
							}
						}
					}
					break;
				}
				case SwfPlaceObjectAction.Replace: {
					SwfPlaceObject3Tag swfPlaceObject3Tag2 = null;
					SwfPlaceObjectBaseTag swfPlaceObjectBaseTag = null;
					ISwfDisplayTag swfDisplayTag2;
					if (this.displayList.displayTags.TryGetValue(v.Depth, out swfDisplayTag2)) {
						SwfPlaceObject2BaseTag swfPlaceObject2BaseTag2 = swfDisplayTag2 as SwfPlaceObject2BaseTag;
						if (swfPlaceObject2BaseTag2 != null) {
							// A PlaceObject2-family placement that is not modifiable blocks the
							// Replace entirely. Otherwise a new SwfPlaceObject3Tag takes its
							// depth, built from v with unset fields inherited from the old tag.
							if (!swfPlaceObject2BaseTag2.StaticallyModifiable) {
								break;
							}
							swfPlaceObject3Tag2 = new SwfPlaceObject3Tag();
							this.displayList.displayTags[v.Depth] = swfPlaceObject3Tag2;
							this.ReplacePlaceObject2(swfPlaceObject3Tag2, swfPlaceObject2BaseTag2, v);
							swfPlaceObject3Tag2.PlacementFlags.HasMove = false;
						} else {
							swfPlaceObjectBaseTag = (swfDisplayTag2 as SwfPlaceObjectBaseTag);
							if (swfPlaceObjectBaseTag != null) {
								if (!swfPlaceObjectBaseTag.StaticallyModifiable) {
									break;
								}
								// A plain placement's object is removed, but the tag is remembered
								// so its colour and matrix can fill gaps in v below.
								this.RemoveDisplayObject(null, swfPlaceObjectBaseTag, SwfClipEventActions.Empty);
							} else {
								SwfDisplayList.PlaceMultiObjectTag placeMultiObjectTag2 = swfDisplayTag2 as SwfDisplayList.PlaceMultiObjectTag;
								if (placeMultiObjectTag2 != null) {
									if (!placeMultiObjectTag2.AllStaticallyModifiable) {
										break;
									}
									// A multi with list entries has all parts removed, and its
									// newest entry supplies the fallbacks. A multi with only a top
									// keeps its slot and gets a new top built by
									// ReplacePlaceObject2.
									int count2 = placeMultiObjectTag2.PlaceObjectList.Count;
									if (count2 > 0) {
										swfPlaceObjectBaseTag = placeMultiObjectTag2.PlaceObjectList[count2 - 1];
										this.RemovePlaceMultiObject(placeMultiObjectTag2);
									} else if (placeMultiObjectTag2.TopPlaceObject2 != null) {
										swfPlaceObject3Tag2 = new SwfPlaceObject3Tag();
										this.ReplacePlaceObject2(swfPlaceObject3Tag2, placeMultiObjectTag2.TopPlaceObject2, v);
										placeMultiObjectTag2.TopPlaceObject2 = swfPlaceObject3Tag2;
									}
								}
							}
						}
					}
					// Covers an empty depth, a replaced plain placement and a replaced multi with
					// list entries. An empty depth gets a straight copy of v, so Replace on
					// nothing acts as a Place.
					if (swfPlaceObject3Tag2 == null) {
						swfPlaceObject3Tag2 = new SwfPlaceObject3Tag();
						this.displayList.displayTags[v.Depth] = swfPlaceObject3Tag2;
						if (swfPlaceObjectBaseTag == null) {
							this.CopyPlaceObject2(swfPlaceObject3Tag2, v);
						} else {
							swfPlaceObject3Tag2.Depth = v.Depth;
							swfPlaceObject3Tag2.Character = v.Character;
							// v's colour and matrix win, and the remembered placement's values are
							// used only where v has none.
							swfPlaceObject3Tag2.ColorTransform = (v.ColorTransform ?? swfPlaceObjectBaseTag.ColorTransform);
							swfPlaceObject3Tag2.PlacementFlags = v.PlacementFlags;
							swfPlaceObject3Tag2.Matrix = (v.Matrix ?? swfPlaceObjectBaseTag.Matrix);
							swfPlaceObject3Tag2.Ratio = v.Ratio;
							swfPlaceObject3Tag2.Name = v.Name;
							this.AddDisplayActions(swfPlaceObject3Tag2);
						}
						// HasMove is cleared on the stored result; the top-only multi path above
						// does not reach this line.
						swfPlaceObject3Tag2.PlacementFlags.HasMove = false;
					}
					break;
				}
				}
			}

			/// <summary>
			/// Whatever occupies the depth is removed first, queuing its removal actions. In copy
			/// mode (placeObject3Tag not null) a placement that is not statically modifiable stops
			/// the call before any change. Direct mode always replaces the occupant and stores the
			/// given tag itself.
			/// </summary>
			private void PlaceObject2Into(SwfPlaceObject2BaseTag existingPlaceObject2Tag, SwfPlaceObject3Tag placeObject3Tag) {
				ISwfDisplayTag swfDisplayTag;
				if (this.displayList.displayTags.TryGetValue(existingPlaceObject2Tag.Depth, out swfDisplayTag)) {
					SwfPlaceObject2BaseTag swfPlaceObject2BaseTag = swfDisplayTag as SwfPlaceObject2BaseTag;
					if (swfPlaceObject2BaseTag != null) {
						if (placeObject3Tag != null && !swfPlaceObject2BaseTag.StaticallyModifiable) {
							return;
						}
						this.RemovePlaceObject2(swfPlaceObject2BaseTag);
					} else {
						SwfDisplayList.PlaceMultiObjectTag placeMultiObjectTag = swfDisplayTag as SwfDisplayList.PlaceMultiObjectTag;
						if (placeMultiObjectTag != null) {
							if (placeObject3Tag != null && !placeMultiObjectTag.AllStaticallyModifiable) {
								return;
							}
							this.RemovePlaceMultiObject(placeMultiObjectTag);
						} else {
							SwfPlaceObjectBaseTag swfPlaceObjectBaseTag = swfDisplayTag as SwfPlaceObjectBaseTag;
							if (swfPlaceObjectBaseTag != null) {
								if (placeObject3Tag != null && !swfPlaceObjectBaseTag.StaticallyModifiable) {
									return;
								}
								this.RemoveDisplayObject(null, swfPlaceObjectBaseTag, SwfClipEventActions.Empty);
							}
						}
					}
				}
				if (placeObject3Tag == null) {
					this.displayList.displayTags[existingPlaceObject2Tag.Depth] = existingPlaceObject2Tag;
					this.AddDisplayActions(existingPlaceObject2Tag);
					return;
				}
				this.displayList.displayTags[existingPlaceObject2Tag.Depth] = placeObject3Tag;
				this.CopyPlaceObject2(placeObject3Tag, existingPlaceObject2Tag);
			}

			/// <summary>
			/// Field-by-field copy of placement data. Filters, blend mode, cache-as-bitmap and
			/// class name are copied only from a PlaceObject3 source. When both arguments are the
			/// same object the copy is skipped, but the display action is always queued.
			/// </summary>
			private void CopyPlaceObject2(SwfPlaceObject3Tag placeObject3Tag, SwfPlaceObject2BaseTag existingPlaceObject2Tag) {
				if (placeObject3Tag != existingPlaceObject2Tag) {
					placeObject3Tag.Depth = existingPlaceObject2Tag.Depth;
					placeObject3Tag.Character = existingPlaceObject2Tag.Character;
					placeObject3Tag.ColorTransform = existingPlaceObject2Tag.ColorTransform;
					placeObject3Tag.PlacementFlags = existingPlaceObject2Tag.PlacementFlags;
					placeObject3Tag.Matrix = existingPlaceObject2Tag.Matrix;
					placeObject3Tag.Ratio = existingPlaceObject2Tag.Ratio;
					placeObject3Tag.Name = existingPlaceObject2Tag.Name;
					placeObject3Tag.ClipDepth = existingPlaceObject2Tag.ClipDepth;
					placeObject3Tag.ClipActions = existingPlaceObject2Tag.ClipActions;
					SwfPlaceObject3Tag swfPlaceObject3Tag = existingPlaceObject2Tag as SwfPlaceObject3Tag;
					if (swfPlaceObject3Tag != null) {
						placeObject3Tag.ClassName = swfPlaceObject3Tag.ClassName;
						placeObject3Tag.Filters = swfPlaceObject3Tag.Filters;
						placeObject3Tag.BlendMode = swfPlaceObject3Tag.BlendMode;
						placeObject3Tag.CacheAsBitmap = swfPlaceObject3Tag.CacheAsBitmap;
					}
				}
				this.AddDisplayActions(placeObject3Tag);
			}

			/// <summary>
			/// Only fields that src actually carries overwrite dest. Colour and matrix are detected
			/// by non-null values, ratio by its HasRatio flag. Name, clip depth and other fields
			/// are not merged.
			/// </summary>
			private void MergePlaceObject2(SwfPlaceObject2BaseTag dest, SwfPlaceObject2BaseTag src) {
				if (src.ColorTransform != null) {
					dest.PlacementFlags.HasColorTransform = true;
					dest.ColorTransform = src.ColorTransform;
				}
				if (src.Matrix != null) {
					dest.PlacementFlags.HasMatrix = true;
					dest.Matrix = src.Matrix;
				}
				if (src.PlacementFlags.HasRatio) {
					dest.PlacementFlags.HasRatio = true;
					dest.Ratio = src.Ratio;
				}
			}

			/// <summary>
			/// Removes src's object, copies the third argument (the incoming Replace tag at both
			/// call sites) into dest, and then fills each field that tag left unset from src
			/// together with its Has flag. Fields are treated as unset when null, when their flag
			/// is clear, or, for clip actions, when EventActions is null.
			/// </summary>
			private void ReplacePlaceObject2(SwfPlaceObject3Tag dest, SwfPlaceObject2BaseTag src, SwfPlaceObject2BaseTag staticTag) {
				this.RemovePlaceObject2(src);
				this.CopyPlaceObject2(dest, staticTag);
				if (dest.ColorTransform == null) {
					dest.PlacementFlags.HasColorTransform = src.PlacementFlags.HasColorTransform;
					dest.ColorTransform = src.ColorTransform;
				}
				if (dest.Matrix == null) {
					dest.PlacementFlags.HasMatrix = src.PlacementFlags.HasMatrix;
					dest.Matrix = src.Matrix;
				}
				if (!dest.PlacementFlags.HasRatio) {
					dest.PlacementFlags.HasRatio = src.PlacementFlags.HasRatio;
					dest.Ratio = src.Ratio;
				}
				if (dest.Name == null) {
					dest.PlacementFlags.HasName = src.PlacementFlags.HasName;
					dest.Name = src.Name;
				}
				if (!dest.PlacementFlags.HasClipDepth) {
					dest.PlacementFlags.HasClipDepth = src.PlacementFlags.HasClipDepth;
					dest.ClipDepth = src.ClipDepth;
				}
				if (dest.ClipActions.EventActions == null) {
					dest.PlacementFlags.HasClipActions = src.PlacementFlags.HasClipActions;
					dest.ClipActions = src.ClipActions;
				}
				SwfPlaceObject3Tag swfPlaceObject3Tag = src as SwfPlaceObject3Tag;
				if (swfPlaceObject3Tag != null) {
					if (dest.Filters == null) {
						dest.PlacementFlags.HasFilters = swfPlaceObject3Tag.PlacementFlags.HasFilters;
						dest.Filters = swfPlaceObject3Tag.Filters;
					}
					if (!dest.PlacementFlags.HasBlendMode) {
						dest.PlacementFlags.HasBlendMode = swfPlaceObject3Tag.PlacementFlags.HasBlendMode;
						dest.BlendMode = swfPlaceObject3Tag.BlendMode;
					}
					if (!dest.PlacementFlags.HasCacheAsBitmap) {
						dest.PlacementFlags.HasCacheAsBitmap = swfPlaceObject3Tag.PlacementFlags.HasCacheAsBitmap;
						dest.CacheAsBitmap = swfPlaceObject3Tag.CacheAsBitmap;
					}
				}
			}

			/// <summary>
			/// PlaceObject3 control tags take the same path as PlaceObject2.
			/// </summary>
			private void HandlePlaceObject3(SwfPlaceObject3Tag v) {
				this.ApplyPlaceObject2(v);
			}

			private void PlaceObject3Into(SwfPlaceObject3Tag v, SwfPlaceObject3Tag staticTag) {
				this.PlaceObject2Into(v, staticTag);
			}

			/// <summary>
			/// Removal from the timeline checks StaticallyModifiable and removes only a placement
			/// whose character the RemoveObjectPredicate built from tag accepts.
			/// </summary>
			private bool HandleRemoveObject(SwfRemoveObjectTag tag) {
				SwfDisplayList.ControlTagsUpdater.RemoveObjectPredicate predicate = new SwfDisplayList.ControlTagsUpdater.RemoveObjectPredicate();
				predicate.RemoveTag = tag;
				return this.RemoveAtDepth(true, predicate.RemoveTag.Depth, new Predicate<SwfVisualTag>(predicate.Matches));
			}

			private bool HandleRemoveObject2(SwfRemoveObject2Tag tag) {
				// The predicate delegate is created once and cached in a static field, then shared
				// by every RemoveObject2 removal.
				return this.RemoveAtDepth(true, tag.Depth, RemoveObject2Predicate.Cached ?? (RemoveObject2Predicate.Cached = new Predicate<SwfVisualTag>(RemoveObject2Predicate.Instance.Matches)));
			}

			[Serializable]
			internal sealed partial class RemoveObject2Predicate {
				public static readonly SwfDisplayList.ControlTagsUpdater.RemoveObject2Predicate Instance = new SwfDisplayList.ControlTagsUpdater.RemoveObject2Predicate();
				/// <summary>
				/// Filled lazily by HandleRemoveObject2.
				/// </summary>
				public static Predicate<SwfVisualTag> Cached;
			}

			internal sealed partial class RemoveObjectPredicate {
				public SwfRemoveObjectTag RemoveTag;
			}

			internal sealed partial class RemoveDirectPredicate {
				public SwfPlaceObjectBaseTag Tag;
			}

			/// <summary>
			/// Returns false for an empty depth. A single placement is removed only if it passes
			/// the optional modifiability check and character predicate; the depth is deleted
			/// before its removal actions are queued. For a multi, only the parts that pass are
			/// removed, and the depth is deleted only once nothing remains.
			/// </summary>
			private bool RemoveAtDepth(bool checkStaticallyModifiable, int depth, Predicate<SwfVisualTag> characterIdChecker) {
				ISwfDisplayTag swfDisplayTag;
				if (!this.displayList.displayTags.TryGetValue(depth, out swfDisplayTag)) {
					return false;
				}
				SwfPlaceObjectBaseTag swfPlaceObjectBaseTag = swfDisplayTag as SwfPlaceObjectBaseTag;
				if (swfPlaceObjectBaseTag != null) {
					if ((checkStaticallyModifiable && !swfPlaceObjectBaseTag.StaticallyModifiable) || (characterIdChecker != null && !characterIdChecker(swfPlaceObjectBaseTag.Character))) {
						return false;
					}
					this.displayList.displayTags.Remove(depth);
					SwfPlaceObject2BaseTag swfPlaceObject2BaseTag = swfPlaceObjectBaseTag as SwfPlaceObject2BaseTag;
					if (swfPlaceObject2BaseTag != null) {
						this.RemovePlaceObject2(swfPlaceObject2BaseTag);
					} else {
						this.RemoveDisplayObject(null, swfPlaceObjectBaseTag, SwfClipEventActions.Empty);
					}
					return true;
				} else {
					SwfDisplayList.PlaceMultiObjectTag placeMultiObjectTag = swfDisplayTag as SwfDisplayList.PlaceMultiObjectTag;
					if (placeMultiObjectTag != null) {
						List<SwfPlaceObjectTag> placeObjectList = placeMultiObjectTag.PlaceObjectList;
						// Without a predicate and without checking, the whole multi goes. With
						// checking, only modifiable parts go, and if some parts remain the method
						// returns false even though others were removed.
						if (characterIdChecker == null) {
							if (!checkStaticallyModifiable) {
								this.RemovePlaceMultiObject(placeMultiObjectTag);
								this.displayList.displayTags.Remove(depth);
								return true;
							}
							int num = placeObjectList.Count;
							// The list is walked from the end so RemoveAt does not shift entries
							// that are still to be visited.
							while (num > 0) {
								num--;
								SwfPlaceObjectTag swfPlaceObjectTag = placeObjectList[num];
								if (swfPlaceObjectTag.StaticallyModifiable) {
									this.RemovePlaceObject(swfPlaceObjectTag);
									placeObjectList.RemoveAt(num);
								}
							}
							if (placeMultiObjectTag.TopPlaceObject2 != null && placeMultiObjectTag.TopPlaceObject2.StaticallyModifiable) {
								this.RemovePlaceObject2(placeMultiObjectTag.TopPlaceObject2);
								placeMultiObjectTag.TopPlaceObject2 = null;
							}
							if (placeMultiObjectTag.TopPlaceObject2 == null && placeObjectList.Count <= 0) {
								this.displayList.displayTags.Remove(depth);
								return true;
							}
						} else {
							// With a predicate, the newest matching list entry is removed first,
							// and only that one. A match that is not statically modifiable under
							// checking fails the whole call.
							int num2 = placeObjectList.Count;
							while (num2 > 0) {
								num2--;
								SwfPlaceObjectTag swfPlaceObjectTag2 = placeObjectList[num2];
								if (characterIdChecker(swfPlaceObjectTag2.Character)) {
									if (checkStaticallyModifiable && !swfPlaceObjectTag2.StaticallyModifiable) {
										return false;
									}
									this.RemovePlaceObject(swfPlaceObjectTag2);
									// Removing the last remaining part deletes the depth instead
									// of leaving an empty multi. With no top and [A,B] where B
									// matches, only B is removed and the depth keeps [A].
									if (placeMultiObjectTag.TopPlaceObject2 == null && placeObjectList.Count <= 1) {
										this.displayList.displayTags.Remove(depth);
									} else {
										placeObjectList.RemoveAt(num2);
									}
									return true;
								}
							}
							// The top is tried only when no list entry matched. Clearing it keeps
							// the depth when list entries remain.
							if (placeMultiObjectTag.TopPlaceObject2 != null && characterIdChecker(placeMultiObjectTag.TopPlaceObject2.Character)) {
								if (checkStaticallyModifiable && !placeMultiObjectTag.TopPlaceObject2.StaticallyModifiable) {
									return false;
								}
								this.RemovePlaceObject2(placeMultiObjectTag.TopPlaceObject2);
								if (placeObjectList.Count <= 0) {
									this.displayList.displayTags.Remove(depth);
								} else {
									placeMultiObjectTag.TopPlaceObject2 = null;
								}
								return true;
							}
						}
					}
					return false;
				}
			}
		}
	}
}
