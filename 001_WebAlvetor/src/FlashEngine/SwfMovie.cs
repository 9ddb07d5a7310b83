/*
 * Loads an SWF movie from a file or stream, holds its per-movie lookup tables, turns placed
 * characters into display objects, and runs their clip event actions and named script handlers.
 * FromStream reads the header first. It then calls DoInit so the version-dependent comparer and
 * undefined values exist, and only then reads the body, whose frame controls become the main
 * sprite's timeline. The character map caches one symbol per character id, shared by every
 * placement of that character, and its per-entry flag makes init actions run once.
 * ToDisplayObjectTag runs any registered class constructor with the context's NewDisplayObject
 * hook swapped out and restored. The Do* methods route sprite actions to clip events and to
 * handlers such as onLoad or onEnterFrame.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.FlashEngine.Execution;
using WebAlvetor.FlashEngine.Properties;
using SwfData = WebAlvetor.FlashEngine.SwfData;
using SwfDisplayList = WebAlvetor.FlashEngine.SwfDisplayList;
using SwfMemberData = WebAlvetor.FlashEngine.SwfMemberData;

namespace WebAlvetor.FlashEngine
{
    internal sealed partial class SwfMovie
    {
        /// <summary>
        /// Parsed header; its Version drives DoInit, and the frame properties below read straight
        /// from it.
        /// </summary>
        SwfHeader header;

        /// <summary>
        /// Settings that differ between SWF version 6 and below and version 7 and up; DoInit sets
        /// them before the body is read.
        /// </summary>
        VersionDependency versionDependencies_;

        SwfUniqueTags uniqueTags;

        private partial struct AssetMap
        {
            /// <summary>
            /// Export name to definition tag lookup; Init is given the version's identifier
            /// comparer, so for version 6 and below names match ignoring case.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private System.Collections.Generic.Dictionary<String, SwfDefinitionTag> nameToTag;

        }
        AssetMap assetMap;

        private partial struct ProtoSymbolMap
        {
            /// <summary>
            /// Class constructor functions keyed by export name, also built with the version's
            /// comparer; MapClass, SetClass and RemoveClass all go through it.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private System.Collections.Generic.Dictionary<String, SwfData.Function> nameToClass;

        }
        ProtoSymbolMap protoSymbolMap;

        /// <summary>
        /// Symbol for the movie's own timeline, built from the frame controls that ReadBody fills;
        /// it is created with a null name.
        /// </summary>
        SwfSpriteSymbol mainSprite;

        private partial struct CharacterMap
        {
            /// <summary>
            /// Symbols keyed by character id, so every placement of one character shares the same
            /// symbol.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private System.Collections.Generic.SortedDictionary<ushort, Entry> tagToSymbol;

            [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
            internal struct Entry
            {
                [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
                public SwfSymbol sym;

                /// <summary>
                /// Set true only through NewSpriteSymbol(tag, out bool); MapOrNewSpriteSymbol and
                /// NewButtonSymbol store false.
                /// </summary>
                [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
                public bool init;
                public Entry(SwfSymbol a)
                {
                    this.sym = a;
                    this.init = false;
                }
                public Entry(SwfSymbol a, bool b)
                {
                    this.sym = a;
                    this.init = b;
                }
            }

        }
        CharacterMap characterMap;

        private sealed partial class DisplayClosure
        {
            /// <summary>
            /// Arguments of one ToDisplayObjectTag call, shared with the sprite, button or edit
            /// text closure built for it.
            /// </summary>
            public SwfDisplayContainerObject parent;
            public SwfPlaceObjectBaseTag placeTag;
            /// <summary>
            /// Same tag as placeTag when it is PlaceObject2-based, else null; only that form
            /// supplies an instance name here.
            /// </summary>
            public SwfPlaceObject2BaseTag placeTagWithName;
            public InitializeDisplayObjectMethod initialize;
            public SwfContext context;
        }

        private sealed partial class SpriteClosure
        {
            /// <summary>
            /// Set to null before the registered constructor runs; if it is non-null afterwards,
            /// ToDisplayObjectTag returns it instead of building a new sprite.
            /// </summary>
            public SwfDisplayList.SpriteTag spriteTag;
            public SwfSpriteSymbol symbol;
            public DisplayClosure display;
        }

        private sealed partial class ButtonClosure
        {
            /// <summary>
            /// Follows the same rule as SpriteClosure.spriteTag, for buttons.
            /// </summary>
            public SwfDisplayList.ButtonTag button;
            public SwfButtonSymbol symbol;
            public DisplayClosure display;
        }

        private sealed partial class EditTextClosure
        {
            /// <summary>
            /// Follows the same rule as SpriteClosure.spriteTag, for edit text fields.
            /// </summary>
            public SwfDisplayList.EditTextTag displayTag;
            public SwfDefineEditTextTag editTextTag;
            public DisplayClosure display;
        }

        /// <summary>
        /// Absolute URI of the source; when FromStream gets a null url it falls back to the Self
        /// setting resolved to a full path.
        /// </summary>
        string movieUrl_;

        private SwfMovie()
        {
        }

        /// <summary>
        /// Must run after the header is read and before the body, because the maps are built with
        /// the comparer chosen here and ReadBody receives the export table.
        /// </summary>
        private void DoInit()
        {
            // For example, a version 6 movie compares identifiers ignoring case, treats undefined
            // as an empty string and as 0, and has no exception support; version 7 and up is
            // case-sensitive and uses the Undefined setting and NaN.
            if (header.Version < 7)
            {
                versionDependencies_.SupportsException = false;
                versionDependencies_.IdentifierComparer = System.StringComparer.OrdinalIgnoreCase;
                versionDependencies_.UndefinedString = string.Empty;
                versionDependencies_.UndefinedDouble = 0;
            }
            else
            {
                versionDependencies_.SupportsException = true;
                versionDependencies_.IdentifierComparer = System.StringComparer.Ordinal;
                versionDependencies_.UndefinedString = Settings.Default.Undefined;
                versionDependencies_.UndefinedDouble = double.NaN;
            }

            uniqueTags = new SwfUniqueTags();

            assetMap.Init(versionDependencies_.IdentifierComparer);

            protoSymbolMap.Init(versionDependencies_.IdentifierComparer);

            characterMap.Init();
        }

        /// <summary>
        /// Opens the file read-only, passes its full path as an absolute URI, and disposes the
        /// stream when FromStream returns.
        /// </summary>
        public static SwfMovie FromFile(string fileName, out string outMessage)
        {
            using (var stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                return FromStream(stream, new Uri(XPath.GetFullPath(fileName)).AbsoluteUri, out outMessage);
            }
        }

        /// <summary>
        /// Returns null with outMessage set when the header or body cannot be read; on success
        /// outMessage is null.
        /// </summary>
        public static SwfMovie FromStream(System.IO.Stream stream, String url, out string outMessage)
        {
            var movie = new SwfMovie();

            SwfFrameControlList frameControls = default;

            // Rewinds seekable streams so reading starts at the header; a non-seekable stream is
            // read from wherever it currently stands.
            if (stream.CanSeek)
            {
                stream.Seek(0, System.IO.SeekOrigin.Begin);
            }

            using (var r = new SwfReader(stream, true))
            {
                int bodyStart;

                // A non-null message from the header read returns before DoInit, so no maps are
                // built.
                if (null != (outMessage = r.ReadFullHeader(ref movie.header, out bodyStart)))
                {
                    return null;
                }

                movie.DoInit();

                outMessage = r.ReadBody(movie, ref movie.header, bodyStart, ref frameControls, movie.assetMap.GetExports());
            }
            if (null != outMessage)
            {
                return null;
            }

            // The main sprite passes null as its name, unlike NewSpriteSymbol, which passes the
            // tag's export name.
            movie.mainSprite = new SwfSpriteSymbol(movie, null, frameControls);
            movie.movieUrl_ = url ?? new Uri(XPath.GetFullPath(Settings.Default.Self)).AbsoluteUri;
            return movie;
        }



        public SwfHeader Header
        {
            get
            {
                return header;
            }
        }

        public byte Version
        {
            get
            {
                return header.Version;
            }
        }

        public RectI FrameBounds
        {
            get
            {
                return header.FrameBounds;
            }
        }

        public ushort FrameCount
        {
            get
            {
                return header.FrameCount;
            }
        }

        public UFixed16 FrameRate
        {
            get
            {
                return header.FrameRate;
            }
        }

        public UInt32 ByteCount
        {
            get
            {
                return header.MovieLength;
            }
        }

        public VersionDependency VersionDependency
        {
            get
            {
                return versionDependencies_;
            }
        }

        public SwfUniqueTags UniqueTags
        {
            get
            {
                return uniqueTags;
            }
        }

        public String Property_Url
        {
            get
            {
                return movieUrl_;
            }
            set
            {
            }
        }

        /// <summary>
        /// Reverse export lookup; a null result means the tag has no export name, which MapClass
        /// relies on.
        /// </summary>
        public String MapAssetName(SwfDefinitionTag tag)
        {
            return assetMap.GetExportName(tag);
        }

        public SwfDefinitionTag MapAsset(String name)
        {
            return assetMap.GetExportedTag(name);
        }

        /// <summary>
        /// Classes are keyed by export name, so a tag without one yields null without consulting
        /// the class map.
        /// </summary>
        public SwfData.Function MapClass(SwfDefinitionTag tag)
        {
            var name = assetMap.GetExportName(tag);

            if (name != null)
            {
                return protoSymbolMap.GetProtoSymbol(name);
            }

            return null;
        }

        public SwfData.Function MapClass(string name)
        {
            return protoSymbolMap.GetProtoSymbol(name);
        }

        /// <summary>
        /// Binds a constructor function to a name in the class map; edit text placements find their
        /// class through MapClass.
        /// </summary>
        public void SetClass(String name, SwfData.Function func)
        {
            protoSymbolMap.SetProtoSymbol(name, func);
        }

        public Boolean RemoveClass(String name)
        {
            return protoSymbolMap.RemoveProtoSymbol(name);
        }



        private SwfSymbol GetSymbol(ushort a)
        {
            return characterMap.GetSymbol(a);
        }

        private SwfSpriteSymbol NewSpriteSymbol(SwfDefineSpriteTag a)
        {
            return NewSpriteSymbol(a, false);
        }

        /// <summary>
        /// Creates a sprite symbol named by the tag's export name and stores it under the character
        /// id with the given init flag.
        /// </summary>
        private SwfSpriteSymbol NewSpriteSymbol(SwfDefineSpriteTag a, bool b)
        {
            var symbol = new SwfSpriteSymbol(this, MapAssetName(a), a.FrameControlList);
            characterMap.SetSymbol(a.CharacterId, symbol, b);
            return symbol;
        }

        /// <summary>
        /// Reuses the cached symbol for the id. If the id holds a symbol of another kind, the cast
        /// gives null, and ToDisplayObjectTag then builds nothing.
        /// </summary>
        public SwfSpriteSymbol MapOrNewSpriteSymbol(SwfDefineSpriteTag tag)
        {
            var symbol = GetSymbol(tag.CharacterId);
            if (symbol != null)
            {
                return symbol as SwfSpriteSymbol;
            }
            return NewSpriteSymbol(tag);
        }

        /// <summary>
        /// Claims the init run for a character: b returns the entry's flag as it was before the
        /// call, and the flag is then set. For an existing entry, the first call reports false and
        /// later calls report true. A missing entry gets a new symbol stored with the flag already
        /// true.
        /// </summary>
        private SwfSpriteSymbol NewSpriteSymbol(SwfDefineSpriteTag a, out bool b)
        {
            var cid = a.CharacterId;
            var swfSymbol = characterMap.GetSymbol(cid, out b);
            if (swfSymbol != null)
            {
                if (!b)
                {
                    characterMap.SetSymbol(cid, swfSymbol, true);
                }
                // Gives null when the id holds a non-sprite symbol, even though that entry's flag
                // has now been set.
                return swfSymbol as SwfSpriteSymbol;
            }
            return NewSpriteSymbol(a, true);
        }

        /// <summary>
        /// Only the two button tag forms are handled; any other subclass returns null and nothing
        /// is cached.
        /// </summary>
        private SwfButtonSymbol NewButtonSymbol(SwfDefineButtonBaseTag a)
        {
            SwfButtonSymbol button;
            if (a is SwfDefineButton2Tag b)
            {
                button = new SwfButtonSymbol(b);
            }
            else if (a is SwfDefineButtonTag c)
            {
                button = new SwfButtonSymbol(c);
            }
            else
            {
                return null;
            }
            characterMap.SetSymbol(a.CharacterId, button, false);
            return button;
        }

        /// <summary>
        /// Same caching rule as MapOrNewSpriteSymbol: a cached symbol that is not a button yields
        /// null.
        /// </summary>
        private SwfButtonSymbol MapOrNewButtonSymbol(SwfDefineButtonBaseTag a)
        {
            var swfSymbol = GetSymbol(a.CharacterId);
            if (swfSymbol != null)
            {
                return swfSymbol as SwfButtonSymbol;
            }
            return NewButtonSymbol(a);
        }



        /// <summary>
        /// The root sprite gets a read-only, undeletable, non-enumerable "_root" property holding
        /// its own movie clip object.
        /// </summary>
        public SwfSprite NewRootSprite(SwfData.GlobalObject global)
        {
            var sprite = new SwfSprite(null, null, new SwfData.MovieClip(global), mainSprite);
            sprite.ActionObject.AddProperty("_root", (SwfMemberData)sprite.ActionObject, SwfData.Object.PropertyAttributes.ReadOnly | SwfData.Object.PropertyAttributes.DontDelete | SwfData.Object.PropertyAttributes.DontEnum);
            return sprite;
        }

        /// <summary>
        /// Resolves the display object for a sprite action's place tag, with no initializer
        /// callback.
        /// </summary>
        public static SwfDisplayList.DisplayObjectTag ToDisplayObjectTag(SwfContext context, SwfDisplaySpriteActions actions)
        {
            return ToDisplayObjectTag(context, actions.Parent, actions.DisplayTag, (InitializeDisplayObjectMethod)null);
        }

        /// <summary>
        /// Returns the display object for a place tag. A Character that is already a display object
        /// tag is returned unchanged, and a null Character gives null. Sprites, buttons and edit
        /// texts get a new instance on the parent; any class registered for the character is
        /// constructed first, and its result becomes the instance's script object. Otherwise a
        /// fresh MovieClip, Button or TextField is used.
        /// </summary>
        public static SwfDisplayList.DisplayObjectTag ToDisplayObjectTag(SwfContext context, SwfDisplayContainerObject parent, SwfPlaceObjectBaseTag placeTag, InitializeDisplayObjectMethod initialize)
        {
            var e = new DisplayClosure();
            e.parent = parent;
            e.placeTag = placeTag;
            e.initialize = initialize;
            e.context = context;
            if (e.placeTag.Character is SwfDisplayList.DisplayObjectTag displayObject)
            {
                return displayObject;
            }

            if (e.placeTag.Character == null)
            {
                return null;
            }

            // Script object for the new instance; it stays null unless a registered constructor
            // produced an object.
            SwfData.Object self = null;
            // Null when the place tag is not PlaceObject2-based; the instance then gets no name.
            e.placeTagWithName = e.placeTag as SwfPlaceObject2BaseTag;

            switch (e.placeTag.Character.TagType)
            {
                case SwfTagType.DefineSprite:
                {
                            var d = new SpriteClosure();
                            d.display = e;
                            var defineSpriteTag = (SwfDefineSpriteTag)d.display.placeTag.Character;
                            // Uses the symbol cache of the movie that defined the character,
                            // reached through the tag, since this method is static.
                            d.symbol = defineSpriteTag.Movie.MapOrNewSpriteSymbol(defineSpriteTag);
                            if (d.symbol == null)
                            {
                                return null;
                            }

                            d.spriteTag = null;

                            // With a registered class, the constructor runs before the instance
                            // exists, and its result becomes the instance's script object.
                            var proto = d.symbol.GetRegisteredClass();
                            if (proto != null)
                            {
                                // The NewDisplayObject hook points at this closure only for the
                                // constructor call and is restored right after, before any error
                                // check, so an error cannot leave it installed.
                                var previous = d.display.context.NewDisplayObject;
                                d.display.context.NewDisplayObject = d.OnNewDisplayObject;
                                SwfData.CallArgs args = default;
                                SwfData ex = proto.New(d.display.context, ref args);
                                d.display.context.NewDisplayObject = previous;

                                // Errors that are not silent are logged, not returned; placement
                                // carries on with a default script object.
                                if (!d.display.context.ErrorIsNullOrSilent(ex))
                                {
                                    d.display.context.LogUnhandledException(ex);
                                }
                                else
                                {
                                    // New's result is taken with Pop; if it is not an object, self
                                    // stays null and a default MovieClip is made below.
                                    ex = d.display.context.Pop(out var selfobj);
                                    if (!d.display.context.ErrorIsNullOrSilent(ex))
                                    {
                                        d.display.context.LogUnhandledException(ex);
                                    }
                                    else
                                    {
                                        self = selfobj as SwfData.Object;
                                    }
                                }
                            }

                            // If spriteTag is already set, it is returned here without calling
                            // initialize or InitialAdvance.
                            if (d.spriteTag != null)
                            {
                                return d.spriteTag;
                            }

                            if (self == null)
                            {
                                self = new SwfData.MovieClip(d.display.context.GlobalObject);
                            }

                            // An empty instance name counts as none; for example, a PlaceObject2
                            // tag with Name "" gives a sprite with a null name.
                            d.spriteTag = d.display.parent.NewSprite(d.display.placeTag, d.display.placeTagWithName == null || d.display.placeTagWithName.Name == string.Empty ? null : d.display.placeTagWithName.Name, d.symbol, self);
                            // The caller's initializer sees the new tag before InitialAdvance is
                            // called on it.
                            if (d.display.initialize != null)
                            {
                                d.display.initialize.Invoke(d.spriteTag);
                            }
                            d.spriteTag.Sprite.InitialAdvance(d.display.context);
                            return d.spriteTag;
                        }
                // Both button tag types share one path that mirrors the sprite case, with a Button
                // as the default script object.
                case SwfTagType.DefineButton:
                case SwfTagType.DefineButton2:
                {
                            var b = new ButtonClosure();
                            b.display = e;
                            var defineButtonBaseTag = (SwfDefineButtonBaseTag)b.display.placeTag.Character;
                            b.symbol = defineButtonBaseTag.Movie.MapOrNewButtonSymbol(defineButtonBaseTag);
                            if (b.symbol == null)
                            {
                                return null;
                            }

                            b.button = null;

                            var proto = b.symbol.GetRegisteredClass();
                            if (proto != null)
                            {
                                var previous = b.display.context.NewDisplayObject;
                                b.display.context.NewDisplayObject = b.OnNewDisplayObject;
                                SwfData.CallArgs args = default;
                                SwfData ex = proto.New(b.display.context, ref args);
                                b.display.context.NewDisplayObject = previous;

                                if (!b.display.context.ErrorIsNullOrSilent(ex))
                                {
                                    b.display.context.LogUnhandledException(ex);
                                }
                                else
                                {
                                    ex = b.display.context.Pop(out var selfobj);
                                    if (!b.display.context.ErrorIsNullOrSilent(ex))
                                    {
                                        b.display.context.LogUnhandledException(ex);
                                    }
                                    else
                                    {
                                        self = selfobj as SwfData.Object;
                                    }
                                }
                            }

                            if (b.button != null)
                            {
                                return b.button;
                            }

                            if (self == null)
                            {
                                self = new SwfData.Button(b.display.context.GlobalObject);
                            }

                            b.button = b.display.parent.NewButton(b.display.placeTag, b.display.placeTagWithName == null || b.display.placeTagWithName.Name == string.Empty ? null : b.display.placeTagWithName.Name, b.symbol, self);
                            if (b.display.initialize != null)
                            {
                                b.display.initialize.Invoke(b.button);
                            }
                            b.button.Button.InitialAdvance(b.display.context);
                            return b.button;
                        }
                // Edit text has no symbol cache: its class comes straight from the tag's export
                // name through MapClass, and NewEditText also receives the context.
                case SwfTagType.DefineEditText:
                {
                            var a = new EditTextClosure();
                            a.display = e;
                            a.editTextTag = (SwfDefineEditTextTag)a.display.placeTag.Character;
                            a.displayTag = null;

                            var proto = a.editTextTag.Movie.MapClass((SwfDefinitionTag)a.editTextTag);
                            if (proto != null)
                            {
                                var previous = a.display.context.NewDisplayObject;
                                a.display.context.NewDisplayObject = a.OnNewDisplayObject;
                                SwfData.CallArgs args = default;
                                SwfData ex = proto.New(a.display.context, ref args);
                                a.display.context.NewDisplayObject = previous;

                                if (!a.display.context.ErrorIsNullOrSilent(ex))
                                {
                                    a.display.context.LogUnhandledException(ex);
                                }
                                else
                                {
                                    ex = a.display.context.Pop(out var selfobj);
                                    if (!a.display.context.ErrorIsNullOrSilent(ex))
                                    {
                                        a.display.context.LogUnhandledException(ex);
                                    }
                                    else
                                    {
                                        self = selfobj as SwfData.Object;
                                    }
                                }
                            }

                            if (a.displayTag != null)
                            {
                                return a.displayTag;
                            }

                            if (self == null)
                            {
                                self = new SwfData.TextField(a.display.context.GlobalObject);
                            }

                            a.displayTag = a.display.parent.NewEditText(a.display.context, a.display.placeTag, a.display.placeTagWithName == null || a.display.placeTagWithName.Name == string.Empty ? null : a.display.placeTagWithName.Name, a.editTextTag, self);
                            if (a.display.initialize != null)
                            {
                                a.display.initialize.Invoke(a.displayTag);
                            }
                            a.displayTag.EditText.InitialAdvance(a.display.context);
                            return a.displayTag;
                        }
                // Any other character tag type gives null.
                default:
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Callback run on a newly built display object tag before InitialAdvance is called on it.
        /// </summary>
        public delegate void InitializeDisplayObjectMethod(SwfDisplayList.DisplayObjectTag objTag);

        /// <summary>
        /// Runs a DoInitAction tag's actions once per character. For an existing entry they run on
        /// the first call only, since that call sets its init flag; a null symbol also skips them.
        /// The actions run in the sprite's RootSprite when there is one, else in the sprite itself.
        /// </summary>
        internal void DoInit(SwfContext context, SwfDoInitSpriteActions actions)
        {
            SwfDoInitActionTag initAction = actions.InitTag;
            var sprite = initAction.Character;
            if (NewSpriteSymbol(sprite, out var created) == null || created)
            {
                return;
            }

            (actions.Sprite.RootSprite ?? actions.Sprite).DoActions(context, initAction.Actions);
        }

        /// <summary>
        /// Runs a placed sprite's clip actions for one event, then its script handler named
        /// eventName. Each guard returns with nothing run: the tag must be PlaceObject2-based with
        /// event actions, its character must already be a sprite display object, and a list must
        /// exist for this event, so without that list the handler is not called either.
        /// </summary>
        private static void DoSpriteTransition(SwfContext context, SwfDisplaySpriteActions actions, SwfEventType eventType, String eventName)
        {
            var placeTag = actions.DisplayTag as SwfPlaceObject2BaseTag;
            if (placeTag == null)
            {
                return;
            }

            var e = placeTag.ClipActions.EventActions;
            if (e == null)
            {
                return;
            }

            if (placeTag.Character is not SwfDisplayList.SpriteTag spriteTag)
            {
                return;
            }

            // Event action lists are indexed by the event type's byte value; a null slot means no
            // actions for that event.
            var list = e[(byte)eventType];
            if (list == null)
            {
                return;
            }

            var sprite = spriteTag.Sprite;
            int i = 0;
            for (int n = list.Count;i < n;++i) 
            {
                sprite.DoActions(context, list[i].Actions);
            }


            // A null eventName runs the clip actions alone.
            if (eventName != null)
            {
                DoTransition(context, sprite, eventName);
            }
        }

        internal void DoInitialize(SwfContext context, SwfDisplaySpriteActions actions)
        {
            // Builds or fetches the instance through ToDisplayObjectTag; buttons and edit texts
            // fail the pattern and get nothing.
            if (ToDisplayObjectTag(context, actions) is SwfDisplayList.SpriteTag spriteTag)
            {
                var sprite = spriteTag.Sprite;
                // The Initialized flag lives on the instance, so each placed instance of a
                // character runs its initialize actions and onInitialize once.
                if (!sprite.Initialized)
                {
                    sprite.Initialized = true;
                    DoSpriteTransition(context, actions, SwfEventType.Initialize, "onInitialize");
                }
            }
        }

        /// <summary>
        /// Construct clip actions run first, then onConstruct; unlike DoInitialize there is no
        /// flag, so each call runs them again.
        /// </summary>
        internal void DoConstruct(SwfContext context, SwfDisplaySpriteActions actions)
        {
            DoSpriteTransition(context, actions, SwfEventType.Construct, "onConstruct");
        }

        /// <summary>
        /// Runs the EnterFrame clip actions in list order, then onEnterFrame; unlike
        /// DoSpriteTransition, the handler is called even when there are no clip actions.
        /// </summary>
        internal void DoEnterFrame(SwfContext context, SwfSprite sprite, SwfClipEventActions eActionList)
        {
            if (eActionList.EventActions != null)
            {
                var eventActions = eActionList.EventActions[(byte)SwfEventType.EnterFrame];
                if (eventActions != null)
                {
                    for (int i = 0, n = eventActions.Count; i < n; ++i)
                    {
                        sprite.DoActions(context, eventActions[i].Actions);
                    }
                }
            }
            DoTransition(context, sprite, "onEnterFrame");
        }

        /// <summary>
        /// Dispatches on the actions type. A placement runs Load actions then onLoad; a removal
        /// runs onUnload before the Unload clip actions; plain do-actions run their list on their
        /// sprite. Any other type does nothing.
        /// </summary>
        internal void DoOtherActions(SwfContext context, SwfSpriteActions actions)
        {
            if (actions is SwfDisplaySpriteActions a)
            {
                DoSpriteTransition(context, a, SwfEventType.Load, "onLoad");
            }
            else if (actions is SwfDisplayRemovalSpriteActions b)
            {
                DoTransition(context, b.Sprite, "onUnload");
                // The pattern match skips the loop when there is no event array or no Unload list.
                if (b.ClipActions.EventActions is List<SwfEventAction>[] c && c[(byte)SwfEventType.Unload] is List<SwfEventAction> d)
                {
                    var sprite = b.Sprite;
                    for (int i = 0, n = d.Count; i < n; ++i)
                    {
                        sprite.DoActions(context, d[i].Actions);
                    }
                }
            }
            else if (actions is SwfDoSpriteActions c)
            {
                c.Sprite.DoActions(context, c.Actions);
            }
        }

        /// <summary>
        /// Calls the function stored under name on the sprite's script object, with the sprite as
        /// environment and a new sprite scope chain. A lookup error or a non-function value means
        /// no call; call errors that are not silent are logged, not returned.
        /// </summary>
        private static void DoTransition(SwfContext context, SwfSprite sprite, String name)
        {
            var e = sprite.ActionObject;
            if (null == e.Get(context, e, name, out var actionValue, out var holder) && actionValue is SwfData.Function b)
            {
                // The invocation is built from the prototype of the object that held the function,
                // together with the sprite's script object.
                holder = holder.Prototype;
                SwfData.CallArgs args = new SwfData.CallArgs(new SwfData.Invocation(holder, e), null);
                var ex = context.CallMethod(new SwfEnvironment(sprite), context.ScopeChain.NewSpriteScopeChain(sprite.ActionObject), ref args, b);
                if (!context.ErrorIsNullOrSilent(ex))
                {
                    context.LogUnhandledException(ex);
                }
            }
        }
    }
}
