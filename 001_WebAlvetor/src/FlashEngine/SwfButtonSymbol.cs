using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    /// <summary>
    /// Holds a static button symbol made from either an SWF definebutton or definebutton2 tag.
    /// </summary>
    internal sealed class SwfButtonSymbol
        : SwfSymbol {

        // holds flags for a defineButton2 tag
        private SwfDefineButtonFlags buttonFlags;

        // holds the display lists for this button symbol
        private SwfDisplayList[] displayLists;
        
        // reference to actions for this button symbol, if it is a defineButton2 tag; a defineButton tag
        // only contains an execute-on-release-over action, and this has been converted into a list of
        // actions like a defineButton2 tag
        private List<SwfEventAction>[] eventActions;

        /// <summary>
        /// Initializes an instance of a static button symbol from a defineButton tag.
        /// </summary>
        /// <param name="tag">The source tag.</param>
        public SwfButtonSymbol(SwfDefineButtonTag tag)
            : base(tag.Movie, tag.Movie.MapAssetName(tag)) {
            // A defineButton tag has a single action, run on release while over the button, which
            // is stored in the same slot layout as defineButton2 event actions.
            int i;
            SwfPlaceObjectTag placeTag;
            int z;
            SwfButtonRecord record;

            // define the actions from the event
            eventActions = new List<SwfEventAction>[10];
            var set = new List<SwfEventAction>(1);
            set.Add(new SwfEventAction(tag.Actions));
            // Slot 3 of the ten event slots holds the release-over action; the other nine stay
            // null.
            eventActions[3] = set;

            // create four lists to build each state
            displayLists = new SwfDisplayList[4];
            SwfDisplayList.ControlTagsUpdater[] updaters = new SwfDisplayList.ControlTagsUpdater[4];

            // create a static color transform shared by all the place symbol tags
            ISwfColorTransform permanentColorTransform;
            // Every record in a defineButton tag uses the same single color transform, or no
            // transform when the tag has none.
            if (tag.ColorTransform != null) {
                permanentColorTransform = (ISwfColorTransform)tag.ColorTransform.ColorTransform;
            } else {
                permanentColorTransform = null;
            }

            for (z = 0; z < tag.Records.Count; z++) {
                record = tag.Records[z];

                // create a place symbol tag and add it to each displaylist the record applies for
                placeTag = new SwfPlaceObjectTag();
                // One place tag is shared by every state list that the record names, so it must
                // not be changed after it has been placed.
                placeTag.Depth = record.Depth;
                placeTag.Character = record.Character;
                placeTag.Matrix = (ISwfMatrix)record.Matrix;
                placeTag.ColorTransform = permanentColorTransform;

                // get the applicable states
                byte stateFlags = record.RecordFlags.ButtonStateFlags;

                // for each flag set apply that tag to the corresponding list
                for (i = 0; i < 4; i++) {
                    // Bit i of the state nibble corresponds to displayLists[i]: up, over, down,
                    // then hit test.
                    if ((stateFlags & (1u << i)) != 0) {
                        // jit the output list and updater using these common condidions
                        if (displayLists[i] == null) {
                            displayLists[i] = new SwfDisplayList();
                            updaters[i] = new SwfDisplayList.ControlTagsUpdater(displayLists[i], null, null);
                        }

                        // place the tag
                        updaters[i].PlaceObjectStatic(placeTag);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes an instance from a definebutton2 tag representing a static button symbol.
        /// </summary>
        /// <param name="tag">The source tag.</param>
        public SwfButtonSymbol(SwfDefineButton2Tag tag)
            : base(tag.Movie, tag.Movie.MapAssetName(tag)) {
            // defineButton2 stores its event actions directly in the ten-slot layout, so no
            // conversion is needed.
            buttonFlags = tag.ButtonFlags;
            eventActions = tag.EventActions;

            // create a static display list for each state (regardless of whether it is in fact used)
            displayLists = new SwfDisplayList[4];

            // create components that will be populated and assigned to a display list for each record
            SwfPlaceObject3Tag placeTag;
            SwfButton2Record record;
            int i, z;

            // create generic record processors for each of the states
            SwfDisplayList.ControlTagsUpdater[] updaters = new SwfDisplayList.ControlTagsUpdater[4];

            // convert each record into a tag that will be pushed onto a display list
            for (z = 0; z < tag.Records.Count; z++) {
                record = tag.Records[z];

                // create a new place object 3 for this record
                placeTag = new SwfPlaceObject3Tag();
                // Character, matrix and color transform are always marked present, even when the
                // record's color transform is null.
                placeTag.PlacementFlags.HasCharacter = true;
                placeTag.PlacementFlags.HasMatrix = true;
                placeTag.PlacementFlags.HasColorTransform = true;
                // Filters and blend mode are copied only when the record flags say they were
                // present.
                placeTag.PlacementFlags.HasFilters = record.RecordFlags.HasFilters;
                placeTag.PlacementFlags.HasBlendMode = record.RecordFlags.HasBlendMode;
                placeTag.Depth = record.Depth;
                placeTag.Character = record.Character;
                placeTag.Matrix = (ISwfMatrix)record.Matrix;
                placeTag.ColorTransform = (ISwfColorTransform)record.ColorTransform;
                placeTag.Filters = record.Filters;
                placeTag.BlendMode = record.BlendMode;

                // get the applicable states
                byte stateFlags = record.RecordFlags.ButtonStateFlags;

                // for each flag set apply that tag to the corresponding list
                for (i = 0; i < 4; i++) {
                    if ((stateFlags & (1u << i)) != 0) {
                        // jit the output list and updater using these common condidions
                        if (displayLists[i] == null) {
                            displayLists[i] = new SwfDisplayList();
                            updaters[i] = new SwfDisplayList.ControlTagsUpdater(displayLists[i], null, null);
                        }

                        // place the tag
                        updaters[i].PlaceObject3Static(placeTag);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves a display list to represent the requested state.
        /// </summary>
        /// <param name="buttonState">The state of the button.</param>
        /// <param name="outButtonState">The state type of the button that has been selected.  If
        /// SwfButtonState.StateCount is returned, there is no corresponding display list.</param>
        public SwfDisplayList GetStaticDisplayList(SwfButtonState buttonState, out SwfButtonState outButtonState) {
            // buttonState indexes the array directly, so it must be one of the four states;
            // StateCount or any higher value would fall outside the array.
            if (displayLists[(int)buttonState] != null) {
                outButtonState = buttonState;
                return displayLists[(int)buttonState];
            }

            outButtonState = SwfButtonState.StateCount;
            return null;
        }
    }
}
