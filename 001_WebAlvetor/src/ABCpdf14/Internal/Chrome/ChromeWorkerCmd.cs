/*
 * Records the settings that decide how a Chrome worker process is launched, checks whether a
 * running worker still fits new options, and builds the worker's command line. The constructor
 * takes a snapshot from NHtmlOptions and HtmlManagedOptions. IsCompatible compares a later pair of
 * options against that snapshot field by field. MakeCommandLine emits the built-in switches
 * through AppendOption, then the user's Options, and appends CmdOptions last as raw text.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf14.Internal.Chrome {
    internal sealed class ChromeWorkerCmd {
        private readonly bool useProxyServer;
        public readonly HtmlEngine Engine;
        public readonly bool DisableFireShield;
        public readonly string FireShieldRuleText;
        public readonly Dictionary<string, string> Options;
        public readonly string CmdOptions;

        public ChromeWorkerCmd(NHtmlOptions options, HtmlManagedOptions managedOptions) {
            useProxyServer = options.UseProxyServer;
            Engine = options.Engine;
            DisableFireShield = options.DisableFireShield;
            // FireShield settings are kept as their rendered rule text, so IsCompatible can
            // compare them as plain strings.
            FireShieldRuleText = FireShieldToString(managedOptions.FireShield);
            // The dictionary is copied, so later edits to the caller's Options do not change this
            // snapshot.
            Options = managedOptions.Options == null ? null : new Dictionary<string, string>(managedOptions.Options);
            CmdOptions = managedOptions.CmdOptions;
        }

        public bool IsCompatible(NHtmlOptions options, HtmlManagedOptions managedOptions) {
            // CmdOptions is compared too, so a change to it alone needs another worker.
            return Engine == options.Engine
                && useProxyServer == options.UseProxyServer
                && DisableFireShield == options.DisableFireShield
                && FireShieldRuleText == FireShieldToString(managedOptions.FireShield)
                && Utilities.DictsEqual(Options, managedOptions.Options, true)
                && CmdOptions == managedOptions.CmdOptions;
        }

        private static string FireShieldToString(HtmlFireShieldOptions a) {
            StringBuilder rules = new StringBuilder();
            // The predicate accepts every rule, so all rules are written into the text.
            a.GetRules(rules, _ => true);
            return rules.ToString();
        }

        /// <summary>
        /// The fireShieldRules argument, not the FireShieldRuleText field, feeds the command line;
        /// if it is null or whitespace, the switch is left out.
        /// </summary>
        public string MakeCommandLine(string messageFile, string cefRootCache, string logFile, HtmlErrorLevel logSeverity, int maxNumProcesses, string fireShieldRules) {
            StringBuilder args = new StringBuilder();

            AppendOption(args, Strings.MaxNumProcesses, maxNumProcesses.ToString());
            AppendOption(args, Strings.MessageFile, messageFile);
            if (cefRootCache != null)
                AppendOption(args, Strings.RootCacheDir, cefRootCache);

            if (!useProxyServer)
                AppendOption(args, Strings.NoProxy);

            AppendOption(args, Strings.NoWatchdog);
            // Passes the current process id to the worker under the Parent switch.
            AppendOption(args, Strings.Parent, Process.GetCurrentProcess().Id.ToString());

            // Set Chrome engine options.
            if (Engine == HtmlEngine.WebKit) {
                AppendOption(args, Strings.NoWebkit);
            }

            AppendOption(args, Strings.NoSandbox);
            AppendOption(args, Strings.NoGPU);

            if (!string.IsNullOrWhiteSpace(fireShieldRules)) {
                AppendOption(args, Strings.FireShieldRules, fireShieldRules);
            }

            AppendOption(args, Strings.SingleThread);

            if (!string.IsNullOrWhiteSpace(logFile))
                AppendOption(args, Strings.LogFile, logFile);
            // The Default level adds no switch; any other level is passed by its enum name.
            if (logSeverity != HtmlErrorLevel.Default)
                AppendOption(args, Strings.LogLevel, logSeverity.ToString());

            // Add user defined options.
            if (Options != null) {
                // User options follow the built-in ones, so a key matching a built-in switch
                // appears twice on the command line.
                foreach (var option in Options) {
                    AppendOption(args, option.Key, option.Value);
                }
            }

            // Add user defined command line options.
            if (!string.IsNullOrWhiteSpace(CmdOptions)) {
                // CmdOptions gets no prefix or escaping, so it must already be valid command-line
                // text.
                args.Append(' ');
                args.Append(CmdOptions);
            }

            return args.ToString();
        }

        /// <summary>
        /// Adds a space before every option except the first, then the prefix and the name; a value
        /// is added as "=" plus the Windows-escaped value.
        /// </summary>
        private static void AppendOption(StringBuilder sb, string optionName, string optionValue = null) {
            if (sb.Length > 0)
                sb.Append(' ');

            sb.Append(Strings.ChromeOptionPrefix).Append(optionName);

            // An empty or null value gives a bare flag with no "=".
            if (!string.IsNullOrEmpty(optionValue)) {
                sb.Append('=');
                Utilities.EscapeCommandLineArgWindows(ref sb, optionValue, false);
            }
        }
    }
}
