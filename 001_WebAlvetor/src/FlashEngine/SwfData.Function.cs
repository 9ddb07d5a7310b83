/*
 * Models callable script values for the Flash runtime: an abstract Function base, a placeholder
 * prototype function, functions built from the two define-function actions, functions backed by a
 * host delegate, and a wrapper used as a super object. Interpreter calls pop an argument count and
 * then the arguments off the context stack into InternalArguments. They wrap those with the
 * receiver and super prototype in CallArgs and dispatch to the CallArgs overload that each
 * subclass implements. A null return means a step succeeded; a non-null SwfData from the context
 * is passed back up. Results travel through out parameters or the context stack.
 */
using am = WebAlvetor.ABCpdf14.am;
using System;


using System.Collections.Generic;
using System.Globalization;


using WebAlvetor.FlashEngine.Execution;

#pragma warning disable 0649

namespace WebAlvetor.FlashEngine {

	internal abstract partial class SwfData : SwfFreeData {

		public abstract partial class Function : SwfData.Object {

			/// <summary>
			/// Shared length values for 0 through 3 so constructors reuse them; for example length
			/// 2 uses CachedLengths[2], while 5 or any negative length gets a new Int32.
			/// </summary>
			private static readonly SwfData.Int32[] CachedLengths = new SwfData.Int32[] {
				SwfData.Int32.Zero,
				new SwfData.Int32(1),
				new SwfData.Int32(2),
				new SwfData.Int32(3)
			};

			/// <summary>
			/// The result is a placeholder function whose own prototype is objectPrototype; calling
			/// it yields undefined and constructing it fails.
			/// </summary>
			public static Function NewFunctionPrototype(ConstructInfoT info, Object objectPrototype) {
				return new PrototypeFunction(info, objectPrototype);
			}

			public override string Class {
				get {
					return am.bkj(1513017025);
				}
			}

			/// <summary>
			/// Pops a count and then that many values, dropping them. The count must be a whole
			/// number from 0 to 4294967295: 2.5 truncates to 2, which differs from 2.5, so it gives
			/// a range error, as does -1. A silent error while popping does not stop the loop; any
			/// other error is returned at once.
			/// </summary>
			public static SwfData DiscardArguments(SwfContext context) {
				double countValue;
				SwfData swfData = context.PopDouble(out countValue);
				if(swfData != null) {
					return swfData;
				}
				uint count;
				// The cast and assignment run only after both range checks pass, because ||
				// short-circuits, so the uint conversion never sees an out-of-range value.
				if(countValue < 0 || countValue > 4294967295L || (count = (uint) Math.Truncate(countValue)) != countValue) {
					return context.NewRangeErrorInInit(false, am.bkj(1512685032));
				}
				for(uint index = 0; index < count; index += 1) {
					swfData = context.PopDiscard();
					if(!context.ErrorIsNullOrSilent(swfData)) {
						return swfData;
					}
				}
				return null;
			}

			/// <summary>
			/// Validates the count exactly as DiscardArguments does, then pops values in order, so
			/// the first value popped becomes argument 0. Whenever a non-null value is returned,
			/// outArgs is set to null.
			/// </summary>
			protected SwfData PopInternalArguments(SwfContext context, out InternalArguments outArgs) {
				SwfData swfData = context.PopDouble(out double countValue);
				if(swfData != null) {
					outArgs = null;
					return swfData;
				}
				uint count;
				if(countValue < 0 || countValue > 4294967295L || (count = (uint) Math.Truncate(countValue)) != countValue) {
					outArgs = null;
					return context.NewRangeErrorInInit(false, am.bkj(1512685032));
				}
				// Arrays are indexed by int, so at most int.MaxValue values go into the plain
				// array. A count of 3 gives directCount 3 and the fast path; 3000000000 gives
				// 2147483647 direct values, and the rest go to an overflow array.
				uint directCount = Math.Min(count, 2147483647U);
				SwfData[] values = new SwfData[directCount];
				for(uint index = 0; index < directCount; index += 1) {
					swfData = context.Pop(out values[(int) index]);
					if(swfData != null) {
						outArgs = null;
						return swfData;
					}
				}
				// This holds whenever count fits in an int, so the overflow array is needed only
				// for counts above int.MaxValue.
				if(directCount >= count) {
					outArgs = new InternalArguments(values, 0);
					return null;
				}
				SwfData.Array overflow = new SwfData.Array(context.GlobalObject); 
				NumberFormatInfo invariantInfo = NumberFormatInfo.InvariantInfo;
				for(uint index = directCount; index < count; index += 1) {
					swfData = context.Pop(out SwfData value);
					if(swfData != null) {
						outArgs = null;
						return swfData;
					}
					// Overflow keys are decimal index strings formatted with the invariant
					// culture, so the key for a given index does not vary with the current
					// culture.
					overflow.SetProperty(index.ToString(invariantInfo), value);
				}
				// Length is set to the full count, so the overflow array reports the total
				// argument count and not just the entries stored in it.
				overflow.Length = count;
				outArgs = new InternalArguments(values, overflow, 0);
				return null;
			}

			/// <summary>
			/// Declared arity; the protected constructors also store it as a read-only property on
			/// the object.
			/// </summary>
			public abstract int Length { get; }

			/// <summary>
			/// Core entry points that every concrete subclass implements; the Invocation overloads
			/// below pop arguments from the stack and funnel into these.
			/// </summary>
			public abstract SwfData Call(Execution.SwfContext context, ref CallArgs args);
			public abstract SwfData New(Execution.SwfContext context, ref CallArgs args);

			/// <summary>
			/// Uses no super prototype and the context's default this object; the arguments still
			/// come off the stack through the virtual Invocation overload.
			/// </summary>
			public SwfData Call(Execution.SwfContext context) {
				var invocation = new Invocation(null, context.DefaultThisObject);
				return Call(context, ref invocation);
			}

			/// <summary>
			/// Virtual, so script-defined functions can skip building CallArgs and have
			/// Activation.Initialize work from the Invocation directly.
			/// </summary>
			public virtual SwfData Call(Execution.SwfContext context, ref Invocation invoke) {
				SwfData swfData = PopInternalArguments(context, out InternalArguments outArgs);
				if(swfData != null) {
					return swfData;
				}
				var args = new CallArgs(ref invoke, outArgs);
				return Call(context, ref args);
			}

			public virtual SwfData New(SwfContext context, ref Invocation invoke) {
				SwfData swfData = PopInternalArguments(context, out InternalArguments outArgs);
				if(swfData != null) {
					return swfData;
				}
				var args = new CallArgs(ref invoke, outArgs);
				return New(context, ref args);
			}

			/// <summary>
			/// For callers that already hold the arguments; nothing is popped from the stack, and
			/// the receiver is the context's default this object.
			/// </summary>
			public SwfData Call(Execution.SwfContext context, InternalArguments args) {
				var args2 = new CallArgs(new Invocation(null, context.DefaultThisObject), args);
				return Call(context, ref args2);
			}

			/// <summary>
			/// A primitive is never an instance, so the result is false with no error.
			/// </summary>
			public SwfData HasInstance(Execution.SwfContext context, SwfData v, out bool outV) {
				if(!(v is Object swfDataObj)) {
					outV = false;
					return null;
				}
				return HasInstance(context, swfDataObj, out outV);
			}

			/// <summary>
			/// Reads this function's prototype-slot property (the second one the constructors add),
			/// which must be an object or a TypeError results. It then walks obj's prototype chain.
			/// The result is true if a link equals that object or lists this function among its
			/// Interfaces. For obj -&gt; P1 -&gt; P2 -&gt; null, it tests P1, then P2, then returns
			/// false.
			/// </summary>
			public SwfData HasInstance(Execution.SwfContext context, Object obj, out bool outV) {
				SwfData swfData = Get(context, this, am.bkj(1512682396), out SwfData value, out Object directObj);
				if(swfData != null) {
					outV = false;
					return swfData;
				}
				Object swfDataObj = value as Object;
				if(swfDataObj == null) {
					outV = false;
					return context.NewTypeErrorIn(false, am.bkj(1512679486));
				}
				// The assignment runs before each test, so obj itself is never compared; only its
				// prototypes are.
				while((obj = obj.Prototype) != null) {
					if(obj == swfDataObj) {
						outV = true;
						return null;
					}
					Function[] interfaces = obj.Interfaces;
					if(interfaces != null) {
						for(int i = 0; i < interfaces.Length; i += 1) {
							if(interfaces[i] == this) {
								outV = true;
								return null;
							}
						}
					}
				}
				outV = false;
				return null;
			}

			/// <summary>
			/// Bypasses the property setup of the other constructors; SuperObject uses it.
			/// </summary>
			private Function(bool isSuperObject) : base(isSuperObject) {
			}

			/// <summary>
			/// Adds the read-only, non-enumerable, undeletable length property and a prototype slot
			/// that starts as Undefined and stays writable; ScopeFunction overwrites that slot.
			/// </summary>
			protected Function(ConstructInfoT info, Object prototype, Function constructor, int length) : base(info, prototype, constructor) {
				AddProperty(am.bkj(1512684888), (length >= 0 && length < CachedLengths.Length) ? CachedLengths[length] : new SwfData.Int32(length), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
				AddProperty(am.bkj(1512682396), SwfData.Undefined.Instance, PropertyAttributes.DontEnum | PropertyAttributes.DontDelete);
			}

			/// <summary>
			/// Builds a fresh object holding a non-enumerable back-reference to this function and
			/// installs it in the prototype slot. Here the slot is enumerable and writable but
			/// cannot be deleted.
			/// </summary>
			protected Function(GlobalObject global, int length) : base(global) {
				AddProperty(am.bkj(1512684888), (length >= 0 && length < CachedLengths.Length) ? CachedLengths[length] : new SwfData.Int32(length), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
				SwfData.Object prototypeObject = new SwfData.Object(global);
				prototypeObject.AddProperty(am.bkj(1512682348), this, PropertyAttributes.DontEnum);
				AddProperty(am.bkj(1512682396), prototypeObject, PropertyAttributes.DontDelete);
			}

			internal sealed partial class PrototypeFunction : Function {
				/// <summary>
				/// Installs two non-enumerable delegate functions, with lengths 2 and 1, whose
				/// prototype is this placeholder function itself.
				/// </summary>
				public PrototypeFunction(ConstructInfoT info, Object objectPrototype) : base(info, objectPrototype, null, 0) {
					base.AddProperty(am.bkj(1512679524), new DelegateFunction(info, this, qxc, 2), PropertyAttributes.DontEnum);
					base.AddProperty(am.bkj(1512679536), new DelegateFunction(info, this, qxd, 1), PropertyAttributes.DontEnum);
				}

				public override int Length {
					get {
						return 0;
					}
				}

				/// <summary>
				/// Calling the placeholder ignores its arguments and pushes undefined.
				/// </summary>
				public override SwfData Call(Execution.SwfContext context, ref CallArgs args) {
					return context.PushUndefined();
				}

				/// <summary>
				/// Constructing the placeholder always raises a TypeError.
				/// </summary>
				public override SwfData New(Execution.SwfContext context, ref CallArgs args) {
					return context.NewTypeErrorInNew(true, am.bkj(1512679503));
				}
			}

			/// <summary>
			/// Function produced by SwfDefineFunction2Action, whose body runs with a per-call
			/// register array.
			/// </summary>
			public sealed class Action2Function : ScopeFunction {
				private SwfDefineFunction2Action _defineAction;

				public Action2Function(SwfEnvironment env, GlobalObject global, SwfDefineFunction2Action action, Execution.SwfScopeChain chain, List<SwfAction> actionList, uint actionIndex)
					: base(env, global, action.Parameters.Length, chain, actionList, actionIndex) {
					this._defineAction = action;
				}

				public override int Length {
					get {
						return this._defineAction.Parameters.Length;
					}
				}

				public override ushort ActionCount {
					get {
						return this._defineAction.ActionCount;
					}
				}

				public override SwfData Call(Execution.SwfContext context, ref Invocation invoke) {
					// RegisterCount is a byte, so this check catches only zero, which falls back
					// to 4 registers. A count of 10 gives ten registers, each starting as
					// Undefined.
					byte registerCount = this._defineAction.RegisterCount;
					if(registerCount <= 0) {
						registerCount = 4;
					}
					var registers = new SwfData[(int)registerCount];
					for(int i = 0; i < (int)registerCount; i++) {
						registers[i] = Undefined.Instance;
					}
					// When the receiver is itself an Activation, the context's default this object
					// is used instead, so an activation object never becomes this.
					var activation = new Activation(context.GlobalObject.ConstructInfo, ((invoke.Object is Activation) ? context.DefaultThisObject : invoke.Object), this._defineAction.Parameters);
					// This Initialize overload gets no argument list, unlike the CallArgs path
					// below. A failure is handed to PushUndefinedIfSilent before it is returned.
					SwfData swfData = activation.Initialize(context, this, context.Function, invoke.SuperPrototype, out Arguments arguments, registers, this._defineAction.RegisterIndices, this._defineAction.ActionFlags);
					if(swfData != null) {
						return context.PushUndefinedIfSilent(swfData);
					}
					// The new chain combines the scope chain captured at definition with this
					// call's activation and registers; context.Call then runs the body.
					SwfScopeChain.FunctionScopeChain chain = this._chain.NewFunctionScopeChain(activation, registers);
					return context.Call(this, chain);
				}

				/// <summary>
				/// Same steps as the Invocation overload, except that the already-collected
				/// args.Args is passed to Initialize.
				/// </summary>
				public override SwfData Call(Execution.SwfContext context, ref CallArgs args) {
					byte registerCount = this._defineAction.RegisterCount;
					if(registerCount <= 0) {
						registerCount = 4;
					}
					var registers = new SwfData[(int)registerCount];
					for(int i = 0; i < (int)registerCount; i++) {
						registers[i] = Undefined.Instance;
					}
					var activation = new Activation(context.GlobalObject.ConstructInfo, ((args.Object is Activation) ? context.DefaultThisObject : args.Object), this._defineAction.Parameters);
					SwfData swfData = activation.Initialize(context, args.Args, this, context.Function, args.SuperPrototype, out Arguments arguments, registers, this._defineAction.RegisterIndices, this._defineAction.ActionFlags);
					if(swfData != null) {
						return context.PushUndefinedIfSilent(swfData);
					}
					SwfScopeChain.FunctionScopeChain chain = this._chain.NewFunctionScopeChain(activation, registers);
					return context.Call(this, chain);
				}
			}

			/// <summary>
			/// Function produced by SwfDefineFunctionAction; it has no register array, and its
			/// scope chain is built with the fixed value 5.
			/// </summary>
			public sealed class ActionFunction : ScopeFunction {
				private SwfDefineFunctionAction _defineAction;

				public ActionFunction(SwfEnvironment env, GlobalObject global, SwfDefineFunctionAction action, Execution.SwfScopeChain chain, List<SwfAction> actionList, uint actionIndex) 
					: base(env, global, action.Parameters.Length, chain, actionList, actionIndex) {
					this._defineAction = action;
				}

				public override int Length {
					get {
						return this._defineAction.Parameters.Length;
					}
				}

				public override ushort ActionCount {
					get {
						return this._defineAction.ActionCount;
					}
				}


				public override SwfData Call(Execution.SwfContext context, ref Invocation invoke) {
					var activation = new Activation(context.GlobalObject.ConstructInfo, ((invoke.Object is Activation) ? context.DefaultThisObject : invoke.Object), this._defineAction.Parameters);
					SwfData swfData = activation.Initialize(context, this, context.Function, invoke.SuperPrototype, out Arguments arguments);
					if(swfData != null) {
						return context.PushUndefinedIfSilent(swfData);
					}
					SwfScopeChain.FunctionScopeChain chain = this._chain.NewFunctionScopeChain(activation, 5);
					return context.Call(this, chain);
				}

				public override SwfData Call(Execution.SwfContext context, ref CallArgs args) {
					var activation = new Activation(context.GlobalObject.ConstructInfo, ((args.Object is Activation) ? context.DefaultThisObject : args.Object), this._defineAction.Parameters);
					SwfData swfData = activation.Initialize(context, args.Args, this, context.Function, args.SuperPrototype, out Arguments arguments);
					if(swfData != null) {
						return context.PushUndefinedIfSilent(swfData);
					}
					SwfScopeChain.FunctionScopeChain chain = this._chain.NewFunctionScopeChain(activation, 5);
					return context.Call(this, chain);
				}
			}

			public sealed partial class DelegateFunction : Function {
				/// <summary>
				/// Host method that does the work when this function is called.
				/// </summary>
				private CallMethod _callMethod;
				private int _length;

				public DelegateFunction(ConstructInfoT info, Object prototype, CallMethod callMethod, int length) : base(info, prototype, null, length) {
					this._callMethod = callMethod;
					this._length = length;
				}

				public override int Length {
					get {
						return this._length;
					}
				}

				public CallMethod Method {
					get {
						return this._callMethod;
					}
				}

				/// <summary>
				/// Control passes to the context along with this function and its arguments.
				/// </summary>
				public override SwfData Call(SwfContext context, ref CallArgs args) {
					return context.Call(this, ref args);
				}

				/// <summary>
				/// Host-backed functions cannot be constructed; trying raises a TypeError.
				/// </summary>
				public override SwfData New(SwfContext context, ref CallArgs args) {
					return context.NewTypeErrorInNew(true, am.bkj(1512679571));
				}
			}

			/// <summary>
			/// Base for script-defined functions. It captures the environment, the defining scope
			/// chain, the action list and the body's start index, and it takes its prototype and
			/// constructor from the global object.
			/// </summary>
			public abstract class ScopeFunction : Function {
				protected SwfEnvironment _env;
				protected SwfScopeChain _chain;
				protected List<SwfAction> _actionList;
				protected uint _actionIndex;

				protected ScopeFunction(SwfEnvironment env, GlobalObject global, int length, SwfScopeChain chain, List<SwfAction> actionList, uint actionIndex) : 
					base(global.ConstructInfo, global.FunctionPrototype, global.FunctionConstructor, length) {
					this._env = env;
					this._chain = chain;
					this._actionList = actionList;
					this._actionIndex = actionIndex;
					// Replaces the Undefined prototype slot set by the base constructor with a
					// fresh object pointing back to this function, so New has a prototype to give
					// new instances.
					var obj = new Object(global);
					obj.AddProperty(am.bkj(1512682348), this, Object.PropertyAttributes.DontEnum);
					SetProperty(am.bkj(1512682396), obj);
				}

				public SwfEnvironment Environment {
					get {
						return this._env;
					}
				}

				public SwfScopeChain ScopeChain {
					get {
						return this._chain;
					}
				}

				public List<SwfAction> ActionList {
					get {
						return this._actionList;
					}
				}

				public uint ActionIndex {
					get {
						return this._actionIndex;
					}
				}

				/// <summary>
				/// When invoke.Object is null, New creates the instance: a plain object if the
				/// prototype slot holds no object, otherwise one using that prototype. It runs the
				/// display-object hook if one is set and no display object exists. It then calls
				/// the body with the prototype as super prototype and the instance as this.
				/// </summary>
				public override SwfData New(SwfContext context, ref Invocation invoke) {
					Object obj = invoke.Object;
					SwfData swfData = Get(context, this, am.bkj(1512682396), out SwfData value, out Object directObj);
					if(!context.ErrorIsNullOrSilent(swfData)) {
						return swfData;
					}
					Object swfDataObj = (value as Object);
					if(obj == null) {
						obj = swfDataObj == null ? new Object(context.GlobalObject) : Object.NewObjectWithPrototype(context.GlobalObject.ConstructInfo, swfDataObj, this);
					}
					if(context.NewDisplayObject != null && obj.DisplayObject == null) {
						context.NewDisplayObject(obj);
					}
					var invocation = new Invocation(swfDataObj, obj);
					swfData = Call(context, ref invocation);
					if(!context.ErrorIsNullOrSilent(swfData)) {
						return swfData;
					}
					// The instance replaces the top of the stack. If SetTop returns null, swfData
					// is returned, which is null or a silent error from the call.
					return context.SetTop(obj) ?? swfData;
				}

				/// <summary>
				/// Same steps as the Invocation overload, but the arguments already collected in
				/// args.Args are passed on.
				/// </summary>
				public override SwfData New(SwfContext context, ref CallArgs args) {
					Object obj = args.Object;
					SwfData swfData = Get(context, this, am.bkj(1512682396), out SwfData value, out Object directObj);
					if(!context.ErrorIsNullOrSilent(swfData)) {
						return swfData;
					}
					Object swfDataObj = (value as Object);
					if(obj == null) {
						obj = swfDataObj == null ? new Object(context.GlobalObject) : Object.NewObjectWithPrototype(context.GlobalObject.ConstructInfo, swfDataObj, this);
					}
					if(context.NewDisplayObject != null && obj.DisplayObject == null) {
						context.NewDisplayObject(obj);
					}
					var args2 = new CallArgs(new Invocation(swfDataObj, obj), args.Args);
					swfData = Call(context, ref args2);
					if(!context.ErrorIsNullOrSilent(swfData)) {
						return swfData;
					}
					return context.SetTop(obj) ?? swfData;
				}

				/// <summary>
				/// Number of actions in the function body, read from the defining action.
				/// </summary>
				public abstract ushort ActionCount { get; }
			}

			/// <summary>
			/// Function-shaped view used as a super reference. Lookups and enumeration go to
			/// Prototype, but reads pass the wrapped object as receiver. Writes are dropped, and
			/// calling it runs the prototype's constructor on the wrapped object.
			/// </summary>
			public sealed class SuperObject : Function {
				private Object _object;

				/// <summary>
				/// Copies the display object and native super object from obj, and the constructor
				/// and interfaces from the prototype when one is given.
				/// </summary>
				public SuperObject(Object obj, Object prototype) : base(true) {
					this._object = obj;
					this.DisplayObject = obj.DisplayObject;
					this.NativeSuperObject = obj.NativeSuperObject;
					this.Prototype = prototype;
					if(prototype != null) {
						this.Constructor = prototype.Constructor;
						this.Interfaces = prototype.Interfaces;
					}
				}

				public Object Object {
					get {
						return this._object;
					}
				}

				internal override IEnumerable<KeyValuePair<string, SwfMemberSource>> AllOwnProperties {
					get {
						if(this.Prototype == null) {
							return new KeyValuePair<string, SwfMemberSource>[0];
						}
						return this.Prototype.AllOwnProperties;
					}
				}

				internal override IEnumerable<string> AllOwnEnumerableKeys {
					get {
						if(this.Prototype == null) {
							return new string[0];
						}
						return this.Prototype.AllOwnEnumerableKeys;
					}
				}

				public override bool HasOwnProperty(string key) {
					if(this.Prototype == null) {
						return false;
					}
					return this.Prototype.HasOwnProperty(key);
				}

				public override bool CanEnumerateOwn(string key) {
					if(this.Prototype == null) {
						return false;
					}
					return this.Prototype.CanEnumerateOwn(key);
				}

				/// <summary>
				/// The wrapped object is the receiver, so accessors see the real instance rather
				/// than this wrapper.
				/// </summary>
				public override SwfData TryGet(SwfContext context, Object obj, string key, out bool outHasProperty, out SwfData outV) {
					if(this.Prototype == null) {
						outHasProperty = false;
						outV = Undefined.Instance;
						return null;
					}
					return this.Prototype.TryGet(context, this._object, key, out outHasProperty, out outV);
				}

				public override SwfData Get(SwfContext context, Object obj, string key, Object excludePrototype, out SwfData outV, out Object outDirectObj) {
					// A lookup that reaches the excluded prototype stops here, giving Undefined
					// with this wrapper as the direct object.
					if(this.Prototype == null || this.Prototype == excludePrototype) {
						outDirectObj = this;
						outV = Undefined.Instance;
						return null;
					}
					return this.Prototype.Get(context, this._object, key, excludePrototype, out outV, out outDirectObj);
				}

				internal override SwfMemberData GetMember(Object obj, string key, out Object outObj, out Object outDirectObj) {
					if(this.Prototype == null) {
						outDirectObj = this;
						outObj = obj;
						return Undefined.Instance;
					}
					return this.Prototype.GetMember(obj, key, out outObj, out outDirectObj);
				}

				/// <summary>
				/// Defining variables or putting values through a super reference does nothing and
				/// reports success.
				/// </summary>
				public override SwfData DefineLocalVariable(SwfContext context, string key, SwfData value) {
					return null;
				}

				public override SwfData Put(SwfContext context, uint i, string key, Object excludePrototype, SwfData value) {
					return null;
				}

				public override SwfData Put(SwfContext context, string key, Object excludePrototype, SwfData value) {
					return null;
				}

				public override bool HasProperty(string key) {
					if(this.Prototype == null) {
						return false;
					}
					return this.Prototype.HasProperty(key);
				}

				/// <summary>
				/// Nothing is ever removed; the result is true only when the prototype does not
				/// have the key.
				/// </summary>
				public override bool Delete(string key) {
					if(this.Prototype == null) {
						return true;
					}
					return !this.Prototype.HasProperty(key);
				}

				/// <summary>
				/// Without a prototype there is nothing to convert, so a TypeError results;
				/// otherwise the conversion runs with the wrapped object as receiver.
				/// </summary>
				public override SwfData GetDefaultValue(SwfContext context, out Primitive outV, SwfDataType hint) {
					if(this.Prototype == null) {
						outV = null;
						return context.NewTypeErrorInMember(false, am.bkj(1512684456), am.bkj(1512679511));
					}
					return this.Prototype.GetDefaultValue(context, this._object, out outV, hint);
				}

				public override int Length {
					get {
						return 0;
					}
				}

				/// <summary>
				/// Runs the prototype's constructor with the wrapped object as this and the next
				/// prototype up as super prototype, so a nested super call climbs one more level.
				/// Native constructors go through CallAsSuper; with no prototype or constructor,
				/// undefined is pushed.
				/// </summary>
				public override SwfData Call(SwfContext context, ref Invocation invoke) {
					if(this.Prototype == null || this.Prototype.Constructor == null) {
						return context.PushUndefined();
					}
					var invocation = new Invocation(this.Prototype.Prototype, this._object);
					BasicConstructorFunction nativeConstructor = this.Prototype.Constructor as BasicConstructorFunction;
					if(nativeConstructor == null) {
						return this.Prototype.Constructor.Call(context, ref invocation);
					}
					return nativeConstructor.CallAsSuper(context, ref invocation);
				}

				/// <summary>
				/// A super reference cannot be constructed; trying raises a TypeError.
				/// </summary>
				public override SwfData New(SwfContext context, ref Invocation invoke) {
					return context.NewTypeErrorInNew(true, am.bkj(1512684456));
				}

				/// <summary>
				/// Same dispatch as the Invocation overload, forwarding the collected arguments
				/// unchanged.
				/// </summary>
				public override SwfData Call(SwfContext context, ref CallArgs args) {
					if(this.Prototype == null || this.Prototype.Constructor == null) {
						return context.PushUndefined();
					}
					var args2 = new CallArgs(new Invocation(this.Prototype.Prototype, this._object), args.Args);
					BasicConstructorFunction nativeConstructor = this.Prototype.Constructor as BasicConstructorFunction;
					if(nativeConstructor == null) {
						return this.Prototype.Constructor.Call(context, ref args2);
					}
					return nativeConstructor.CallAsSuper(context, ref args2);
				}

				public override SwfData New(SwfContext context, ref CallArgs args) {
					return context.NewTypeErrorInNew(true, am.bkj(1512684456));
				}
			}

			/// <summary>
			/// Signature of the host methods that back DelegateFunction instances.
			/// </summary>
			public delegate SwfData CallMethod(Execution.SwfContext context, ref CallArgs args);
		}
	}
}
