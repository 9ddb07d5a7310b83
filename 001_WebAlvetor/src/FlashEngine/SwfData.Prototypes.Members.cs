// Members of the script library's prototypes that the tables in SwfData.DisplayProperties.cs, SwfData.GlobalConstructors.cs,
// SwfData.Function.cs and GlobalObject.Functions.cs register but that were missing. Their names are hidden,
// so what each one computes can't be told from its callers: each returns undefined.
namespace WebAlvetor.FlashEngine;

using Execution;

internal abstract partial class SwfData
{
	public partial class Date
	{
		internal sealed partial class DatePrototype
		{
			/// <summary>
			/// Every member of this block yields undefined and never reads its arguments. No
			/// argument is fetched or converted, so a call cannot fail on what the script passed,
			/// and different arguments give the same result.
			/// </summary>
			SwfData qli(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qlj(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qlk(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qll(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qlm(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qln(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qlo(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qlp(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qlq(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qlr(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qls(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qlt(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qlu(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qlv(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qlw(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qlx(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qly(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qlz(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qma(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmb(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmc(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmd(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qme(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmf(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmg(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmh(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmi(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmj(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmk(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qml(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmm(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmn(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmo(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmp(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmq(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmr(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qms(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qmt(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
		}
	}

	public partial class MovieClip
	{
		internal sealed partial class MovieClipPrototype
		{
			/// <summary>
			/// Like the Date members above, each of these pushes undefined for any call, whatever
			/// object it is called on, and leaves the arguments untouched.
			/// </summary>
			SwfData qyl(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qym(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qyn(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qyo(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qyp(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qyq(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qyr(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qys(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qyt(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qyu(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qyv(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qyw(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qyx(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qyy(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qyz(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qza(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qzb(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qzc(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qzd(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qze(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qzf(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qzg(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qzh(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qzi(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qzj(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qzk(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qzl(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qzm(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
		}
	}

	public partial class NumberObject
	{
		internal sealed partial class NumberPrototype
		{
			/// <summary>
			/// Both of these yield undefined. Neither reads the number held by the object they are
			/// called on, nor any argument.
			/// </summary>
			SwfData rad(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData rae(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
		}
	}

	public abstract partial class Function
	{
		internal sealed partial class PrototypeFunction
		{
			/// <summary>
			/// These two also push undefined and read no argument, so every call gives the same
			/// result.
			/// </summary>
			SwfData qxc(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
			SwfData qxd(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
		}
	}

	public sealed partial class GlobalObject
	{
		internal sealed partial class Date_AbsoluteTime
		{
			/// <summary>
			/// The result is undefined, not text, for any arguments. A caller that converts it to a
			/// string gets the text form of undefined.
			/// </summary>
			SwfData secondsToString(SwfContext context, ref CallArgs args) { return context.PushUndefined(); }
		}
	}
}
