/*
 * Base for validation signals: each carries flags and an index, some index values are reserved
 * constants, and Type names the concrete kind. Operate applies the Not flag to a condition.
 */
namespace WebAlvetor.ABCpdf12.Internal.PdfValidation
{
    abstract class Signal
    {
        /// <summary>
        /// Reserved index values: two at the top of the int range and two negative.
        /// </summary>
        public const int NoneIndex = int.MaxValue;
        public const int VersionIndex = int.MaxValue - 1;
        public const int IsTreeRootIndex = -1;
        public const int UserIndex = -2;

        readonly SignalFlags Flags;
        public readonly int Index;

        protected Signal(SignalFlags Flags, int Index)
        {
            this.Flags = Flags;
            this.Index = Index;
        }

        public bool Global
        {
            get { return (Flags & SignalFlags.Global) != 0; }
        }

        public abstract SignalType Type { get; }

        public virtual string SignalMessage
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// XOR with the Not flag: C unchanged when the flag is clear, inverted when set.
        /// </summary>
        public bool Operate(bool C)
        {
            return (Flags & SignalFlags.Not) != 0 ^ C;
        }

        /// <summary>
        /// XOR undoes itself, so Operate is its own inverse.
        /// </summary>
        public bool Unoperate(bool C)
        {
            return Operate(C);
        }
    }
}
