/*
 * A runtime instance of a sprite symbol. It owns a display list, tracks which timeline frame has
 * been applied, and steps that playhead on each Advance while playing. Moving forward replays
 * frame control tags into the display list, and moving backward reverts the list against a static
 * display list that the symbol builds. A sprite can also duplicate itself into a parent sprite,
 * remove itself from its parent, run action lists in its own scope and hold another sprite as a
 * dynamic mask.
 */
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfSprite : SwfDisplayContainerObject
	{
		private SwfSpriteSymbol spriteSymbol;
		private SwfDisplayList list;
		/// <summary>
		/// The sprite used as this one's mask; that sprite's isMask is set while it is assigned
		/// here.
		/// </summary>
		private SwfSprite dynamicMask;
		private int completedFrameIndex, currentFrameIndex; // exclusive and inclusive
		private bool playing;
		private bool isMask;
		private bool initialized;

		/// <summary>
		/// New sprites start playing, with both frame indices at -1 and an empty display list until
		/// a frame is applied.
		/// </summary>
		public SwfSprite(SwfPlaceObjectBaseTag placeTag, SwfDisplayContainerObject parent, SwfData.Object actionObj, SwfSpriteSymbol symbol)
			: base(placeTag, parent, actionObj)
		{
			this.spriteSymbol = symbol;
			this.list = new SwfDisplayList();
			this.completedFrameIndex = -1;
			this.currentFrameIndex = -1;
			this.playing = true;
		}

		/// <summary>
		/// Duplicates the MovieClip
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="depth">The depth.</param>
		/// <param name="spriteName">Name of the sprite.</param>
		public SwfPlaceObjectBaseTag CloneVisual(SwfContext context, SwfSprite parent, int depth, string spriteName)
		{
			// The new tag is chosen by the kind of the source tag. No tag gives an empty
			// PlaceObject3 tag, and a PlaceObject3 tag is copied through its constructor. Any
			// other PlaceObject2-based tag uses Clone, and a PlaceObject tag or any other tag is
			// converted into a PlaceObject3 tag.
			SwfPlaceObject2BaseTag newPlaceTag;
			if (_placeTag == null)
			{
				newPlaceTag = new SwfPlaceObject3Tag();
			}
			else
			{
				SwfPlaceObject2BaseTag place2 = _placeTag as SwfPlaceObject2BaseTag;
				if (place2 != null)
				{
					SwfPlaceObject3Tag place3 = place2 as SwfPlaceObject3Tag;
					if (place3 != null)
					{
						newPlaceTag = new SwfPlaceObject3Tag(place3);
					}
					else
					{
						newPlaceTag = place2.Clone();
					}
				}
				else
				{
					SwfPlaceObjectTag place = _placeTag as SwfPlaceObjectTag;
					if (place != null)
					{
						newPlaceTag = new SwfPlaceObject3Tag((SwfPlaceObjectBaseTag)place);
					}
					else
					{
						newPlaceTag = new SwfPlaceObject3Tag(_placeTag);
					}
				}
			}
			// The clone always carries a character and is marked dynamic. It has the name flag
			// only when spriteName is not null.
			newPlaceTag.Depth = depth;
			newPlaceTag.PlacementFlags.HasName = spriteName != null;
			newPlaceTag.Name = spriteName;
			newPlaceTag.PlacementFlags.HasCharacter = true;
			newPlaceTag.Dynamic = true;

			SwfData.Object obj = null;
			// When the symbol has a registered class, that class is constructed with no arguments
			// and its result is popped from the stack. Failures are logged rather than returned.
			SwfData.Function c = this.spriteSymbol.GetRegisteredClass();
			if (c != null)
			{
				SwfData.CallArgs args = new SwfData.CallArgs();
				SwfData objError = c.New(context, ref args);
				if (!context.ErrorIsNullOrSilent(objError))
				{
					context.LogUnhandledException(objError);
				}
				else
				{
					SwfData temp;
					objError = context.Pop(out temp);
					if (!context.ErrorIsNullOrSilent(objError))
					{
						context.LogUnhandledException(objError);
					}
					else
					{
						obj = temp as SwfData.Object;
					}
				}
			}

			// A failed construction, or a result that is not an object, falls back to a plain
			// MovieClip object.
			if (obj == null)
			{
				obj = new SwfData.MovieClip(context.GlobalObject);
			}
			parent.NewSprite(newPlaceTag, spriteName, spriteSymbol, obj);

			// PlaceObject3 tags and other PlaceObject2-based tags enter the parent's display list
			// through different methods.
			SwfPlaceObject3Tag placeTag3 = newPlaceTag as SwfPlaceObject3Tag;
			if (placeTag3 != null)
			{
				parent.list.PlaceObject3(context, parent, placeTag3);
			}
			else
			{
				parent.list.PlaceObject2(context, parent, newPlaceTag);
			}

			return newPlaceTag;
		}

		public bool RemoveSelfVisual(SwfContext context)
		{
			// A sprite with no placement tag or no parent cannot be removed, and reports false.
			if (this._placeTag == null || this._parent == null)
			{
				return false;
			}

			return this._parent.RemoveChildVisual(context, this._placeTag);
		}

		public override bool RemoveChildVisual(SwfContext context, SwfPlaceObjectBaseTag placeTag)
		{
			return this.list.RemoveObject(context, this, placeTag);
		}

		public override SwfMovie Movie
		{
			get
			{
				return spriteSymbol.Movie;
			}
		}

		public override SwfSprite RootSprite
		{
			get
			{
				// A sprite with no parent is the root only if it also has no placement tag; a
				// parentless sprite that has a tag yields null. Otherwise the question is passed
				// up the parent chain.
				if (this._parent == null)
				{
					if (this._placeTag != null)
					{
						return null;
					}
					else
					{
						return this;
					}
				}
				else
				{
					return this._parent.RootSprite;
				}
			}
		}

		public override SwfSprite Sprite
		{
			get
			{
				return this;
			}
		}

		public SwfSpriteSymbol Symbol
		{
			get
			{
				return this.spriteSymbol;
			}
		}



		public override SwfDisplayList DisplayList
		{
			get
			{
				return this.list;
			}
		}

		public SwfSprite DynamicMask
		{
			get
			{
				return this.dynamicMask;
			}
		}

		public int CompletedFrameIndex
		{
			get
			{
				return this.completedFrameIndex;
			}
		}

		public int CurrentFrameIndex
		{
			get
			{
				return this.currentFrameIndex;
			}
			set
			{
				// Out-of-range indices are ignored; with FrameCount 10, setting 10 leaves the
				// index unchanged.
				if (value >= 0 && value < this.spriteSymbol.FrameCount)
				{
					this.currentFrameIndex = value;
				}
			}
		}

		public bool Playing
		{
			get
			{
				return this.playing;
			}
			set
			{
				this.playing = value;
			}
		}

		public bool Initialized
		{
			get
			{
				return this.initialized;
			}
			set
			{
				this.initialized = value;
			}
		}

		public bool IsMask
		{
			get
			{
				return this.isMask;
			}
		}

		public override bool HasProperty_CurrentFrame
		{
			get
			{
				return true;
			}
		}

		public override int Property_CurrentFrame
		{
			get
			{
				// The frame is reported 1-based: index 0 reads as frame 1, and the initial -1
				// reads as 0. Writes are ignored.
				return this.currentFrameIndex + 1;
			}
			set
			{
			}
		}

		public override bool HasProperty_TotalFrames
		{
			get
			{
				return true;
			}
		}

		public override int Property_TotalFrames
		{
			get
			{
				return this.spriteSymbol.Property_TotalFrames;
			}
			set
			{
				this.spriteSymbol.Property_TotalFrames = value;
			}
		}

		public override bool HasProperty_FramesLoaded
		{
			get
			{
				return true;
			}
		}

		public override int Property_FramesLoaded
		{
			get
			{
				// Every frame counts as loaded, so this returns the symbol's total frame count.
				return this.spriteSymbol.Property_TotalFrames;
			}
			set
			{
			}
		}

		public override string Property_DropTarget
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public void ClearDynamicMask()
		{
			if (this.dynamicMask != null)
			{
				this.dynamicMask.isMask = false;
				this.dynamicMask = null;
			}
		}

		/// <summary>
		/// Refuses a sprite that is already acting as a mask. It also walks the mask's own chain of
		/// dynamic masks and refuses if the walk reaches this sprite. For example, if B is masked
		/// by A, then A.SetDynamicMask(B) reaches A and returns false. For the same reason, a
		/// sprite cannot mask itself.
		/// </summary>
		public bool SetDynamicMask(SwfSprite mask)
		{
			if (mask.isMask)
			{
				return false;
			}

			SwfSprite s = mask;
			do
			{
				if (s == this)
				{
					return false;
				}
				s = s.dynamicMask;
			} while (s != null);

			this.dynamicMask = mask;
			mask.isMask = true;
			return true;
		}

		public void UpdateFrame(SwfContext context, int frameIndex)
		{
			// Only moves forward; a frame at or before the completed one is left alone.
			if (completedFrameIndex < frameIndex)
			{
				this.UpdateFrameInternal(context, frameIndex);
			}
		}

		private void UpdateFrameInternal(SwfContext context, int frameIndex)
		{
			// The display list replays frame control tags from the completed frame up to
			// frameIndex and returns the new completed index.
			this.completedFrameIndex = list.UpdateFrame(context, this, this.spriteSymbol.FrameControlList, frameIndex, this.completedFrameIndex);
		}

		public void GoToFrame(SwfContext context, int frameIndex)
		{
			if (frameIndex == this.completedFrameIndex)
			{
				return;
			}

			if (frameIndex > this.completedFrameIndex)
			{
				this.UpdateFrameInternal(context, frameIndex);
				return;
			}

			// Going backward reverts against the symbol's static list for frameIndex. The
			// completed index changes only if Revert reports success.
			if (list.Revert(context, this, spriteSymbol.GetStaticDisplayList(frameIndex), this.spriteSymbol.FrameControlList, frameIndex))
			{
				completedFrameIndex = frameIndex;
			}
		}

		protected override void Advance(SwfContext context, bool initial)
		{
			KeyValueList<SwfDisplayObject, SwfClipEventActions> childList = context.ChildList;
			// The clip-event list and the sprite action list are shared through the context. Their
			// sizes at entry are passed to AdvanceChildSprites.
			int sizeAtFrameStart = childList.Count;

			if (!initial)
			{
				// On a non-initial advance, the children already on the display list are queued
				// for clip events before the playhead moves.
				foreach (ISwfDisplayTag t in this.list.DisplayTags)
				{
					SwfDisplayContainerObject.AddChildrenToEventList(t, childList);
				}
			}
			int oldSpriteList = context.SpriteActionsList.Count;

			if (this.playing && !this._isNewObj)
			{
				// The playhead wraps to 0 after the last frame. With 5 frames and frame 4
				// completed, currentFrameIndex becomes 0 and GoToFrame reverts the list.
				if (completedFrameIndex + 1 >= this.spriteSymbol.FrameCount)
				{
					this.currentFrameIndex = 0;
				}
				else
				{
					this.currentFrameIndex = completedFrameIndex + 1;
				}
				this.GoToFrame(context, (int)this.currentFrameIndex);
			}
			// The check above reads this value on the next call, so that call skips the frame step
			// when this one was initial.
			_isNewObj = initial;
			AdvanceChildSprites(context, initial, oldSpriteList, sizeAtFrameStart);
		}

		public void DoActions(SwfContext context, List<SwfAction> list)
		{
			// Actions run in an environment bound to this sprite, with a scope chain built on its
			// action object. Errors that are not silent are logged rather than returned.
			SwfData error = context.Run(new SwfEnvironment(this), context.ScopeChain.NewSpriteScopeChain(this._actionObj), list);
			if (!context.ErrorIsNullOrSilent(error))
			{
				context.LogUnhandledException(error);
			}
		}
	}
}
