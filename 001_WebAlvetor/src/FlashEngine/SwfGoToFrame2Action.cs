/*
 * Executes the GoToFrame2 action, which takes its destination from the stack instead of from the
 * action record. The popped value is either a number, or a string holding a frame number or a
 * frame label, optionally prefixed by a target path and a colon. PopTargetFrameIndex resolves that
 * value to a sprite and a zero-based frame index. Execute then sets the play state from
 * ActionFlags and moves the sprite to that index plus SceneBias. SwfGoToFrame2ActionFlags packs
 * the play and scene-bias bits into one byte.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfGoToFrame2Action : SwfAction
    {
        /// <summary>
        /// The Play bit decides whether the target plays after the jump. Execute applies it even
        /// when the frame index is -1, but not when no target was found.
        /// </summary>
        public SwfGoToFrame2ActionFlags ActionFlags;
        /// <summary>
        /// Added to every resolved index in Execute, which does not read ActionFlags.HasSceneBias.
        /// </summary>
        public UInt16 SceneBias;

        public SwfGoToFrame2Action()
        {
        }

        public override string ToString()
        {
            return "GoToFrame2 Action Flags:" + ActionFlags.ToString() + " SceneBias:" + SceneBias.ToString() + "";
        }

        public override SwfActionType ActionType { get { return SwfActionType.GoToFrame2; } }

        public override SwfData Execute(SwfContext context)
        {
            SwfSprite target;
            int frameIndex;
            SwfData signal = PopTargetFrameIndex(context, out target, out frameIndex);
            // A pending signal is passed up unchanged. A null target, meaning the path named no
            // sprite, ends the action with no effect.
            if (signal != null || target == null)
                return signal;
            target.Playing = ActionFlags.Play;
            // -1 marks an unresolved frame: the play state still changes but the frame stays. For
            // example, a popped 3 with SceneBias 0 gives index 2.
            if (frameIndex >= 0)
                target.CurrentFrameIndex = frameIndex + SceneBias;
            return null;
        }

        /// <summary>
        /// Pops one value and resolves it to a sprite and a zero-based frame index, using -1 when
        /// the frame cannot be resolved. A non-null return is a signal from popping or from string
        /// conversion; in that case the outputs are null and -1.
        /// </summary>
        public static SwfData PopTargetFrameIndex(SwfContext context, out SwfSprite outTarget, out int outFrameIndex)
        {
            SwfData signal;
            SwfData data;

            signal = context.Pop(out data);
            if (signal != null)
            {
                outTarget = null;
                outFrameIndex = -1;
                return signal;
            }

            // A numeric operand always addresses the current target. Frame numbers are one-based,
            // so 3 becomes index 2. A value that cannot be truncated to Int32 yields -1.
            SwfData.Number number = data as SwfData.Number;
            if (number != null)
            {
                outTarget = context.Target;
                if (!number.TryTruncateToInt32(out outFrameIndex))
                    outFrameIndex = -1;
                else
                    outFrameIndex--;
                return null;
            }

            string targetName;
            signal = data._ToString(context, out targetName);
            if (signal != null)
            {
                outTarget = null;
                outFrameIndex = -1;
                return signal;
            }

            // Only the last colon splits the text, so in "a:b:4" the frame part is "4".
            // GetDisplayObject receives the whole string together with the colon position.
            int found = targetName.LastIndexOf(':');
            if (found < 0)
            {
                outTarget = context.Target;
            }
            else
            {
                // If the path names nothing, or names something that is not a sprite, resolution
                // ends with a null target, -1 and no signal.
                outTarget = context.GetDisplayObject(targetName, found) as SwfSprite;
                if (outTarget == null)
                {
                    outFrameIndex = -1;
                    return null;
                }
                targetName = targetName.Substring(found + 1);
            }

            // Tries the frame part as a number first, and only then as a label of the target's
            // symbol. Either hit is decremented, so "5" gives 4. A miss on both gives -1.
            if (!SwfContext.TryTruncateToInt32(targetName, out outFrameIndex) && !outTarget.Symbol.FrameControlList.FrameLabelIndexDictionary.TryGetValue(targetName, out outFrameIndex))
                outFrameIndex = -1;
            else
                outFrameIndex--;
            return null;
        }
    }

    /// <summary>
    /// Packs the GoToFrame2 flag byte: bit 0 is Play and bit 1 is HasSceneBias.
    /// </summary>
    internal struct SwfGoToFrame2ActionFlags
    {
        #region Fields

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Flag _Flags;

        [Flags]
        private enum Flag : byte
        {
            Play = 1 << 0,
            HasSceneBias = 1 << 1,
        }

        #endregion

        #region Misc

        public override string ToString()
        {
            return _Flags.ToString();
        }

        /// <summary>
        /// Sets or clears a single bit and leaves the other bits as they are.
        /// </summary>
        private void UpdateFlag(Flag flag, bool value)
        {
            if (value)
                _Flags |= flag;
            else
                _Flags = (Flag)((byte)_Flags & ~(byte)flag);
        }

        #endregion

        #region Public API

        /// <summary>
        /// Reads or writes all eight bits at once. The setter keeps any bits beyond the two named
        /// flags, and ToString then shows such a value numerically.
        /// </summary>
        public byte RawByte { get { return (byte)_Flags; } set { _Flags = (Flag)value; } }
        public bool Play { get { return (_Flags & Flag.Play) != 0; } set { UpdateFlag(Flag.Play, value); } }
        public bool HasSceneBias { get { return (_Flags & Flag.HasSceneBias) != 0; } set { UpdateFlag(Flag.HasSceneBias, value); } }

        #endregion
    }
}
