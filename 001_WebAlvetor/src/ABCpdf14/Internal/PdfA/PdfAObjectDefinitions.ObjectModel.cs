/*
 * Builds the PDF/A validator's object model and handles its validation messages. Private helpers
 * wrap the constructors of dictionary, name, number, array and variant definitions, filling in
 * PdfSpecDef as the spec and ItemFlags.Required or None unless a caller passes its own. Init must
 * run before GetDef or GetMessage: it builds the sorted type table that GetDef binary-searches and
 * links each message-group entry to its ObjectDef. GetMessage then tags a message with the group
 * of the type name it starts with. AddMessagePrefix prepends text while keeping that name's span
 * correct, and RemoveDuplicates drops messages of one group that differ only inside that span.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
  static partial class PdfAObjectDefinitions
  {
    #region Class: Object Model definitions

    /// <summary>
    /// Ties a type to a message group and to an order within that group. The constructor leaves
    /// Definition null until Init looks it up by Type in objectDefs.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct MessageGroupEntry
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int GroupId;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Order;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public PdfObjectType Type;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public ObjectDef Definition;

      public MessageGroupEntry(int groupId, int order, PdfObjectType type)
      {
        GroupId = groupId;
        Order = order;
        Type = type;
        Definition = null;
      }
    }

    /// <summary>
    /// Holds a message with its group, its order and the span [TypeNameStart, TypeNameEnd) of the
    /// type name inside Message. The one-argument constructor gives group 0 and an empty span at 0,
    /// which RemoveDuplicates treats as ungrouped text.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    public struct MessageInfo
    {
      public string Message;
      public int GroupId;
      public int Order;
      public int TypeNameStart;
      public int TypeNameEnd;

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

    #region Private Definition API

    #region Dictionary and Stream Definitions

    /// <summary>
    /// All three entries are array items. The second refers back to the same type as a tree child,
    /// so the definition is recursive. That entry raises existence signal 0, and the third entry is
    /// DisallowedIfSignaled on that same signal, which ties the two entries together; the first
    /// entry's constraint uses signal -1 instead.
    /// </summary>
    private static DictDef StringKeyedTreeDef(PdfSpec spec, PdfObjectType type, string capTypeName, ItemDef valueDef)
    {
      return DictType(spec, type, capTypeName,
        EntryDef("BM",
            ArrayItem(ItemFlags.Required, 2, StringDef.RequiredString)
              .AddSignalConstraint(-1, ConstraintFlags.DisallowedIfSignaled)
            ),
        EntryDef("SMask",
            ArrayItem(Ref(type, ItemFlags.Required | ItemFlags.IsRef | ItemFlags.IsTreeChild))
              .AddExistenceSignal(0)
            ),
        EntryDef("ca",
            ArrayItem(ItemFlags.Required, NumberDef.RequiredNonNegativeEvenInteger, StringDef.RequiredString, valueDef)
              .AddSignalConstraint(0, ConstraintFlags.DisallowedIfSignaled)
            ));
    }

    /// <summary>
    /// Has the same layout as StringKeyedTreeDef, but always uses PdfSpecDef, and
    /// NumberDef.RequiredInteger takes the place of StringDef.RequiredString in the first and third
    /// entries.
    /// </summary>
    private static DictDef IntegerKeyedTreeDef(PdfObjectType type, string capTypeName, ItemDef valueDef)
    {
      return DictType(PdfSpecDef, type, capTypeName,
        EntryDef("BM",
            ArrayItem(ItemFlags.Required, 2, NumberDef.RequiredInteger)
              .AddSignalConstraint(-1, ConstraintFlags.DisallowedIfSignaled)
            ),
        EntryDef("SMask",
            ArrayItem(Ref(type, ItemFlags.Required | ItemFlags.IsRef | ItemFlags.IsTreeChild))
              .AddExistenceSignal(0)
            ),
        EntryDef("",
            ArrayItem(ItemFlags.Required, NumberDef.RequiredNonNegativeEvenInteger, NumberDef.RequiredInteger, valueDef)
              .AddSignalConstraint(0, ConstraintFlags.DisallowedIfSignaled)
            ));
    }

    /// <summary>
    /// The DictDef and RequiredDictDef overloads differ only in what they pass on: PdfSpecDef
    /// unless a spec is given, and ItemFlags.None, Required or the caller's flags. The two-ItemDef
    /// forms take info1 and info2 in place of keyed entries.
    /// </summary>
    private static ItemDef DictDef(string description, params KeyValuePair<string, ItemDef>[] entries)
    {
      return PdfValidation.DictDef.NewItemDef(PdfSpecDef, description, ItemFlags.None, entries);
    }

    private static ItemDef DictDef(PdfSpec spec, string description, params KeyValuePair<string, ItemDef>[] entries)
    {
      return PdfValidation.DictDef.NewItemDef(spec, description, ItemFlags.None, entries);
    }

    private static ItemDef RequiredDictDef(string description, params KeyValuePair<string, ItemDef>[] entries)
    {
      return PdfValidation.DictDef.NewItemDef(PdfSpecDef, description, ItemFlags.Required, entries);
    }

    private static ItemDef DictDef(string description, ItemDef info1, ItemDef info2)
    {
      return PdfValidation.DictDef.NewItemDef(PdfSpecDef, description, ItemFlags.None, info1, info2);
    }

    private static ItemDef DictDef(PdfSpec spec, string description, ItemDef info1, ItemDef info2)
    {
      return PdfValidation.DictDef.NewItemDef(spec, description, ItemFlags.None, info1, info2);
    }

    private static ItemDef RequiredDictDef(string description, ItemDef info1, ItemDef info2)
    {
      return PdfValidation.DictDef.NewItemDef(PdfSpecDef, description, ItemFlags.Required, info1, info2);
    }

    private static ItemDef DictDef(string description, ItemFlags flags, params KeyValuePair<string, ItemDef>[] entries)
    {
      return PdfValidation.DictDef.NewItemDef(PdfSpecDef, description, flags, entries);
    }

    private static ItemDef DictDef(string description, ItemFlags flags, ItemDef info1, ItemDef info2)
    {
      return PdfValidation.DictDef.NewItemDef(PdfSpecDef, description, flags, info1, info2);
    }

    /// <summary>
    /// EntryDef overloads pair a key with an item. Those taking a PdfObjectType build a reference
    /// to that type, using PdfSpecDef when no spec is passed.
    /// </summary>
    private static KeyValuePair<string, ItemDef> EntryDef(string entryKey, ItemDef info)
    {
      return new KeyValuePair<string, ItemDef>(entryKey, info);
    }

    private static KeyValuePair<string, ItemDef> EntryDef(string entryKey, PdfObjectType subtype, ItemFlags flags)
    {
      return new KeyValuePair<string, ItemDef>(entryKey, Ref(subtype, flags));
    }

    private static KeyValuePair<string, ItemDef> EntryDef(string entryKey, PdfSpec spec, PdfObjectType subtype, ItemFlags flags)
    {
      return new KeyValuePair<string, ItemDef>(entryKey, Ref(spec, subtype, flags));
    }

    private static KeyValuePair<string, ItemDef> EntryDef(string entryKey, PdfObjectType subtype)
    {
      return new KeyValuePair<string, ItemDef>(entryKey, Ref(subtype));
    }

    private static KeyValuePair<string, ItemDef> EntryDef(string entryKey, PdfSpec spec, PdfObjectType subtype)
    {
      return new KeyValuePair<string, ItemDef>(entryKey, Ref(spec, subtype));
    }

    private static KeyValuePair<string, ItemDef> RequiredEntryDef(string entryKey, PdfObjectType subtype)
    {
      return new KeyValuePair<string, ItemDef>(entryKey, RequiredRef(subtype));
    }

    private static KeyValuePair<string, ItemDef> RequiredEntryDef(string entryKey, PdfSpec spec, PdfObjectType subtype)
    {
      return new KeyValuePair<string, ItemDef>(entryKey, RequiredRef(spec, subtype));
    }

    private static ItemDef RequiredNameSetDef(params KeyValuePair<string, NameDef.EnumDef>[] values)
    {
      return NameDef.NewItemDef(PdfSpecDef,
                ItemFlags.Required | ItemFlags.AbortIfInvalid,
                null,
                values);
    }

    /// <summary>
    /// Both name entries below allow the single value built by EnumValue and set AbortIfInvalid;
    /// only this one is also Required.
    /// </summary>
    private static KeyValuePair<string, ItemDef> RequiredEntryDef(string entryKey, string maxPermitted)
    {
      return new KeyValuePair<string, ItemDef>(entryKey,
              NameDef.NewItemDef(PdfSpecDef,
                ItemFlags.Required | ItemFlags.AbortIfInvalid,
                null,
                EnumValue(maxPermitted)));
    }

    private static KeyValuePair<string, ItemDef> EntryDef(string entryKey, string maxPermitted)
    {
      return new KeyValuePair<string, ItemDef>(entryKey,
              NameDef.NewItemDef(PdfSpecDef,
                ItemFlags.AbortIfInvalid,
                null,
                EnumValue(maxPermitted)));
    }

    /// <summary>
    /// Unlike the name-valued EntryDef overload, this numeric entry and its double twin are flagged
    /// Required as well as AbortIfInvalid, with one enum built by MakeNumberEnum.
    /// </summary>
    private static KeyValuePair<string, ItemDef> EntryDef(string entryKey, int maxPermittedIndex)
    {
      return new KeyValuePair<string, ItemDef>(entryKey,
              NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required | ItemFlags.AbortIfInvalid,
                NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, 0,
                MakeNumberEnum(maxPermittedIndex)));
    }

    private static KeyValuePair<string, ItemDef> EntryDef(string entryKey, double maxPermittedIndex)
    {
      return new KeyValuePair<string, ItemDef>(entryKey,
              NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required | ItemFlags.AbortIfInvalid,
                NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, 0,
                MakeNumberEnum(maxPermittedIndex)));
    }

    private static ItemDef RequiredNameDef(string maxPermitted)
    {
      return NameDef.NewItemDef(PdfSpecDef,
          ItemFlags.Required | ItemFlags.AbortIfInvalid,
                null,
                EnumValue(maxPermitted));
    }

    private static ItemDef RequiredNameDef(params KeyValuePair<string, NameDef.EnumDef>[] values)
    {
      return NameDef.NewItemDef(PdfSpecDef,
          ItemFlags.Required | ItemFlags.AbortIfInvalid,
                null,
                values);
    }

    private static ItemDef RequiredNumberDef(params KeyValuePair<double, NumberDef.EnumDef>[] values)
    {
      return NumberDef.NewItemDef(PdfSpecDef, ItemFlags.Required | ItemFlags.AbortIfInvalid,
                NumberFlags.None, 0, 0, double.NaN, double.NaN, 0, -1, 0,
                values);
    }

    #endregion Dictionary and Stream Definitions

    #region Array Definitions

    /// <summary>
    /// The array helpers all use PdfSpecDef; the optional and required item forms differ only in
    /// ItemFlags.None versus ItemFlags.Required.
    /// </summary>
    private static AbstractArrayDef ArrayDef(PdfObjectType type, string capTypeName, int size, params KeyValuePair<string, PdfObjectType>[] entries)
    {
      return new AbstractArrayDef(PdfSpecDef, type, capTypeName, size, entries);
    }

    private static ItemDef OptionalArrayDef(int size, params KeyValuePair<string, PdfObjectType>[] entries)
    {
      return AbstractArrayDef.NewItemDef(PdfSpecDef, ItemFlags.None, size, entries);
    }

    private static ItemDef RequiredArrayDef(int size, params KeyValuePair<string, PdfObjectType>[] entries)
    {
      return AbstractArrayDef.NewItemDef(PdfSpecDef, ItemFlags.Required, size, entries);
    }

    #endregion Array Definitions

    #region Misc Definitions

    private static KeyValuePair<string, PdfObjectType> ArrayEntry(string entryDescription, PdfObjectType type)
    {
      return new KeyValuePair<string, PdfObjectType>(entryDescription, type);
    }

    /// <summary>
    /// The AbstractDictDef overloads fill whichever of type2 and type3 is not given with
    /// PdfObjectType.None before calling the constructor.
    /// </summary>
    private static AbstractDictDef AbstractDictDef(PdfObjectType type, string capTypeName, string description,
      PdfObjectType type2, PdfObjectType type3)
    {
      return new AbstractDictDef(PdfSpecDef, type, capTypeName, description, type2, type3);
    }

    private static AbstractDictDef AbstractDictDef(PdfObjectType type, string capTypeName, string description, params KeyValuePair<string, PdfObjectType>[] entries)
    {
      return new AbstractDictDef(PdfSpecDef, type, capTypeName, description,
        PdfObjectType.None, PdfObjectType.None, entries);
    }

    private static AbstractDictDef AbstractDictDef(PdfObjectType type, string capTypeName, string description,
      PdfObjectType type2, params KeyValuePair<string, PdfObjectType>[] entries)
    {
      return new AbstractDictDef(PdfSpecDef, type, capTypeName, description, type2, PdfObjectType.None, entries);
    }

    private static AbstractDictDef AbstractDictDef(PdfObjectType type, string capTypeName, string description,
      PdfObjectType type2, PdfObjectType type3, params KeyValuePair<string, PdfObjectType>[] entries)
    {
      return new AbstractDictDef(PdfSpecDef, type, capTypeName, description, type2, type3, entries);
    }

    private static AbstractDictDef AbstractDictDef(PdfObjectType type, string capTypeName, string description, params KeyValuePair<int, PdfObjectType>[] entries)
    {
      return new AbstractDictDef(PdfSpecDef, type, capTypeName, description,
        PdfObjectType.None, PdfObjectType.None, entries);
    }

    /// <summary>
    /// OptionalDictDef uses ItemFlags.None unless flags are given. The RequiredDictDef below is
    /// told apart from the ItemDef-entry overload only by its KeyValuePair&lt;string,
    /// PdfObjectType&gt; entries.
    /// </summary>
    private static ItemDef OptionalDictDef(string description, ItemFlags flags, params KeyValuePair<string, PdfObjectType>[] entries)
    {
      return PdfValidation.AbstractDictDef.NewItemDef(PdfSpecDef, flags, description, entries);
    }

    private static ItemDef OptionalDictDef(string description, params KeyValuePair<string, PdfObjectType>[] entries)
    {
      return PdfValidation.AbstractDictDef.NewItemDef(PdfSpecDef, ItemFlags.None, description, entries);
    }

    private static ItemDef RequiredDictDef(string description, params KeyValuePair<string, PdfObjectType>[] entries)
    {
      return PdfValidation.AbstractDictDef.NewItemDef(PdfSpecDef, ItemFlags.Required, description, entries);
    }

    /// <summary>
    /// Builds an int-keyed pair for the int-keyed AbstractDictDef overload, as opposed to the
    /// description-keyed ArrayEntry above.
    /// </summary>
    private static KeyValuePair<int, PdfObjectType> ArrayEntry(int size, PdfObjectType type)
    {
      return new KeyValuePair<int,PdfObjectType>(size, type);
    }

    private static AbstractVariantDef AbstractVariantDef(PdfObjectType type, string capTypeName, params ItemDef[] definitions)
    {
      return new AbstractVariantDef(PdfSpecDef, type, capTypeName, definitions);
    }

    #endregion Misc Definitions

    #endregion Private Definition API
    #endregion Class: Object Model definitions

    #region Definition API
    public static void Init()
    {
      // A non-null objectTypes means the sorted type table has already been built, so repeated calls do
      // nothing.
      if (objectTypes != null)
        return;

      // GetDef binary-searches this copy of the types, so the entries of objectDefs must already be in
      // ascending type order for the result to line up with objectDefs.
      var sorted = new PdfObjectType[objectDefs.Length];

      for (var i = 0; i < objectDefs.Length; i++)
        sorted[i] = objectDefs[i].Type;

      // Message groups are resolved from the local table before objectTypes is published. Every
      // type in entries must have an entry in objectDefs.
      for (var i = 0; i < entries.Length; i++)
        entries[i].Definition = objectDefs[Array.BinarySearch(sorted, entries[i].Type)];

      // The barrier keeps the filling of the sorted array and of the entries from being reordered
      // after its publication, so a thread that sees objectTypes non-null also sees every element set.
      Thread.MemoryBarrier();

      objectTypes = sorted;
    }

    /// <summary>
    /// Returns the definition for a type. Init must have run first, and the type must be present,
    /// because a miss gives a negative BinarySearch result, which then fails as an index into objectDefs.
    /// </summary>
    public static ObjectDef GetDef(PdfObjectType type)
    {
      var index = Array.BinarySearch(objectTypes, type);

      return objectDefs[index];
    }

    /// <summary>
    /// Finds the first entries entry whose CapTypeName starts the message and is followed by a space
    /// and a digit. For example, with the name "Font", "Font 3 ..." matches but "Fonts 3" does not.
    /// The match records the name span as 0 to the name length. Messages that match nothing get
    /// group 0.
    /// </summary>
    public static MessageInfo GetMessage(string message)
    {
      for (var i = 0; i < entries.Length; i++)
      {
        // Reads Definition, which Init fills in, so GetMessage depends on Init having run.
        var typeName = entries[i].Definition.CapTypeName;

        // The length test keeps both character reads below in range, since it requires the name, a
        // space and at least one digit.
        if (message.Length >= typeName.Length + 2)
        {
          if ((string.CompareOrdinal(message, 0, typeName, 0, typeName.Length) == 0) &&
              (message[typeName.Length] == ' ') &&
              (message[typeName.Length + 1] >= '0' && message[typeName.Length + 1] <= '9')
            )
          {
            return new MessageInfo(message, entries[i].GroupId, entries[i].Order, 0, typeName.Length);
          }
        }
      }

      return new MessageInfo(message);
    }

    public static void AddMessagePrefix(ref MessageInfo message, string prefix, string clauseNum, string clauseSep)
    {
      // clauseNum may be null and then adds nothing, but the lengths of prefix and clauseSep are
      // always read. For example, a 4-character prefix, clauseNum "6.1" and clauseSep ": " give 9,
      // so a name span of 0 to 4 becomes 9 to 13.
      int length = prefix.Length + (clauseNum == null ? 0 : clauseNum.Length) + clauseSep.Length;

      message.TypeNameStart += length;
      message.TypeNameEnd += length;
      message.Message = (clauseNum == null ? prefix + clauseSep + message.Message : prefix + clauseNum + clauseSep + message.Message);
    }

    /// <summary>
    /// Removes, in place, messages that repeat another of the same group. Group 0 messages must
    /// match in full; messages in other groups must match before TypeNameStart and after
    /// TypeNameEnd, so the text inside the type-name span may differ. The surviving messages keep
    /// their original order in the list.
    /// </summary>
    public static void RemoveDuplicates(List<MessageInfo> list)
    {
      if (list.Count <= 1)
        return;

      MessageInfo previousMessage;
      MessageInfo currentMessage;
      // Indices are sorted instead of the messages, so the list itself is never reordered and
      // removal can work by original index.
      var ordered = new List<int>(list.Count);
      int i;

      for (i = 0; i < list.Count; i++)
        ordered.Add(i);

      bool hasDuplicates = false;
      // Sorts descending by GroupId % 1000, then by GroupId, then by Order. For example, GroupIds
      // 2003, 5 and 1005 come out as 1005, 5, 2003: 5 and 1005 share remainder 5, which beats 3,
      // and 1005 is larger than 5.
      ordered.Sort((x, y) =>
        {
          var messageX = list[x];
          var messageY = list[y];

          if (messageX.GroupId % 1000 == messageY.GroupId % 1000)
          {
            if (messageX.GroupId < messageY.GroupId)
              return 1;
            else if (messageX.GroupId > messageY.GroupId)
              return -1;
            else
            {
              // This flag is set only when two compared messages share a GroupId. If it stays
              // false, no neighbours can match below, so the method returns early.
              hasDuplicates = true;

              if (messageX.Order < messageY.Order)
                return 1;
              else if (messageX.Order > messageY.Order)
                return -1;
              else
                return 0;
            }
          }
          else if (messageX.GroupId % 1000 < messageY.GroupId % 1000)
            return 1;
          else
            return -1;
        }
      );

      if (!hasDuplicates)
        return;

      var indicesToRemove = new List<int>(ordered.Count);

      // After the sort, equal GroupIds sit next to each other, so comparing each message with the
      // one before it finds every candidate. Within a group, the message with the higher Order
      // comes first and is the one kept.
      previousMessage = list[ordered[0]];

      for (i = 1; i < ordered.Count; i++)
      {
        var index = ordered[i];
        currentMessage = list[index];

        if (previousMessage.GroupId == currentMessage.GroupId)
        {
          // Group 0 is GetMessage's no-match result with an empty span, so only an exact text
          // match counts.
          if (previousMessage.GroupId == 0)
          {
            if (previousMessage.Message == currentMessage.Message)
              indicesToRemove.Add(index);
          }
          else
          {
            // A match needs the same prefix length and the same tail length, then equal prefix and
            // tail text. For example, if one group holds the names Alpha and Beta, "Alpha 3
            // missing" and "Beta 3 missing" have empty prefixes and the same tail " 3 missing", so
            // the second in sorted order is dropped.
            if (previousMessage.TypeNameStart == currentMessage.TypeNameStart)
            {
              var tailSize1 = previousMessage.Message.Length - previousMessage.TypeNameEnd;
              var tailSize2 = currentMessage.Message.Length - currentMessage.TypeNameEnd;

              if (tailSize1 == tailSize2)
              {
                if ((string.CompareOrdinal(previousMessage.Message, 0,
                        currentMessage.Message, 0,
                        previousMessage.TypeNameStart) == 0
                    ) &&
                    (string.CompareOrdinal(previousMessage.Message, previousMessage.TypeNameEnd,
                        currentMessage.Message, currentMessage.TypeNameEnd,
                        tailSize1) == 0
                    )
                  )
                  indicesToRemove.Add(index);
              }
            }
          }
        }

        // previousMessage advances even past a removed message, so a run of three alike messages
        // drops the second and third by comparing each with its neighbour.
        previousMessage = currentMessage;
      }

      if (indicesToRemove.Count > 0)
      {
        // A single index is removed directly. Several indices are sorted ascending and removed
        // from the highest down in contiguous runs, so the indices still waiting for removal are
        // not shifted by earlier removals.
        if (indicesToRemove.Count == 1)
          list.RemoveAt(indicesToRemove[0]);
        else
        {
          indicesToRemove.Sort();

          var last = indicesToRemove[indicesToRemove.Count - 1];
          var prev = last;
          i = indicesToRemove.Count - 1;

          while (i > 0)
          {
            i--;

            var current = indicesToRemove[i];

            // A gap closes the run [prev, last]. For example, with indices 2, 3 and 7, index 7 is
            // removed alone when 3 is reached, and after the loop the final RemoveRange takes 2
            // and 3 together.
            if (current + 1 < prev)
            {
              list.RemoveRange(prev, last - prev + 1);
              last = current;
            }

            prev = current;
          }

          list.RemoveRange(prev, last - prev + 1);
        }
      }
    }
    #endregion Definition API

    #region Private Definition Members

    #region Array Definitions

    #endregion Array Definitions

    #region Misc Definitions


    /// <summary>
    /// TypeDef and RequiredTypeDef build the "Type" entry as a one-value name and differ only in
    /// ItemFlags.Required.
    /// </summary>
    private static KeyValuePair<string, ItemDef> TypeDef(string maxPermitted)
    {
      return new KeyValuePair<string, ItemDef>("Type",
              NameDef.NewItemDef(PdfSpecDef, ItemFlags.AbortIfInvalid, null,
                EnumValue(maxPermitted)));
    }

    private static KeyValuePair<string, ItemDef> RequiredTypeDef(string maxPermitted)
    {
      return new KeyValuePair<string, ItemDef>("Type",
              NameDef.NewItemDef(PdfSpecDef, ItemFlags.Required | ItemFlags.AbortIfInvalid, null,
                EnumValue(maxPermitted)));
    }

    /// <summary>
    /// The caller's flags are OR-ed onto Required and AbortIfInvalid, so they can add flags but
    /// never clear those two.
    /// </summary>
    private static ItemDef RequiredNameDef(ItemFlags flags, string maxPermitted)
    {
      return NameDef.NewItemDef(PdfSpecDef, ItemFlags.Required | ItemFlags.AbortIfInvalid | flags, null, EnumValue(maxPermitted));
    }

    #endregion
    #endregion Private Definition Members
  }
}
