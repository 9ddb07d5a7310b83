using System;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Net;
using System.Net.Sockets;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Handlers;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Operations.Xps;
using WebAlvetor.ABCpdf14.Serialize;
using am=WebAlvetor.ABCpdf14.Internal.AutoMarshal;
using acm=WebAlvetor.ABCpdf14.Internal.ACom.ACom;
using WebAlvetor.ABCpdf14.Internal;
namespace WebAlvetor.ABCpdf13 {
[Category("Settings")]
[Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
public sealed partial class XHtmlFireShield {
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	XHtmlOptions _Owner;
	/// <summary>
	/// The parameterless constructor leaves _Owner null, so Enabled, Policy and Log throw
	/// NullReferenceException on an instance built this way.
	/// </summary>
	XHtmlFireShield () {
		}
	/// <summary>
	/// The options object is stored so that Enabled, Policy and Log read and write through it. Only
	/// Rules lives in this object.
	/// </summary>
	internal XHtmlFireShield( XHtmlOptions options ) {
		_Owner = options;
		// The default rules are added in a fixed order, and the Allow and Deny entries are
		// interleaved. Reordering or removing entries may change which rule applies to a path if
		// earlier matches take precedence.
		Rules.Add(new PathRule(am.bkj(1513045399), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513045369), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513045325), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513045335), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513045285), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513045257), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513045276), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042661), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042626), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042603), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042614), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042578), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042550), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042478), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042436), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042932), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042874), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042837), PathRule.AccessType.Deny));
		Rules.Add(new PathRule(am.bkj(1513042802), PathRule.AccessType.Deny));
		Rules.Add(new PathRule(am.bkj(1513042779), PathRule.AccessType.Deny));
		Rules.Add(new PathRule(am.bkj(1513042720), PathRule.AccessType.Deny));
		Rules.Add(new PathRule(am.bkj(1513042697), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042711), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042171), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042119), PathRule.AccessType.Allow));
		Rules.Add(new PathRule(am.bkj(1513042081), PathRule.AccessType.Allow));
		// IPAddress.Parse throws FormatException on bad text, so a malformed default address would
		// make every construction of these settings fail.
		Rules.Add(new NetRule(IPAddress.Parse(am.bkj(1513042102)), IPAddress.Parse(am.bkj(1513042048)), NetRule.AccessType.Allow));
		Rules.Add(new NetRule(IPAddress.Parse(am.bkj(1513042026)), IPAddress.Parse(am.bkj(1513041988)), NetRule.AccessType.Allow));
		}
	/// <summary>
	/// Whether FireShield is enabled. Default is true.
	/// </summary>
	[Category("Settings")]
	[Description("Whether FireShield is enabled. Default is true.")]
	public bool Enabled {
		// The owner stores the inverse flag, so Enabled is true whenever DisableFireShield is
		// false, including when it was never set.
		get { return !_Owner.DisableFireShield; }
		set { _Owner.DisableFireShield = !value; }
		}
	/// <summary>
	/// File access enforcement for the worker process.
	/// </summary>
	[Category("Settings")]
	[Description("File access enforcement for the worker process.")]
	public Enforcement Policy {
		// The cast relies on this enum and the owner's enum sharing numeric values. None=0,
		// Deny=1, Mask=2 and Log=3 must stay aligned with it.
		get { return (Enforcement)_Owner.FShield.Policy; }
		set { _Owner.FShield.Policy = (WebAlvetor.ABCpdf14.Internal.HtmlFireShieldOptions.Enforcement)value; }
		}
	/// <summary>
	/// The enforcement policy for the file access rules.
	/// </summary>
	[Category("Settings")]
	[Description("The enforcement policy for the file access rules.")]
	public enum Enforcement {
		/// <summary>
		/// No enforcement of the access rules.
		/// </summary>
		[Category("Settings")]
		[Description("No enforcement of the access rules.")]
		None = 0, 
		/// <summary>
		/// Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.
		/// </summary>
		[Category("Settings")]
		[Description("Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.")]
		Deny = 1, 
		/// <summary>
		/// Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.
		/// </summary>
		[Category("Settings")]
		[Description("Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.")]
		Mask = 2, 
		/// <summary>
		/// If the rules do not specify that access should be allowed, allow it but also log the file path
		/// </summary>
		[Category("Settings")]
		[Description("If the rules do not specify that access should be allowed, allow it but also log the file path")]
		Log = 3,
	}
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	List<Rule> _Rules = new List<Rule>();
	/// <summary>
	/// File access rules for the worker process.
	/// </summary>
	[Category("Settings")]
	[Description("File access rules for the worker process.")]
	public List<Rule> Rules {
		get { return _Rules; }
		// The setter replaces the list, including the built-in defaults, and accepts null. Adding
		// to the list returned by the getter keeps the defaults.
		set { _Rules = value; }
		}
	/// <summary>
	/// File access log for the worker process.
	/// </summary>
	[Category("Settings")]
	[Description("File access log for the worker process.")]
	public string Log {
		// The log is held by the owner's options, so two wrappers over the same options share one
		// log.
		get { return _Owner.FShield.Log; }
		set { _Owner.FShield.Log = value; }
		}
	/// <summary>
	/// Metrics associated with the process at the end of the last conversion.
	/// </summary>
	[Category("Settings")]
	[Description("Metrics associated with the process at the end of the last conversion.")]
	[DebuggerDisplayAttribute("{ToString()}")]
	sealed public class Metrics {
		public Metrics () {
			}
		/// <summary>
		/// These fields are public and mutable, with no validation. Counts start at zero and the
		/// times start at TimeSpan.Zero until they are filled in.
		/// </summary>
		public int NetTransferCount;
		public TimeSpan TotalUserTime;
		public TimeSpan TotalKernelTime;
		public int TotalPageFaultCount;
		public int TotalProcesses;
		public long ReadTransferCount;
		public long WriteTransferCount;
		public long OtherTransferCount;
		public long PeakMemoryUsed;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal object _base;
		}
	}
}
