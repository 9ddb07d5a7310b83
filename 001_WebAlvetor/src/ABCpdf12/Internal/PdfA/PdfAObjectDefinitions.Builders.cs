/*
 * Supplies the factory helpers that assemble PDF/A object definitions, and the runtime lookups
 * over those definitions. Most helpers wrap DictDef, NameDef, NumberDef or the abstract array,
 * dict and variant definitions, and default the spec to PdfSpecDef; an fws overload usually
 * differs from its fwr twin only by adding ItemFlags.Required. Init must run before GetDef: it
 * copies each definition's type into a lookup array, resolves every message group entry to its
 * definition, and then publishes the array in fwq. GetMessage tags a validation message with its
 * group and type-name span, AddMessagePrefix keeps that span aligned after text is prepended, and
 * RemoveDuplicates collapses grouped messages that differ only inside that span.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	internal static partial class PdfAObjectDefinitions
	{
		/// <summary>
		/// Builds a three-key DictDef for the given spec. The first key is required and built with
		/// count 2 over StringDef.RequiredString. The second is a required reference to an object
		/// of the same type, marked as a tree child. The third is a required array of string and
		/// value items whose length must be a non-negative even integer. The second key raises
		/// existence signal 0, and the third carries DisallowedIfSignaled on that signal, which
		/// links the two.
		/// </summary>
		private static DictDef fwr(PdfSpec spec, PdfObjectType type, string name, ItemDef valueDef)
		{
			return fwr(spec, type, name, new KeyValuePair<string, ItemDef>[]
			{
				fwr(ae.amy(-1438927487), fwr(ItemFlags.Required, 2, new ItemDef[] { StringDef.RequiredString }).AddSignalConstraint(-1, ConstraintFlags.DisallowedIfSignaled)),
				fwr(ae.amy(-1438947076), fwr((ItemDef)fwr(type, ItemFlags.Required | ItemFlags.IsRef | ItemFlags.IsTreeChild)).AddExistenceSignal(0)),
				fwr(ae.amy(-1438947108), fwr(ItemFlags.Required, NumberDef.RequiredNonNegativeEvenInteger, new ItemDef[] { StringDef.RequiredString, valueDef }).AddSignalConstraint(0, ConstraintFlags.DisallowedIfSignaled))
			});
		}
		/// <summary>
		/// Has the same shape as the builder above, but is fixed to PdfSpecDef, uses integers
		/// instead of strings in the first and third keys, and uses a different key for the third
		/// entry.
		/// </summary>
		private static DictDef fws(PdfObjectType type, string name, ItemDef valueDef)
		{
			return fwr(PdfSpecDef, type, name, new KeyValuePair<string, ItemDef>[]
			{
				fwr(ae.amy(-1438927487), fwr(ItemFlags.Required, 2, new ItemDef[] { NumberDef.RequiredInteger }).AddSignalConstraint(-1, ConstraintFlags.DisallowedIfSignaled)),
				fwr(ae.amy(-1438947076), fwr((ItemDef)fwr(type, ItemFlags.Required | ItemFlags.IsRef | ItemFlags.IsTreeChild)).AddExistenceSignal(0)),
				fwr(ae.amy(-1438927716), fwr(ItemFlags.Required, NumberDef.RequiredNonNegativeEvenInteger, new ItemDef[] { NumberDef.RequiredInteger, valueDef }).AddSignalConstraint(0, ConstraintFlags.DisallowedIfSignaled))
			});
		}
		private static ItemDef fwr(string name, KeyValuePair<string, ItemDef>[] items)
		{
			return DictDef.NewItemDef(PdfSpecDef, name, ItemFlags.None, items);
		}
		private static ItemDef fwr(PdfSpec spec, string name, KeyValuePair<string, ItemDef>[] items)
		{
			return DictDef.NewItemDef(spec, name, ItemFlags.None, items);
		}
		/// <summary>
		/// This is the Required form of the overload above. The same fwr/fws split repeats for the
		/// two-definition forms below.
		/// </summary>
		private static ItemDef fws(string name, KeyValuePair<string, ItemDef>[] items)
		{
			return DictDef.NewItemDef(PdfSpecDef, name, ItemFlags.Required, items);
		}
		private static ItemDef fwr(string name, ItemDef first, ItemDef second)
		{
			return DictDef.NewItemDef(PdfSpecDef, name, ItemFlags.None, first, second);
		}
		private static ItemDef fwr(PdfSpec spec, string name, ItemDef first, ItemDef second)
		{
			return DictDef.NewItemDef(spec, name, ItemFlags.None, first, second);
		}
		private static ItemDef fws(string name, ItemDef first, ItemDef second)
		{
			return DictDef.NewItemDef(PdfSpecDef, name, ItemFlags.Required, first, second);
		}
		private static ItemDef fwr(string name, ItemFlags flags, KeyValuePair<string, ItemDef>[] items)
		{
			return DictDef.NewItemDef(PdfSpecDef, name, flags, items);
		}
		private static ItemDef fwr(string name, ItemFlags flags, ItemDef first, ItemDef second)
		{
			return DictDef.NewItemDef(PdfSpecDef, name, flags, first, second);
		}
		private static KeyValuePair<string, ItemDef> fwr(string key, ItemDef itemDef)
		{
			return new KeyValuePair<string, ItemDef>(key, itemDef);
		}
		private static KeyValuePair<string, ItemDef> fwr(string key, PdfObjectType type, ItemFlags flags)
		{
			return new KeyValuePair<string, ItemDef>(key, fwr(type, flags));
		}
		private static KeyValuePair<string, ItemDef> fwr(string key, PdfSpec spec, PdfObjectType type, ItemFlags flags)
		{
			return new KeyValuePair<string, ItemDef>(key, fwr(spec, type, flags));
		}
		private static KeyValuePair<string, ItemDef> fwr(string key, PdfObjectType type)
		{
			return new KeyValuePair<string, ItemDef>(key, fwr(type));
		}
		private static KeyValuePair<string, ItemDef> fwr(string key, PdfSpec spec, PdfObjectType type)
		{
			return new KeyValuePair<string, ItemDef>(key, fwr(spec, type));
		}
		private static KeyValuePair<string, ItemDef> fws(string key, PdfObjectType type)
		{
			return new KeyValuePair<string, ItemDef>(key, fws(type));
		}
		private static KeyValuePair<string, ItemDef> fws(string key, PdfSpec spec, PdfObjectType type)
		{
			return new KeyValuePair<string, ItemDef>(key, fws(spec, type));
		}
		/// <summary>
		/// Builds a Filter entry whose only accepted name is filterName. The entry may be absent,
		/// and it is flagged AbortIfInvalid.
		/// </summary>
		private static KeyValuePair<string, ItemDef> fwx(string filterName)
		{
			return new KeyValuePair<string, ItemDef>("Filter", NameDef.NewItemDef(PdfSpecDef, ItemFlags.AbortIfInvalid, null, new KeyValuePair<string, NameDef.EnumDef>[] { fww(filterName) }));
		}
		/// <summary>
		/// Builds the same single-name Filter entry as fwx, but the entry is also required.
		/// </summary>
		private static KeyValuePair<string, ItemDef> fwy(string filterName)
		{
			return new KeyValuePair<string, ItemDef>("Filter", NameDef.NewItemDef(PdfSpecDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, null, new KeyValuePair<string, NameDef.EnumDef>[] { fww(filterName) }));
		}
		private static ItemDef fwt(KeyValuePair<string, NameDef.EnumDef>[] names)
		{
			return NameDef.NewItemDef(PdfSpecDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, null, names);
		}
		/// <summary>
		/// Builds an optional entry that accepts exactly one name. The fws overload below is the
		/// required form.
		/// </summary>
		private static KeyValuePair<string, ItemDef> fwr(string key, string name)
		{
			return new KeyValuePair<string, ItemDef>(key, NameDef.NewItemDef(PdfSpecDef, ItemFlags.AbortIfInvalid, null, new KeyValuePair<string, NameDef.EnumDef>[] { fww(name) }));
		}
		private static KeyValuePair<string, ItemDef> fws(string key, string name)
		{
			return new KeyValuePair<string, ItemDef>(key, NameDef.NewItemDef(PdfSpecDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, null, new KeyValuePair<string, NameDef.EnumDef>[] { fww(name) }));
		}
		/// <summary>
		/// Builds a fixed-value number entry. The int is widened to double and becomes the only
		/// enumerated value, so a value of 2 admits only 2.0.
		/// </summary>
		private static KeyValuePair<string, ItemDef> fwr(string key, int value)
		{
			return new KeyValuePair<string, ItemDef>(key, NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN, 0, -1, 0, new KeyValuePair<double, NumberDef.EnumDef>[] { MakeNumberEnum((double)value) }));
		}
		private static KeyValuePair<string, ItemDef> fwr(string key, double value)
		{
			return new KeyValuePair<string, ItemDef>(key, NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN, 0, -1, 0, new KeyValuePair<double, NumberDef.EnumDef>[] { MakeNumberEnum(value) }));
		}
		private static ItemDef fwv(string name)
		{
			return NameDef.NewItemDef(PdfSpecDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, null, new KeyValuePair<string, NameDef.EnumDef>[] { fww(name) });
		}
		/// <summary>
		/// Required and AbortIfInvalid are ORed into the caller's flags, so a caller can add flags
		/// but can never clear those two.
		/// </summary>
		private static ItemDef fwr(ItemFlags flags, string name)
		{
			return NameDef.NewItemDef(PdfSpecDef, flags | ItemFlags.Required | ItemFlags.AbortIfInvalid, null, new KeyValuePair<string, NameDef.EnumDef>[] { fww(name) });
		}
		private static ItemDef fwu(KeyValuePair<string, NameDef.EnumDef>[] names)
		{
			return NameDef.NewItemDef(PdfSpecDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, null, names);
		}
		/// <summary>
		/// Builds a required number item limited to the given enumerated values.
		/// </summary>
		private static ItemDef fwt(KeyValuePair<double, NumberDef.EnumDef>[] numbers)
		{
			return NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, NumberFlags.None, 0.0, 0.0, double.NaN, double.NaN, 0, -1, 0, numbers);
		}
		private static AbstractArrayDef fwr(PdfObjectType type, string name, int count, KeyValuePair<string, PdfObjectType>[] entries)
		{
			return new AbstractArrayDef(PdfSpecDef, type, name, count, entries);
		}
		private static ItemDef fwr(int count, KeyValuePair<string, PdfObjectType>[] entries)
		{
			return AbstractArrayDef.NewItemDef(PdfSpecDef, ItemFlags.None, count, entries);
		}
		private static ItemDef fws(int count, KeyValuePair<string, PdfObjectType>[] entries)
		{
			return AbstractArrayDef.NewItemDef(PdfSpecDef, ItemFlags.Required, count, entries);
		}
		private static KeyValuePair<string, PdfObjectType> fwt(string key, PdfObjectType type)
		{
			return new KeyValuePair<string, PdfObjectType>(key, type);
		}
		/// <summary>
		/// These AbstractDictDef overloads fill any type slots they do not take with
		/// PdfObjectType.None, so every overload reaches the same constructor.
		/// </summary>
		private static AbstractDictDef fwr(PdfObjectType type, string name, string key, PdfObjectType firstType, PdfObjectType secondType)
		{
			return new AbstractDictDef(PdfSpecDef, type, name, key, firstType, secondType);
		}
		private static AbstractDictDef fwr(PdfObjectType type, string name, string key, KeyValuePair<string, PdfObjectType>[] entries)
		{
			return new AbstractDictDef(PdfSpecDef, type, name, key, PdfObjectType.None, PdfObjectType.None, entries);
		}
		private static AbstractDictDef fwr(PdfObjectType type, string name, string key, PdfObjectType firstType, KeyValuePair<string, PdfObjectType>[] entries)
		{
			return new AbstractDictDef(PdfSpecDef, type, name, key, firstType, PdfObjectType.None, entries);
		}
		private static AbstractDictDef fwr(PdfObjectType type, string name, string key, PdfObjectType firstType, PdfObjectType secondType, KeyValuePair<string, PdfObjectType>[] entries)
		{
			return new AbstractDictDef(PdfSpecDef, type, name, key, firstType, secondType, entries);
		}
		/// <summary>
		/// This overload takes integer-keyed entries instead of name-keyed ones.
		/// </summary>
		private static AbstractDictDef fwr(PdfObjectType type, string name, string key, KeyValuePair<int, PdfObjectType>[] entries)
		{
			return new AbstractDictDef(PdfSpecDef, type, name, key, PdfObjectType.None, PdfObjectType.None, entries);
		}
		private static ItemDef fwr(string key, ItemFlags flags, KeyValuePair<string, PdfObjectType>[] entries)
		{
			return AbstractDictDef.NewItemDef(PdfSpecDef, flags, key, entries);
		}
		private static ItemDef fwr(string key, KeyValuePair<string, PdfObjectType>[] entries)
		{
			return AbstractDictDef.NewItemDef(PdfSpecDef, ItemFlags.None, key, entries);
		}
		private static ItemDef fws(string key, KeyValuePair<string, PdfObjectType>[] entries)
		{
			return AbstractDictDef.NewItemDef(PdfSpecDef, ItemFlags.Required, key, entries);
		}
		private static KeyValuePair<int, PdfObjectType> fwr(int key, PdfObjectType type)
		{
			return new KeyValuePair<int, PdfObjectType>(key, type);
		}
		private static AbstractVariantDef fwr(PdfObjectType type, string name, ItemDef[] variants)
		{
			return new AbstractVariantDef(PdfSpecDef, type, name, variants);
		}
		/// <summary>
		/// Returns at once once fwq is set. The BinarySearch calls here and in GetDef need fwo
		/// ordered by ascending Type. An ObjectType missing from the table yields a negative index,
		/// and indexing with it throws.
		/// </summary>
		public static void Init()
		{
			if (fwq != null)
			{
				return;
			}
			PdfObjectType[] array = new PdfObjectType[fwo.Length];
			for (int i = 0; i < fwo.Length; i++)
			{
				array[i] = fwo[i].Type;
			}
			// Message groups are resolved from the local table before fwq is published.
			for (int j = 0; j < fwp.Length; j++)
			{
				fwp[j].Definition = fwo[Array.BinarySearch(array, fwp[j].ObjectType)];
			}
			// The full fence makes the Definition writes above complete before fwq can be seen as
			// non-null.
			Thread.MemoryBarrier();
			fwq = array;
		}
		/// <summary>
		/// Valid only after Init, because fwq is null before it runs. A type absent from the table
		/// gives a negative index, which throws.
		/// </summary>
		public static ObjectDef GetDef(PdfObjectType type)
		{
			int index = Array.BinarySearch(fwq, type);
			return fwo[index];
		}
		/// <summary>
		/// Scans the groups in fwp order and returns the first whose CapTypeName begins the message
		/// and is followed by a space and a digit. For example, with a CapTypeName of "Font", "Font
		/// 2 lacks widths" matches with span 0..4, while "Fonts 2" and "Font x" do not.
		/// </summary>
		public static MessageInfo GetMessage(string message)
		{
			for (int i = 0; i < fwp.Length; i++)
			{
				string capTypeName = fwp[i].Definition.CapTypeName;
				// The length check guarantees that both indexed characters exist before they are
				// read.
				if (message.Length >= capTypeName.Length + 2 && string.CompareOrdinal(message, 0, capTypeName, 0, capTypeName.Length) == 0 && message[capTypeName.Length] == ' ' && message[capTypeName.Length + 1] >= '0' && message[capTypeName.Length + 1] <= '9')
				{
					return new MessageInfo(message, fwp[i].GroupId, fwp[i].Order, 0, capTypeName.Length);
				}
			}
			// Unmatched messages get GroupId 0, which RemoveDuplicates compares by full text only.
			return new MessageInfo(message);
		}
		/// <summary>
		/// Shifts the type-name span by the length of the added text so that it still covers the
		/// name. For example, prefix "p", a null middle and separator ": " add 3, so span 0..4
		/// becomes 3..7. A null middle and an empty one give the same result.
		/// </summary>
		public static void AddMessagePrefix(ref MessageInfo info, string prefix, string middle, string separator)
		{
			int length = prefix.Length + ((middle == null) ? 0 : middle.Length) + separator.Length;
			info.TypeNameStart += length;
			info.TypeNameEnd += length;
			info.Message = ((middle == null) ? (prefix + separator + info.Message) : (prefix + middle + separator + info.Message));
		}
		public static void RemoveDuplicates(List<MessageInfo> messages)
		{
			RemoveDuplicatesState context = new RemoveDuplicatesState();
			context.list = messages;
			if (context.list.Count <= 1)
			{
				return;
			}
			// Indexes are sorted instead of the messages themselves, so that each duplicate's
			// original position is still known when it is removed.
			List<int> order = new List<int>(context.list.Count);
			for (int i = 0; i < context.list.Count; i++)
			{
				order.Add(i);
			}
			// The comparer sets hasDuplicates while sorting; if it stays false, the sort found no pair worth
			// merging and the list is left unchanged.
			context.hasDuplicates = false;
			order.Sort(context.fxh);
			if (!context.hasDuplicates)
			{
				return;
			}
			List<int> duplicates = new List<int>(order.Count);
			// Each message in sorted order is compared with its predecessor, and the later one is
			// marked.
			context.previousMessage = context.list[order[0]];
			for (int j = 1; j < order.Count; j++)
			{
				int index = order[j];
				context.currentMessage = context.list[index];
				// Messages from different groups are never merged, but the predecessor still
				// advances below.
				if (context.previousMessage.GroupId != context.currentMessage.GroupId)
				{
				}
				else if (context.previousMessage.GroupId == 0)
				{
					if (context.previousMessage.Message == context.currentMessage.Message)
					{
						duplicates.Add(index);
					}
				}
				else if (context.previousMessage.TypeNameStart == context.currentMessage.TypeNameStart)
				{
					// Grouped messages match when the text before the type name and the text after
					// it are equal, whatever the names are. For example, "Font 2 bad" with span
					// 0..4 and "Image 2 bad" with span 0..5 both have the 6-character tail " 2
					// bad", so the second is marked.
					int previousTail = context.previousMessage.Message.Length - context.previousMessage.TypeNameEnd;
					int currentTail = context.currentMessage.Message.Length - context.currentMessage.TypeNameEnd;
					if (previousTail == currentTail && string.CompareOrdinal(context.previousMessage.Message, 0, context.currentMessage.Message, 0, context.previousMessage.TypeNameStart) == 0 && string.CompareOrdinal(context.previousMessage.Message, context.previousMessage.TypeNameEnd, context.currentMessage.Message, context.currentMessage.TypeNameEnd, previousTail) == 0)
					{
						duplicates.Add(index);
					}
				}
				// Because the predecessor advances on every step, a run of three matching messages
				// marks the second and the third.
				context.previousMessage = context.currentMessage;
			}
			if (duplicates.Count <= 0)
			{
				return;
			}
			if (duplicates.Count == 1)
			{
				context.list.RemoveAt(duplicates[0]);
				return;
			}
			// Sorted duplicate indexes are merged into contiguous ranges, walking from the highest
			// index. For example, [2, 3, 7] removes 7..7 first and then 2..3.
			duplicates.Sort();
			int rangeEnd = duplicates[duplicates.Count - 1];
			int rangeStart = rangeEnd;
			for (int position = duplicates.Count - 1; position > 0; position--)
			{
				int previous = duplicates[position - 1];
				if (previous + 1 < rangeStart)
				{
					// Removing the highest range first keeps the lower indexes still waiting for
					// removal valid.
					context.list.RemoveRange(rangeStart, rangeEnd - rangeStart + 1);
					rangeEnd = previous;
				}
				rangeStart = previous;
			}
			// Removes the lowest range, which the loop leaves pending.
			context.list.RemoveRange(rangeStart, rangeEnd - rangeStart + 1);
		}
		private sealed partial class RemoveDuplicatesState
		{
			public MessageInfo previousMessage;
			public List<MessageInfo> list;
			public MessageInfo currentMessage;
			/// <summary>
			/// Left false by RemoveDuplicates before sorting, so the whole pass can end early.
			/// </summary>
			public bool hasDuplicates;
		}
		/// <summary>
		/// Ties an object type to a message group and an order.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct MessageGroupEntry
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int GroupId;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int Order;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public PdfObjectType ObjectType;
			/// <summary>
			/// Null until Init resolves ObjectType against the definition table.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public ObjectDef Definition;
			public MessageGroupEntry(int groupId, int order, PdfObjectType objectType)
			{
				GroupId = groupId;
				Order = order;
				ObjectType = objectType;
				Definition = null;
			}
		}
		/// <summary>
		/// A validation message together with its group and the span of its type name.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct MessageInfo
		{
			public string Message;
			public int GroupId;
			public int Order;
			/// <summary>
			/// The span is half-open: TypeNameStart is inclusive and TypeNameEnd is exclusive, as
			/// GetMessage sets 0 and the name length.
			/// </summary>
			public int TypeNameStart;
			public int TypeNameEnd;
			/// <summary>
			/// Builds an ungrouped message, with GroupId 0 and an empty span.
			/// </summary>
			public MessageInfo(string message)
			{
				Message = message;
				GroupId = 0;
				Order = 0;
				TypeNameStart = 0;
				TypeNameEnd = 0;
			}
			public MessageInfo(string message, int groupId, int order, int typeNameStart, int typeNameEnd)
			{
				Message = message;
				GroupId = groupId;
				Order = order;
				TypeNameStart = typeNameStart;
				TypeNameEnd = typeNameEnd;
			}
		}
	}
}
