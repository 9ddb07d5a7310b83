/*
 * Runs a movie frame by frame. It owns the script context and the root sprite. Each Advance may
 * dispatch timers, then advances the sprite tree and runs queued action groups in phases. It then
 * brings sprites to pending frames, calls enterFrame handlers, fires timers due at the frame end
 * and pre-renders. Timers live in a slot list whose null holes are reused, and they are threaded
 * into an insertion-order chain through Serial and NextIndex. A timer's id is its slot index plus
 * one. Stage members forward to the global object's Stage.
 */
using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.FlashEngine.Execution;

    internal sealed partial class SwfMachine
    {
        public SwfMachine(SwfMovie movie)
        {
            // The context starts with empty action-group and child lists; the sprite tree fills
            // them during Advance, and they are cleared at the end of each frame.
            this._context = new SwfContext(this, new SwfData.GlobalObject(movie), new List<SwfSpriteActions>(), new KeyValueList<SwfDisplayObject, SwfClipEventActions>());
            this._sprite = movie.NewRootSprite(this._context.GlobalObject);
            // Exposes the root sprite's script object on the global object under the name returned
            // by am.bkj, marked so scripts cannot enumerate, delete or overwrite it.
            this._context.GlobalObject.AddProperty(am.bkj(1512680517), this._sprite.ActionObject, SwfData.Object.PropertyAttributes.DontEnum | SwfData.Object.PropertyAttributes.DontDelete | SwfData.Object.PropertyAttributes.ReadOnly);
            this._timers = new List<Entry>();
        }

        public SwfSprite Sprite => this._sprite;

        public SwfMovie Movie => this._sprite.Movie;

        public SwfContext Context => this._context;

        public long ElapsedFrameCount => this._elapsedFrameCount;

        /// <summary>
        /// Simulated clock: finished frames at the movie's frame rate plus the offset inside the
        /// current frame. At 12 fps, after 3 frames with an offset of 20, this gives 3000 / 12 + 20
        /// = 270.
        /// </summary>
        public double ElapsedMilliseconds => this._elapsedMs + this._elapsedFrameCount * 1000.0 / this._sprite.Movie.FrameRate.Float;

        public DateTime? Timeout
        {
            get => this._context.Timeout;
            set => this._context.Timeout = value;
        }

        public RefRectD StageBounds
        {
            get
            {
                SwfData.Stage stageConstructor = this._context.GlobalObject.StageConstructor;
                return new RefRectD(stageConstructor.X, stageConstructor.Y, stageConstructor.Width, stageConstructor.Height);
            }
        }

        public void SetStageNoScaleWidth(double v)
        {
            this._context.GlobalObject.StageConstructor.SetNoScaleWidth(v);
        }

        public void SetStageNoScaleHeight(double v)
        {
            this._context.GlobalObject.StageConstructor.SetNoScaleHeight(v);
        }

        public SwfData.StageAlign StageAlign { get => this._context.GlobalObject.StageConstructor.Align; set => this._context.GlobalObject.StageConstructor.Align = value; }

        public SwfData.ScaleMode ScaleMode { get => this._context.GlobalObject.StageConstructor.ScaleMode; set => this._context.GlobalObject.StageConstructor.ScaleMode = value; }

        /// <summary>
        /// Registers a function timer and returns its 1-based id. While timers are being dispatched
        /// inside Advance (_elapsedMs &gt; 0), the start is recorded one frame back with the
        /// current offset, which is the same frame base that dispatch passes to CheckTime.
        /// </summary>
        public int AddTimer(bool isOnce, SwfSprite sprite, SwfData.Function func, uint interval, SwfData.InternalArguments args)
        {
            FunctionEntry entry = new FunctionEntry(sprite, args, func);
            if (!isOnce)
            {
                return this.AddTimerEntry(new Entry(this._elapsedMs > 0.0 ? this._elapsedFrameCount - 1L : this._elapsedFrameCount, this._elapsedMs, interval, entry));
            }
            // A one-shot entry is given its own id after insertion, because the id is only known
            // once a slot has been chosen.
            Once entry2 = new Once(this._elapsedMs > 0.0 ? this._elapsedFrameCount - 1L : this._elapsedFrameCount, this._elapsedMs, interval, entry);
            int num = 0;
            entry2.SetIndex(num = this.AddTimerEntry(entry2));
            return num;
        }

        /// <summary>
        /// Same as the function overload, but the timer targets methodName on obj.
        /// </summary>
        public int AddTimer(bool isOnce, SwfSprite sprite, SwfData.Object obj, string methodName, uint interval, SwfData.InternalArguments args)
        {
            MethodNameEntry entry = new MethodNameEntry(sprite, args, obj, methodName);
            if (!isOnce)
            {
                return this.AddTimerEntry(new Entry(this._elapsedMs > 0.0 ? this._elapsedFrameCount - 1L : this._elapsedFrameCount, this._elapsedMs, interval, entry));
            }
            Once entry2 = new Once(this._elapsedMs > 0.0 ? this._elapsedFrameCount - 1L : this._elapsedFrameCount, this._elapsedMs, interval, entry);
            int num = 0;
            entry2.SetIndex(num = this.AddTimerEntry(entry2));
            return num;
        }

        /// <summary>
        /// Stores t in a slot and appends it to the chain. Serial holds the previous slot,
        /// NextIndex the next one, _timersMin is the head slot and _timerSerial the tail slot.
        /// </summary>
        private int AddTimerEntry(Entry t)
        {
            t.Serial = this._timerSerial;
            // If the live count after this insert still fits in the list, some slot is null and is
            // reused, searching from the end; otherwise the list grows. Example: slots [A, null,
            // C] holding 2 timers give count 3 <= 3, so the new timer takes slot 1.
            int num = this._timerCount + 1;
            this._timerCount = num;
            int count = -1;
            if (num <= this._timers.Count)
            {
                for (int i = this._timers.Count; --i >= 0;)
                {
                    if (this._timers[i] == null)
                    {
                        this._timers[i] = t;
                        count = i;
                        break;
                    }
                }
            }
            if (count < 0)
            {
                count = this._timers.Count;
                this._timers.Add(t);
            }
            // The first live timer becomes the head; later timers are linked after the current
            // tail.
            if (this._timerCount > 1)
            {
                this._timers[this._timerSerial].NextIndex = count;
            }
            else
            {
                this._timersMin = count;
            }
            this._timerSerial = count;
            // While a dispatch list exists the new timer joins it, so a timer created by a timer
            // callback can still fire in the same frame.
            if (this._frameTimers != null)
            {
                this._frameTimers.Add(t);
            }
            // Ids are slot index + 1, so 0 never names a timer.
            return count + 1;
        }

        public void RemoveTimer(int id, bool isOnce)
        {
            this.RemoveTimerEntry(id, null, isOnce);
        }

        /// <summary>
        /// Acts only when the slot is occupied and matches either the given entry by reference or,
        /// when entry is null, the requested one-shot kind; otherwise nothing changes.
        /// </summary>
        private void RemoveTimerEntry(int id, Entry entry, bool once)
        {
            Entry entry2;
            int num;
            if (((id > 0) && (id <= this._timers.Count)) && ((this._timers[id - 1] != null) && ((entry == null) ? (once == (this._timers[id - 1] is Once)) : ReferenceEquals(this._timers[id - 1], entry))))
            {
                // Blanking the entry in the dispatch list keeps a timer that is removed during a
                // callback from firing later in that frame.
                num = (this._frameTimers == null) ? -1 : this._frameTimers.LastIndexOf(this._timers[id - 1]);
                if (num >= 0)
                {
                    this._frameTimers[num] = null;
                }
                int num2 = this._timerCount - 1;
                this._timerCount = num2;
                // Unlinks the entry by joining its predecessor (Serial) and successor (NextIndex),
                // and moves _timerSerial or _timersMin when the tail or head is removed. When the
                // last timer is removed, no relinking is needed.
                if (num2 > 0)
                {
                    entry2 = this._timers[id - 1];
                    if (this._timerSerial == (id - 1))
                    {
                        this._timerSerial = entry2.Serial;
                    }
                    else
                    {
                        this._timers[entry2.NextIndex].Serial = entry2.Serial;
                    }
                    if (this._timersMin == (id - 1))
                    {
                        this._timersMin = entry2.NextIndex;
                    }
                    else
                    {
                        this._timers[entry2.Serial].NextIndex = entry2.NextIndex;
                    }
                }
                // An interior slot becomes a hole for reuse. Removing the last slot instead trims
                // all trailing nulls, so [A, null, C] becomes [A] after removing id 3.
                if (id < this._timers.Count)
                {
                    this._timers[id - 1] = null;
                    return;
                }
                for (int iIndex = this._timers.Count - 1; --iIndex >= 0;)
                {
                    if (this._timers[iIndex] != null)
                    {
                        this._timers.RemoveRange(iIndex + 1, this._timers.Count - iIndex - 1);
                        return;
                    }
                }
                this._timers.Clear();
            }
        }

        /// <summary>
        /// Dispatches timers due strictly inside a frame of the given length, earliest first.
        /// Requires at least one live timer, because the chain walk starts at _timersMin and stops
        /// only at _timerSerial.
        /// </summary>
        private void EnterFrameTimers(double milliseconds)
        {
            int index = this._timersMin;
            Entry item;
            while (true)
            {
                item = this._timers[index];
                this._frameTimers.Add(item);
                if (index == this._timerSerial)
                {
                    break;
                }
                index = item.NextIndex;
            }
            // Each pass finds the smallest due time in (0, milliseconds), and the scan ends early
            // on a timer that is already due. The chosen entry is blanked so it fires at most once
            // here, and _elapsedMs moves to its due time so callbacks see that clock. Timers due
            // exactly at the frame end are left for FinishFrameTimers.
            while (true)
            {
                index = -1;
                double nextMs = milliseconds;
                for (int num = 0; num < this._frameTimers.Count; num++)
                {
                    item = this._frameTimers[num];
                    if (item != null)
                    {
                        double delay = item.CheckTime(milliseconds, this._elapsedFrameCount - 1L, this._elapsedMs);
                        double dueMs = this._elapsedMs + delay;
                        if ((dueMs > 0.0) && (dueMs < nextMs))
                        {
                            nextMs = dueMs;
                            index = num;
                            if ((delay <= 0.0) || ((this._elapsedMs <= 0.0) && (delay <= double.Epsilon)))
                            {
                                break;
                            }
                        }
                    }
                }
                if (index < 0)
                {
                    break;
                }
                item = this._frameTimers[index];
                this._frameTimers[index] = null;
                this._elapsedMs = nextMs;
                SwfData result = item.ExecuteEntry(this._context);
                if (!this._context.ErrorIsNullOrSilent(result))
                {
                    this._context.LogUnhandledException(result);
                }
            }
            // Resets the offset so that code run later in the frame sees the bare frame clock
            // again.
            this._elapsedMs = 0.0;
        }

        /// <summary>
        /// Fires, in chain order, every timer whose due time falls exactly on the frame end;
        /// Advance calls this after the enterFrame handlers. Timers added by these callbacks join
        /// the list and are checked in the same loop, because Count is read again on each
        /// iteration.
        /// </summary>
        private void FinishFrameTimers(double milliseconds)
        {
            Entry entry;
            int index = this._timersMin;
            while (true)
            {
                entry = this._timers[index];
                this._frameTimers.Add(entry);
                if (index == this._timerSerial)
                {
                    break;
                }
                index = entry.NextIndex;
            }
            for (int num = 0; num < this._frameTimers.Count; num++)
            {
                entry = this._frameTimers[num];
                if ((entry != null) && ((this._elapsedMs + entry.CheckTime(milliseconds, this._elapsedFrameCount - 1L, this._elapsedMs)) == milliseconds))
                {
                    SwfData result = entry.ExecuteEntry(this._context);
                    if (!this._context.ErrorIsNullOrSilent(result))
                    {
                        this._context.LogUnhandledException(result);
                    }
                }
            }
        }

        /// <summary>
        /// Timer dispatch is skipped on the very first frame and when the frame rate is 0, because
        /// milliseconds then stays 0.
        /// </summary>
        public void Advance()
        {
            double milliseconds = 0.0;
            if ((this._elapsedFrameCount > 0L) && (this._sprite.Movie.FrameRate.RawUInt16 > 0))
            {
                milliseconds = 1000.0 / this._sprite.Movie.FrameRate.Float;
                // The dispatch list is allocated once and reused across frames.
                if (this._frameTimers == null)
                {
                    this._frameTimers = new List<Entry>();
                }
                else
                {
                    this._frameTimers.Clear();
                }
                if (this._timerCount > 0)
                {
                    this.EnterFrameTimers(milliseconds);
                    this._frameTimers.Clear();
                }
            }
            // While the sprite tree advances no dispatch list exists, so timers created by frame
            // scripts are not appended anywhere; the list is restored at the end.
            List<Entry> oldTimers = this._frameTimers;
            this._frameTimers = null;
            List<SwfSpriteActions> list = this._context.SpriteActionsList;
            KeyValueList<SwfDisplayObject, SwfClipEventActions> list2 = this._context.ChildList;
            this._sprite.Advance(this._context);
            int initCount = 0;
            int initializeCount = 0;
            int constructCount = 0;
            int otherCount = 0;
            int enteredCount = 0;
            bool rootEntered = false, timersFinished = false;
            // For the groups present at the start of a pass, every init action runs first, then
            // every initialize, then every construct, then every other action, each in queue
            // order. Groups queued meanwhile wait for the next pass.
            while (true)
            {
                int count = list.Count;
                while (otherCount < count)
                {
                    while (constructCount < count)
                    {
                        while (initializeCount < count)
                        {
                            while (initCount < count)
                            {
                                this.DoInitActions(list[initCount]);
                                initCount++;
                            }
                            for (; initializeCount < initCount; initializeCount++)
                            {
                                this.DoInitializeActions(list[initializeCount]);
                            }
                        }
                        for (; constructCount < initializeCount; constructCount++)
                        {
                            this.DoConstructActions(list[constructCount]);
                        }
                    }
                    for (; otherCount < constructCount; otherCount++)
                    {
                        this.DoOtherActions(list[otherCount]);
                    }
                }
                // If the actions queued more groups, AdvanceNewChildSprites is called from count
                // and the loop runs another pass.
                if (otherCount < list.Count)
                {
                    SwfDisplayContainerObject.AdvanceNewChildSprites(this._context, count);
                }
                else
                {
                    // Sprites whose current frame differs from their completed frame are brought
                    // to it with GoToFrame, first the root and then each child.
                    if (this._sprite.CurrentFrameIndex != this._sprite.CompletedFrameIndex)
                    {
                        this._sprite.GoToFrame(this._context, this._sprite.CurrentFrameIndex);
                    }
                    for (int lengthnum = 0, num7 = list2.Count; lengthnum < num7; lengthnum++)
                    {
                        KeyValuePair<SwfDisplayObject, SwfClipEventActions> pair = list2[lengthnum];
                        SwfSprite spr = pair.Key as SwfSprite;
                        if (spr != null)
                        {
                            int num9 = spr.CurrentFrameIndex;
                            if (num9 != spr.CompletedFrameIndex)
                            {
                                spr.GoToFrame(this._context, num9);
                            }
                        }
                    }
                    // Catching up frames may queue further actions, which are handled in another
                    // pass.
                    if (otherCount < list.Count)
                    {
                        SwfDisplayContainerObject.AdvanceNewChildSprites(this._context, otherCount);
                    }
                    else
                    {
                        // Runs enterFrame handlers for children not yet entered, from the newest
                        // entry back to enteredCount, so each child gets one call per frame across
                        // passes; the root is entered once after them.
                        int num10 = list2.Count;
                        while (num10 > enteredCount)
                        {
                            num10--;
                            KeyValuePair<SwfDisplayObject, SwfClipEventActions> pair2 = list2[num10];
                            SwfSprite sprite = pair2.Key as SwfSprite;
                            if (sprite != null)
                            {
                                this.EnterFrameSprite(sprite, pair2.Value);
                            }
                        }
                        enteredCount = list2.Count;
                        if (!rootEntered)
                        {
                            rootEntered = true;
                            this.EnterFrameSprite(this._sprite, SwfClipEventActions.Empty);
                        }
                        // Timers due exactly at the frame end fire once, after the first round of
                        // enterFrame handlers.
                        if (!timersFinished && ((milliseconds > 0.0) && (this._timerCount > 0)))
                        {
                            timersFinished = true;
                            this._frameTimers = oldTimers;
                            this.FinishFrameTimers(milliseconds);
                            this._frameTimers.Clear();
                            this._frameTimers = null;
                        }
                        if (otherCount >= list.Count)
                        {
                            break;
                        }
                    }
                }
            }
            // Pre-render runs for children in reverse list order and then for the root, after
            // which the per-frame lists are emptied.
            for (int num = list2.Count; --num >= 0;)
            {
                KeyValuePair<SwfDisplayObject, SwfClipEventActions> pair3 = list2[num];
                pair3.Key.PreRender(this._context);
            }
            this._sprite.PreRender(this._context);
            list.Clear();
            list2.Clear();
            // The frame counter moves on only after the whole frame, so code run during this
            // Advance sees the count from before it.
            this._elapsedFrameCount++;
            this._frameTimers = oldTimers;
            this._elapsedMs = 0.0;
        }

        /// <summary>
        /// Only init-action groups run in this phase; other group types are skipped.
        /// </summary>
        private void DoInitActions(SwfSpriteActions actions)
        {
            SwfDoInitSpriteActions action = actions as SwfDoInitSpriteActions;
            if (action != null)
            {
                actions.Movie.DoInit(this._context, action);
            }
        }

        /// <summary>
        /// Only display-sprite groups take part in the initialize phase.
        /// </summary>
        private void DoInitializeActions(SwfSpriteActions actions)
        {
            SwfDisplaySpriteActions action = actions as SwfDisplaySpriteActions;
            if (action != null)
            {
                actions.Movie.DoInitialize(this._context, action);
            }
        }

        private void DoConstructActions(SwfSpriteActions actions)
        {
            SwfDisplaySpriteActions action = actions as SwfDisplaySpriteActions;
            if (action != null)
            {
                actions.Movie.DoConstruct(this._context, action);
            }
        }

        private void EnterFrameSprite(SwfSprite clip, SwfClipEventActions actions)
        {
            clip.Movie.DoEnterFrame(this._context, clip, actions);
        }

        /// <summary>
        /// Every non-null group reaches this last phase, whatever its type.
        /// </summary>
        private void DoOtherActions(SwfSpriteActions actions)
        {
            if (actions != null)
            {
                actions.Movie.DoOtherActions(this._context, actions);
            }
        }

        private SwfContext _context;
        private SwfSprite _sprite;
        private long _elapsedFrameCount;
        /// <summary>
        /// Offset in milliseconds inside the current frame while timers are dispatched, and 0
        /// otherwise.
        /// </summary>
        private double _elapsedMs;
        /// <summary>
        /// Timer slots indexed by id - 1; removed interior timers leave null holes that later
        /// timers reuse.
        /// </summary>
        private List<Entry> _timers;
        /// <summary>
        /// When non-null, new timers are appended to it and removed ones are blanked in it; it is
        /// null while the sprite tree advances.
        /// </summary>
        private List<Entry> _frameTimers;
        /// <summary>
        /// Number of non-null slots in _timers.
        /// </summary>
        private int _timerCount;
        /// <summary>
        /// Head slot of the insertion-order chain.
        /// </summary>
        private int _timersMin;
        /// <summary>
        /// Tail slot of the chain, which holds the most recently added live timer.
        /// </summary>
        private int _timerSerial;

        private partial class Entry
        {
            public Entry(long startFrame, double startMs, uint interval, SwfMachine.EntrySwfData entry)
            {
                this._startFrame = startFrame;
                this._startMs = startMs;
                this._interval = interval;
                this._entry = entry;
            }

            /// <summary>
            /// Slot of the previous timer in the chain; it is not used for the head.
            /// </summary>
            public int Serial;
            /// <summary>
            /// Slot of the next timer; it holds a meaningful value only when this entry is not the
            /// tail.
            /// </summary>
            public int NextIndex;
            /// <summary>
            /// Creation time as a frame count and an in-frame offset, as computed in AddTimer.
            /// </summary>
            private long _startFrame;
            private double _startMs;
            private uint _interval;
            private SwfMachine.EntrySwfData _entry;
        }

        private sealed partial class Once : SwfMachine.Entry
        {
            public Once(long startFrame, double startMs, uint interval, SwfMachine.EntrySwfData entry) : base(startFrame, startMs, interval, entry)
            {
            }

            /// <summary>
            /// Own timer id, as returned by AddTimerEntry.
            /// </summary>
            private int _index;
        }

        /// <summary>
        /// What a timer runs: the sprite it was created for, the arguments to pass and, in
        /// subclasses, the callee.
        /// </summary>
        private abstract class EntrySwfData
        {
            public EntrySwfData(SwfSprite sprite, SwfData.InternalArguments args)
            {
                this._sprite = sprite;
                this._args = args;
            }

            private SwfSprite _sprite;
            private SwfData.InternalArguments _args;

            protected SwfData.InternalArguments Args => this._args;

            public abstract SwfData Invoke(SwfContext context);
        }

        private sealed partial class MethodNameEntry : SwfMachine.EntrySwfData
        {
            public MethodNameEntry(SwfSprite sprite, SwfData.InternalArguments args, SwfData.Object obj, string methodName) : base(sprite, args)
            {
                this._obj = obj;
                this._methodName = methodName;
            }

            /// <summary>
            /// Object and method name that the timer targets.
            /// </summary>
            private SwfData.Object _obj;
            private string _methodName;
        }

        private sealed partial class FunctionEntry : SwfMachine.EntrySwfData
        {
            public FunctionEntry(SwfSprite sprite, SwfData.InternalArguments args, SwfData.Function func) : base(sprite, args)
            {
                this._func = func;
            }

            private SwfData.Function _func;
        }
    }
}
