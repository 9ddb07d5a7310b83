/*
 * Declares the shared static tables of object, array and item definitions, signal arrays and
 * message entries, plus fixed indices for five global signals.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;

#nullable disable
namespace WebAlvetor.ABCpdf14.Internal.PdfA;

internal static partial class PdfAObjectDefinitions
{
    public static readonly ObjectDef StreamDef;
    private static readonly ArrayDef baseArrayDef;
    /// <summary>
    /// Each entry pairs a string key with its ItemDef in an array, so entries keep their order and
    /// a key could appear more than once.
    /// </summary>
    private static readonly KeyValuePair<string, ItemDef>[] firstItemDefs;
    private static readonly KeyValuePair<string, ItemDef>[] secondItemDefs;
    private static readonly KeyValuePair<string, ItemDef>[] thirdItemDefs;
    private static readonly DefSignal[] firstSignals;
    private static readonly DefSignal[] secondSignals;
    private static readonly KeyValuePair<string, ItemDef>[] fourthItemDefs;
    private static readonly KeyValuePair<string, ItemDef>[] fifthItemDefs;
    private static readonly KeyValuePair<string, ItemDef>[] sixthItemDefs;
    private static readonly KeyValuePair<string, ItemDef>[] seventhItemDefs;
    /// <summary>
    /// Indices 0 to 4 are contiguous, with one slot per device colour space or output intent.
    /// </summary>
    public const int DeviceGrayGlobalIndex = 0;
    public const int DeviceRGBGlobalIndex = 1;
    public const int DeviceCMYKGlobalIndex = 2;
    public const int RGBOutputIntentGlobalIndex = 3;
    public const int CMYKOutputIntentGlobalIndex = 4;
    /// <summary>
    /// This is 5, one past the highest global index, so it can size an array that holds every
    /// global signal.
    /// </summary>
    public const int GlobalSignalCount = 5;
    private static readonly ObjectDef[] objectDefs;
    private static readonly MessageGroupEntry[] entries;
    /// <summary>
    /// This table is not readonly, so it can be reassigned after the other tables are set.
    /// </summary>
    private static PdfObjectType[] objectTypes;
}
