/*
 * Implements the decrement action by popping the top stack value as a double and pushing it minus
 * one, e.g. 5 becomes 4 and 0.5 becomes -0.5. If popping returns a non-null SwfData, that result
 * goes through PushUndefinedIfSilent and is returned instead.
 */
using am = WebAlvetor.ABCpdf14.am;
#pragma warning disable 1591
#pragma warning disable 1573

namespace WebAlvetor.FlashEngine;

using aw = System.IO.Compression;

using Execution;

using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Net.Http;
using System.Diagnostics.CodeAnalysis;

#region MISC

#region SwfDecrementAction

internal sealed class SwfDecrementAction : SwfAction
{
	public SwfDecrementAction() { }

	public override string ToString() { return am.bkj(1512691727); }

	public override SwfActionType ActionType { get { return SwfActionType.Decrement; } }

	public override SwfData Execute(SwfContext context)
	{
		SwfData r;

		if((r = context.PopDouble(out double v)) != null) {
			return context.PushUndefinedIfSilent(r);
		}

		return context.Push(v - 1d);
	}
}

#endregion
#endregion
