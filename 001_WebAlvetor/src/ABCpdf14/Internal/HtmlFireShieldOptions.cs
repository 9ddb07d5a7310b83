using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Provides cross-platform compatibility for optional options passed to XHtmlOptions.
	/// </summary>
	internal sealed class HtmlFireShieldOptions
	{
		/// <summary>
		/// Defines the policies enforced by FireShield
		/// </summary>
		public enum Enforcement
		{
			/// <summary>
			/// Content is permitted and no blocking is undertaken
			/// </summary>
			None,
			/// <summary>
			/// Content is not permitted and is blocked
			/// </summary>
			Deny,
			/// <summary>
			/// Content is permitted, blocked and then replaced with a placeholder
			/// </summary>
			Mask,
			/// <summary>
			/// Content is permitted, blocked and logged
			/// </summary>
			Log
		}

		/// <summary>
		/// Defines the policy to enforce
		/// </summary>
		public Enforcement Policy;
		/// <summary>
		/// Gets the FireShield rules to apply
		/// </summary>
		public readonly IEnumerable<IHtmlFireShieldRule> Rules;
		/// <summary>
		/// Gets the path where FireShield will write logs
		/// </summary>
		public string Log;
		/// <summary>
		/// Options that override the main export options
		/// </summary>
		public OptionalOptions Optional;
		/// <summary>
		/// Results of the FireShield process
		/// </summary>
		public FireShieldProcess.Results Results;
		/// <summary>
		/// Constructs a new instance of <see cref="HtmlFireShieldOptions"/>
		/// </summary>
		/// <param name="rules">List of FireShield process rules to apply</param>
		public HtmlFireShieldOptions(IEnumerable<IHtmlFireShieldRule> rules)
		{
			Rules = rules;
		}
		/// <summary>
		/// Formats this struct according to what's required by the Html COM component
		/// </summary>
		/// <param name="sb">StringBuilder to append to</param>
		/// <param name="logPath">The exporter's log file path</param>
		public void GetPreCoreRules(StringBuilder sb, string logPath)
		{
			// The log path comes first, as the 'k' entry; each entry has the form
			// "AddFireShield:<letter><value>;".
			sb.Append($"AddFireShield:k{logPath};");
			// The policy XML sits between two \x07 characters, the second appended at the end of
			// the next statement. The enum name, for example "Deny", is written as the Enforcement
			// value.
			sb.Append($"AddFireShield:i\x07<Policies><Enforcement>{Policy}");
			sb.Append("</Enforcement>"
				+ "<Logging>true</Logging>"
				+ "<TempCleanupPolicies>"
					+ "<TempCleanup>"
						+ "<Path>#TempPath#\\com.abcpdf.*</Path>"
						+ "<Filters>"
							+ "<Filter>"
								+ "<Match>"
									+ "<Rules>"
										+ "<Rule>"
											+ "<Criteria>**.mid</Criteria>"
										+ "</Rule>"
										+ "<Rule>"
											+ "<Criteria>**.html</Criteria>"
										+ "</Rule>"
										+ "<Rule>"
											+ "<Criteria>**.png</Criteria>"
										+ "</Rule>"
										+ "<Rule>"
											+ "<Criteria>**.bmp</Criteria>"
										+ "</Rule>"
										+ "<Rule>"
											+ "<Criteria>**.content</Criteria>"
										+ "</Rule>"
									+ "</Rules>"
								+ "</Match>"
								+ "<OnException>"
									+ "<Action>Overwrite</Action>"
								+ "</OnException>"
							+ "</Filter>"
						+ "</Filters>"
					+ "</TempCleanup>"
				+ "</TempCleanupPolicies>"
			+ "</Policies>"
			+ "\x07;");
		}
		/// <summary>
		/// Formats this struct according to what's required by the Html COM component
		/// </summary>
		/// <param name="sb">StringBuilder to append to</param>
		/// <param name="def">Main export options that these should override.</param>
		public void GetPostCoreRules(StringBuilder sb, in OptionalOptions def)
		{
			// Each setting takes this object's Optional value first and falls back to the main
			// options in def.
			string tempDir = Optional.TempDir ?? def.TempDir;
			if (tempDir != null)
			{
				// Throws here, while building the rules, if the directory is missing.
				if (!Directory.Exists(tempDir))
				{
					throw new DirectoryNotFoundException("The specified temporary directory does not exist");
				}
				sb.Append($"AddFireShield:m{tempDir};");
			}
			int? maxProcesses = Optional.MaxProcesses ?? def.MaxProcesses;
			// Zero or negative limits are left out, so no entry is written for them.
			if (maxProcesses != null && maxProcesses.Value > 0)
			{
				sb.Append($"AddFireShield:p{maxProcesses.Value};");
			}
			int? netTransfer = Optional.MaxNetTransfer ?? def.MaxNetTransfer;
			if (netTransfer != null && netTransfer.Value > 0)
			{
				sb.Append($"AddFireShield:n{netTransfer.Value};");
			}
			TimeSpan? timeFromOpts = Optional.JobUserTimeLimit ?? def.JobUserTimeLimit;
			if (timeFromOpts != null)
			{
				TimeSpan timeSpan = timeFromOpts.Value;
				// TotalMilliseconds times 10000 gives 100-nanosecond ticks, for example 2 s
				// becomes 20,000,000. A negative result is taken as overflow; this also rejects a
				// negative TimeSpan.
				long nJobUserTimeLimit = (long)(timeSpan.TotalMilliseconds * 10000);
				if (nJobUserTimeLimit < 0)
				{
					throw new ArgumentException("HtmlOptions.SubProcessJobTimeLimit is too large and causes this value to overflow.");
				}
				sb.Append($"AddFireShield:t{nJobUserTimeLimit};");
			}
			long? memLimit = Optional.JobMemoryLimit ?? def.JobMemoryLimit;
			if (memLimit != null && memLimit.Value > 0)
			{
				sb.Append($"AddFireShield:z{memLimit.Value};");
			}

			// A null filter appends every rule.
			GetRules(sb, null);
		}
		/// <summary>
		/// Formats this struct according to what's required by the Html COM component
		/// </summary>
		/// <param name="sb">StringBuilder to append to</param>
		/// <param name="filter">Function to filter which rules to apply</param>
		public void GetRules(StringBuilder sb, Func<string, bool> filter)
		{
			foreach (var current in Rules)
			{
				string str = current.Serialize();
				if (filter != null && !filter(str))
				{
					continue;
				}
				sb.Append(str);
			}
		}
		public static void ExpandTempDirsInFireShieldRules(StringBuilder sb)
		{
			var cleanDotNet = FileUtils.RemoveTrailingDirSep(Path.GetTempPath());
			var cleanAbcPdf = FileUtils.RemoveTrailingDirSep(TempFile.GetTempPath());
			// Replaces the longer "<Path>#TempPath#" form first, so that cleanup paths get the
			// .NET temp path and only the remaining markers get the library's temp path. Swapping
			// the two lines would send every marker to the second path.
			sb.Replace("<Path>#TempPath#", "<Path>" + cleanDotNet);
			sb.Replace("#TempPath#", cleanAbcPdf);
		}

		public struct OptionalOptions
		{
			public string TempDir;
			public int? MaxProcesses;
			public int? MaxNetTransfer;
			public TimeSpan? JobUserTimeLimit;
			public long? JobMemoryLimit;
		}
	}
}
