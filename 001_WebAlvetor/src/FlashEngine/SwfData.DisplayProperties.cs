/*
 * Exposes native functions on a Date prototype, and exposes display-object properties to script
 * through getter and setter callbacks. The Date part registers thirty-eight function properties on
 * the prototype when it is constructed. The display part keeps three static tables that pair a
 * property name with a getter and a setter. AddPropertiesTo, AddContainerPropertiesTo and
 * AddMovieClipPropertiesTo install one, two or all three of these tables on an object. Each
 * accessor finds the SwfDisplayObject behind `this` through GetDisplayClip and raises a type error
 * if there is none. Otherwise it reads or writes a Property_ member on that object, so all state
 * lives on the display object and not here. Setters convert their first argument with the
 * _EvaluateFirstArgIfDefined overloads, where a null return means success and any other SwfData is
 * passed through PushUndefinedIfSilent.
 */
using am = WebAlvetor.ABCpdf14.am;
using System;
using WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    abstract partial class SwfData : SwfFreeData {

        public partial class Date : Object {

            #region Constructor

            internal sealed partial class DatePrototype : Date {
                /// <summary>
                /// Wraps each handler, qli through qmt, in a Function.DelegateFunction built from
                /// the same Info and FunctionPrototype, and adds it to this prototype. The base
                /// call passes ObjectPrototype and null. Because the prototype is itself a Date, it
                /// goes through the Date base constructor like any other instance.
                /// </summary>
                public DatePrototype(ConstructInfoT Info, Function FunctionPrototype, Object ObjectPrototype) : base(Info, ObjectPrototype, null) {
                    // The first two entries carry only DontEnum. All later entries also carry
                    // ReadOnly and DontDelete, so these two are the only ones not flagged against
                    // overwriting or deletion.
                    AddProperty(am.bkj(1512682469), new Function.DelegateFunction(Info, FunctionPrototype, qli, 0), PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512682427), new Function.DelegateFunction(Info, FunctionPrototype, qlj, 0), PropertyAttributes.DontEnum);
                    // From here to the end of the constructor, every function is added with
                    // ReadOnly, DontDelete and DontEnum together. A new entry copied from this
                    // block gets the same protection.
                    AddProperty(am.bkj(1512682354), new Function.DelegateFunction(Info, FunctionPrototype, qlk, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512682316), new Function.DelegateFunction(Info, FunctionPrototype, qll, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512682329), new Function.DelegateFunction(Info, FunctionPrototype, qlm, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512682287), new Function.DelegateFunction(Info, FunctionPrototype, qln, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512682302), new Function.DelegateFunction(Info, FunctionPrototype, qlo, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512682240), new Function.DelegateFunction(Info, FunctionPrototype, qlp, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512682257), new Function.DelegateFunction(Info, FunctionPrototype, qlq, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681696), new Function.DelegateFunction(Info, FunctionPrototype, qlr, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681713), new Function.DelegateFunction(Info, FunctionPrototype, qls, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681667), new Function.DelegateFunction(Info, FunctionPrototype, qlt, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681643), new Function.DelegateFunction(Info, FunctionPrototype, qlu, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681656), new Function.DelegateFunction(Info, FunctionPrototype, qlv, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681608), new Function.DelegateFunction(Info, FunctionPrototype, qlw, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681629), new Function.DelegateFunction(Info, FunctionPrototype, qlx, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681571), new Function.DelegateFunction(Info, FunctionPrototype, qly, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681544), new Function.DelegateFunction(Info, FunctionPrototype, qlz, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681564), new Function.DelegateFunction(Info, FunctionPrototype, qma, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681506), new Function.DelegateFunction(Info, FunctionPrototype, qmb, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681526), new Function.DelegateFunction(Info, FunctionPrototype, qmc, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681479), new Function.DelegateFunction(Info, FunctionPrototype, qmd, 0), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    // The last DelegateFunction argument changes here from 0 to 1. The twenty-two
                    // entries before this line use 0, and the sixteen from qme through qmt use 1.
                    AddProperty(am.bkj(1512681489), new Function.DelegateFunction(Info, FunctionPrototype, qme, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681955), new Function.DelegateFunction(Info, FunctionPrototype, qmf, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681969), new Function.DelegateFunction(Info, FunctionPrototype, qmg, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681920), new Function.DelegateFunction(Info, FunctionPrototype, qmh, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681898), new Function.DelegateFunction(Info, FunctionPrototype, qmi, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681915), new Function.DelegateFunction(Info, FunctionPrototype, qmj, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681866), new Function.DelegateFunction(Info, FunctionPrototype, qmk, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681883), new Function.DelegateFunction(Info, FunctionPrototype, qml, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681877), new Function.DelegateFunction(Info, FunctionPrototype, qmm, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681850), new Function.DelegateFunction(Info, FunctionPrototype, qmn, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681807), new Function.DelegateFunction(Info, FunctionPrototype, qmo, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681821), new Function.DelegateFunction(Info, FunctionPrototype, qmp, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681786), new Function.DelegateFunction(Info, FunctionPrototype, qmq, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681742), new Function.DelegateFunction(Info, FunctionPrototype, qmr, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    AddProperty(am.bkj(1512681756), new Function.DelegateFunction(Info, FunctionPrototype, qms, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                    // qmt is the last registration. Adding a function means adding another
                    // AddProperty call, and the attribute set passed here decides which flags it
                    // carries.
                    AddProperty(am.bkj(1512683232), new Function.DelegateFunction(Info, FunctionPrototype, qmt, 1), PropertyAttributes.ReadOnly | PropertyAttributes.DontDelete | PropertyAttributes.DontEnum);
                }
            }

            #endregion

        }

        public static partial class DisplayProperties {

            // getProperty, setProperty
            private static readonly PropertyEntry[] commonProperties = new PropertyEntry[] {
                new PropertyEntry(am.bkj(1512683148), GetX, SetX),
                new PropertyEntry(am.bkj(1512683141), GetY, SetY),
                new PropertyEntry(am.bkj(1512683154), GetXScale, SetXScale),
                new PropertyEntry(am.bkj(1512683116), GetYScale, SetYScale),
                new PropertyEntry(am.bkj(1512683134), GetAlpha, SetAlpha),
                new PropertyEntry(am.bkj(1512683083), GetVisible, SetVisible),
                new PropertyEntry(am.bkj(1512683098), GetWidth, SetWidth),
                new PropertyEntry(am.bkj(1512683095), GetHeight, SetHeight),
                new PropertyEntry(am.bkj(1512683041), GetRotation, SetRotation),
                new PropertyEntry(am.bkj(1512683057), GetTarget, SetTarget),
                new PropertyEntry(am.bkj(1512683011), GetName, SetName),
                new PropertyEntry(am.bkj(1512683039), GetUrl, SetUrl),
                new PropertyEntry(am.bkj(1512683498), GetHighQuality, SetHighQuality),
                new PropertyEntry(am.bkj(1512683513), GetFocusRect, SetFocusRect),
                new PropertyEntry(am.bkj(1512683464), GetSoundBufTime, SetSoundBufTime),
                new PropertyEntry(am.bkj(1512683482), GetQuality, SetQuality),
            };

            // getProperty, setProperty
            private static readonly PropertyEntry[] containerProperties = new PropertyEntry[] {
                new PropertyEntry(am.bkj(1512683476), GetXMouse, SetXMouse),
                new PropertyEntry(am.bkj(1512683429), GetYMouse, SetYMouse),
                new PropertyEntry(am.bkj(1512683401), GetBlendMode, SetBlendMode),
                new PropertyEntry(am.bkj(1512683417), GetFilters, SetFilters),
            };

            // getProperty, setProperty
            private static readonly PropertyEntry[] movieClipProperties = new PropertyEntry[] {
                new PropertyEntry(am.bkj(1512683371), GetCurrentFrame, SetCurrentFrame),
                new PropertyEntry(am.bkj(1512683391), GetTotalFrames, SetTotalFrames),
                new PropertyEntry(am.bkj(1512683330), GetFramesLoaded, SetFramesLoaded),
                new PropertyEntry(am.bkj(1512683350), GetDropTarget, SetDropTarget),
            };

            /// <summary>
            /// Finds the display object behind a script object. The object's own DisplayObject
            /// comes first, then the DisplayObject of its NativeSuperObject, and otherwise the
            /// result is null. Every accessor below calls this on Args.Object at call time and
            /// turns a null result into a type error. So a script object with neither link, or a
            /// null `this`, cannot read or write any property defined here.
            /// </summary>
            private static SwfDisplayObject GetDisplayClip(Object Para) {
                // A null argument is handled first, so the member reads on the next lines never
                // dereference null.
                if (Para == null) return null;
                else if (Para.DisplayObject != null) return Para.DisplayObject;
                else if (Para.NativeSuperObject != null) return Para.NativeSuperObject.DisplayObject;
                else return null;
            }

            #region MovieClip Members

            /// <summary>
            /// Installs only the sixteen commonProperties entries, whose accessors run from
            /// GetX/SetX through GetQuality/SetQuality. The accessors read Args.Object when called
            /// and do not capture obj, so one installation on a prototype serves every object that
            /// resolves to a display object.
            /// </summary>
            public static void AddPropertiesTo(ConstructInfoT info, Function funcPrototype, Object obj) {
                _AddProperties(info, funcPrototype, obj, commonProperties);
            }

            /// <summary>
            /// Container objects get the sixteen common entries first and then the four
            /// containerProperties entries, twenty in all.
            /// </summary>
            public static void AddContainerPropertiesTo(ConstructInfoT info, Function funcPrototype, Object obj) {
                _AddProperties(info, funcPrototype, obj, commonProperties);
                _AddProperties(info, funcPrototype, obj, containerProperties);
            }

            /// <summary>
            /// Movie clips get all three tables in order: 16 common, 4 container and 4 movie-clip
            /// entries, so the three _AddProperties passes make 24 AddProperty calls on obj. This
            /// is the only method here that installs the frame and drop-target accessors.
            /// </summary>
            public static void AddMovieClipPropertiesTo(ConstructInfoT info, Function funcPrototype, Object obj) {
                _AddProperties(info, funcPrototype, obj, commonProperties);
                _AddProperties(info, funcPrototype, obj, containerProperties);
                _AddProperties(info, funcPrototype, obj, movieClipProperties);
            }

            /// <summary>
            /// Adds each entry under its Name as a new SwfMemberData.Property that pairs the
            /// entry's Getter and Setter. The flags are DontDelete and DontEnum, without ReadOnly.
            /// The wrappers are new for each call, while the getter and setter come from the static
            /// tables shared by every object.
            /// </summary>
            private static void _AddProperties(ConstructInfoT info, Function funcPrototype, Object obj, PropertyEntry[] properties) {
                for (int i = 0; i < properties.Length; ++i) obj.AddProperty(properties[i].Name, new SwfMemberData.Property(info, funcPrototype, properties[i].Getter, properties[i].Setter), Object.PropertyAttributes.DontDelete | Object.PropertyAttributes.DontEnum);
            }

            /// <summary>
            /// A macro to evaluate the first argument as usual, but return undefined if the expression is not defined
            /// </summary>
            private static SwfData _EvaluateFirstArgIfDefined(SwfContext Context, ref CallArgs Args, out SwfData Value) {
                // With no arguments, Value is set to Undefined.Instance and null is returned,
                // which callers read as success. So a setter called bare still goes on to assign
                // the converted undefined value. Otherwise argument 0 is evaluated through
                // Args.Get, and its return value is handed straight back for the caller to
                // propagate.
                if (Args.Length <= 0) { Value = SwfData.Undefined.Instance; return null; }
                return Args.Get(Context, 0, out Value);
            }

            /// <summary>
            /// A macro to evaluate the first argument as usual, but return undefined if the expression is not defined
            /// </summary>
            private static SwfData _EvaluateFirstArgIfDefined(SwfContext Context, ref CallArgs Args, out bool Value) {
                // On a non-null ret, evaluation did not complete and false is assigned only to
                // satisfy the out parameter. On success, including the no-argument case, the value
                // goes through ToBoolean. ToBoolean takes no context and returns no SwfData, so
                // this conversion step adds no failure path of its own.
                SwfData val; SwfData ret = _EvaluateFirstArgIfDefined(Context, ref Args, out val);
                if (ret != null) { Value = false; return ret; }
                Value = val.ToBoolean();
                return null;
            }

            /// <summary>
            /// A macro to evaluate the first argument as usual, but return undefined if the expression is not defined
            /// </summary>
            private static SwfData _EvaluateFirstArgIfDefined(SwfContext Context, ref CallArgs Args, out string Value) {
                // _ToString can return a non-null SwfData of its own, and that is returned
                // unchanged. Value is null only on the early exit, which callers never read
                // because they return first.
                SwfData val; SwfData ret = _EvaluateFirstArgIfDefined(Context, ref Args, out val);
                if (ret != null) { Value = null; return ret; }
                return val._ToString(Context, out Value);
            }

            /// <summary>
            /// A macro to evaluate the first argument as usual, but return undefined if the expression is not defined
            /// </summary>
            private static SwfData _EvaluateFirstArgIfDefined(SwfContext Context, ref CallArgs Args, out double Value) {
                SwfData val; SwfData ret = _EvaluateFirstArgIfDefined(Context, ref Args, out val);
                if (ret != null) { Value = default(double); return ret; }
                return val.ToDouble(Context, out Value);
            }

            /// <summary>
            /// A macro to evaluate the first argument as usual, but return undefined if the expression is not defined
            /// </summary>
            private static SwfData _EvaluateFirstArgIfDefined(SwfContext Context, ref CallArgs Args, out bool keep, out int Value) {
                // Integer variant used by the frame setters. The keep flag reports whether
                // TryTruncateToInt32 produced a value to store. Both out values are cleared on the
                // early exit, so a caller that checks ret first never sees a stale keep or Value.
                SwfData val; SwfData ret = _EvaluateFirstArgIfDefined(Context, ref Args, out val);
                if (ret != null) { keep = false; Value = default(int); return ret; }
                return val.TryTruncateToInt32(Context, out keep, out Value);
            }

            #endregion

            #region _x

            /// <summary>
            /// All plain getters follow this pattern: resolve the display object, raise a type
            /// error if there is none, and otherwise push the member's current value. In every
            /// accessor here the error call gets the same second argument. Its third argument is
            /// the value that names this property in its table, here the _x entry.
            /// </summary>
            private static SwfData GetX(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                // The type error is returned directly, not through PushUndefinedIfSilent as the
                // conversion failures further down are.
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683148));

                return Context.Push(target.Property_X);
            }

            /// <summary>
            /// All plain setters follow this pattern: resolve the target, convert the first
            /// argument to double, assign it to Property_X and push undefined as the call's result.
            /// If the conversion returns a non-null ret, Property_X is left unchanged and ret is
            /// sent through PushUndefinedIfSilent instead.
            /// </summary>
            private static SwfData SetX(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683148));

                double newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                target.Property_X = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _y

            /// <summary>
            /// Same as GetX but for Property_Y. Only the member and the error's property name
            /// differ.
            /// </summary>
            private static SwfData GetY(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683141));

                return Context.Push(target.Property_Y);
            }

            /// <summary>
            /// Same flow as SetX. newValue is stored in Property_Y without any range check here.
            /// </summary>
            private static SwfData SetY(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683141));

                double newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                target.Property_Y = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _xscale

            /// <summary>
            /// Pushes Property_XScale as the display object reports it. No conversion happens on
            /// this side.
            /// </summary>
            private static SwfData GetXScale(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683154));

                return Context.Push(target.Property_XScale);
            }

            /// <summary>
            /// The converted double is assigned to Property_XScale unchanged. Any limiting or
            /// interpretation of the value belongs to the display object, not to this accessor.
            /// </summary>
            private static SwfData SetXScale(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683154));

                double newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                target.Property_XScale = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _yscale

            /// <summary>
            /// Reads Property_YScale with the same null-target type error as the other getters.
            /// </summary>
            private static SwfData GetYScale(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683116));

                return Context.Push(target.Property_YScale);
            }

            /// <summary>
            /// Mirrors SetXScale for the vertical scale. A failed conversion leaves Property_YScale
            /// untouched.
            /// </summary>
            private static SwfData SetYScale(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683116));

                double newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                target.Property_YScale = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _currentframe

            /// <summary>
            /// This member is optional on a display object. When HasProperty_CurrentFrame is false,
            /// the getter pushes undefined and never reads Property_CurrentFrame.
            /// </summary>
            private static SwfData GetCurrentFrame(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683371));

                if (!target.HasProperty_CurrentFrame) return Context.PushUndefined();

                return Context.Push(target.Property_CurrentFrame);
            }

            /// <summary>
            /// Uses the integer overload, so the write depends on the keep flag as well as on ret.
            /// This setter does not consult HasProperty_CurrentFrame.
            /// </summary>
            private static SwfData SetCurrentFrame(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683371));

                bool keep; int newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out keep, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                // Example: if the argument truncates with keep true and Value 5,
                // Property_CurrentFrame becomes 5. If keep comes back false, nothing is written,
                // yet the call still pushes undefined and reports no error.
                if (keep) target.Property_CurrentFrame = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _totalframes

            /// <summary>
            /// Like GetCurrentFrame: undefined is pushed when HasProperty_TotalFrames is false, and
            /// otherwise the stored count is pushed.
            /// </summary>
            private static SwfData GetTotalFrames(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683391));

                if (!target.HasProperty_TotalFrames) return Context.PushUndefined();

                return Context.Push(target.Property_TotalFrames);
            }

            /// <summary>
            /// Integer setter with the same keep rule as SetCurrentFrame. The write goes to
            /// Property_TotalFrames only when keep is true.
            /// </summary>
            private static SwfData SetTotalFrames(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683391));

                bool keep; int newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out keep, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                if (keep) target.Property_TotalFrames = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _alpha

            /// <summary>
            /// Pushes Property_Alpha after the usual target check.
            /// </summary>
            private static SwfData GetAlpha(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683134));

                return Context.Push(target.Property_Alpha);
            }

            /// <summary>
            /// The converted double goes to Property_Alpha without clamping here. Whatever range
            /// the display object expects is not enforced by this setter.
            /// </summary>
            private static SwfData SetAlpha(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683134));

                double newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                target.Property_Alpha = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _visible
            /// <summary>
            /// Pushes Property_Visible as a boolean. The type error is raised only when no display
            /// object can be resolved.
            /// </summary>
            private static SwfData GetVisible(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683083));

                return Context.Push(target.Property_Visible);
            }

            /// <summary>
            /// Uses the boolean overload, so the only failure left after the target check is the
            /// evaluation of the argument. ToBoolean itself cannot fail, and with no argument
            /// Undefined.Instance is converted.
            /// </summary>
            private static SwfData SetVisible(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683083));

                bool newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                target.Property_Visible = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _width

            /// <summary>
            /// Unlike _x, the width comes from GetProperty_Width, which takes the context and can
            /// fail. In that case ret goes through PushUndefinedIfSilent and width is never pushed.
            /// </summary>
            private static SwfData GetWidth(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683098));

                double width; SwfData ret;
                if ((ret = target.GetProperty_Width(Context, out width)) != null) return Context.PushUndefinedIfSilent(ret);

                return Context.Push(width);
            }

            /// <summary>
            /// Has two fallible steps in order: convert the argument, then hand it to
            /// SetProperty_Width. A failed conversion returns before SetProperty_Width runs, and a
            /// failure in either step is routed through PushUndefinedIfSilent.
            /// </summary>
            private static SwfData SetWidth(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683098));

                double newValue; SwfData ret;
                // The width is not assigned to a member here. It is passed to SetProperty_Width,
                // which takes the context and reports failure through its return value.
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out newValue)) != null) { return Context.PushUndefinedIfSilent(ret); }
                if ((ret = target.SetProperty_Width(Context, newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                return Context.PushUndefined();
            }

            #endregion

            #region _height

            /// <summary>
            /// Mirrors GetWidth. GetProperty_Height's failure path also skips pushing a value.
            /// </summary>
            private static SwfData GetHeight(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683095));

                double height; SwfData ret;
                if ((ret = target.GetProperty_Height(Context, out height)) != null) return Context.PushUndefinedIfSilent(ret);

                return Context.Push(height);
            }

            /// <summary>
            /// Mirrors SetWidth. SetProperty_Height only runs after the argument has converted to a
            /// double without a non-null ret.
            /// </summary>
            private static SwfData SetHeight(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683095));

                double newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);
                if ((ret = target.SetProperty_Height(Context, newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                return Context.PushUndefined();
            }

            #endregion

            #region _rotation

            /// <summary>
            /// Pushes Property_Rotation as stored.
            /// </summary>
            private static SwfData GetRotation(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683041));

                return Context.Push(target.Property_Rotation);
            }

            /// <summary>
            /// The converted double is written to Property_Rotation unchanged. Any wrapping of the
            /// angle is up to the display object.
            /// </summary>
            private static SwfData SetRotation(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683041));

                double newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                target.Property_Rotation = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _target

            /// <summary>
            /// Pushes Property_Target as stored on the display object. This accessor does no string
            /// building of its own.
            /// </summary>
            private static SwfData GetTarget(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683057));

                return Context.Push(target.Property_Target);
            }

            /// <summary>
            /// String setters use the _ToString overload. On its early exit newValue stays null,
            /// but the method returns before the assignment, so null is never written through this
            /// path.
            /// </summary>
            private static SwfData SetTarget(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683057));

                string newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                // The converted string is written with no validation here.
                target.Property_Target = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _framesloaded

            /// <summary>
            /// This getter is installed only through AddMovieClipPropertiesTo. It pushes undefined
            /// when HasProperty_FramesLoaded is false.
            /// </summary>
            private static SwfData GetFramesLoaded(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683330));

                if (!target.HasProperty_FramesLoaded) return Context.PushUndefined();

                return Context.Push(target.Property_FramesLoaded);
            }

            /// <summary>
            /// Follows the same keep rule as the other frame setters. When keep is false,
            /// Property_FramesLoaded keeps its old value.
            /// </summary>
            private static SwfData SetFramesLoaded(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683330));

                bool keep; int newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out keep, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                if (keep) target.Property_FramesLoaded = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _name

            /// <summary>
            /// Pushes Property_Name after the usual target check.
            /// </summary>
            private static SwfData GetName(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683011));

                return Context.Push(target.Property_Name);
            }

            /// <summary>
            /// Converts the first argument with _ToString and stores it in Property_Name. A
            /// conversion failure leaves the name unchanged.
            /// </summary>
            private static SwfData SetName(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683011));

                string newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                target.Property_Name = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _droptarget

            /// <summary>
            /// This getter is reached only on objects set up by AddMovieClipPropertiesTo, because
            /// its entry sits in movieClipProperties.
            /// </summary>
            private static SwfData GetDropTarget(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683350));

                return Context.Push(target.Property_DropTarget);
            }

            /// <summary>
            /// Same string-setter flow as SetName. The value goes to Property_DropTarget without
            /// validation here.
            /// </summary>
            private static SwfData SetDropTarget(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683350));

                string newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                target.Property_DropTarget = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _url

            /// <summary>
            /// Pushes Property_Url as the display object holds it.
            /// </summary>
            private static SwfData GetUrl(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683039));

                return Context.Push(target.Property_Url);
            }

            /// <summary>
            /// The converted string is assigned to Property_Url as is. No check on its form is made
            /// in this accessor.
            /// </summary>
            private static SwfData SetUrl(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683039));

                string newValue; SwfData ret;
                if ((ret = _EvaluateFirstArgIfDefined(Context, ref Args, out newValue)) != null) return Context.PushUndefinedIfSilent(ret);

                target.Property_Url = newValue;
                return Context.PushUndefined();
            }

            #endregion

            #region _highquality

            /// <summary>
            /// Reads Property_HighQuality with the same null-target type error as every other
            /// getter in this class.
            /// </summary>
            private static SwfData GetHighQuality(SwfContext Context, ref CallArgs Args) {
                SwfDisplayObject target = GetDisplayClip(Args.Object);
                if (target == null) return Context.NewTypeErrorInMember(true, am.bkj(1512683300), am.bkj(1512683498));

                return Context.Push(target.Property_HighQuality);
            }

            #endregion

        }

    }

}
