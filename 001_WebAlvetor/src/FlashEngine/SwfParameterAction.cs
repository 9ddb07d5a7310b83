/*
 * Represents an action whose type has no dedicated class and keeps its raw parameter bytes.
 * Printing it shows a byte dump, and executing it yields a syntax error naming the action type
 * together with the same dump.
 */
using System;
using System.Text;
using Settings = WebAlvetor.FlashEngine.Properties.Settings;

namespace WebAlvetor.FlashEngine
{
    internal sealed class SwfParameterAction : SwfGenericAction
    {
        /// <summary>
        /// Raw parameter bytes; AppendParameters reads Length, so this must not be null when
        /// printed or executed.
        /// </summary>
        public Byte[] Parameters;

        public SwfParameterAction(SwfActionType actionType) : base(actionType)
        {
        }

        public override String ToString()
        {
            var sb = new StringBuilder(Settings.Default.Parameters);
            AppendParameters(sb);
            return sb.ToString();
        }

        public override SwfData Execute(Execution.SwfContext context)
        {
            var sb = new StringBuilder(Settings.Default.UnrecognizedActionParameterSyntax);
            sb.AppendLine(ActionType.ToString()).Append(Settings.Default.ActionParameters);
            AppendParameters(sb);
            return context.NewSyntaxError(false, sb.ToString());
        }

        /// <summary>
        /// Dumps at most 64 bytes, 16 per row, with later rows indented 12 spaces and each byte
        /// formatted with the Left setting; a '.' ends a complete dump. For example, 20 bytes give
        /// a row of 16, then a row of 4 ending in '.'. With more than 64 bytes, four full rows are
        /// written followed by the Ellipsis setting.
        /// </summary>
        private void AppendParameters(StringBuilder a)
        {
            // An empty array prints the Empty setting instead of any bytes.
            if (Parameters.Length == 0)
            {
                a.Append(Settings.Default.Empty);
                return;
            }

            for (int i = 0; i < 4; i++)
            {
                a.Append(Parameters[i * 16].ToString(Settings.Default.Left));
                for (int j = 1; j < 16; j++)
                {
                    if (16 * i + j >= Parameters.Length)
                    {
                        a.Append('.');
                        return;
                    }

                    a.Append(' ').Append(Parameters[i * 16 + j].ToString(Settings.Default.Left));
                }

                if (16 * (i + 1) >= Parameters.Length)
                {
                    a.Append('.');
                    return;
                }

                a.AppendLine().Append(' ', 12);
            }
            a.Append(Parameters.Length >= 64 ? Settings.Default.Ellipsis : Settings.Default.ZeroOrMore);
        }
    }
}
