using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Internal.PdfValidation;
using static WebAlvetor.ABCpdf13.Internal.PdfValidation.ItemSynonyms;
using static WebAlvetor.ABCpdf13.Internal.PdfValidation.Tools;
using static WebAlvetor.ABCpdf13.Internal.PdfValidation.DefSignal;

namespace WebAlvetor.ABCpdf13.Internal.PdfA
{
    /// <summary>
    /// Object definitions for validating PdfA1/2
    /// </summary>
    internal static partial class PdfAObjectDefinitions
    {
        /// <summary>
        /// Slots in the global signal table for the device colour spaces and the output intents.
        /// Each index must stay below GlobalSignalCount and be unique, since two constants sharing
        /// a value would make their signals indistinguishable.
        /// </summary>
        public const int DeviceGrayGlobalIndex = 0;
        public const int DeviceRGBGlobalIndex = 1;
        public const int DeviceCMYKGlobalIndex = 2;
        public const int RGBOutputIntentGlobalIndex = 3;
        public const int CMYKOutputIntentGlobalIndex = 4;
        /// <summary>
        /// Size of the global signal table; it is one more than the highest index above, so a new
        /// slot needs its index added and this count raised with it.
        /// </summary>
        public const int GlobalSignalCount = 5;

        #region * * * * * * * * * * * * * * Object Definitions * * * * * * * * * * * * * * * * 

        /// <summary>
        /// A reference object meaning a stream. We use this for DeviceN def,
        /// because a device n can contain a stream for the attributes
        /// </summary>
        public static readonly ObjectDef StreamDef =
            new ObjectDef(PdfObjectType.stream);

        /// <summary>
        /// If an array has at least three elements, they should be either the
        /// colorants definition, there should be at least one object for the
        /// color separation (an array of names), and there should be a tint
        /// transform (either a PostScript function or a code stream)
        /// </summary>
        private static readonly ArrayDef DeviceNArrayDef =
            new ArrayDef(new ObjectDef(PdfObjectType.dictionary),
                new[] { new ObjectDef(PdfObjectType.name) },
                new ObjectDef(PdfObjectType.dictionary, PdfObjectType.stream));

        // arguments to the DeviceN object list

        /// <summary>
        /// DeviceN requires that the first argument is a class color array
        /// </summary>
        private static readonly KeyValuePair<string, ItemDef>[] DeviceNNamesItems = {
            new KeyValuePair<string, ItemDef>(names, new ItemDef(DeviceNArrayDef)),
            new KeyValuePair<string, ItemDef>(cs, new ItemDef(DeviceNArrayDef)) };

        /// <summary>
        /// The second argument is called the tint, and it should be an array
        /// or a dictionary for the extent of colours
        /// </summary>
        private static readonly KeyValuePair<string, ItemDef>[] DeviceNTintItems =
            new[] { new KeyValuePair<string, ItemDef>(tint, new ItemDef(PdfObjectType.array, PdfObjectType.dictionary)) };

        /// <summary>
        /// The final reference of a DeviceN object should be an array
        /// describing the range
        /// </summary>
        private static readonly KeyValuePair<string, ItemDef>[] DeviceNExtentItems
            = { new KeyValuePair<string, ItemDef>(extent, new ItemDef(PdfObjectType.array)) };

        /// <summary>
        /// In a DeviceN array there may also be an attributes object,
        /// this is a reference to the fare dictionary, which should describe how to
        /// finer draw one of the device n colours, for example based on conditions
        /// </summary>
        private static readonly DefSignal[] PhotoShopAttributeSignals = { new DefSignal(attributes, SignalIndices.PhotoShopColourMode) };

        /// <summary>
        /// The attributes dictionaries are only valid if they are on a Separation or DeviceN -
        /// this signal allows the PageComponentDeviceCollector to check for this.
        /// </summary>
        private static readonly DefSignal[] DeviceAttributeSignals = { new DefSignal(attributes, SignalIndices.Device) };
        
        // The DeviceN definition object also contains a dictionary of "additional colorant" objects.
        // These are colors which are named in the PDF file (a custom color scheme).
        // For each additional colorant there are three components (sub-objects),
        // to support a given custom colour scheme, and indexer, and two arrays.
        // The custom colour scheme is a dictionary containing at least one
        // reference beyond the first, which should count as the client side color
        // spaces used to decribe the scheme.

        /// <summary>
        /// If one of the colours are custom, i.e. not in the standard schema,
        /// then this indexer is the dictionary name of the colour
        /// </summary>
        private static readonly KeyValuePair<string, ItemDef>[] ColorantNameItems
            = { new KeyValuePair<string, ItemDef>(null, new ItemDef(PdfObjectType.name)) };
        
        /// <summary>
        /// One should then be able to find a dictionary containing
        /// the custom color, which should contain a reference to
        /// an indexer, and this indexer should be the same custom
        /// colour name, and also either a range or a code reference
        /// </summary>
        private static readonly KeyValuePair<string, ItemDef>[] ColorantNamesItems =
            { new KeyValuePair<string, ItemDef>(names, new ItemDef(PdfObjectType.array)) };

        /// <summary>
        /// The second reference should count as a tint transform of
        /// some sort.
        /// </summary>
        private static readonly KeyValuePair<string, ItemDef>[] ColorantTintItems =
            { new KeyValuePair<string, ItemDef>
            (tint, new ItemDef(PdfObjectType.dictionary, PdfObjectType.stream)) };

        /// <summary>
        /// The third part of a scheme colour should be an array
        /// describing the range covered.
        /// </summary>
        private static readonly KeyValuePair<string, ItemDef>[] ColorantExtentItems
            = { new KeyValuePair<string, ItemDef>(extent, new ItemDef(PdfObjectType.array)) };

        /// <summary>
        /// Three definitions for DeviceN arrays that are all typed as arrays and share sTests, and
        /// differ only in the item they require: the names, the tint or the extent. Only the first
        /// passes DefSignal.Empty explicitly; the tint definition raises the PhotoShop colour-mode
        /// signal when attributes are present, and the extent definition uses the constructor that
        /// takes no signal argument.
        /// </summary>
        private static readonly ObjectDef[] DeviceNObjectDefs = { new ObjectDef(PdfObjectType.array, sTests, DeviceNNamesItems, DefSignal.Empty),
                                            new ObjectDef(PdfObjectType.array, sTests, DeviceNTintItems, PhotoShopAttributeSignals),
                                            new ObjectDef(PdfObjectType.array, sTests, DeviceNExtentItems) };

        /// <summary>
        /// The three colorant entries are kept in order: name, then names with a tint, then extent.
        /// Only the last is passed isTailEntry, so the extent must remain the final entry. The name
        /// entry is keyed by null rather than a fixed key, and it carries the Device attribute
        /// signal so attributes found on a colorant can be checked against their Separation or
        /// DeviceN owner. Null arguments mark an absent second item list or signal set.
        /// </summary>
        private static readonly agx[] ColorantDefs = 
                { new agx (ColorantNameItems, null, DeviceAttributeSignals), 
                  new agx (ColorantNamesItems, ColorantTintItems, null), 
                  new agx (ColorantExtentItems, null, null, isTailEntry) };
        #endregion

        /// <summary>
        /// The objects on which we might signal that they've been retrieved
        /// </summary>
        private static PdfObjectType[] SignalledObjectTypes = { PdfObjectType.dictionary, PdfObjectType.stream };
    }
}
