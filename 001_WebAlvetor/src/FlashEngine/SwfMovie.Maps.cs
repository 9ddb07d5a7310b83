/*
 * Holds the movie's lookup tables: exports by name, classes registered by name, and the symbol
 * with its init-actions flag for each character id. Each map struct creates its dictionary in
 * Init, so Init must run before any other member is used. The closures build a sprite, button or
 * text field only when a registered class's constructor asks for its display object. Each one
 * names the object only when the place tag gives a non-empty name, and runs the optional
 * initialize callback before the object's first advance.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
    internal sealed partial class SwfMovie
    {
        /// <summary>
        /// The exported definitions by export name; names compare as the movie's identifiers do.
        /// </summary>
        private partial struct AssetMap
        {
            /// <summary>
            /// The comparer decides which export names are equal. Calling Init again replaces the
            /// dictionary and drops every export already added.
            /// </summary>
            public void Init(IEqualityComparer<String> comparer)
            {
                nameToTag = new Dictionary<String, SwfDefinitionTag>(comparer);
            }

            /// <summary>
            /// The dictionary that the reader fills with the exports.
            /// </summary>
            public Dictionary<String, SwfDefinitionTag> GetExports()
            {
                // This returns the live dictionary rather than a copy, so whatever the reader adds
                // is seen by later lookups.
                return nameToTag;
            }

            /// <summary>
            /// This is a linear scan comparing tags by reference, and it returns null when the tag
            /// is not exported. When a tag is exported under several names, it returns whichever
            /// the dictionary enumerates first.
            /// </summary>
            public String GetExportName(SwfDefinitionTag tag)
            {
                foreach (KeyValuePair<String, SwfDefinitionTag> entry in nameToTag)
                {
                    if (entry.Value == tag)
                    {
                        return entry.Key;
                    }
                }
                return null;
            }

            /// <summary>
            /// This returns null for an unknown name. A null name makes TryGetValue throw
            /// ArgumentNullException.
            /// </summary>
            public SwfDefinitionTag GetExportedTag(String name)
            {
                return nameToTag.TryGetValue(name, out SwfDefinitionTag tag) ? tag : null;
            }
        }

        /// <summary>
        /// The classes registered for export names (Object.registerClass).
        /// </summary>
        private partial struct ProtoSymbolMap
        {
            public void Init(IEqualityComparer<String> comparer)
            {
                nameToClass = new Dictionary<String, SwfData.Function>(comparer);
            }

            public SwfData.Function GetProtoSymbol(String name)
            {
                return nameToClass.TryGetValue(name, out SwfData.Function func) ? func : null;
            }

            /// <summary>
            /// Registering a name again replaces the class registered before.
            /// </summary>
            public void SetProtoSymbol(String name, SwfData.Function func)
            {
                nameToClass[name] = func;
            }

            /// <summary>
            /// This returns true only when the name had a class registered.
            /// </summary>
            public Boolean RemoveProtoSymbol(String name)
            {
                return nameToClass.Remove(name);
            }
        }

        /// <summary>
        /// The symbols built for the characters, each with whether its init actions have run.
        /// </summary>
        private partial struct CharacterMap
        {
            public void Init()
            {
                // The sorted dictionary keeps the entries in ascending character id order.
                tagToSymbol = new SortedDictionary<ushort, Entry>();
            }

            public SwfSymbol GetSymbol(ushort characterId)
            {
                return tagToSymbol.TryGetValue(characterId, out Entry entry) ? entry.sym : null;
            }

            /// <summary>
            /// For an id with no entry, init is false and the result is null. A null result is what
            /// tells this apart from a present symbol whose init actions have not run.
            /// </summary>
            public SwfSymbol GetSymbol(ushort characterId, out bool init)
            {
                if (tagToSymbol.TryGetValue(characterId, out Entry entry))
                {
                    init = entry.init;
                    return entry.sym;
                }
                init = false;
                return null;
            }

            public void SetSymbol(ushort characterId, SwfSymbol symbol, bool init)
            {
                // This replaces any entry already held for the id, including its init flag.
                tagToSymbol[characterId] = new Entry(symbol, init);
            }
        }

        /// <summary>
        /// Builds the sprite when a registered class's constructor asks for its display object,
        /// so the constructor runs on the sprite's own script object.
        /// </summary>
        private sealed partial class SpriteClosure
        {
            public SwfDisplayObject OnNewDisplayObject(SwfData.Object actionObj)
            {
                // Passing actionObj makes the new sprite use the object the constructor is running
                // on. The result is kept in spriteTag so the closure's owner can reach the
                // placement afterwards.
                spriteTag = display.parent.NewSprite(display.placeTag, display.placeTagWithName == null || display.placeTagWithName.Name == string.Empty ? null : display.placeTagWithName.Name, symbol, actionObj);
                if (display.initialize != null)
                {
                    // The callback sees the new placement before its first advance.
                    display.initialize.Invoke(spriteTag);
                }
                spriteTag.Sprite.InitialAdvance(display.context);
                return spriteTag.Sprite;
            }
        }

        private sealed partial class ButtonClosure
        {
            public SwfDisplayObject OnNewDisplayObject(SwfData.Object actionObj)
            {
                // This follows the sprite closure step for step, building a button placement from
                // the symbol instead.
                button = display.parent.NewButton(display.placeTag, display.placeTagWithName == null || display.placeTagWithName.Name == string.Empty ? null : display.placeTagWithName.Name, symbol, actionObj);
                if (display.initialize != null)
                {
                    display.initialize.Invoke(button);
                }
                button.Button.InitialAdvance(display.context);
                return button.Button;
            }
        }

        private sealed partial class EditTextClosure
        {
            public SwfDisplayObject OnNewDisplayObject(SwfData.Object actionObj)
            {
                // Unlike the sprite and the button, a text field is built from its DefineEditText
                // tag rather than from a symbol, and it also takes the context.
                displayTag = display.parent.NewEditText(display.context, display.placeTag, display.placeTagWithName == null || display.placeTagWithName.Name == string.Empty ? null : display.placeTagWithName.Name, editTextTag, actionObj);
                if (display.initialize != null)
                {
                    display.initialize.Invoke(displayTag);
                }
                // The first advance runs after the initialize callback, in the same order as for
                // sprites and buttons.
                displayTag.EditText.InitialAdvance(display.context);
                return displayTag.EditText;
            }
        }
    }
}
