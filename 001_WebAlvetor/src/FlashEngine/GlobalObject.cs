/*
 * Builds the script engine's global scope for one movie. The constructor creates each built-in
 * prototype and the constructor function for it. It then registers those constructors, the nested
 * flash.geom, flash.filters and flash.display package objects, constant values and global
 * functions as properties that are flagged DontEnum, DontDelete and ReadOnly. The movie's
 * VersionDependency is kept so later calls follow version-specific rules: identifier comparison,
 * the undefined string and number, and whether errors become real error objects. The New*Error
 * helpers either build an error object or push undefined and fall back to SilentError. Private
 * delegate methods implement eval, getVersion, addProperty and the timer-clearing globals, and
 * each pushes its result onto the calling context.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	abstract partial class SwfData
	{
		public sealed partial class GlobalObject : Object
		{
			/// <summary>
			/// Read after construction by ConstructInfo, UndefinedString, UndefinedDouble and every
			/// New*Error helper, so all of them follow the same movie's version rules.
			/// </summary>
			private VersionDependency	versionDependency;

			/// <summary>
			/// Shared fallback value returned by the error helpers when exceptions are unsupported
			/// and either no context is given or PushUndefined returns null.
			/// </summary>
			public readonly SwfSilentError		SilentError;

			/// <summary>
			/// Each prototype is created once in the constructor and is readonly afterwards, so
			/// every object of a built-in type created later links to the same prototype instance.
			/// </summary>
			public readonly Object				ObjectPrototype;
			public readonly Function			FunctionPrototype;
			public readonly SwfData.Array				ArrayPrototype;
			public readonly BooleanObject		BooleanPrototype;
			public readonly NumberObject		NumberPrototype;
			public readonly StringObject		StringPrototype;
			public readonly SwfData.Date				DatePrototype;
			public readonly SwfError			SwfErrorPrototype;
			public readonly MovieClip			MovieClipPrototype;
			public readonly Button				ButtonPrototype;
			public readonly TextField_StyleSheet	TextField_StyleSheetPrototype;
			public readonly TextField			TextFieldPrototype;
			public readonly SwfColor			SwfColorPrototype;
			public readonly SwfData.TextFormat			TextFormatPrototype;
			public readonly SwfXMLNode			SwfXMLNodePrototype;
			public readonly SwfXML				SwfXMLPrototype;
			public readonly Flash_Geom_Point			Flash_Geom_PointPrototype;
			public readonly Flash_Geom_Rectangle		Flash_Geom_RectanglePrototype;
			public readonly Flash_Geom_Matrix			Flash_Geom_MatrixPrototype;
			public readonly Flash_Geom_ColorTransform	Flash_Geom_ColorTransformPrototype;
			public readonly Flash_Filters_BitmapFilter	Flash_Filters_BitmapFilterPrototype;
			public readonly Flash_Filters_BlurFilter	Flash_Filters_BlurFilterPrototype;
			public readonly Flash_Filters_DropShadowFilter	Flash_Filters_DropShadowFilterPrototype;
			public readonly Flash_Filters_GlowFilter	Flash_Filters_GlowFilterPrototype;
			public readonly Flash_Filters_BevelFilter	Flash_Filters_BevelFilterPrototype;
			public readonly Flash_Display_BitmapData		Flash_Display_BitmapDataPrototype;

			/// <summary>
			/// Constructor functions paired with the prototypes above; most of them are also
			/// published as global properties, under the script names given in the constructor.
			/// </summary>
			public readonly Function			ObjectConstructor;
			public readonly Function			FunctionConstructor;
			public readonly Function			ArrayConstructor;
			public readonly Function			BooleanConstructor;
			public readonly Function			NumberConstructor;
			public readonly Function			StringConstructor;
			public readonly Function			DateConstructor;
			public readonly Function			SwfErrorConstructor;
			public readonly Function			MovieClipConstructor;
			public readonly Function			ButtonConstructor;
			public readonly Function			TextField_StyleSheetConstructor;
			public readonly Function			TextFieldConstructor;
			public readonly Function			SwfColorConstructor;
			public readonly Function			TextFormatConstructor;
			public readonly Function			SwfXMLNodeConstructor;
			public readonly Function			SwfXMLConstructor;
			/// <summary>
			/// Unlike the other constructor fields this is typed Stage, and it is built from this
			/// object and the movie rather than from a prototype.
			/// </summary>
			public readonly Stage				StageConstructor;
			public readonly Function			Flash_Geom_PointConstructor;
			public readonly Function			Flash_Geom_RectangleConstructor;
			public readonly Function			Flash_Geom_MatrixConstructor;
			public readonly Function			Flash_Geom_ColorTransformConstructor;
			public readonly Function			Flash_Filters_BitmapFilterContructor;
			public readonly Function			Flash_Filters_BlurFilterConstructor;
			public readonly Function			Flash_Filters_DropShadowFilterConstructor;
			public readonly Function			Flash_Filters_GlowFilterConstructor;
			public readonly Function			Flash_Filters_BevelFilterConstructor;
			public readonly Function			Flash_Display_BitmapDataConstructor;

			/// <summary>
			/// The base call builds its own ConstructInfoT straight from the movie, because the
			/// ConstructInfo property reads versionDependency, which is not assigned until the body
			/// runs.
			/// </summary>
			public GlobalObject(SwfMovie movie) : base(new ConstructInfoT(movie.VersionDependency.IdentifierComparer))
			{
				// Combined flags for every property registered below, so scripts cannot list,
				// delete or overwrite them.
				const PropertyAttributes	BUILTIN = PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly;

				// Must come before the ConstructInfo read below and before any helper use, since
				// those read this field.
				versionDependency = movie.VersionDependency;
				SilentError = new SwfSilentError(this);

				// ConstructInfo returns a new instance on every get, so it is read once here and
				// the same instance is shared by all the prototypes and constructors built below.
				ConstructInfoT				ci = ConstructInfo;

				// The order is required: the Object prototype is created bare, the Function
				// prototype needs it as its parent, and only then can the Object prototype be
				// finished with a link back to the Function prototype.
				ObjectPrototype = Object.NewObjectPrototype(ci);
				FunctionPrototype = Function.NewFunctionPrototype(ci, ObjectPrototype);
				ObjectPrototype.InitializeObjectPrototype(ci, FunctionPrototype);
				// From here each prototype takes the Function prototype plus its parent prototype,
				// which is the Object prototype unless stated otherwise.
				ArrayPrototype = SwfData.Array.NewArrayPrototype(ci, FunctionPrototype, ObjectPrototype);
				BooleanPrototype = BooleanObject.NewBooleanPrototype(ci, FunctionPrototype, ObjectPrototype);
				NumberPrototype = NumberObject.NewNumberPrototype(ci, FunctionPrototype, ObjectPrototype);
				StringPrototype = StringObject.NewStringPrototype(ci, FunctionPrototype, ObjectPrototype);
				DatePrototype = SwfData.Date.NewDatePrototype(ci, FunctionPrototype, ObjectPrototype);
				SwfErrorPrototype = SwfError.NewSwfErrorPrototype(ci, FunctionPrototype, ObjectPrototype);
				MovieClipPrototype = MovieClip.NewMovieClipPrototype(ci, FunctionPrototype, ObjectPrototype);
				ButtonPrototype = Button.NewButtonPrototype(ci, FunctionPrototype, ObjectPrototype);
				TextField_StyleSheetPrototype = TextField_StyleSheet.NewStyleSheetPrototype(ci, FunctionPrototype, ObjectPrototype);
				TextFieldPrototype = TextField.NewTextFieldPrototype(ci, FunctionPrototype, ObjectPrototype);
				SwfColorPrototype = SwfColor.NewSwfColorPrototype(ci, FunctionPrototype, ObjectPrototype);
				TextFormatPrototype = SwfData.TextFormat.NewTextFormatPrototype(ci, FunctionPrototype, ObjectPrototype);
				SwfXMLNodePrototype = SwfXMLNode.NewSwfXMLNodePrototype(ci, FunctionPrototype, ObjectPrototype);
				// The XML prototype's parent is the XMLNode prototype, so it has to be built after
				// it.
				SwfXMLPrototype = SwfXML.NewSwfXMLPrototype(ci, FunctionPrototype, SwfXMLNodePrototype);
				Flash_Geom_PointPrototype = Flash_Geom_Point.NewPointPrototype(ci, FunctionPrototype, ObjectPrototype);
				Flash_Geom_RectanglePrototype = Flash_Geom_Rectangle.NewRectanglePrototype(ci, FunctionPrototype, ObjectPrototype);
				Flash_Geom_MatrixPrototype = Flash_Geom_Matrix.NewMatrixPrototype(ci, FunctionPrototype, ObjectPrototype);
				Flash_Geom_ColorTransformPrototype = Flash_Geom_ColorTransform.NewColorTransformPrototype(ci, FunctionPrototype, ObjectPrototype);
				Flash_Filters_BitmapFilterPrototype = Flash_Filters_BitmapFilter.NewBitmapFilterPrototype(ci, FunctionPrototype, ObjectPrototype);
				// The four concrete filter prototypes chain to the BitmapFilter prototype built
				// just above instead of the Object prototype.
				Flash_Filters_BlurFilterPrototype = Flash_Filters_BlurFilter.NewBlurFilterPrototype(ci, FunctionPrototype, Flash_Filters_BitmapFilterPrototype);
				Flash_Filters_DropShadowFilterPrototype = Flash_Filters_DropShadowFilter.NewDropShadowFilterPrototype(ci, FunctionPrototype, Flash_Filters_BitmapFilterPrototype);
				Flash_Filters_GlowFilterPrototype = Flash_Filters_GlowFilter.NewGlowFilterPrototype(ci, FunctionPrototype, Flash_Filters_BitmapFilterPrototype);
				Flash_Filters_BevelFilterPrototype = Flash_Filters_BevelFilter.NewBevelFilterPrototype(ci, FunctionPrototype, Flash_Filters_BitmapFilterPrototype);
				Flash_Display_BitmapDataPrototype = Flash_Display_BitmapData.NewBitmapDataPrototype(ci, FunctionPrototype, ObjectPrototype);
				
				// Each constructor is stored in its field and registered under its script name in
				// one expression, and it receives its matching prototype.
				AddProperty("Function", FunctionConstructor = new GlobalObject.ExternalInterface(ci, FunctionPrototype), BUILTIN);
				AddProperty("Object", ObjectConstructor = new GlobalObject.Date_AbsoluteTime(ci, FunctionPrototype, ObjectPrototype), BUILTIN);
				AddProperty("Array", ArrayConstructor = new GlobalObject.Array(ci, FunctionPrototype, ArrayPrototype), BUILTIN);
				AddProperty("Boolean", BooleanConstructor = new GlobalObject.BooleanConstructorFunction(ci, FunctionPrototype, BooleanPrototype), BUILTIN);
				AddProperty("Number", NumberConstructor = new GlobalObject.NumberConstructorFunction(ci, FunctionPrototype, NumberPrototype), BUILTIN);
				AddProperty("String", StringConstructor = new GlobalObject.String(ci, FunctionPrototype, StringPrototype), BUILTIN);
				AddProperty("Date", DateConstructor = new GlobalObject.Date(ci, FunctionPrototype, DatePrototype), BUILTIN);

				AddProperty("SwfError", SwfErrorConstructor = new GlobalObject.ErrorConstructorFunction(ci, FunctionPrototype, SwfErrorPrototype), BUILTIN);
				AddProperty("MovieClip", MovieClipConstructor = new GlobalObject.MovieClipConstructorFunction(ci, FunctionPrototype, MovieClipPrototype), BUILTIN);
				AddProperty("Button", ButtonConstructor = new GlobalObject.ButtonConstructorFunction(ci, FunctionPrototype, ButtonPrototype), BUILTIN);
				// The style sheet constructor is not registered as a global; it is reachable only
				// through the TextField constructor, which receives it as an extra argument.
				TextField_StyleSheetConstructor = new GlobalObject.StyleSheet(ci, FunctionPrototype, TextField_StyleSheetPrototype);
				AddProperty("TextField", TextFieldConstructor = new GlobalObject.TextFieldConstructorFunction(ci, FunctionPrototype, TextFieldPrototype, TextField_StyleSheetConstructor), BUILTIN);
				AddProperty("Color", SwfColorConstructor = new GlobalObject.Color(ci, FunctionPrototype, SwfColorPrototype), BUILTIN);
				AddProperty("TextFormat", TextFormatConstructor = new GlobalObject.TextFormat(ci, FunctionPrototype, TextFormatPrototype), BUILTIN);
				AddProperty("XMLNode", SwfXMLNodeConstructor = new GlobalObject.XMLNodeConstructorFunction(ci, FunctionPrototype, SwfXMLNodePrototype), BUILTIN);
				AddProperty("XML", SwfXMLConstructor = new GlobalObject.SharedObject(ci, FunctionPrototype, SwfXMLPrototype), BUILTIN);
				// Math, Stage and System are built from this object itself; Stage also takes the
				// movie, and System takes the movie's version.
				AddProperty("Math", new SwfMath(this), BUILTIN);
				AddProperty("Stage", StageConstructor = new Stage(this, movie), BUILTIN);
				AddProperty("System", new SwfSystem(this, movie.Version), BUILTIN);

				// Package objects are plain Objects nested as flash, then flash.geom,
				// flash.filters and flash.display, and each holds its constructors under the same
				// BUILTIN flags.
				Object flash_Geom, flash_Filters, flash_Display;
				Object flash_Pkg = new Object(this);
				AddProperty("flash", flash_Pkg, BUILTIN);
				
				flash_Geom = new Object(this);
				flash_Pkg.AddProperty("geom", flash_Geom, BUILTIN);
				flash_Geom.AddProperty("Point", Flash_Geom_PointConstructor = new GlobalObject.Point(ci, FunctionPrototype, Flash_Geom_PointPrototype), BUILTIN);
				flash_Geom.AddProperty("Rectangle", Flash_Geom_RectangleConstructor = new GlobalObject.RectangleConstructorFunction(ci, FunctionPrototype, Flash_Geom_RectanglePrototype), BUILTIN);
				flash_Geom.AddProperty("Matrix", Flash_Geom_MatrixConstructor = new GlobalObject.Matrix(ci, FunctionPrototype, Flash_Geom_MatrixPrototype), BUILTIN);
				flash_Geom.AddProperty("ColorTransform", Flash_Geom_ColorTransformConstructor = new GlobalObject.ColorTransform(ci, FunctionPrototype, Flash_Geom_ColorTransformPrototype), BUILTIN);

				flash_Filters = new Object(this);
				flash_Pkg.AddProperty("filters", flash_Filters, BUILTIN);
				flash_Filters.AddProperty("BitmapFilter", Flash_Filters_BitmapFilterContructor = new BitmapFilterConstructorFunction(ci, FunctionPrototype, Flash_Filters_BitmapFilterPrototype), BUILTIN);
				flash_Filters.AddProperty("BlurFilter", Flash_Filters_BlurFilterConstructor = new ColorMatrixFilter(ci, FunctionPrototype, Flash_Filters_BlurFilterPrototype), BUILTIN);
				flash_Filters.AddProperty("DropShadowFilter", Flash_Filters_DropShadowFilterConstructor = new DropShadowFilterConstructorFunction(ci, FunctionPrototype, Flash_Filters_DropShadowFilterPrototype), BUILTIN);
				flash_Filters.AddProperty("GlowFilter", Flash_Filters_GlowFilterConstructor = new GlowFilterConstructorFunction(ci, FunctionPrototype, Flash_Filters_GlowFilterPrototype), BUILTIN);
				flash_Filters.AddProperty("BevelFilter", Flash_Filters_BevelFilterConstructor = new BevelFilter(ci, FunctionPrototype, Flash_Filters_BevelFilterPrototype), BUILTIN);

				flash_Display = new Object(this);
				flash_Pkg.AddProperty("display", flash_Display, BUILTIN);
				flash_Display.AddProperty("BitmapData", Flash_Display_BitmapDataConstructor = new BitmapData(ci, FunctionPrototype, Flash_Display_BitmapDataPrototype), BUILTIN);

				// The global object registers itself under _global, so scripts can reach the
				// global scope as an ordinary property.
				AddProperty("_global", this, BUILTIN);

				// Constants are stored as read-only global properties, so a script assignment such
				// as NaN = 1 cannot replace them.
				AddProperty("NaN", Double.NaN, BUILTIN);
				AddProperty("Infinity", Double.PositiveInfinity, BUILTIN);
				AddProperty("-Infinity",  Double.NegativeInfinity, BUILTIN);
				AddProperty("undefined", Undefined.Instance, BUILTIN);
				AddProperty("false", Boolean.From(false), BUILTIN);
				AddProperty("true", Boolean.From(true), BUILTIN);
				AddProperty("null", Null.Instance, BUILTIN);

				AddProperty("$version", new SwfData.String("WIN 7,0,19,0"), BUILTIN);
				// eval is registered through SwfMemberData.Property, not DelegateFunction, with
				// __Eval and a null second handler.
				AddProperty("eval", new SwfMemberData.Property(ci, FunctionPrototype, __Eval, null), BUILTIN);
				AddProperty("getVersion", new Function.DelegateFunction(ci, FunctionPrototype, __GetVersion, 0), BUILTIN);
				AddProperty("addProperty", new Function.DelegateFunction(ci, FunctionPrototype, __AddProperty, 4), BUILTIN);
				AddProperty("escape", new Function.DelegateFunction(ci, FunctionPrototype, EscapeC, 0), BUILTIN);
				AddProperty("clearInterval", new Function.DelegateFunction(ci, FunctionPrototype, __ClearInterval, 1), BUILTIN);
				AddProperty("clearTimeout", new Function.DelegateFunction(ci, FunctionPrototype, __ClearTimeout, 1), BUILTIN);
				AddProperty("setInterval", new Function.DelegateFunction(ci, FunctionPrototype, __SetInterval, 3), BUILTIN);
				AddProperty("setTimeout", new Function.DelegateFunction(ci, FunctionPrototype, __SetTimeout, 3), BUILTIN);
				AddProperty("getTimer", new Function.DelegateFunction(ci, FunctionPrototype, __GetTimer, 0), BUILTIN);
				AddProperty("updateAfterEvent", new Function.DelegateFunction(ci, FunctionPrototype, __UpdateAfterEvent, 0), BUILTIN);
				AddProperty("unescape", new Function.DelegateFunction(ci, FunctionPrototype, UnescapeD, 1), BUILTIN);
				AddProperty("trace", new Function.DelegateFunction(ci, FunctionPrototype, __Trace, 1), BUILTIN);
				AddProperty("parseInt", new Function.DelegateFunction(ci, FunctionPrototype, ParseIntC, 2), BUILTIN);
				AddProperty("parseFloat", new Function.DelegateFunction(ci, FunctionPrototype, ParseFloatC, 1), BUILTIN);
				AddProperty("isNaN", new Function.DelegateFunction(ci, FunctionPrototype, IsNaNC, 1), BUILTIN);
				AddProperty("isFinite", new Function.DelegateFunction(ci, FunctionPrototype, UnescapeC, 1), BUILTIN);
			}

			/// <summary>
			/// Builds a fresh ConstructInfoT from the current identifier comparer on each access
			/// instead of caching one.
			/// </summary>
			public ConstructInfoT ConstructInfo
			{
				get { return new ConstructInfoT(versionDependency.IdentifierComparer); }
			}


			/// <summary>
			/// Both values come from the version rules, so what undefined turns into as a string or
			/// a number depends on the movie's version.
			/// </summary>
			public string UndefinedString { get { return versionDependency.UndefinedString; } }

			public double UndefinedDouble { get { return versionDependency.UndefinedDouble; } }

			/// <summary>
			/// Every New*Error helper follows this pattern: with exception support it returns a new
			/// error object; otherwise a null context yields SilentError, and a non-null context
			/// pushes undefined and returns what PushUndefined returned, or SilentError if that was
			/// null.
			/// </summary>
			public SwfData NewSyntaxError(SwfContext context, string message)
			{
				if (versionDependency.SupportsException)
					return new SwfSyntaxError(this, message);
				return context == null ? SilentError : context.PushUndefined() ?? SilentError;
			}

			public SwfData NewTypeError(SwfContext context, string message)
			{
				if (versionDependency.SupportsException)
					return new SwfTypeError(this, message);
				return context == null ? SilentError : context.PushUndefined() ?? SilentError;
			}

			public SwfData NewRangeError(SwfContext context, string message)
			{
				if (versionDependency.SupportsException)
					return new SwfRangeError(this, message);
				return context == null ? SilentError : context.PushUndefined() ?? SilentError;
			}

			public SwfData NewReferenceError(SwfContext context, string message)
			{
				if (versionDependency.SupportsException)
					return new SwfReferenceError(this, message);
				return context == null ? SilentError : context.PushUndefined() ?? SilentError;
			}

			/// <summary>
			/// Uses the action's ActionType name, obtained through ToString, as the error message.
			/// </summary>
			public SwfData NewNotImplementedError(SwfContext context, SwfAction action)
			{
				return NewNotImplementedError(context, action.ActionType.ToString());
			}

			private SwfData NewNotImplementedError(SwfContext context, string message)
			{
				if (versionDependency.SupportsException)
					return new SwfNotImplementedError(this, message);
				return context == null ? SilentError : context.PushUndefined() ?? SilentError;
			}

			public SwfData NewRunTimeError(SwfContext context, string message)
			{
				if (versionDependency.SupportsException)
					return new SwfRunTimeError(this, message);
				return context == null ? SilentError : context.PushUndefined() ?? SilentError;
			}


			/// <summary>
			/// Ignores its arguments and pushes the root sprite's ActionObject; it pushes undefined
			/// if there is no root sprite or that sprite has no action object.
			/// </summary>
			private SwfData __Eval(SwfContext context, ref CallArgs callArgs)
			{
				SwfSprite				clip = context.RootSprite;
				Object					who = clip == null ? null : clip.ActionObject;

				if (who == null)
					return context.PushUndefined();
				return context.Push(who);
			}

			/// <summary>
			/// Pushes SwfData.String.Version whatever arguments are passed.
			/// </summary>
			private SwfData __GetVersion(SwfContext context, ref CallArgs callArgs) { return context.Push(SwfData.String.Version); }

			/// <summary>
			/// Arguments are the target object, a comma-separated name list or null, a bit mask of
			/// flags to set, and an optional mask of flags to clear; with fewer than three
			/// arguments nothing changes and undefined is pushed.
			/// </summary>
			private SwfData __AddProperty(SwfContext context, ref CallArgs callArgs)
			{
				uint				argumentCount = callArgs.Length;
				SwfData				value;
				SwfData				controller;
				Object.PropertyAttributes	attributes1;
				int					value_int;
				Object.PropertyAttributes	attributes2;

				if (argumentCount < 3)
					return context.PushUndefined();

				// Get returns a non-null value only when reading the argument failed, and delivers
				// the argument itself through controller; failures go through
				// PushUndefinedIfSilent.
				value = callArgs.Get(context, 0, out controller);
				if (value != null)
					return context.PushUndefinedIfSilent(value);
				// A target that is not an Object is ignored silently and undefined is pushed.
				Object				name_object = controller as Object;
				if (name_object == null)
					return context.PushUndefined();

				value = callArgs.Get(context, 1, out controller);
				if (value != null)
					return context.PushUndefinedIfSilent(value);
				string[]				head = null;
				// A null name argument leaves head null, and that null is passed on unchanged to
				// SetOwnPropertyAttributes.
				if (controller != Null.Instance)
				{
					// A failure from converting the names to a string is returned as it is.
					value = controller._ToString(context, out var head_string);
					if (value != null)
						return value;
					// Splitting does no trimming, so "a,b" gives the two names a and b, while "a,
					// b" gives a and " b" with a leading space.
					head = head_string.Split(',');
				}

				value_int = 0;
				// The ?? operator runs the integer conversion only when reading the argument
				// succeeded; the conversion's own result, null on success, then becomes value.
				value = callArgs.Get(context, 2, out controller) ?? controller.ToInt32(context, out value_int);
				if (value != null)
					return context.PushUndefinedIfSilent(value);
				// Mask bits map 1 to DontEnum, 2 to DontDelete and 4 to ReadOnly, and higher bits
				// are ignored; for example 5 sets DontEnum and ReadOnly.
				attributes2 = 0;
				if ((value_int & 0x00000001) != 0) attributes2 = Object.PropertyAttributes.DontEnum;
				if ((value_int & 0x00000002) != 0) attributes2 |= Object.PropertyAttributes.DontDelete;
				if ((value_int & 0x00000004) != 0) attributes2 |= Object.PropertyAttributes.ReadOnly;
				// Without a fourth argument the second mask stays 0.
				attributes1 = 0;
				if (argumentCount > 3)
				{
					value = callArgs.Get(context, 3, out controller) ?? controller.ToInt32(context, out value_int);
					if (value != null)
						return context.PushUndefinedIfSilent(value);
					// The second mask starts from Fixed, and each set bit removes the matching
					// flag from it; for example 2 gives Fixed without DontDelete.
					attributes1 = Object.PropertyAttributes.Fixed;
					if ((value_int & 0x00000001) != 0) attributes1 &= ~Object.PropertyAttributes.DontEnum;
					if ((value_int & 0x00000002) != 0) attributes1 &= ~Object.PropertyAttributes.DontDelete;
					if ((value_int & 0x00000004) != 0) attributes1 &= ~Object.PropertyAttributes.ReadOnly;
				}
				// Applies the names, the flags to set and the second mask to the target object's
				// own properties.
				name_object.SetOwnPropertyAttributes(head, attributes2, attributes1);

				return context.PushUndefined();
			}

			private SwfData __Escape(SwfContext context, ref CallArgs callArgs) { return context.PushUndefined(); }

			/// <summary>
			/// These four wrappers only choose the isTimeout flag: true for the timeout functions
			/// and false for the interval functions.
			/// </summary>
			private SwfData __ClearInterval(SwfContext context, ref CallArgs callArgs) { return __ClearTimer(false, context, ref callArgs); }

			private SwfData __ClearTimeout(SwfContext context, ref CallArgs callArgs) { return __ClearTimer(true, context, ref callArgs); }

			private SwfData __SetInterval(SwfContext context, ref CallArgs callArgs) { return SetTimeout(false, context, ref callArgs); }

			private SwfData __SetTimeout(SwfContext context, ref CallArgs callArgs) { return SetTimeout(true, context, ref callArgs); }

			/// <summary>
			/// Converts the first argument to an integer id, which stays 0 if the conversion leaves
			/// it unset, and asks the machine to remove that timer of the given kind; undefined is
			/// pushed both with no arguments and after removal.
			/// </summary>
			private SwfData __ClearTimer(bool isTimeout, SwfContext context, ref CallArgs callArgs)
			{
				if (callArgs.Length <= 0)
					return context.PushUndefined();

				SwfData				value, controller;

				int id = 0;
				value = callArgs.Get(context, 0, out controller) ?? controller.ToInt32(context, out id);
				if (value != null)
					return context.PushUndefinedIfSilent(value);

				context.Machine.RemoveTimer(id, isTimeout);

				return context.PushUndefined();
			}
		}
	}
}
