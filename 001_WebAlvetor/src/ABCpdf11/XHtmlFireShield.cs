using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11
{
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
	public sealed class XHtmlFireShield
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<XHtmlFireShieldRule> mRules = new List<XHtmlFireShieldRule>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XHtmlOptions mOptions;

		private XHtmlFireShield()
		{
		}

		/// <summary>
		/// Seeds the default rule set. Rules are kept in insertion order, with the deny entries
		/// placed between the allow entries.
		/// </summary>
		internal XHtmlFireShield(XHtmlOptions options)
		{
			mOptions = options;
			Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026153), am.bkj(1512976762), XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026174), am.bkj(1512976762), XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026125), am.bkj(1513026129), XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026125), am.bkj(1513026093), XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026105), am.bkj(1512976762), XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026055), am.bkj(1512976762), XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026556), am.bkj(1513026474), XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026125), am.bkj(1513026470), XHtmlFireShieldRule.AccessType.Deny));
			Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026125), am.bkj(1513026482), XHtmlFireShieldRule.AccessType.Deny));
			Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026125), am.bkj(1513026446), XHtmlFireShieldRule.AccessType.Deny));
			Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026125), am.bkj(1513026458), XHtmlFireShieldRule.AccessType.Deny));
			Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026454), am.bkj(1512976762), XHtmlFireShieldRule.AccessType.Allow));
			Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026419), am.bkj(1512976762), XHtmlFireShieldRule.AccessType.Allow));
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The enforcement policy for the file access rules.")]
		public enum Enforcement
		{
			[System.ComponentModel.Category("Settings")][System.ComponentModel.Description("No enforcement of the access rules.")] None = 0,

			/// <summary>
			/// Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.
			/// </summary>
			[Category("Settings")]
			[Description("Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.")]
			Deny,

			/// <summary>
			/// Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.
			/// </summary>
			[Category("Settings")]
			[Description("Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.")]
			Mask,

			/// <summary>
			/// If the rules do not specify that access should be allowed, allow it but also log the file path
			/// </summary>
			[Category("Settings")]
			[Description("If the rules do not specify that access should be allowed, allow it but also log the file path")]
			Log
		}

		[Category("Settings")]
		[Description("File access enforcement for the worker process.")]
		public Enforcement Policy
		{
			// Relies on Enforcement and HtmlFireShieldOptions.Enforcement sharing the same numeric
			// values; the cast converts by number, not by name.
			get { return (Enforcement)mOptions.FShield.Policy; }
			set { mOptions.FShield.Policy = (HtmlFireShieldOptions.Enforcement)value; }
		}

		[Category("Settings")]
		[Description("File access rules for the worker process.")]
		public List<XHtmlFireShieldRule> Rules
		{
			// The list is returned by reference, so callers can add, remove or reorder the default
			// rules in place. Setting it replaces the defaults entirely.
			get { return mRules; }
			set { mRules = value; }
		}

		[Category("Settings")]
		[Description("File access log for the worker process.")]
		public string Log
		{
			// Passes straight through to the worker options; this class keeps no log of its own.
			get { return mOptions.FShield.Log; }
			set { mOptions.FShield.Log = value; }
		}
	}

	/// <summary>
	/// Class describing a type of FireShield rule.
	/// </summary>
	[Category("Settings"),
	Description("The options for new worker processes.")]
	public sealed class XHtmlFireShieldRule : IHtmlFireShieldRule
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mPath;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string mPattern;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AccessType mAccess;

		/// <summary>
		/// The types of access a FireShield rule can allow or deny.
		/// </summary>
		[Category("Settings"),
		Description("The type of access to allow to the resource.")]
		public enum AccessType
		{
			/// <summary>
			/// Allow access to the file resource.
			/// </summary>
			[Category("Settings"), Description("Allow full access to the resource.")]
			Allow = 0,

			/// <summary>
			/// Do not allow access to the file resource.
			/// </summary>
			[Category("Settings"), Description("Do not allow any access to the resource.")]
			Deny,
		}

		/// <summary>
		/// Leaves Path and Pattern null and Access at Allow, the zero value, until they are set.
		/// </summary>
		[Category("Settings"),
		Description("Access rule constructor.")]
		public XHtmlFireShieldRule()
		{
		}

		/// <summary>
		/// Constructor useful for building a new rule to add the the XHtml.FireShield.Rules collection.
		/// </summary>
		/// <param name="path">The absolute path to use in the rule.</param>
		/// <param name="pattern">The name pattern to use when referencing resources in the rule.</param>
		/// <param name="access">The type of access it allowed or denied.</param>
		[Category("Settings"),
		Description("Access rule constructor.")]
		public XHtmlFireShieldRule(string path, string pattern, AccessType access)
		{
			Path = path;
			Pattern = pattern;
			Access = access;
		}

		/// <summary>
		/// File path the rule applies to.
		/// </summary>
		[Category("Settings"),
		Description("The path to the resource which should be controlled.")]
		public string Path
		{
			get { return mPath; }
			set { mPath = value; }
		}

		/// <summary>
		/// Pattern to use for resource names that the rule applies to.
		/// </summary>
		[Category("Settings"),
		Description("A selected file type within the path, that that should be the target of control.")]
		public string Pattern
		{
			get { return mPattern; }
			set { mPattern = value; }
		}

		/// <summary>
		/// Type of access allowed or denied.
		/// </summary>
		[Category("Settings"),
		Description("The type of control to exercise over the resource.")]
		public AccessType Access
		{
			get { return mAccess; }
			set { mAccess = value; }
		}

		/// <summary>
		/// Returns a string representing the rule.
		/// </summary>
		[Category("Settings"),
		Description("The string representation of the rule.")]
		public override string ToString()
		{
			// The serialized form holds path, pattern and access joined by separators, with Access
			// written by its enum name.
			return am.bkj(1513026371) + Path + am.bkj(1512994191) + Pattern + am.bkj(1512994191) + Access + am.bkj(1512982615);
		}

		/// <summary>
		/// Serialization reuses ToString, so changing ToString changes what the worker receives.
		/// </summary>
		string IHtmlFireShieldRule.Serialize()
		{
			return ToString();
		}
	}
}
