/*
 * Decodes a block of bytecode actions from the tag reader into a list of action objects, stopping
 * at a zero type byte. Codes below 128 are single bytes and map to shared instances from a static
 * table that is built on first use. Higher codes carry a two-byte length and go to a per-type Read
 * method, which parses the payload and calls FinishAction to advance byteCount. Branches and
 * block-defining actions give their extent in bytes, and the reader turns these into action
 * counts. Backward targets are looked up in a queue of recent action offsets. Forward targets wait
 * in pendingTargets, sorted by byte position, until the main loop reaches that position and calls
 * their callbacks. byteCount, the offset queue and the constant pool stay on the instance across
 * calls, and every reader returns an error string, with null meaning success.
 */
namespace WebAlvetor.FlashEngine
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.FlashEngine.Execution;

    internal sealed partial class SwfActionReader
    {
        /// <summary>
        /// Callback that receives the number of actions between an anchor index and a resolved
        /// target; a false return makes ReadActionArray report "action misaligned".
        /// </summary>
        private delegate Boolean RelativeOffsetResolver(UInt16 jumpLimit);

        /// <summary>
        /// Table of 128 action instances indexed by single-byte type code, published once by
        /// CreateActionTable and shared by every reader, so one instance appears wherever its code
        /// occurs in any output list.
        /// </summary>
        private static SwfAction[] sharedActions = null;

        /// <summary>
        /// Created on the first Call action and reused for every later one, so all Call entries
        /// this reader produces are the same object.
        /// </summary>
        private SwfCallAction callAction = null;

        private SwfTagReader tagReader = null;

        /// <summary>
        /// Byte offset of the start of the action now being decoded. It grows by 1 for a
        /// single-byte action and by 3 plus the declared length for others. ReadActionArray never
        /// resets it, so it keeps counting across calls unless it is set through ByteCount.
        /// </summary>
        private UInt32 byteCount = 0;

        /// <summary>
        /// Number of offsets dropped from the front of actionOffsets once it reached 32768 entries;
        /// added to a queue position, it gives an absolute action index.
        /// </summary>
        private UInt32 discardedCount = 0;

        /// <summary>
        /// Strings from the most recent ConstantPool action. Push values that use a constant index
        /// are looked up here at read time. The pool stays in force across later calls until
        /// another ConstantPool replaces it.
        /// </summary>
        private String[] constantPool = null;

        /// <summary>
        /// Start offsets of recently read actions, one per action including the terminating End, in
        /// increasing order so binary search can map a byte position to an action index; capped at
        /// 32768, which limits how far back a backward branch can reach.
        /// </summary>
        private RandomAccessQueue<UInt32> actionOffsets = null;

        /// <summary>
        /// Forward targets keyed by the byte position they must land on, kept sorted ascending so
        /// ReadActionArray only has to inspect the front; several targets may share one position.
        /// </summary>
        private KeyValueList<UInt32, RelativeOffsetTarget> pendingTargets = null;

        public SwfActionReader(SwfTagReader reader)
        {
            this.tagReader = reader;
            this.actionOffsets = new RandomAccessQueue<UInt32>();
            this.pendingTargets = new KeyValueList<UInt32, RelativeOffsetTarget>();
        }

        /// <summary>
        /// The type object itself serves as the lock, so every reader instance contends on the same
        /// object while the table is built.
        /// </summary>
        private static Object GetLock()
        {
            return typeof(SwfActionReader);
        }

        /// <summary>
        /// Fast path that takes no lock once the table is published; early callers fall through to
        /// CreateActionTable, which checks again under the lock.
        /// </summary>
        private static SwfAction[] GetActionTable()
        {
            if (SwfActionReader.sharedActions != null)
            {
                return SwfActionReader.sharedActions;
            }
            return SwfActionReader.CreateActionTable();
        }

        private static SwfAction[] CreateActionTable()
        {
            lock (SwfActionReader.GetLock())
            {
                // A thread that waited on the lock while another built the table returns the
                // published array instead of building a second one.
                if (SwfActionReader.sharedActions != null)
                {
                    return SwfActionReader.sharedActions;
                }
                // Codes with a dedicated class are filled in here; the loop below fills every
                // other slot, so a lookup in the finished table never yields null.
                SwfAction[] ary = new SwfAction[128];
                ary[0] = new SwfEndAction();
                ary[4] = new SwfNextFrameAction();
                ary[5] = new SwfPreviousFrameAction();
                ary[6] = new SwfPlayAction();
                ary[7] = new SwfStopAction();
                ary[8] = new SwfToggleQualityAction();
                ary[9] = new SwfStopSoundsAction();
                ary[10] = new SwfAddAction();
                ary[11] = new SwfSubtractAction();
                ary[12] = new SwfMultiplyAction();
                ary[13] = new SwfDivideAction();
                ary[14] = new SwfEqualsAction();
                ary[15] = new SwfLessAction();
                ary[16] = new SwfAndAction();
                ary[17] = new SwfOrAction();
                ary[18] = new SwfNotAction();
                ary[19] = new SwfStringEqualsAction();
                ary[20] = new SwfStringLengthAction();
                ary[21] = new SwfStringExtractAction();
                ary[23] = new SwfPopAction();
                ary[24] = new SwfToIntegerAction();
                ary[28] = new SwfGetVariableAction();
                ary[29] = new SwfSetVariableAction();
                ary[32] = new SwfSetTarget2Action();
                ary[33] = new SwfStringAddAction();
                ary[34] = new SwfGetPropertyAction();
                ary[35] = new SwfSetPropertyAction();
                ary[36] = new SwfCloneSpriteAction();
                ary[37] = new SwfRemoveSpriteAction();
                ary[38] = new SwfTraceAction();
                ary[39] = new SwfStartDragAction();
                ary[40] = new SwfEndDragAction();
                ary[41] = new SwfStringLessAction();
                ary[42] = new SwfThrowAction();
                ary[43] = new SwfCastOpAction();
                ary[44] = new SwfImplementsOpAction();
                ary[45] = new SwfFSCommand2Action();
                ary[48] = new SwfRandomNumberAction();
                ary[49] = new SwfMbStringLengthAction();
                ary[50] = new SwfCharToAsciiAction();
                ary[51] = new SwfAsciiToCharAction();
                ary[52] = new SwfGetTimeAction();
                ary[53] = new SwfMbStringExtractAction();
                ary[54] = new SwfMbCharToAsciiAction();
                ary[55] = new SwfMbAsciiToCharAction();
                ary[58] = new SwfDeleteAction();
                ary[59] = new SwfDelete2Action();
                ary[60] = new SwfDefineLocalAction();
                ary[61] = new SwfCallFunctionAction();
                ary[62] = new SwfReturnAction();
                ary[63] = new SwfModuloAction();
                ary[64] = new SwfNewObjectAction();
                ary[65] = new SwfDefineLocal2Action();
                ary[66] = new SwfInitArrayAction();
                ary[67] = new SwfInitObjectAction();
                ary[68] = new SwfTypeOfAction();
                ary[69] = new SwfTargetPathAction();
                ary[70] = new SwfEnumerateAction();
                ary[71] = new SwfAdd2Action();
                ary[72] = new SwfLess2Action();
                ary[73] = new SwfEquals2Action();
                ary[74] = new SwfToNumberAction();
                ary[75] = new SwfToStringAction();
                ary[76] = new SwfPushDuplicateAction();
                ary[77] = new SwfStackSwapAction();
                ary[78] = new SwfGetMemberAction();
                ary[79] = new SwfSetMemberAction();
                ary[80] = new SwfIncrementAction();
                ary[81] = new SwfDecrementAction();
                ary[82] = new SwfCallMethodAction();
                ary[83] = new SwfNewMethodAction();
                ary[84] = new SwfInstanceOfAction();
                ary[85] = new SwfEnumerate2Action();
                ary[96] = new SwfBitAndAction();
                ary[97] = new SwfBitOrAction();
                ary[98] = new SwfBitXorAction();
                ary[99] = new SwfBitLShiftAction();
                ary[100] = new SwfBitRShiftAction();
                ary[101] = new SwfBitURShiftAction();
                ary[102] = new SwfStrictEqualsAction();
                ary[103] = new SwfGreaterAction();
                ary[104] = new SwfStringGreaterAction();
                ary[105] = new SwfExtendsAction();
                for (Int32 index = 0; index < 128; index++)
                {
                    if (ary[index] == null)
                    {
                        // Every code without a dedicated class gets a generic action that carries
                        // its numeric code, so any byte below 128 still decodes.
                        ary[index] = new SwfGenericAction((SwfActionType)((Byte)index));
                    }
                }
                // The barrier keeps the element writes from being reordered after the publication
                // below, so a thread on the unlocked path in GetActionTable never sees a partly
                // filled array.
                System.Threading.Thread.MemoryBarrier();
                SwfActionReader.sharedActions = ary;
                return ary;
            }
        }

        /// <summary>
        /// Positions stored in actionOffsets and pendingTargets are in the same byte units as this
        /// counter, so a value set here has to agree with any targets still pending.
        /// </summary>
        public UInt32 ByteCount
        {
            get
            {
                return this.byteCount;
            }
            set
            {
                this.byteCount = value;
            }
        }

        /// <summary>
        /// Absolute index of the next action to be enqueued. While an action's payload is read, its
        /// own offset is already queued, so this gives the index just after it. For example, the
        /// first action of a new reader is index 0 and sees 1 here while its payload is parsed.
        /// </summary>
        private UInt32 GetActionIndex()
        {
            return this.discardedCount + (UInt32)this.actionOffsets.Count;
        }

        /// <summary>
        /// Reads actions until the End code 0, which is consumed but not added to outV. outV is
        /// created when null and cleared otherwise; after an error it keeps the actions read so
        /// far.
        /// </summary>
        public String ReadActionArray(ref List<SwfAction> outV)
        {
            SwfActionType actionType;
            String error;
            Int32 targetCount;
            IList<UInt32> targetPositions;
            Int32 targetIndex;
            // The type byte lands in the tag reader's shared scratch buffer, which the payload
            // readers also overwrite.
            Byte[] buffer = this.tagReader.Buffer;
            SwfAction[] actionTable = SwfActionReader.GetActionTable();
            if (outV == null)
            {
                outV = new List<SwfAction>();
            }
            else
            {
                outV.Clear();
            }
            SwfAction action = null;
            // Both lists are taken once before the loop and indexed in parallel, so entry i of
            // targetPositions belongs to entry i of targets.
            targetPositions = this.pendingTargets.Keys;
            IList<RelativeOffsetTarget> targets = this.pendingTargets.Values;
            while (true)
            {
                // A missing byte ends the read with an error, including when the data runs out
                // before an End code.
                if (this.tagReader.BaseStream.Read(buffer, 0, 1) != 1)
                {
                    return "error reading action type";
                }
                // Before the new action is recorded, forward targets due at or before its start
                // offset are settled. A target earlier than this offset would land inside a
                // previous action, so it is an error rather than being skipped.
                if ((this.pendingTargets.Count > 0) && (targetPositions[0] <= this.byteCount))
                {
                    if (targetPositions[0] < this.byteCount)
                    {
                        return "action misaligned";
                    }
                    // Counts the leading run of targets equal to the current offset; the first one
                    // has already matched.
                    targetCount = 1;
                    for (int count = this.pendingTargets.Count; targetCount < count; targetCount++)
                    {
                        if (targetPositions[targetCount] != this.byteCount)
                        {
                            if (targetPositions[targetCount] >= this.byteCount)
                            {
                                break;
                            }
                            return "action misaligned";
                        }
                    }
                    for (targetIndex = 0; targetIndex < targetCount; targetIndex++)
                    {
                        RelativeOffsetTarget target = targets[targetIndex];
                        // Here GetActionIndex is the index of the current action, and the anchor
                        // is the index just after the requesting action, so the difference is the
                        // number of actions in between. For example, a forward jump at index 2
                        // stored anchor 3; when its target turns out to be action 5, the resolver
                        // receives 2, covering actions 3 and 4.
                        if (!target.Target((UInt16)(this.GetActionIndex() - target.Anchor)))
                        {
                            return "action misaligned";
                        }
                    }
                    // Settled targets are removed so the next check starts with the next-highest
                    // position.
                    this.pendingTargets.RemoveRange(0, targetCount);
                }
                // The queue holds at most 32768 offsets. After that, the oldest offset is dropped
                // and discardedCount rises, which keeps GetActionIndex absolute while backward
                // lookups lose the oldest entries.
                if (this.actionOffsets.Count < 32768)
                {
                    this.actionOffsets.Enqueue(this.byteCount, 32768);
                }
                else
                {
                    this.actionOffsets.DequeueAndEnqueue(this.byteCount);
                    this.discardedCount++;
                }
                actionType = (SwfActionType)buffer[0];
                // Codes below 128 have no length field or payload; each takes one byte and maps
                // straight to its shared table instance.
                if ((Byte)actionType < 128)
                {
                    action = actionTable[(Byte)actionType];
                    this.byteCount++;
                    // The End code stops the loop before it is added to the list, although its
                    // offset was still enqueued above.
                    if ((Byte)actionType == 0)
                    {
                        break;
                    }
                }
                else
                {
                    // Codes from 128 upward begin with a two-byte length. Each reader parses its
                    // fields, sets action and advances byteCount, or returns a message.
                    switch (actionType)
                    {
                        case SwfActionType.GoToFrame: error = ReadGoToFrame(this, ref action, actionType); break;
                        case SwfActionType.GetUrl: error = ReadGetUrl(this, ref action, actionType); break;
                        case SwfActionType.StoreRegister: error = ReadStoreRegister(this, ref action, actionType); break;
                        case SwfActionType.ConstantPool: error = ReadConstantPool(this, ref action, actionType); break;
                        case SwfActionType.StrictMode: error = ReadStrictMode(this, ref action, actionType); break;
                        case SwfActionType.WaitForFrame: error = ReadWaitForFrame(this, ref action, actionType); break;
                        case SwfActionType.SetTarget: error = ReadSetTarget(this, ref action, actionType); break;
                        case SwfActionType.GoToLabel: error = ReadGoToLabel(this, ref action, actionType); break;
                        case SwfActionType.WaitForFrame2: error = ReadWaitForFrame2(this, ref action, actionType); break;
                        case SwfActionType.DefineFunction2: error = ReadDefineFunction2(this, ref action, actionType); break;
                        case SwfActionType.Try: error = ReadTry(this, ref action, actionType); break;
                        case SwfActionType.With: error = ReadWith(this, ref action, actionType); break;
                        case SwfActionType.Push: error = ReadPush(this, ref action, actionType); break;
                        case SwfActionType.Jump: error = ReadJump(this, ref action, actionType); break;
                        case SwfActionType.GetUrl2: error = ReadGetUrl2(this, ref action, actionType); break;
                        case SwfActionType.DefineFunction: error = ReadDefineFunction(this, ref action, actionType); break;
                        case SwfActionType.If: error = ReadIf(this, ref action, actionType); break;
                        case SwfActionType.Call: error = ReadCall(this, ref action, actionType); break;
                        case SwfActionType.GoToFrame2: error = ReadGoToFrame2(this, ref action, actionType); break;
                        // Extended codes with no dedicated reader keep their payload as raw bytes.
                        default: error = ReadParameterAction(this, ref action, actionType); break;
                    }
                    if (error != null)
                    {
                        return error;
                    }
                }
                outV.Add(action);
            }
            // A forward target still pending at End points past the block, so the whole read
            // fails.
            if (this.pendingTargets.Count > 0)
            {
                return "action misaligned";
            }
            return null;
        }

        /// <summary>
        /// Decodes one typed value of a Push payload and adds the bytes it consumes to bytesRead,
        /// which the caller keeps as a running total that includes type bytes. Fixed-width types
        /// add their width here, while strings pass the counter to ReadString by reference. limit
        /// is the declared payload length and only bounds the unrecognised-type case.
        /// </summary>
        private String ReadFreeData(ref SwfFreeData outV, SwfDataType dataType, ref Int32 bytesRead, UInt16 limit)
        {
            switch (dataType)
            {
                case SwfDataType.String:
                    {
                        SwfData.String stringData = new SwfData.String();
                        if (!this.tagReader.ReadString(ref stringData.Value, ref bytesRead))
                        {
                            return "error reading free data string";
                        }
                        outV = stringData;
                        break;
                    }
                case SwfDataType.Single:
                    {
                        SwfData.Single singleData = new SwfData.Single();
                        if (!this.tagReader.ReadSingle(ref singleData.Value))
                        {
                            return "error reading free data float";
                        }
                        bytesRead = (bytesRead + 4);
                        outV = singleData;
                        break;
                    }
                case SwfDataType.Null:
                    {
                        outV = SwfData.Null.Instance;
                        break;
                    }
                case SwfDataType.Undefined:
                    {
                        outV = SwfData.Undefined.Instance;
                        break;
                    }
                case SwfDataType.Register:
                    {
                        SwfFreeData.Register registerData = new SwfFreeData.Register();
                        if (!this.tagReader.ReadByte(ref registerData.RegisterIndex))
                        {
                            return "error reading free data register";
                        }
                        bytesRead = (bytesRead + 1);
                        outV = registerData;
                        break;
                    }
                case SwfDataType.Boolean:
                    {
                        Byte value = 0;
                        if (!this.tagReader.ReadByte(ref value))
                        {
                            return "error reading free data boolean";
                        }
                        bytesRead = (bytesRead + 1);
                        // Any non-zero byte reads as true.
                        outV = SwfData.Boolean.From(value != 0);
                        break;
                    }
                case SwfDataType.Double:
                    {
                        SwfData.Double doubleData = new SwfData.Double();
                        if (!this.tagReader.ReadDouble(ref doubleData.Value))
                        {
                            return "error reading free data double";
                        }
                        bytesRead = (bytesRead + 8);
                        outV = doubleData;
                        break;
                    }
                case SwfDataType.Int32:
                    {
                        SwfData.Int32 intData = new SwfData.Int32();
                        if (!this.tagReader.ReadInt32(ref intData.Value))
                        {
                            return "error reading free data int32";
                        }
                        bytesRead = (bytesRead + 4);
                        outV = intData;
                        break;
                    }
                case SwfDataType.ConstantIndex8:
                    {
                        // The pool must come from an earlier ConstantPool action of this reader,
                        // either in this call or in a previous one.
                        if (this.constantPool == null)
                        {
                            return "constant_index8 used without an initialized constant pool";
                        }
                        Byte constantIndex = 0;
                        if (!this.tagReader.ReadByte(ref constantIndex))
                        {
                            return "error reading free data constant index8";
                        }
                        // An index at or past the pool length is rejected instead of being read.
                        if (constantIndex >= this.constantPool.Length)
                        {
                            return "constant_index8 refers to an undefined constant";
                        }
                        bytesRead = (bytesRead + 1);
                        // The constant's text is copied into the pushed value now, so a later
                        // ConstantPool does not change values already read.
                        SwfData.String constantData = new SwfData.String();
                        constantData.Value = this.constantPool[constantIndex];
                        outV = constantData;
                        break;
                    }
                case SwfDataType.ConstantIndex16:
                    {
                        if (this.constantPool == null)
                        {
                            return "constant_index16 used without an initialized constant pool";
                        }
                        UInt16 constantIndex = 0;
                        if (!this.tagReader.ReadUInt16(ref constantIndex))
                        {
                            return "error reading free data constant index16";
                        }
                        if (constantIndex >= this.constantPool.Length)
                        {
                            return "constant_index16 refers to an undefined constant";
                        }
                        bytesRead = (bytesRead + 2);
                        SwfData.String constantData = new SwfData.String();
                        constantData.Value = this.constantPool[constantIndex];
                        outV = constantData;
                        break;
                    }
                default:
                    {
                        // An unrecognised type code has no known width, so it consumes the rest of
                        // the payload as raw bytes. For example, with limit 10 and 3 bytes already
                        // counted, 7 bytes are read and bytesRead becomes 10, which ends the Push.
                        if (bytesRead > limit)
                        {
                            return "free data cannot be read past defined limit";
                        }
                        Int32 remaining = (limit - bytesRead);
                        Byte[] data = new Byte[remaining];
                        if (this.tagReader.BaseStream.Read(data, 0, remaining) != remaining)
                        {
                            return "error reading unknown free data";
                        }
                        bytesRead = (bytesRead + remaining);
                        SwfFreeData.Unknown unknownData = new SwfFreeData.Unknown(dataType);
                        unknownData.Value = data;
                        outV = unknownData;
                        break;
                    }
            }
            return null;
        }

        /// <summary>
        /// Maps an already-read byte position to an action-count delta relative to outV, the index
        /// just after the branch, so the result is negative for targets at or before the branch.
        /// For example, a branch at index 5 (outV 6) targeting the start of action 2 yields 2 - 6 =
        /// -4. It fails when the position is not a recorded action start or has left the queue.
        /// </summary>
        private Boolean ResolveBackwardOffset(UInt32 position, UInt32 outV, ref Int16 jump)
        {
            Int32 offsetIndex = this.actionOffsets.BinarySearch(position);
            if (offsetIndex < 0)
            {
                return false;
            }
            // Adding discardedCount to the queue slot gives the absolute index of the target
            // action.
            jump = (Int16)((Int32)this.discardedCount + offsetIndex - (Int32)outV);
            return true;
        }

        /// <summary>
        /// Turns a byte position into an action count for resolver. Positions beyond the current
        /// action's start are queued in pendingTargets with outV as anchor, to be settled later by
        /// ReadActionArray. Other positions must match a recorded action start and are passed to
        /// resolver at once.
        /// </summary>
        private Boolean ResolveOffset(UInt32 position, UInt32 outV, RelativeOffsetResolver resolver)
        {
            Int32 index;
            if (position > this.byteCount)
            {
                // A negative search result is the complement of the insertion point, so the list
                // stays sorted and targets with equal positions sit next to each other.
                Int32 insertIndex = this.pendingTargets.BinarySearchForKey(position);
                this.pendingTargets.Insert((insertIndex < 0) ? (~insertIndex) : insertIndex, position, new RelativeOffsetTarget(outV, resolver));
                return true;
            }
            index = this.actionOffsets.BinarySearch(position);
            if (index < 0)
            {
                return false;
            }
            // Uses the same index arithmetic as ResolveBackwardOffset, but hands the result to the
            // resolver as a UInt16.
            return resolver((UInt16)((Int32)this.discardedCount + index - (Int32)outV));
        }

        /// <summary>
        /// Handles extended codes that have no dedicated reader. It reads the whole declared
        /// payload into a byte array, so nothing is left to skip and byteCount is advanced here
        /// instead of through FinishAction.
        /// </summary>
        private static String ReadParameterAction(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            SwfTagReader tagReader = reader.tagReader;
            UInt16 limit = 0;
            if (!tagReader.ReadUInt16(ref limit))
            {
                return "error reading action length";
            }
            Byte[] parameters = new Byte[(Int32)limit];
            if (tagReader.BaseStream.Read(parameters, 0, limit) != limit)
            {
                return "error reading action parameters";
            }
            SwfParameterAction parameterAction = new SwfParameterAction(actionType);
            parameterAction.Parameters = parameters;
            outV = parameterAction;
            // The 3 covers the type byte and the two length bytes; for example, a length of 5
            // advances byteCount by 8.
            reader.byteCount = (reader.byteCount + 3U + (UInt32)limit);
            return null;
        }

        /// <summary>
        /// Reconciles the payload bytes a reader consumed (current) with the declared length
        /// (limit). Consuming more is an error; consuming fewer skips the remainder so the next
        /// type byte is read from the right place. For example, limit 4 with 2 bytes consumed skips
        /// 2 and adds 7 to byteCount.
        /// </summary>
        private String FinishAction(Int32 current, UInt16 limit)
        {
            if (limit != current)
            {
                if (limit < current)
                {
                    return "an action parameter overran its size, or the action size information was incorrect";
                }
                if (!this.tagReader.Skip((UInt32)(limit - current)))
                {
                    return "error seeking action parameters";
                }
            }
            this.byteCount = (this.byteCount + 3U + (UInt32)limit);
            return null;
        }

        /// <summary>
        /// One four-byte read takes the length and the frame index; only the two frame bytes count
        /// as consumed payload.
        /// </summary>
        private static String ReadGoToFrame(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            SwfTagReader tagReader = reader.tagReader;
            Byte[] buffer = tagReader.Buffer;
            if (tagReader.BaseStream.Read(buffer, 0, 4) != 4)
            {
                return "error reading action length and goToFrame action data";
            }
            UInt16 length = BitStream.ToUInt16(buffer, 0);
            SwfGoToFrameAction goToFrameAction = new SwfGoToFrameAction();
            goToFrameAction.FrameIndex = BitStream.ToUInt16(buffer, 2);
            outV = goToFrameAction;
            return reader.FinishAction(2, length);
        }

        /// <summary>
        /// URL and target are two consecutive strings; their combined size, tracked in bytesRead,
        /// is checked against the declared length by FinishAction.
        /// </summary>
        private static String ReadGetUrl(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            SwfTagReader tagReader = reader.tagReader;
            UInt16 limit = 0;
            if (!tagReader.ReadUInt16(ref limit))
            {
                return "error reading action length";
            }
            Int32 bytesRead = 0;
            SwfGetUrlAction getUrlAction = new SwfGetUrlAction();
            if (!tagReader.ReadString(ref getUrlAction.Url, ref bytesRead))
            {
                return "error reading getUrl action url";
            }
            if (!tagReader.ReadString(ref getUrlAction.Target, ref bytesRead))
            {
                return "error reading getUrl action target";
            }
            outV = getUrlAction;
            return reader.FinishAction(bytesRead, limit);
        }

        /// <summary>
        /// The three-byte read is the length plus a single register byte, so one payload byte is
        /// consumed.
        /// </summary>
        private static String ReadStoreRegister(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            SwfTagReader tagReader = reader.tagReader;
            Byte[] buffer = tagReader.Buffer;
            if (tagReader.BaseStream.Read(buffer, 0, 3) != 3)
            {
                return "error reading action length and storeRegister action data";
            }
            UInt16 limit = BitStream.ToUInt16(buffer, 0);
            SwfStoreRegisterAction storeRegisterAction = new SwfStoreRegisterAction();
            storeRegisterAction.RegisterIndex = buffer[2];
            outV = storeRegisterAction;
            return reader.FinishAction(1, limit);
        }

        /// <summary>
        /// The payload is a two-byte count followed by that many strings. bytesRead starts at 2 for
        /// the count, and each string is checked against the declared length as soon as it is read,
        /// so an oversized pool fails early.
        /// </summary>
        private static String ReadConstantPool(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            SwfTagReader tagReader = reader.tagReader;
            Byte[] buffer = tagReader.Buffer;
            if (tagReader.BaseStream.Read(buffer, 0, 4) != 4)
            {
                return "error reading action length and constantPool action data";
            }
            UInt16 limit = BitStream.ToUInt16(buffer, 0);
            Int32 bytesRead = 2;
            UInt16 count = BitStream.ToUInt16(buffer, 2);
            String[] constants = new String[(Int32)count];
            Int32 index;
            for (index = 0; index < count; index++)
            {
                if (!tagReader.ReadString(ref constants[index], ref bytesRead))
                {
                    return "error reading action constants";
                }
                if (bytesRead > limit)
                {
                    return "an action constant overran its size, or the action size information was incorrect";
                }
            }
            SwfConstantPoolAction constantPoolAction = new SwfConstantPoolAction();
            SwfConstantPoolAction target = constantPoolAction;
            String[] pool;
            // The new pool replaces the reader's current one for all Push data read after this
            // action, and the same array is stored on the action.
            reader.constantPool = (pool = constants);
            target.Constants = pool;
            outV = constantPoolAction;
            return reader.FinishAction(bytesRead, limit);
        }

        private static String ReadStrictMode(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            SwfTagReader tagReader = reader.tagReader;
            Byte[] buffer = tagReader.Buffer;
            if (tagReader.BaseStream.Read(buffer, 0, 3) != 3)
            {
                return "error reading action length and strictMode action data";
            }
            UInt16 limit = BitStream.ToUInt16(buffer, 0);
            SwfStrictModeAction strictModeAction = new SwfStrictModeAction();
            strictModeAction.Mode = buffer[2];
            outV = strictModeAction;
            return reader.FinishAction(1, limit);
        }

        /// <summary>
        /// Five bytes cover the length, a two-byte frame index and a one-byte skip count, so three
        /// payload bytes are consumed.
        /// </summary>
        private static String ReadWaitForFrame(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            SwfTagReader tagReader = reader.tagReader;
            Byte[] buffer = tagReader.Buffer;
            if (tagReader.BaseStream.Read(buffer, 0, 5) != 5)
            {
                return "error reading action length and waitForFrame action data";
            }
            UInt16 limit = BitStream.ToUInt16(buffer, 0);
            SwfWaitForFrameAction waitForFrameAction = new SwfWaitForFrameAction();
            waitForFrameAction.FrameIndex = BitStream.ToUInt16(buffer, 2);
            waitForFrameAction.SkippedActionCount = buffer[4];
            outV = waitForFrameAction;
            return reader.FinishAction(3, limit);
        }

        private static String ReadSetTarget(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            SwfTagReader tagReader = reader.tagReader;
            UInt16 limit = 0;
            if (!tagReader.ReadUInt16(ref limit))
            {
                return "error reading action length";
            }
            Int32 bytesRead = 0;
            SwfSetTargetAction setTargetAction = new SwfSetTargetAction();
            if (!tagReader.ReadString(ref setTargetAction.TargetPath, ref bytesRead))
            {
                return "error reading setTarget action targetPath";
            }
            outV = setTargetAction;
            return reader.FinishAction(bytesRead, limit);
        }

        /// <summary>
        /// The label text is not stored on the action; it is handed, together with the action, to
        /// the tag reader's RequestResolveFrameLabel.
        /// </summary>
        private static String ReadGoToLabel(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            SwfTagReader tagReader = reader.tagReader;
            UInt16 limit = 0;
            if (!tagReader.ReadUInt16(ref limit))
            {
                return "error reading action length";
            }
            Int32 bytesRead = 0;
            SwfGoToLabelAction goToLabelAction = new SwfGoToLabelAction();
            String label = null;
            if (!tagReader.ReadString(ref label, ref bytesRead))
            {
                return "error reading goToLabel action label";
            }
            tagReader.RequestResolveFrameLabel(label, goToLabelAction);
            outV = goToLabelAction;
            return reader.FinishAction(bytesRead, limit);
        }

        /// <summary>
        /// Only a one-byte skip count follows the length.
        /// </summary>
        private static String ReadWaitForFrame2(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            SwfTagReader tagReader = reader.tagReader;
            Byte[] buffer = tagReader.Buffer;
            if (tagReader.BaseStream.Read(buffer, 0, 3) != 3)
            {
                return "error reading action length and waitForFrame2 action data";
            }
            UInt16 limit = BitStream.ToUInt16(buffer, 0);
            SwfWaitForFrame2Action waitForFrame2Action = new SwfWaitForFrame2Action();
            waitForFrame2Action.SkippedActionCount = buffer[2];
            outV = waitForFrame2Action;
            return reader.FinishAction(1, limit);
        }

        /// <summary>
        /// The payload holds, in order: a name string, a two-byte parameter count, a register-count
        /// byte and two flag bytes, then one register byte and one name string per parameter, then
        /// a two-byte body size in bytes. The body size is turned into an action count through
        /// ResolveOffset, and closure receives that count when the end of the body is reached.
        /// </summary>
        private static String ReadDefineFunction2(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            DefineFunction2Closure closure = new DefineFunction2Closure();
            Byte[] buffer;
            SwfTagReader tagReader = reader.tagReader;
            UInt16 bodySize;
            Int32 bytesRead;
            UInt16 parameterCount;
            String[] parameterNames = null;
            UInt16 actionCount;
            BitStream stream = tagReader.BaseStream;
            buffer = tagReader.Buffer;
            if (stream.Read(buffer, 0, 2) != 2)
            {
                return "error reading action length information for defineFunction2 action";
            }
            bodySize = BitStream.ToUInt16(buffer, 0);
            bytesRead = 0;
            closure.Action = new SwfDefineFunction2Action();
            if (!tagReader.ReadString(ref closure.Action.FunctionName, ref bytesRead))
            {
                return "error reading defineFunction2 name";
            }
            if (stream.Read(buffer, 0, 5) != 5)
            {
                return "error reading core action data for defineFunction2 action";
            }
            parameterCount = BitStream.ToUInt16(buffer, 0);
            closure.Action.RegisterCount = buffer[2];
            closure.Action.ActionFlags.RawUInt16 = BitStream.ToUInt16(buffer, 3);
            Byte[] registerIndices = new Byte[(Int32)parameterCount];
            parameterNames = new String[(Int32)parameterCount];
            Int32 current;
            for (current = 0; current < parameterCount; current++)
            {
                if (!tagReader.ReadByte(ref registerIndices[current]))
                {
                    return "error reading parameter register indices for defineFunction2 action";
                }
                if (!tagReader.ReadString(ref parameterNames[current], ref bytesRead))
                {
                    return "error reading parameter names for defineFunction2 action";
                }
            }
            closure.Action.RegisterIndices = registerIndices;
            closure.Action.Parameters = parameterNames;
            if (stream.Read(buffer, 0, 2) != 2)
            {
                return "error reading action count data for defineFunction2 action";
            }
            actionCount = BitStream.ToUInt16(buffer, 0);
            // Adds the fixed-width parts that ReadString does not count: 5 core bytes plus 2 bytes
            // of body size make 7, and each parameter adds one register byte, so 3 parameters add
            // 10.
            bytesRead = (bytesRead + (7 + parameterCount));
            // A zero body size means no actions and nothing to resolve. Otherwise the body starts
            // where this action ends, at byteCount + 3 + bodySize, and ends that many bytes
            // further on, which is the position handed to ResolveOffset.
            if (actionCount <= 0)
            {
                closure.Action.ActionCount = 0;
            }
            else if (!reader.ResolveOffset((reader.byteCount + 3U + (UInt32)bodySize + (UInt32)actionCount), reader.GetActionIndex(), new RelativeOffsetResolver(closure.SetActionCount)))
            {
                return "an action misalignment occurred while reading defineFunction2 action";
            }
            outV = closure.Action;
            return reader.FinishAction(bytesRead, bodySize);
        }

        /// <summary>
        /// The first nine bytes are the length, a flag byte and the two-byte try, catch and finally
        /// sizes. ResolveBlockEnds then works on these sizes together with the end offset and the
        /// index just after this action.
        /// </summary>
        private static String ReadTry(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            SwfTagReader tagReader = reader.tagReader;
            Byte[] buffer = tagReader.Buffer;
            if (tagReader.BaseStream.Read(buffer, 0, 9) != 9)
            {
                return "error reading action length and try action core data";
            }
            UInt16 limit = BitStream.ToUInt16(buffer, 0);
            SwfTryAction tryAction = new SwfTryAction();
            tryAction.ActionFlags.RawByte = buffer[2];
            TryClosure closure = new TryClosure(reader, tryAction);
            closure.ActionEnd = (reader.byteCount + 3U + (UInt32)limit);
            closure.ActionIndex = reader.GetActionIndex();
            closure.TrySize = BitStream.ToUInt16(buffer, 3);
            closure.CatchSize = BitStream.ToUInt16(buffer, 5);
            closure.FinallySize = BitStream.ToUInt16(buffer, 7);
            // Resolution is requested before the catch field is read, so ActionEnd comes from the
            // declared length rather than from the bytes consumed.
            if (!closure.ResolveBlockEnds())
            {
                return "an action misalignment occurred while reading try action";
            }
            Int32 current;
            // The catch field is either a register byte or a name string. current starts at 7 for
            // the flag byte and the three sizes, and the register form brings it to 8.
            if (tryAction.ActionFlags.CatchInRegister)
            {
                current = 8;
                if (!tagReader.ReadByte(ref tryAction.CatchRegisterIndex))
                {
                    return "error reading catch register index for try action";
                }
            }
            else
            {
                current = 7;
                if (!tagReader.ReadString(ref tryAction.CatchParameter, ref current))
                {
                    return "error reading catch expression parameter for try action";
                }
            }
            outV = tryAction;
            return reader.FinishAction(current, limit);
        }

        /// <summary>
        /// Four bytes hold the length and a two-byte block size. The block starts where this action
        /// ends, and its end position becomes an action count the same way a DefineFunction body
        /// does.
        /// </summary>
        private static String ReadWith(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            WithClosure closure = new WithClosure();
            SwfTagReader tagReader = reader.tagReader;
            Byte[] buffer = tagReader.Buffer;
            if (tagReader.BaseStream.Read(buffer, 0, 4) != 4)
            {
                return "error reading action length and with action core data";
            }
            UInt16 limit = BitStream.ToUInt16(buffer, 0);
            closure.Action = new SwfWithAction();
            UInt16 blockSize = BitStream.ToUInt16(buffer, 2);
            if (blockSize <= 0)
            {
                closure.Action.ActionCount = 0;
            }
            else if (!reader.ResolveOffset((reader.byteCount + 3U + (UInt32)limit + (UInt32)blockSize), reader.GetActionIndex(), new RelativeOffsetResolver(closure.SetActionCount)))
            {
                return "an action misalignment occurred while reading with action";
            }
            outV = closure.Action;
            return reader.FinishAction(2, limit);
        }

        /// <summary>
        /// The payload is a run of type-byte and value pairs that fills the declared length. count
        /// starts at 1 for the first type byte already in the buffer and grows with each value and
        /// each later type byte.
        /// </summary>
        private static String ReadPush(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            Int32 count;
            List<SwfFreeData> dataList;
            Byte[] buffer;
            SwfFreeData current;
            String error;
            SwfDataType dataType;
            SwfTagReader tagReader = reader.tagReader;
            UInt16 limit;
            BitStream stream = tagReader.BaseStream;
            buffer = tagReader.Buffer;
            if (stream.Read(buffer, 0, 3) != 3)
            {
                return "error reading action length and push action core data";
            }
            limit = BitStream.ToUInt16(buffer, 0);
            count = 1;
            dataType = (SwfDataType)buffer[2];
            current = null;
            error = reader.ReadFreeData(ref current, dataType, ref count, limit);
            if (error != null)
            {
                return error;
            }
            // When the first value fills the payload, a single-value form is built, and the
            // unknown variant is chosen when the type was not recognised. For example, limit 5
            // with an Int32 gives 1 + 4 = 5.
            if (count >= limit)
            {
                SwfFreeData.Unknown unknownData = (current as SwfFreeData.Unknown);
                if (unknownData != null)
                {
                    SwfPushAction.UnknownOne unknownOne = new SwfPushAction.UnknownOne();
                    unknownOne.Data = unknownData;
                    outV = unknownOne;
                }
                else
                {
                    SwfPushAction.One one = new SwfPushAction.One();
                    one.Value = current;
                    outV = one;
                }
                return reader.FinishAction(count, limit);
            }
            dataList = new List<SwfFreeData>();
            dataList.Add(current);
            // Pairs are read until count reaches limit, and a value that runs past limit is
            // reported by FinishAction. For example, with limit 6, an Int32 leaves count at 5; the
            // loop then reads a type byte (6) for a Null, which adds nothing, so two values end
            // exactly at 6.
            do
            {
                if (stream.Read(buffer, 0, 1) != 1)
                {
                    return "error reading single data type in push action";
                }
                count = (count + 1);
                dataType = (SwfDataType)buffer[0];
                error = reader.ReadFreeData(ref current, dataType, ref count, limit);
                if (error != null)
                {
                    return error;
                }
                dataList.Add(current);
                // An unrecognised type has consumed the rest of the payload, so no further pair
                // can follow and the list is returned in the unknown-many form.
                if (current is SwfFreeData.Unknown)
                {
                    dataList.TrimExcess();
                    SwfPushAction.UnknownMany unknownMany = new SwfPushAction.UnknownMany();
                    unknownMany.DataList = dataList;
                    outV = unknownMany;
                    return reader.FinishAction(count, limit);
                }
            }
            while (count < limit);
            dataList.TrimExcess();
            SwfPushAction.Many many = new SwfPushAction.Many();
            many.ValueList = dataList;
            outV = many;
            return reader.FinishAction(count, limit);
        }

        private static String ReadJump(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            return reader.ReadBranch(ref outV, actionType, new SwfJumpAction());
        }

        private static String ReadIf(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            return reader.ReadBranch(ref outV, actionType, new SwfIfAction());
        }

        /// <summary>
        /// Shared by Jump and If, whose two-byte signed offset counts bytes from the end of this
        /// action. Zero falls through to the next action, giving a count of 0. Negative offsets are
        /// resolved at once from recorded offsets, and positive ones are queued until their target
        /// is reached.
        /// </summary>
        private String ReadBranch(ref SwfAction outV, SwfActionType actionCode, SwfBranchAction asBranch)
        {
            BranchClosure closure = new BranchClosure();
            closure.Action = asBranch;
            SwfTagReader tagReader = this.tagReader;
            Byte[] buffer = tagReader.Buffer;
            BitStream stream = tagReader.BaseStream;
            if (stream.Read(buffer, 0, 4) != 4)
            {
                return "error reading action length and branch action core data";
            }
            UInt16 limit = BitStream.ToUInt16(buffer, 0);
            Int16 jump = BitStream.ToInt16(buffer, 2);
            if (jump <= 0)
            {
                if (jump == 0)
                {
                    closure.Action.ActionCount = 0;
                }
                else
                {
                    UInt32 actionEnd = (this.byteCount + 3U + (UInt32)limit);
                    UInt32 depth = (UInt32)(-jump);
                    // The offset must reach back at least past this action's own 3 + limit bytes,
                    // or it would land inside the action. With limit 2, an offset of -5 targets
                    // this action's own start and is allowed, while -4 is rejected.
                    if (depth < (UInt32)(3 + limit))
                    {
                        return "branch actions cannot target their parent actions";
                    }
                    // Clamping keeps actionEnd - depth from wrapping below zero; such a target
                    // becomes byte 0, which must still be a recorded action start.
                    if (depth > actionEnd)
                    {
                        depth = actionEnd;
                    }
                    if (!this.ResolveBackwardOffset((actionEnd - depth), this.GetActionIndex(), ref closure.Action.ActionCount))
                    {
                        return "unaligned branch target target";
                    }
                }
            }
            else if (!this.ResolveOffset((this.byteCount + 3U + (UInt32)limit + (UInt16)jump), this.GetActionIndex(), new RelativeOffsetResolver(closure.SetActionCount)))
            {
                return "unaligned branch target target";
            }
            outV = closure.Action;
            return this.FinishAction(2, limit);
        }

        /// <summary>
        /// After the length comes only a flag byte, so one payload byte is consumed.
        /// </summary>
        private static String ReadGetUrl2(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            SwfTagReader tagReader = reader.tagReader;
            Byte[] buffer = tagReader.Buffer;
            if (tagReader.BaseStream.Read(buffer, 0, 3) != 3)
            {
                return "error reading action length and getUrl2 action data";
            }
            UInt16 limit = BitStream.ToUInt16(buffer, 0);
            SwfGetUrl2Action getUrl2Action = new SwfGetUrl2Action();
            getUrl2Action.ActionFlags.RawByte = buffer[2];
            outV = getUrl2Action;
            return reader.FinishAction(1, limit);
        }

        /// <summary>
        /// The payload holds a name string, a two-byte parameter count, that many parameter
        /// strings, and then a two-byte body size. actionLength holds the parameter count first and
        /// is then reused for the body size.
        /// </summary>
        private static String ReadDefineFunction(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            DefineFunctionClosure closure = new DefineFunctionClosure();
            SwfTagReader tagReader = reader.tagReader;
            Int32 bytesRead;
            UInt16 bodySize = 0;
            UInt16 actionLength;
            if (!tagReader.ReadUInt16(ref bodySize))
            {
                return "error reading action length information for defineFunction action";
            }
            bytesRead = 0;
            closure.Action = new SwfDefineFunctionAction();
            if (!tagReader.ReadString(ref closure.Action.FunctionName, ref bytesRead))
            {
                return "error reading defineFunction action name";
            }
            actionLength = 0;
            if (!tagReader.ReadUInt16(ref actionLength))
            {
                return "error reading core action data for defineFunction action";
            }
            String[] parameters = new String[(Int32)actionLength];
            Int32 index;
            for (index = 0; index < actionLength; index++)
            {
                if (!tagReader.ReadString(ref parameters[index], ref bytesRead))
                {
                    return "error reading defineFunction parameters";
                }
            }
            closure.Action.Parameters = parameters;
            actionLength = 0;
            if (!tagReader.ReadUInt16(ref actionLength))
            {
                return "error reading action count for defineFunction action";
            }
            // The two UInt16 fields are not counted by ReadString, so their 4 bytes are added
            // here.
            bytesRead = (bytesRead + 4);
            if (actionLength <= 0)
            {
                closure.Action.ActionCount = 0;
            }
            else if (!reader.ResolveOffset((reader.byteCount + 3U + (UInt32)bodySize + (UInt32)actionLength), reader.GetActionIndex(), new RelativeOffsetResolver(closure.SetActionCount)))
            {
                return "an action misalignment occurred while reading defineFunction action";
            }
            outV = closure.Action;
            return reader.FinishAction(bytesRead, bodySize);
        }

        /// <summary>
        /// No payload is parsed, and FinishAction skips whatever length is declared.
        /// </summary>
        private static String ReadCall(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            UInt16 limit = 0;
            if (!reader.tagReader.ReadUInt16(ref limit))
            {
                return "error reading action length";
            }
            if (reader.callAction == null)
            {
                reader.callAction = new SwfCallAction();
            }
            outV = reader.callAction;
            return reader.FinishAction(0, limit);
        }

        /// <summary>
        /// A flag byte follows the length. When HasSceneBias is set, a two-byte bias comes next,
        /// raising the consumed count from 1 to 3.
        /// </summary>
        private static String ReadGoToFrame2(SwfActionReader reader, ref SwfAction outV, SwfActionType actionType)
        {
            SwfTagReader tagReader = reader.tagReader;
            Byte[] buffer = tagReader.Buffer;
            if (tagReader.BaseStream.Read(buffer, 0, 3) != 3)
            {
                return "error reading action length and goToFrame2 action data";
            }
            UInt16 limit = BitStream.ToUInt16(buffer, 0);
            Int32 bytesRead = 1;
            SwfGoToFrame2Action goToFrame2Action = new SwfGoToFrame2Action();
            goToFrame2Action.ActionFlags.RawByte = buffer[2];
            if (goToFrame2Action.ActionFlags.HasSceneBias)
            {
                if (!tagReader.ReadUInt16(ref goToFrame2Action.SceneBias))
                {
                    return "error reading goToFrame2 action sceneBias";
                }
                bytesRead += 2;
            }
            outV = goToFrame2Action;
            return reader.FinishAction(bytesRead, limit);
        }

        private sealed partial class DefineFunctionClosure
        {
            /// <summary>
            /// Holds the action so that the SetActionCount delegate created from this closure can
            /// fill in its action count after reading has moved past the function header.
            /// </summary>
            public SwfDefineFunctionAction Action = null;

            public DefineFunctionClosure()
            {
            }
        }

        private sealed partial class DefineFunction2Closure
        {
            /// <summary>
            /// Holds the action so that SetActionCount, called when the end of the body is reached,
            /// can store the resolved action count on it.
            /// </summary>
            public SwfDefineFunction2Action Action = null;

            public DefineFunction2Closure()
            {
            }
        }

        /// <summary>
        /// One queued forward target: the anchor index and the callback that receives the distance
        /// from it.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        private struct RelativeOffsetTarget
        {
            /// <summary>
            /// Index just after the requesting action, taken from GetActionIndex while that action
            /// was read; it is subtracted from the target action's index to give the count.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public UInt32 Anchor;

            /// <summary>
            /// Called once the target position is reached; a false result fails the whole read.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public RelativeOffsetResolver Target;

            public RelativeOffsetTarget(UInt32 anchor, RelativeOffsetResolver target)
            {
                Anchor = anchor;
                Target = target;
            }
        }

        private sealed partial class BranchClosure
        {
            /// <summary>
            /// Holds the Jump or If action whose ActionCount SetActionCount fills in when a forward
            /// target is reached.
            /// </summary>
            public SwfBranchAction Action = null;

            public BranchClosure()
            {
            }
        }

        private sealed partial class WithClosure
        {
            /// <summary>
            /// Holds the With action whose block length in actions is set once the block's end
            /// position is reached.
            /// </summary>
            public SwfWithAction Action = null;

            public WithClosure()
            {
            }
        }

        private sealed partial class TryClosure
        {
            private SwfActionReader reader = null;

            private SwfTryAction action = null;

            /// <summary>
            /// Offset just past the try action, computed from its declared length rather than from
            /// the bytes consumed.
            /// </summary>
            public UInt32 ActionEnd;

            /// <summary>
            /// Index just after the try action, taken from GetActionIndex while it was read.
            /// </summary>
            public UInt32 ActionIndex;

            /// <summary>
            /// Try, catch and finally sizes as read from the payload; ResolveBlockEnds works from
            /// these together with ActionEnd and ActionIndex.
            /// </summary>
            public UInt16 TrySize;

            public UInt16 CatchSize;

            public UInt16 FinallySize;

            public TryClosure(SwfActionReader reader, SwfTryAction action)
            {
                this.reader = reader;
                this.action = action;
            }
        }
    }
}
