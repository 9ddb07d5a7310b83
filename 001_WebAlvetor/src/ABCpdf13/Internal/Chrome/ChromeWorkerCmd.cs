/*
 * Captures the options that shape a worker process and turns them into its command line.
 * IsCompatible compares a new set of options against this snapshot to decide whether an existing
 * process can serve them. MakeCommandLine writes the fixed switches first, then the entries from
 * Options, then CmdOptions as given.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace WebAlvetor.ABCpdf13.Internal.Chrome
{
    internal sealed class ChromeWorkerCmd
    {
        private readonly bool m_UseProxyServer;
        public readonly HtmlEngine Engine;
        public readonly bool DisableFireShield;
        public readonly string FireShieldRuleText;
        public readonly Dictionary<string, string> Options;
        public readonly string CmdOptions;

        public ChromeWorkerCmd(NHtmlOptions options, HtmlManagedOptions managedOptions)
        {
            this.m_UseProxyServer = options.UseProxyServer;
            this.Engine = options.Engine;
            this.DisableFireShield = options.DisableFireShield;
            this.FireShieldRuleText = GetFireShieldRuleText(managedOptions.FireShield);
            // Copied so later changes to the caller's dictionary do not affect comparisons.
            this.Options = managedOptions.Options == null ? null : new Dictionary<string, string>(managedOptions.Options);
            this.CmdOptions = managedOptions.CmdOptions;
        }

        public bool IsCompatible(NHtmlOptions options, HtmlManagedOptions managedOptions)
        {
            // CmdOptions is part of this comparison.
            return this.Engine == options.Engine
                && this.m_UseProxyServer == options.UseProxyServer
                && this.DisableFireShield == options.DisableFireShield
                && this.FireShieldRuleText == GetFireShieldRuleText(managedOptions.FireShield)
                && Utilities.DictsEqual(this.Options, managedOptions.Options, true)
                && this.CmdOptions == managedOptions.CmdOptions;
        }

        /// <summary>
        /// The text of every rule (the filter accepts all of them) serves as a comparison key; it
        /// is not what goes on the command line.
        /// </summary>
        private static string GetFireShieldRuleText(HtmlFireShieldOptions options)
        {
            StringBuilder sb = new StringBuilder();
            options.GetRules(sb, x => true);
            return sb.ToString();
        }

        /// <summary>
        /// Switches are written in a fixed order. The fireShieldRules string becomes the value of
        /// --rules-file unchanged, and --log-severity appears only for a non-Default level.
        /// CmdOptions is appended raw, without escaping, after a single space.
        /// </summary>
        public string MakeCommandLine(string messageFile, string cefRootCache, string logFile, HtmlErrorLevel logSeverity, int maxNumProcesses, string fireShieldRules)
        {
            StringBuilder sb = new StringBuilder();

            AddArg(sb, "max-num-processes", maxNumProcesses.ToString());
            AddArg(sb, "message-file-path", messageFile);
            if (cefRootCache != null)
                AddArg(sb, "cef-root-cache", cefRootCache);
            if (m_UseProxyServer == false)
                AddArg(sb, "no-proxy-server", null);

            AddArg(sb, "diag-bypass-communication ", null);
            // Passes the current process id to the child.
            AddArg(sb, "pid", Process.GetCurrentProcess().Id.ToString());

            if (Engine < HtmlEngine.Chrome67_X64)
                AddArg(sb, "no-offscreen-optimization", null);
            AddArg(sb, "enable-dev-tools-framework-discard-clear", null);
            AddArg(sb, "disable-dev-shm-usage", null);
            if (!string.IsNullOrWhiteSpace(fireShieldRules))
                AddArg(sb, "rules-file", fireShieldRules);

            AddArg(sb, "reqdo-intercept", null);

            if (string.IsNullOrWhiteSpace(logFile) == false)
                AddArg(sb, "log-file", logFile);
            if ((int)logSeverity != (int)HtmlErrorLevel.Default)
                AddArg(sb, "log-severity", logSeverity.ToString());

            // Extra switches from Options follow the built-in ones, one --key=value each.
            if (this.Options != null)
            {
                foreach (KeyValuePair<string, string> kvp in this.Options)
                    AddArg(sb, kvp.Key, kvp.Value);
            }

            if(!string.IsNullOrWhiteSpace(CmdOptions))
            {
                sb.Append(' ');
                sb.Append(CmdOptions);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes --name, or --name=value with the value escaped by
        /// Utilities.EscapeCommandLineArgWindows. A null or empty value gives a bare switch, and a
        /// space separates each switch from earlier arguments.
        /// </summary>
        private static void AddArg(StringBuilder sb, string switchName, string value)
        {
            if (sb.Length > 0)
                sb.Append(' ');
            sb.Append("--").Append(switchName);
            if (string.IsNullOrEmpty(value) == false)
            {
                sb.Append('=');
                Utilities.EscapeCommandLineArgWindows(ref sb, value, false);
            }
        }
    }

}
