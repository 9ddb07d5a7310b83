/*
 * Wraps a System.Xml.XmlDocument as a script-visible XML object and tracks the load state that
 * scripts can read: a status, a loaded flag and a byte count. ParseXML carries script text into
 * the document. It reads the first argument as a string and loads it, with whitespace handling
 * chosen by the ignore-white field. It then records the outcome and calls the object's load
 * handler if that handler is a Function. The nested prototype class registers the accessors and
 * methods on the shared XML prototype, and IXmlNodeSource hands the document to code that works on
 * nodes.
 */
using am = WebAlvetor.ABCpdf14.am;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;
partial class SwfData {
	public partial class SwfXML : Object, IXmlNodeSource {
		System.Xml.XmlDocument __xmlDocument = null;
		string __xmlDecl = null;
		string __docTypeDecl = null;
		bool __ignoreWhite = false;
		bool __loaded = false;
		int __bytesLoaded = 0;
		/// <summary>
		/// Starts as Success before any parse; ParseXML overwrites it with Success, OutOfMemory or
		/// ParseFailed.
		/// </summary>
		XmlStatus __status = XmlStatus.Success;

		protected SwfXML(ConstructInfoT info, Object prototype, Function constructor) : base(info, prototype, constructor) {
		}

		public SwfXML(GlobalObject global, System.Xml.XmlDocument doc) : base(global.ConstructInfo, global.SwfXMLPrototype, global.SwfXMLConstructor) {
			// The document keeps whitespace by default; ParseXML changes this setting only for the
			// duration of one LoadXml.
			doc.PreserveWhitespace = true;
			__xmlDocument = doc;
		}

		public SwfXML(GlobalObject global) : this(global, new System.Xml.XmlDocument()) {
		}

		public static SwfXML NewSwfXMLPrototype(ConstructInfoT info, Function funcPrototype, SwfXMLNode xmlNodePrototype) {
			return new SwfXMLPrototype(info, funcPrototype, xmlNodePrototype);
		}

		System.Xml.XmlNode IXmlNodeSource.GetXmlNode() {
			return __xmlDocument;
		}

		/// <summary>
		/// Returns the SwfXML behind a script object through the generic native-object lookup.
		/// </summary>
		public static SwfXML GetNativeObject(Object obj) {
			return SwfData.Object.GetNativeObject<SwfXML>(obj);
		}

		public SwfData ParseXML(SwfContext context, ref CallArgs args, bool ignoreUndefined) {
			SwfData error, value;
			// With no argument and ignoreUndefined set, the method returns null and leaves the
			// status, byte count and loaded flag untouched. Otherwise a missing argument counts as
			// a failed parse of zero bytes.
			if (args.Length <= 0) {
				if (ignoreUndefined)
					return null;

				__status = XmlStatus.ParseFailed;
				__bytesLoaded = 0;

			} else {
				error = args.Get(context, 0, out value);
				if (error != null)
					return error;

				// An explicit undefined is treated like a missing argument only when
				// ignoreUndefined is set; otherwise it is converted to a string and parsed.
				if (ignoreUndefined && value == Undefined.Instance)
					return null;

				string text;
				error = value._ToString(context, out text);
				if (error != null)
					return error;

				// The previous whitespace setting is saved so that the finally block restores it
				// whether LoadXml succeeds or throws.
				bool preserveWhitespace = __xmlDocument.PreserveWhitespace;
				try {
					__xmlDocument.PreserveWhitespace = !__ignoreWhite;
					__xmlDocument.LoadXml(text);
					__status = XmlStatus.Success;
				} catch (System.OutOfMemoryException) {
					__status = XmlStatus.OutOfMemory;
				} catch {
					__status = XmlStatus.ParseFailed;
				} finally {
					__xmlDocument.PreserveWhitespace = preserveWhitespace;
				}

				// The byte count is set even when parsing failed. With a system char size of 2, a
				// 10-character string gives 20.
				__bytesLoaded = text.Length * System.Runtime.InteropServices.Marshal.SystemDefaultCharSize;
			}

			// Set on every path that reaches this point, whether the parse succeeded or not.
			__loaded = true;

			Object onLoadThis;
			error = Get(context, this, am.bkj(1512678415), out value, out onLoadThis);
			if (error != null)
				return error;

			Function onLoad = value as Function;
			// A missing or non-function handler ends the call with null, so no handler result is
			// pushed.
			if (onLoad == null)
				return null; // no OnLoad handler

			// The handler receives one boolean argument, which is true only when the status is
			// Success.
			var onLoadArgs = new CallArgs(new Invocation(onLoadThis.Prototype, this), new InternalArguments(new SwfData[] { Boolean.From(__status == XmlStatus.Success) }, 0));
			error = onLoad.Call(context, ref onLoadArgs);
			if (!context.ErrorIsNullOrSilent(error))
				return error;

			// After a non-fatal handler call, PopDiscard removes the handler's result. A non-null
			// value from PopDiscard is returned in place of the handler's null or silent error.
			return context.PopDiscard() ?? error; // <- this.onLoad(Boolean.From(status == XmlStatus.Success))
		}

		internal sealed partial class SwfXMLPrototype : SwfXML { // -> protype of swfxml instanced by swf actionscript
			/// <summary>
			/// Getter-only members pass a null setter and use ExternGetter, while members with both
			/// accessors use ExternStatic. Methods are DelegateFunctions registered as
			/// ExternConstructorReadOnly, each with its given length.
			/// </summary>
			public SwfXMLPrototype(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, prototype, null) {
				AddProperty(am.bkj(1512678564), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_onData_Get), new Function.CallMethod(_onData_Set)), PropertyAttributes.ExternStatic);
				AddProperty(am.bkj(1512678538), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_onLoad_Get), new Function.CallMethod(_onLoad_Set)), PropertyAttributes.ExternStatic);
				AddProperty(am.bkj(1512678552), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_status_Get), null), PropertyAttributes.ExternGetter);
				AddProperty(am.bkj(1512678549), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_loaded_Get), null), PropertyAttributes.ExternGetter);
				AddProperty(am.bkj(1512678502), new SwfMemberData.Property(info, funcPrototype, new Function.CallMethod(_xmlDecl_Get), new Function.CallMethod(_xmlDecl_Set)), PropertyAttributes.ExternStatic);
				AddProperty(am.bkj(1512678512), new Function.DelegateFunction(info, funcPrototype, __close, 1), FunctionAttributes.ExternConstructorReadOnly);
				AddProperty(am.bkj(1512678468), new Function.DelegateFunction(info, funcPrototype, __load, 1), FunctionAttributes.ExternConstructorReadOnly);
				AddProperty(am.bkj(1512680617), new Function.DelegateFunction(info, funcPrototype, __send, 0), FunctionAttributes.ExternConstructorReadOnly);
				AddProperty(am.bkj(1512680645), new Function.DelegateFunction(info, funcPrototype, __sendAndLoad, 0), FunctionAttributes.ExternConstructorReadOnly);
				AddProperty(am.bkj(1512776669), new Function.DelegateFunction(info, funcPrototype, __createElement, 1), FunctionAttributes.ExternConstructorReadOnly);
				AddProperty(am.bkj(1512678441), new Function.DelegateFunction(info, funcPrototype, __createTextNode, 1), FunctionAttributes.ExternConstructorReadOnly);
			}
		}
	}
}
