/*
 * Declares the script TextField object. Instances use the global TextField prototype and
 * constructor, NewTextFieldPrototype builds the nested TextFieldPrototype, and GetNativeObject
 * recovers a TextField from a script object through the generic lookup.
 */
namespace WebAlvetor.FlashEngine;
partial class SwfData {
	public partial class TextField : Object {
		protected TextField(ConstructInfoT info, Object prototype, Function constructor) : base(info, prototype, constructor) {
		}

		public TextField(GlobalObject global) : base(global.ConstructInfo, global.TextFieldPrototype, global.TextFieldConstructor) {
		}

		public static TextField NewTextFieldPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype) {
			return new TextFieldPrototype(info, funcPrototype, objectPrototype);
		}

		public static TextField GetNativeObject(Object obj) {
			return SwfData.Object.GetNativeObject<TextField>(obj);
		}
	}
}
