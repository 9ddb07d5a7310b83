using System;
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
public sealed partial class XHtmlFireShield {
	[Category("Settings")]
	[Description("A FireShield rule for access control.")]
	[DebuggerDisplayAttribute("{Serialize()}")]
	abstract public class Rule : WebAlvetor.ABCpdf14.Internal.IHtmlFireShieldRule {
		/// <summary>
		/// Default rule constructor.
		/// </summary>
		[Category("Settings")]
		[Description("Default rule constructor.")]
		public Rule () {
		}
		#region IHtmlFireShieldRule Members
		/// <summary>
		/// The interface is implemented explicitly so that Serialize stays off the public surface
		/// of Rule.
		/// </summary>
		string WebAlvetor.ABCpdf14.Internal.IHtmlFireShieldRule.Serialize() {
			return Serialize();
		}
		#endregion	
		/// <summary>
		/// Each rule type produces its own text form. The explicit interface member above forwards
		/// to this method, so callers outside the class hierarchy reach it only through the
		/// interface.
		/// </summary>
		private protected abstract string Serialize();
	}	
	[Category("Settings")]
	[Description("A fireshield rule for network access control.")]
	public sealed class NetRule : Rule {
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		IPAddress _Lo;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		IPAddress _Hi;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		AccessType _Access;
		/// <summary>
		/// Network access rule constructor.
		/// </summary>
		[Category("Settings")]
		[Description("Network access rule constructor.")]
		public NetRule () {
		}
		/// <summary>
		/// Network access rule constructor.
		/// </summary>
		[Category("Settings")]
		[Description("Network access rule constructor.")]
		public NetRule ( IPAddress lo, IPAddress hi, AccessType access ) {
			Lo = lo;
			Hi = hi;
			Access = access;
			// The range is checked after all three properties are set, so an inverted pair fails
			// at construction rather than later.
			CheckRange();
		}
		/// <summary>
		/// The type of access to allow to the resource.
		/// </summary>
		[Category("Settings")]
		[Description("The type of access to allow to the resource.")]
		public enum AccessType {
			/// <summary>
			/// Allow full access to the resource.
			/// </summary>
			[Category("Settings")]
			[Description("Allow full access to the resource.")]
			Allow = 0, 
			/// <summary>
			/// Do not allow any access to the resource.
			/// </summary>
			[Category("Settings")]
			[Description("Do not allow any access to the resource.")]
			Deny = 1, 
		}
		/// <summary>
		/// The low address in a range specifying IP addresses to control.
		/// </summary>
		[Category("Settings")]
		[Description("The low address in a range specifying IP addresses to control.")]
		public IPAddress Lo {
			get { return _Lo; }
			set { _Lo = value; }
		}
		/// <summary>
		/// The low address in a range specifying IP addresses to control.
		/// </summary>
		[Category("Settings")]
		[Description("The low address in a range specifying IP addresses to control.")]
		public IPAddress Hi {
			get { return _Hi; }
			set { _Hi = value; }
		}
		/// <summary>
		/// The type of control to exercise over the resource.
		/// </summary>
		[Category("Settings")]
		[Description("The type of control to exercise over the resource.")]
		public AccessType Access {
			get { return _Access; }
			set { _Access = value; }
			}
		private void CheckRange ()
			{
			int c = 0;
			try {
				// If the comparison throws, for example on a null bound or on mixed address
				// families, c stays 0 and the range is accepted unchecked. Only a result of
				// exactly 1 counts as an inverted range.
				c = Utilities.Compare(Lo, Hi);
				}
			catch ( Exception ) {}
			// Lo equal to Hi is allowed and gives a single-address range. Only Lo above Hi is
			// rejected.
			if ( c == 1 )
				throw new Exception(am.bkj(1513045488));			
			}
		private protected override string Serialize ()
			{
			// The range is checked again here because the Lo and Hi setters accept any value, so a
			// rule built with the parameterless constructor or edited after construction is only
			// validated when it is serialized.
			CheckRange();
			// The access value is written by its enum name, such as Allow or Deny, not by its
			// number. Renaming an enum member changes the serialized text.
			return am.bkj(1513045390) + Utilities.Format(Lo) + am.bkj(1512994191) + Utilities.Format(Hi) + am.bkj(1512994191) + Access + am.bkj(1512982615);
			}
		}
	[Category("Settings")]
	[Description("A fireshield rule for path access control.")]
	public class PathRule : Rule {
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		string _Pattern = null;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		AccessType _Access;
		/// <summary>
		/// Path access rule constructor.
		/// </summary>
		[Category("Settings")]
		[Description("Path access rule constructor.")]
		public PathRule () {
		}
		/// <summary>
		/// Path access rule constructor.
		/// </summary>
		[Category("Settings")]
		[Description("Path access rule constructor.")]
		public PathRule ( string pattern, AccessType access ) {
			Pattern = pattern;
			Access = access;
		}
		/// <summary>
		/// The type of access to allow to the resource.
		/// </summary>
		[Category("Settings")]
		[Description("The type of access to allow to the resource.")]
		public enum AccessType {
			/// <summary>
			/// Allow full access to the resource.
			/// </summary>
			[Category("Settings")]
			[Description("Allow full access to the resource.")]
			Allow = 0, 
			/// <summary>
			/// Do not allow any access to the resource.
			/// </summary>
			[Category("Settings")]
			[Description("Do not allow any access to the resource.")]
			Deny = 1, 
			/// <summary>
			/// Allow read only access to the resource.
			/// </summary>
			[Category("Settings")]
			[Description("Allow read only access to the resource.")]
			Read = 2, 
			/// <summary>
			/// Prohibit access by behaving as if the resource did not exist. Masked files will never be logged.
			/// </summary>
			[Category("Settings")]
			[Description("Prohibit access by behaving as if the resource did not exist. Masked files will never be logged.")]
			Mask = 3,
		}
		/// <summary>
		/// A pattern specifying a path that that should be the target of control.
		/// </summary>
		[Category("Settings")]
		[Description("A pattern specifying a path that that should be the target of control.")]
		public string Pattern {
			get { return _Pattern; }
			set { _Pattern = value; }
		}
		/// <summary>
		/// The type of control to exercise over the resource.
		/// </summary>
		[Category("Settings")]
		[Description("The type of control to exercise over the resource.")]
		public AccessType Access {
			get { return _Access; }
			set { _Access = value; }
		}
		private protected override string Serialize ()
			{
			// The Pattern is concatenated as it stands. A null pattern adds nothing between the
			// delimiters, and any delimiter characters inside the pattern are not escaped.
			return am.bkj(1513026371) + Pattern + am.bkj(1512994191) + Access + am.bkj(1512982615);
			}
		}
	[Category("Settings")]
	[Description("A fireshield rule for on-the-fly path rewriting.")]
	public sealed class RewriteRule : Rule {
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		string _RegEx = null;
		/// <summary>
		/// Path rewrite rule constructor.
		/// </summary>
		[Category("Settings")]
		[Description("Path rewrite rule constructor.")]
		public RewriteRule () {
		}
		/// <summary>
		/// Path rewrite rule constructor.
		/// </summary>
		[Category("Settings")]
		[Description("Path rewrite rule constructor.")]
		public RewriteRule ( string regex ) {
			RegEx = regex;
		}
		/// <summary>
		/// A case insensitive ECMAScript type RegEx used to process each file path.
		/// </summary>
		[Category("Settings")]
		[Description("A case insensitive ECMAScript type RegEx used to process each file path.")]
		public string RegEx {
			get { return _RegEx; }
			set { _RegEx = value; }
		}
		private protected override string Serialize ()
			{
			// The expression is passed through unvalidated, so an invalid regular expression is
			// not detected when the rule is built or serialized.
			return am.bkj(1513045380) + RegEx + am.bkj(1512982615);
			}
		}
	}
	[Category("Settings")]
	[Description("A fireshield rule for path access control.")]
	public sealed class XHtmlFireShieldRule : XHtmlFireShield.PathRule {
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		string _Path;
		/// <summary>
		/// Access rule constructor.
		/// </summary>
		[Category("Settings")]
		[Description("Access rule constructor.")]
		public XHtmlFireShieldRule ( string path, string pattern, XHtmlFireShield.PathRule.AccessType access ) {
			// The base PathRule constructor runs first with no arguments, so Pattern and Access
			// are set here rather than passed to the base.
			Path = path;
			Pattern = pattern;
			Access = access;
		}
		/// <summary>
		/// The path to the resource which should be controlled.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the resource which should be controlled.")]
		public string Path {
			get { return _Path; }
			set { _Path = value; }
		}
		private protected override string Serialize ()
			{
			// This override replaces the PathRule text form and adds Path ahead of Pattern, using
			// the same leading marker, separator and terminator as PathRule.
			return am.bkj(1513026371) + Path + am.bkj(1512994191) + Pattern + am.bkj(1512994191) + Access + am.bkj(1512982615);
			}
		}
}
