namespace WebAlvetor.FlashEngine
{
    using System;

    /// <summary>
    /// The resolvers of the forward targets: each receives the count of actions from the action
    /// after the one that registered it to the target, and stores it in the action being read.
    /// </summary>
    internal sealed partial class SwfActionReader
    {
        private sealed partial class DefineFunction2Closure
        {
            public Boolean SetActionCount(UInt16 count)
            {
                this.Action.ActionCount = count;
                return true;
            }
        }

        private sealed partial class DefineFunctionClosure
        {
            public Boolean SetActionCount(UInt16 count)
            {
                this.Action.ActionCount = count;
                return true;
            }
        }

        private sealed partial class BranchClosure
        {
            public Boolean SetActionCount(UInt16 count)
            {
                this.Action.ActionCount = (Int16)count;
                return true;
            }
        }

        private sealed partial class WithClosure
        {
            public Boolean SetActionCount(UInt16 count)
            {
                this.Action.ActionCount = count;
                return true;
            }
        }

        private sealed partial class TryClosure
        {
            /// <summary>
            /// The try, catch and finally blocks follow the Try action one after the other; each
            /// non-empty block's end is a forward target, and its count is what is left after the
            /// blocks before it.
            /// </summary>
            public Boolean ResolveBlockEnds()
            {
                UInt32 tryEnd = this.ActionEnd + this.TrySize;
                UInt32 catchEnd = tryEnd + this.CatchSize;
                UInt32 finallyEnd = catchEnd + this.FinallySize;
                return (this.TrySize == 0 || this.reader.ResolveOffset(tryEnd, this.ActionIndex, count =>
                    {
                        this.action.TryActionCount = count;
                        return true;
                    }))
                    && (this.CatchSize == 0 || this.reader.ResolveOffset(catchEnd, this.ActionIndex, count =>
                    {
                        this.action.CatchActionCount = (UInt16)(count - this.action.TryActionCount);
                        return true;
                    }))
                    && (this.FinallySize == 0 || this.reader.ResolveOffset(finallyEnd, this.ActionIndex, count =>
                    {
                        this.action.FinallyActionCount = (UInt16)(count - this.action.TryActionCount - this.action.CatchActionCount);
                        return true;
                    }));
            }
        }
    }
}
