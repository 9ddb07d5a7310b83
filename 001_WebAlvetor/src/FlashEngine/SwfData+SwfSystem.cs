/*
 * Exposes a system object to scripts that cannot be called or constructed. Its constructor
 * registers two boolean accessor properties backed by private fields, and two methods that only
 * push undefined. The starting value of each flag comes from the SWF version passed in. A script
 * can overwrite either flag through its setter, which converts the first argument to a boolean.
 * Calling or constructing the object reports a type error instead of producing a value.
 */
using am = WebAlvetor.ABCpdf14.am;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;
partial class SwfData {
	public sealed class SwfSystem : Function {
		bool __capabilities_hasIME = false;
		bool __capabilities_hasMP3 = false;

		/// <summary>
		/// Version thresholds: for version 5 the IME flag is true and the MP3 flag false; for 6
		/// both are false; for 7 and above only the MP3 flag is true.
		/// </summary>
		public SwfSystem(GlobalObject global, int version) : base(global, 0) {
			__capabilities_hasIME = version < 6;
			__capabilities_hasMP3 = version >= 7;

			var info = global.ConstructInfo;
			var prototype = global.FunctionPrototype;

			// Both accessor properties follow one pattern: a getter pushes the field, and a setter
			// converts its argument and stores it. Both are registered as ExternStatic.
			AddProperty(am.bkj(1512679192), new SwfMemberData.Property(info, prototype,
				new Function.CallMethod(__capablities_Get), new Function.CallMethod(__capablities_Set)), PropertyAttributes.ExternStatic);

			AddProperty(am.bkj(1512678638), new SwfMemberData.Property(info, prototype,
				new Function.CallMethod(__hasMP3_Get), new Function.CallMethod(__hasMP3_Set)), PropertyAttributes.ExternStatic);

			AddProperty(am.bkj(1512678642), new DelegateFunction(info, prototype, __setClipboard, 1), FunctionAttributes.ExternConstructorReadOnly);
			AddProperty(am.bkj(1512678593), new DelegateFunction(info, prototype, __showSettings, 0), FunctionAttributes.ExternConstructorReadOnly);
		}

		public override int Length { get { return 0; } }

		/// <summary>
		/// Calling the object as a function gives no value; it reports a type error through the
		/// context.
		/// </summary>
		public override SwfData Call(SwfContext context, ref CallArgs args) {
			return context.NewTypeErrorIn(true, am.bkj(1512680979));
		}

		public override SwfData New(SwfContext context, ref CallArgs args) {
			return context.NewTypeErrorInNew(true, am.bkj(1512680979));
		}

		private SwfData __capablities_Get(SwfContext context, ref CallArgs args) {
			return context.Push(__capabilities_hasIME);
		}

		private SwfData __capablities_Set(SwfContext context, ref CallArgs args) {
			// With no argument, the flag takes whatever Undefined converts to, so a bare setter
			// call still resets it.
			if (args.Length <= 0) {
				__capabilities_hasIME = Undefined.Instance.ToBoolean();
				return context.PushUndefined();
			}

			SwfData value;
			// If reading the argument fails, the flag is left unchanged and the error is handed to
			// PushUndefinedIfSilent.
			SwfData error = args.Get(context, 0, out value);
			if (error != null)
				return context.PushUndefinedIfSilent(error);

			__capabilities_hasIME = value.ToBoolean();
			return context.PushUndefined();
		}

		private SwfData __hasMP3_Get(SwfContext context, ref CallArgs args) {
			return context.Push(__capabilities_hasMP3);
		}

		private SwfData __hasMP3_Set(SwfContext context, ref CallArgs args) {
			if (args.Length <= 0) {
				__capabilities_hasMP3 = Undefined.Instance.ToBoolean();
				return context.PushUndefined();
			}

			SwfData value;
			SwfData error = args.Get(context, 0, out value);
			if (error != null)
				return context.PushUndefinedIfSilent(error);

			__capabilities_hasMP3 = value.ToBoolean();
			return context.PushUndefined();
		}

		/// <summary>
		/// Accepts and ignores its arguments, and pushes undefined as its result.
		/// </summary>
		private SwfData __setClipboard(SwfContext context, ref CallArgs args) {
			return context.PushUndefined();
		}

		private SwfData __showSettings(SwfContext context, ref CallArgs args) {
			return context.PushUndefined();
		}
	}
}
