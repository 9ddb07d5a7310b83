using System;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.Chrome
{
	// #REQ2380 - #BEGIN NEW
	internal sealed class ChromeWorkerCmd
	{
		readonly bool mUseProxyServer;
		public readonly EngineType Engine;
		public readonly bool DisableFireShield;
		// #REQ3013
		public readonly string FireShieldRuleText;

		ChromeWorkerCmd()
		{
		}

		public ChromeWorkerCmd(NHtmlOptions nhtml, HtmlManagedOptions opts)
		{
			mUseProxyServer = nhtml.UseProxyServer;
			Engine = (EngineType)nhtml.Engine;
			DisableFireShield = nhtml.DisableFireShield;
			FireShieldRuleText = ChromeWorkerCmd.GetRulesIP(opts.FireShield);
		}

		/// <summary>
		/// Workers are reused only when the engine, proxy and FireShield settings and the rules
		/// text all match. File rules are left out of the comparison.
		/// </summary>
		public bool IsCompatible(NHtmlOptions nhtml, HtmlManagedOptions opts)
		{
			return (int)Engine == nhtml.Engine
				&& mUseProxyServer == nhtml.UseProxyServer
				&& DisableFireShield == nhtml.DisableFireShield
				&& FireShieldRuleText == ChromeWorkerCmd.GetRulesIP(opts.FireShield); // #REQ3013 - FireShield rules are ip/port agnostic!
		}

		public static string GetRulesIP(HtmlFireShieldOptions nfsopts)
		{
			// Only rules that start with "/" are kept, so the per-request file URL rules do not
			// make two workers look different.
			return nfsopts.GetRules(new StringBuilder(), s => s.StartsWith("/")).ToString(); // #REQ2380 - Do not include file URL.
		}

		public string MakeCommandLine(string messengerPath, string accessLogPath, HtmlErrorLevel nLogSeverity, int nMaxProcesses, string cefRules)
		{
			string sCmd = string.Empty;
			// Max number of ChromeWorker processes for the current App Domain.
			sCmd = CmdAppend(sCmd, "max", nMaxProcesses.ToString());
			// Messenger file path.
			sCmd = CmdAppend(sCmd, "messenger", messengerPath);
			if (! mUseProxyServer)
				sCmd = CmdAppend(sCmd, "no-proxy-server", null);
			// Automatically die when parent dies .
			sCmd = CmdAppend(sCmd, "respawn", null);
			// Parent process ID.
			sCmd = CmdAppend(sCmd, "pid", System.Diagnostics.Process.GetCurrentProcess().Id.ToString());	// Parent PID.
			// Use in-memory cache only (disable caching to files).
			sCmd = CmdAppend(sCmd, "disk-cache-size", null);
			// Disable 2D Canvas Calls
			sCmd = CmdAppend(sCmd, "disable-accelerated-2d-canvas", null);
			// Large-memory rendering
			sCmd = CmdAppend(sCmd, "mimic-use-dx", null);
			if (!String.IsNullOrWhiteSpace(cefRules))
				sCmd = CmdAppend(sCmd, "cef-rules", cefRules);

			// Optional flags.
			if (!String.IsNullOrWhiteSpace(accessLogPath))
				sCmd = CmdAppend(sCmd, "access-log", accessLogPath);
			// Severity of the errors we want to receive (by default we disable warnings and info from the ChromeWorker subscriber)
			if (nLogSeverity != HtmlErrorLevel.Default)
				sCmd = CmdAppend(sCmd, "log-severity", nLogSeverity.ToString());
			return sCmd;
		}

		/// <summary>
		/// Gives "--name" or "--name=value", with the value escaped and a space between options. A
		/// null or empty value adds a bare flag.
		/// </summary>
		static string CmdAppend(string sCmd, string cmdOption, string cmdArgs)
		{
			if (!string.IsNullOrEmpty(sCmd))
				sCmd += " ";
			sCmd += "--" + cmdOption;
			if (!string.IsNullOrEmpty(cmdArgs))
				sCmd += "=" + Utilities.EscapeCommandLineArg(cmdArgs, false);
			return sCmd;
		}

	}
	// #REQ2380 - #END NEW
}
