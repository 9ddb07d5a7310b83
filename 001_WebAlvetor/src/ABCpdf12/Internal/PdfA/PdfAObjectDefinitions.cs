/*
 * Holds shared state for PDF/A object definitions: five fixed indices into a set of global
 * signals, with their count, plus static tables of object, array, item and signal definitions and
 * color space message entries.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	internal static partial class PdfAObjectDefinitions
	{
		/// <summary>
		/// Indices 0 to 4 are consecutive, one per global signal, so an array sized by
		/// GlobalSignalCount can be indexed directly by each of them.
		/// </summary>
		public const int DeviceGrayGlobalIndex = 0;
		public const int DeviceRGBGlobalIndex = 1;
		public const int DeviceCMYKGlobalIndex = 2;
		public const int RGBOutputIntentGlobalIndex = 3;
		public const int CMYKOutputIntentGlobalIndex = 4;
		/// <summary>
		/// Equals the highest index plus one (4 + 1 = 5). Adding a signal needs a new index above
		/// and this count raised to match.
		/// </summary>
		public const int GlobalSignalCount = 5;

		public static readonly ObjectDef StreamDef;
		private static readonly ArrayDef arrayDef;
		private static readonly KeyValuePair<string, ItemDef>[] firstItemDefs;
		private static readonly KeyValuePair<string, ItemDef>[] secondItemDefs;
		private static readonly KeyValuePair<string, ItemDef>[] thirdItemDefs;
		private static readonly DefSignal[] firstSignals;
		private static readonly DefSignal[] secondSignals;
		private static readonly KeyValuePair<string, ItemDef>[] fourthItemDefs;
		private static readonly KeyValuePair<string, ItemDef>[] fifthItemDefs;
		private static readonly KeyValuePair<string, ItemDef>[] sixthItemDefs;
		private static readonly KeyValuePair<string, ItemDef>[] seventhItemDefs;
		private static readonly ObjectDef[] objectDefs;
		/// <summary>
		/// The element type MessageGroupEntry is used as it stands.
		/// </summary>
		private static readonly MessageGroupEntry[] colorSpaceEntries;
		/// <summary>
		/// Unlike the other tables, this field is not readonly, so it can be reassigned after type
		/// initialization.
		/// </summary>
		private static PdfObjectType[] objectTypes;
	}
}
