/*
 * Abstract display object that owns named children. Its New* methods create sprite, button and
 * edit-text instances from place tags and replace each tag's Character with a display-list tag
 * that wraps the instance. Named children are recorded both in _childDict and as read-only,
 * undeletable properties of the action object, and RemoveChild undoes both. Bounds and hit tests
 * combine the tags of the display list. Static helpers walk the context's sprite actions to keep
 * the shared child list up to date and then advance the children that were added. Blend mode and
 * filters are backed by a PlaceObject3 tag when there is one.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
    using WebAlvetor.FlashEngine.Execution;

    internal abstract class SwfDisplayContainerObject : SwfDisplayObject {
        /// <summary>
        /// Keys use ordinal comparison, so "clip" and "Clip" are separate children.
        /// </summary>
        protected Dictionary<string, SwfDisplayObject> _childDict;

        public SwfDisplayContainerObject(SwfPlaceObjectBaseTag placeTag, SwfDisplayContainerObject parent, SwfData.Object actionObj)
            : base(placeTag, parent, actionObj) {
            _childDict = new Dictionary<string, SwfDisplayObject>(StringComparer.Ordinal);
        }

        /// <summary>
        /// The display tag keeps the character id that the place tag had. The place tag's Character
        /// is then overwritten with this display tag, so later reads of it see the instance. A null
        /// name leaves the instance out of the name lookup.
        /// </summary>
        internal SwfDisplayList.SpriteTag NewSprite(SwfPlaceObjectBaseTag placeTag, string name, SwfSpriteSymbol symbol, SwfData.Object actionObj) {
            SwfSprite sprite = new SwfSprite(placeTag, this, actionObj, symbol);

            SwfDisplayList.SpriteTag displayTag = new SwfDisplayList.SpriteTag(placeTag.Character.CharacterId, sprite);
            placeTag.Character = displayTag;

            if(name != null) {
                SetChild(name, sprite);
            }

            return displayTag;
        }

        /// <summary>
        /// Follows the same steps as NewSprite: wrap the instance, replace the place tag's
        /// Character, and register it only when a name is given.
        /// </summary>
        internal SwfDisplayList.ButtonTag NewButton(SwfPlaceObjectBaseTag placeTag, string name, SwfButtonSymbol symbol, SwfData.Object actionObj) {
            SwfButton button = new SwfButton(placeTag, this, actionObj, symbol);

            SwfDisplayList.ButtonTag displayTag = new SwfDisplayList.ButtonTag(placeTag.Character.CharacterId, button);
            placeTag.Character = displayTag;

            if(name != null) {
                SetChild(name, button);
            }

            return displayTag;
        }

        /// <summary>
        /// After registering the field, and only when the tag has both a variable name and initial
        /// text, runs an action that stores that text in the variable. An error that is not silent
        /// is logged rather than returned, and the display tag is returned either way.
        /// </summary>
        internal SwfDisplayList.EditTextTag NewEditText(SwfContext context, SwfPlaceObjectBaseTag placeTag, string name, SwfDefineEditTextTag tag, SwfData.Object actionObj) {
            SwfEditText editText = new SwfEditText(placeTag, this, actionObj, tag);

            SwfDisplayList.EditTextTag displayTag = new SwfDisplayList.EditTextTag(placeTag.Character.CharacterId, editText);
            placeTag.Character = displayTag;

            if(name != null) {
                SetChild(name, editText);
            }

            if(String.IsNullOrEmpty(tag.VariableName) || tag.InitialText == null) { return displayTag; }

            // When the edit text has a Sprite, the assignment runs in a new environment for that
            // sprite and in a sprite scope chain over its action object. Otherwise it uses the
            // current environment and scope chain.
            SwfSprite spriteA = displayTag.Object.Sprite;
            SwfData result = context.Run(spriteA == null ? context.Environment : new SwfEnvironment(spriteA), spriteA == null ? context.ScopeChain : context.ScopeChain.NewSpriteScopeChain(spriteA.ActionObject), null, 0, 0, delegate {
                // The text field's variable takes the initial text.
                return context.SetVariable(tag.VariableName, new SwfData.String(tag.InitialText));
            });
            if(!context.ErrorIsNullOrSilent(result)) { context.LogUnhandledException(result); }

            return displayTag;
        }

        internal bool RemoveChild(string name, SwfDisplayObject child) {
            // Removes the entry only if the name maps to this exact object, so a different child
            // under the same name is kept. The action-object property is deleted only while it
            // still refers to this child's action object.
            if(!_childDict.TryGetValue(name, out SwfDisplayObject childObj) || child != childObj) { return false; }
            if(_actionObj.GetProperty(name) == child.ActionObject) { _actionObj.DeleteProperty(name); }
            return _childDict.Remove(name);
        }

        /// <summary>
        /// Real children are looked up first, so a child named "_parent" or "_root" takes the place
        /// of those names. "_root" returns this container itself.
        /// </summary>
        internal SwfDisplayObject GetChild(string name) {
            if(_childDict.TryGetValue(name, out SwfDisplayObject child)) { return child; }
            if(name == "_parent") { return _parent; }
            if(name == "_root") { return this; }
            return null;
        }

        /// <summary>
        /// Replaces any child already under the name, and marks the property ReadOnly and
        /// DontDelete.
        /// </summary>
        internal void SetChild(string name, SwfDisplayObject v) {
            _childDict[name] = v;

            _actionObj.ResetProperty(name, v.ActionObject, SwfData.Object.PropertyAttributes.ReadOnly | SwfData.Object.PropertyAttributes.DontDelete);
        }

        /// <summary>
        /// Joins the bounds of all children, skipping null ones, and returns null when no child has
        /// bounds. The first non-null rectangle becomes the accumulator that Union grows.
        /// </summary>
        public override RefRectD GetBounds(SwfContext context, MatrixD matrix) {
            RefRectD result = null;
            foreach(ISwfDisplayTag displayTag in DisplayList.DisplayTags) {
                RefRectD childRect = displayTag.GetBounds(context, matrix);
                if(childRect != null) {
                    if(result == null) { result = childRect; }
                    else { result.Union(childRect); }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true at the first child that is hit. An empty display list gives false.
        /// </summary>
        public override bool HitTest(SwfContext context, double x, double y) {
            foreach(ISwfDisplayTag displayTag in DisplayList.DisplayTags) {
                if(displayTag.HitTest(context, x, y)) {
                    return true;
                }
            }
            return false;
        }

        public override bool HitTest(SwfContext context, RefRectD rect) {
            foreach(ISwfDisplayTag displayTag in DisplayList.DisplayTags) {
                if(displayTag.HitTest(context, rect)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Processes sprite actions from index onwards, starting childIndex at the current length
        /// of the child list, so only children added during this call are advanced.
        /// </summary>
        public static void AdvanceNewChildSprites(SwfContext context, int index) { AdvanceChildSprites(context, false, index, context.ChildList.Count); }

        /// <summary>
        /// Each display action is turned into a display object tag. Unless initial is set, a
        /// successful conversion adds the new children to childList. A removal action drops its
        /// sprite only if it is found at or after childIndex, so earlier entries are left alone.
        /// When initial is set, only the conversions run and nothing is added, removed or advanced.
        /// </summary>
        protected static void AdvanceChildSprites(SwfContext context, bool initial, int actionsIndex, int childIndex) {
            KeyValueList<SwfDisplayObject, SwfClipEventActions> childList = context.ChildList;

            List<SwfSpriteActions> actList = context.SpriteActionsList;
            // iEnd is taken once, so actions added to the list during the loop are not visited
            // here.
            for(int i = actionsIndex, iEnd = actList.Count; i < iEnd; ++i) {
                if(actList[i] is SwfDisplaySpriteActions displayAction) {
                    SwfDisplayList.DisplayObjectTag objTag = SwfMovie.ToDisplayObjectTag(context, displayAction);
                    if(!initial) {
                        if(objTag != null) { AddChildrenToEventList(displayAction.DisplayTag, childList); }
                    }
                    continue;
                }

                if(!initial) {
                    if(actList[i] is SwfDisplayRemovalSpriteActions removalAction) {
                        int index = childList.IndexOfKey(removalAction.Sprite, childIndex);
                        if(index >= childIndex) {
                            childList.RemoveAt(index);
                        }
                    }
                }
            }

            if(initial) {
                return;
            }

            // iEnd is fixed before the loop, so children appended while others advance are not
            // advanced in this pass.
            for(int i = childIndex, iEnd = childList.Count; i < iEnd; ++i) {
                childList.GetKey(i).Advance(context);
            }
        }

        /// <summary>
        /// The type checks run in this order, and the first type that matches returns. A
        /// PlaceObject2 tag contributes its clip actions. A multi-object tag contributes its top
        /// PlaceObject2 with its clip actions, then each plain PlaceObject with Empty. Any other
        /// place tag contributes Empty. Only characters that are DisplayObjectTag instances are
        /// added.
        /// </summary>
        protected static void AddChildrenToEventList(ISwfDisplayTag displayTag, KeyValueList<SwfDisplayObject, SwfClipEventActions> outChildList) {
            SwfPlaceObject2BaseTag childTagA = displayTag as SwfPlaceObject2BaseTag;
            if(childTagA != null) {
                if(childTagA.Character is SwfDisplayList.DisplayObjectTag childDisplayTag) {
                    outChildList.Add(childDisplayTag.Object, childTagA.ClipActions);
                }
                return;
            }

            SwfDisplayList.PlaceMultiObjectTag childTagB = displayTag as SwfDisplayList.PlaceMultiObjectTag;
            if(childTagB != null) {
                if(childTagB.TopPlaceObject2 != null) {
                    if(childTagB.TopPlaceObject2.Character is SwfDisplayList.DisplayObjectTag childDisplayTag) {
                        outChildList.Add(childDisplayTag.Object, childTagB.TopPlaceObject2.ClipActions);
                    }
                }
                List<SwfPlaceObjectTag> placeObjList = childTagB.PlaceObjectList;
                for(int i = 0; i < placeObjList.Count; ++i) {
                    if(placeObjList[i].Character is SwfDisplayList.DisplayObjectTag childDisplayTag) {
                        outChildList.Add(childDisplayTag.Object, SwfClipEventActions.Empty);
                    }
                }
                return;
            }

            SwfPlaceObjectBaseTag childTagC = displayTag as SwfPlaceObjectBaseTag;
            if(childTagC != null) {
                if(childTagC.Character is SwfDisplayList.DisplayObjectTag childDisplayTag) {
                    outChildList.Add(childDisplayTag.Object, SwfClipEventActions.Empty);
                }
                return;
            }
        }

        public abstract bool RemoveChildVisual(SwfContext context, SwfPlaceObjectBaseTag placeTag);

        public abstract SwfDisplayList DisplayList { get; }

        /// <summary>
        /// Focus rect always reads true, and its setter ignores the value.
        /// </summary>
        public override bool HasProperty_FocusRect { get { return true; } }
        public override bool Property_FocusRect { get { return true; } set { } }

        public override bool HasProperty_SoundBufTime { get { return true; } }
        /// <summary>
        /// Sound buffer time always reads 0, and its setter ignores the value.
        /// </summary>
        public override double Property_SoundBufTime { get { return 0; } set { } }

        public override bool HasProperty_BlendMode { get { return true; } }
        /// <summary>
        /// Without a PlaceObject3 tag, and for any mode not listed, the getter returns "normal".
        /// </summary>
        public override string Property_BlendMode {
            get {
                if(_placeTag is SwfPlaceObject3Tag placeTag) {
                    switch(placeTag.BlendMode) {
                        case SwfBlendMode.Layer: return "layer";
                        case SwfBlendMode.Multiply: return "multiply";
                        case SwfBlendMode.Screen: return "screen";
                        case SwfBlendMode.Lighten: return "lighten";
                        case SwfBlendMode.Darken: return "darken";
                        case SwfBlendMode.Difference: return "difference";
                        case SwfBlendMode.Add: return "add";
                        case SwfBlendMode.Subtract: return "subtract";
                        case SwfBlendMode.Invert: return "invert";
                        case SwfBlendMode.Alpha: return "alpha";
                        case SwfBlendMode.Erase: return "erase";
                        case SwfBlendMode.Overlay: return "overlay";
                        case SwfBlendMode.HardLight: return "hardlight";
                        default: return "normal";
                    }
                }
                return "normal";
            }
            // Null values, and containers without a PlaceObject3 tag, are ignored. A name that
            // matches no mode leaves the current mode unchanged.
            set {  
                if(value == null){return;}
                SwfPlaceObject3Tag placeTag = _placeTag as SwfPlaceObject3Tag;
                if(placeTag == null) { return; }
                for(bool lower = false;;) {
                    if(value == "normal") { placeTag.BlendMode = SwfBlendMode.Normal; return; }
                    if(value == "layer") { placeTag.BlendMode = SwfBlendMode.Layer; return; }
                    if(value == "multiply") { placeTag.BlendMode = SwfBlendMode.Multiply; return; }
                    if(value == "screen") { placeTag.BlendMode = SwfBlendMode.Screen; return; }
                    if(value == "lighten") { placeTag.BlendMode = SwfBlendMode.Lighten; return; }
                    if(value == "darken") { placeTag.BlendMode = SwfBlendMode.Darken; return; }
                    if(value == "difference") { placeTag.BlendMode = SwfBlendMode.Difference; return; }
                    if(value == "add") { placeTag.BlendMode = SwfBlendMode.Add; return; }
                    if(value == "subtract") { placeTag.BlendMode = SwfBlendMode.Subtract; return; }
                    if(value == "invert") { placeTag.BlendMode = SwfBlendMode.Invert; return; }
                    if(value == "alpha") { placeTag.BlendMode = SwfBlendMode.Alpha; return; }
                    if(value == "erase") { placeTag.BlendMode = SwfBlendMode.Erase; return; }
                    if(value == "overlay") { placeTag.BlendMode = SwfBlendMode.Overlay; return; }
                    if(value == "hardlight") { placeTag.BlendMode = SwfBlendMode.HardLight; return; }
                    // After a failed exact match, the value gets one lower-case retry, but only if
                    // it is no longer than "difference", the longest name (10 characters). For
                    // example, "Multiply" (8) is lowered to "multiply" and sets Multiply. A
                    // 12-character value is dropped without a retry.
                    if(lower || value.Length > "difference".Length) { return; }
                    lower = true;
                    value = value.ToLowerInvariant();
                }
            }
        }

        public override bool HasProperty_Filters { get { return true; } }
        /// <summary>
        /// Filters are supported only with a PlaceObject3 tag. Otherwise the getter returns null
        /// and the setter does nothing.
        /// </summary>
        public override bool SupportsProperty_Filters { get { return _placeTag is SwfPlaceObject3Tag; } }
        public override ISwfFilter[] Property_Filters {
            get {
                SwfPlaceObject3Tag placeTag = _placeTag as SwfPlaceObject3Tag;
                return placeTag == null ? null : placeTag.Filters;
            }
            set {  
                if(value == null) { return; }
                SwfPlaceObject3Tag placeTag = _placeTag as SwfPlaceObject3Tag;
                if(placeTag == null) { return; }
                // A null array is ignored; otherwise the given array itself is stored on the tag.
                placeTag.Filters = value;
            }
        }
    }
}
