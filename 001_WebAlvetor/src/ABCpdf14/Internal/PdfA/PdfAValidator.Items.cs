/*
 * Validates one dictionary or array item against its item definition during PDF/A checking.
 * ValidateItem resolves the value, merges the flags and specs of the definitions that GetActualDef
 * returns, raises the signals those definitions carry, and evaluates their signal constraints. It
 * then checks required, disallowed and reference rules. An indirect object is enqueued for later
 * validation, while a direct value is validated in place through a child context. Required and
 * disallowed checks run at once unless a constraint result is deferred, in which case they are
 * attached to the DefScope's Completed event. Signals are kept either per scope in the context or
 * globally in fontsSignals, and the IsSignaled, GetSignal and IsConstraintSignaled helpers read
 * them back.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;
	using WebAlvetor.ABCpdf14.Internal.PdfValidation;
	using WebAlvetor.ABCpdf14.Internal;

	internal partial class PdfAValidator : PdfValidator
	{
		/// <summary>
		/// Returns true when the item passes or a constraint result is Skip, and false when any
		/// check failed. flags comes out holding def's flags merged with those of the definitions
		/// GetActualDef yields. vobj is set only when a non-null atom resolves to a validation
		/// object. With ignoreFlags the null tests disregard the item's flags.
		/// </summary>
		bool ValidateItem(bool ignoreFlags, FormatItemDef format, ItemDef def, Atom atom, ValidationObject owner, ValidationObject fallbackOwner, ref ValidationObject vobj, ValidationContext context, DirectParent directParent, out ItemFlags flags)
		{
			flags = def.Flags;
			Atom resolved = null;
			bool isNew = false;
			// The null test uses the unresolved atom; when it is null no resolution is attempted
			// and resolved stays null, which leads into the missing-value branch below.
			if (PdfValidator.IsNull(atom, ignoreFlags ? ItemFlags.None : flags) == false)
			{
				// Resolution is charged to owner, or to fallbackOwner when owner is null; isNew
				// records whether the object was first seen here, which EnqueueValidation needs
				// later.
				vobj = ResolveObj(atom, (owner ?? fallbackOwner), out resolved, ref isNew);
				if (vobj != null)
				{
					resolved = vobj.Atom;
				}
			}
			DefScope scope = format.Context.DefScope;
			bool ok = true;
			List<SignalConstraint> constraints = null;
			// A missing value still runs def's constraints with a null atom, so signal-dependent
			// rules can decide whether the absence matters.
			if (PdfValidator.IsNullResolved(resolved, ignoreFlags ? ItemFlags.None : flags))
			{
				PdfAValidator.SignalResult nullResult = ValidateConstraints(ref format, def, null, ref flags, ref constraints);
				// Skip ends the item as valid at once; Failed and DeferredFailed mark it invalid,
				// but the required check still runs.
				switch (nullResult & PdfAValidator.SignalResult.StateMask)
				{
					case PdfAValidator.SignalResult.Skip:
						return true;
					case PdfAValidator.SignalResult.Failed:
					case PdfAValidator.SignalResult.DeferredFailed:
						ok = false;
						break;
				}
				// When a constraint depends on signals not yet known, the required check is
				// postponed until the DefScope completes, with format, def, flags and constraints
				// captured in a FormatItemCheck.
				if ((nullResult & PdfAValidator.SignalResult.StateMask) == PdfAValidator.SignalResult.Deferred || (nullResult & PdfAValidator.SignalResult.StateMask) == PdfAValidator.SignalResult.DeferredFailed)
				{
					scope.Completed += new DefScope.CompleteMethod(new FormatItemCheck(this, ref format, def, flags, constraints).CheckRequired);
				}
				else if (!CheckRequired(ref format, def, flags, constraints))
				{
					ok = false;
				}
				return ok;
			}
			PdfSpec spec = def.PdfSpec;
			Atom scopeAtom = scope == null ? null : scope.Atom;
			IResolver resolver = NewResolver(context);
			PdfAValidator.SignalResult results = 0;
			// defs is a shared cached list that is cleared here and refilled by GetActualDef with
			// the intermediate definitions it walks; cached receives data such as RefDef that is
			// reused further down.
			List<ItemDef> defs = _cache.DefList;
			defs.Clear();
			ItemDef.CachedDef cached = default(ItemDef.CachedDef);
			ItemDef actual = def.GetActualDef(resolver, vobj == null ? null : vobj.Object, resolved, scopeAtom, defs, ref cached);
			if (actual != null)
			{
				// With intermediate definitions, def's own signals are raised first, then those of
				// entries defs[Count-2] down to defs[0], with spec raised to whichever ranks
				// highest for pdfALevel_ and flags accumulated. For example with three entries the
				// loop visits indexes 1 and 0; the last entry is not visited here.
				if (defs.Count > 0)
				{
					ProcessSignals(ref format, def, resolved, vobj, owner ?? fallbackOwner);
					int index = defs.Count - 1;
					while (index > 0)
					{
						index--;
						if (defs[index].PdfSpec.AboveOrdering(pdfALevel_, spec))
						{
							spec = defs[index].PdfSpec;
						}
						flags |= defs[index].Flags;
						ProcessSignals(ref format, defs[index], resolved, vobj, owner ?? fallbackOwner);
					}
					if (actual.PdfSpec.AboveOrdering(pdfALevel_, spec))
					{
						spec = actual.PdfSpec;
					}
					flags |= actual.Flags;
				}
				// The actual definition's signals are raised before any constraint is evaluated,
				// so the constraints below can see signals raised by this same item.
				ProcessSignals(ref format, actual, resolved, vobj, owner ?? fallbackOwner);
				// Constraints run on def, then on defs from last to first, then on actual when it
				// differs from def; each result is OR-ed into results, and a Skip from any of them
				// returns true at once.
				PdfAValidator.SignalResult result = ValidateConstraints(ref format, def, resolved, ref flags, ref constraints);
				switch (result & PdfAValidator.SignalResult.StateMask)
				{
					case PdfAValidator.SignalResult.Skip:
						return true;
					case PdfAValidator.SignalResult.Failed:
					case PdfAValidator.SignalResult.DeferredFailed:
						ok = false;
						break;
				}
				results |= result;
				// The loop's increment clause is what ORs each result into results.
				for (int i = defs.Count; i > 0; results |= result)
				{
					i--;
					result = ValidateConstraints(ref format, defs[i], resolved, ref flags, ref constraints);
					switch (result & PdfAValidator.SignalResult.StateMask)
					{
						case PdfAValidator.SignalResult.Skip:
							return true;
						case PdfAValidator.SignalResult.Failed:
						case PdfAValidator.SignalResult.DeferredFailed:
							ok = false;
							break;
					}
				}
				if (!object.ReferenceEquals(actual, def))
				{
					result = ValidateConstraints(ref format, actual, resolved, ref flags, ref constraints);
					switch (result & PdfAValidator.SignalResult.StateMask)
					{
						case PdfAValidator.SignalResult.Skip:
							return true;
						case PdfAValidator.SignalResult.Failed:
						case PdfAValidator.SignalResult.DeferredFailed:
							ok = false;
							break;
					}
					results |= result;
				}
			}
			// A warning, not an error, is added when the chosen spec lies above the target PDF/A
			// level or version.
			if (ObjectDef.NonDefPdfSpecIsAboveAny(in spec, pdfALevel_, version_))
			{
				format.AddWarningForUsing(this, spec);
			}
			ObjectDef objectDef = null;
			// For a direct value whose dictionary type must be indirect, IsRef is added so
			// CheckDisallowed reports that the value must be an indirect object; this has to
			// happen before CheckDisallowed runs.
			if (actual != null && vobj == null)
			{
				objectDef = ValidateDefFirt(cached, actual, resolver, null, resolved, scopeAtom);
				DictDef dictDef = objectDef as DictDef;
				if (dictDef != null && (dictDef.DictFlags & DictFlags.Indirect) != DictFlags.None)
				{
					flags |= ItemFlags.IsRef;
				}
			}
			// Deferred results postpone CheckDisallowed the same way CheckRequired is postponed
			// above; the captured state includes the original atom, which the reference checks
			// need.
			if ((results & PdfAValidator.SignalResult.StateMask) == PdfAValidator.SignalResult.Deferred || (results & PdfAValidator.SignalResult.StateMask) == PdfAValidator.SignalResult.DeferredFailed)
			{
				scope.Completed += new DefScope.CompleteMethod(new FormatItemState(this, ref format, def, atom, resolved, vobj, flags, results, constraints).CheckDisallowed);
			}
			else if (!CheckDisallowed(ref format, flags, results, constraints, atom, resolved, vobj))
			{
				ok = false;
			}
			// With no matching definition the type error is reported after the disallowed check,
			// and the message names the expected type when the def carries one that is not the
			// default abstract type.
			if (actual == null)
			{
				ItemRef itemRef = def as ItemRef;
				objectDef = ((itemRef != null) ? PdfAObjectDefinitions.GetDef(itemRef.Type) : def.ObjectDef);
				format.AddErrorEntryFormat(this, PdfAClause.None, (objectDef == null || objectDef.TypeNameIsDefaultAbstract) ? "the Type of the object is missing" : FormatString("the object type is {0}", new object[] {
					objectDef.TypeName
				}));
				return false;
			}
			// For a tree-parent item the resolved value must be the same native object as the tree
			// scope's recorded parent; the error message names object IDs where they are known.
			if ((flags & ItemFlags.IsTreeParent) != ItemFlags.None)
			{
				TreeScope treeScope = context.TreeScope;
				if (treeScope != null && !Atom.NativeSame(treeScope.Parent, resolved))
				{
					format.AddErrorEntryFormat(this, PdfAClause.None, FormatString("the second element of a 'limits' array does not match the value of a 'kids' entry of the parent {0}or the value of a 'nums' entry of the parent {1}", new object[] {
						(vobj == null) ? string.Empty : ("object " + vobj.Object.ID.ToString(PdfValidator.NumberFormat) + " "),
						(treeScope.ParentObj == null) ? string.Empty : ("object " + treeScope.ParentObj.ID.ToString(PdfValidator.NumberFormat))
					}));
					ok = false;
				}
			}
			else
			{
				ItemRef itemRef = actual as ItemRef;
				// An indirect reference is not validated here: a child context built from the
				// referenced type is attached to the object and the object is queued through
				// EnqueueValidation rather than validated by recursion.
				if (itemRef != null && vobj != null)
				{
					ObjectDef refDef = cached.RefDef ?? PdfAObjectDefinitions.GetDef(itemRef.Type);
					ItemFlags refFlags = itemRef.Flags;
					ValidationContext parentContext = format.Context;
					ObjectAndAtom objectAndAtom = new ObjectAndAtom(vobj.Object, resolved);
					ValidationContext childContext = parentContext.GetChild(refDef, refFlags, in objectAndAtom, true);
					childContext.PageId = format.Context.PageId;
					vobj.AddContext(childContext);
					EnqueueValidation(vobj, isNew);
				}
				else
				{
					// If the def cannot be turned into an object definition, nothing more is
					// validated and the current result is returned without an error.
					if (objectDef == null)
					{
						objectDef = ValidateDefFirt(cached, actual, resolver, vobj?.Object, resolved, scopeAtom);
						if (objectDef == null)
						{
							return ok;
						}
					}
					SignalConstraint ignoredConstraint = null;
					// The first IgnoredIfNotSignaled constraint, if any, supplies the clause
					// passed to ValidateObject.
					if ((results & PdfAValidator.SignalResult.IgnoredIfNotSignaled) != 0 && constraints != null)
					{
						for (int i = 0; i < constraints.Count; i++)
						{
							if ((constraints[i].Flags & ConstraintFlags.IgnoredIfNotSignaled) != ConstraintFlags.None)
							{
								ignoredConstraint = constraints[i];
								break;
							}
						}
					}
					ValidationContext parentContext = format.Context;
					ObjectDef childDef = objectDef;
					ItemFlags childFlags = actual.Flags;
					ObjectAndAtom objectAndAtom = new ObjectAndAtom(vobj?.Object, resolved);
					ValidationContext childContext = parentContext.GetChild(childDef, childFlags, in objectAndAtom, (itemRef != null));
					childContext.PageId = format.Context.PageId;
					// Only a direct value records its direct parent; an indirect one stands as its
					// own object.
					if (vobj == null)
					{
						childContext.SetDirectParent(ref directParent);
					}
					// A direct value is reported under the containing object, entry format and
					// entry, so its errors point at where it is written.
					FormatObjectDef formatDef = ((vobj != null) ? new FormatObjectDef(objectDef, vobj.Object, childContext) : new FormatObjectDef(objectDef, format.Object, childContext, format.EntryFormat, format.Entry));
					if (ValidateObject(formatDef, (ignoredConstraint is PdfAConstraint) ? ((PdfAConstraint)ignoredConstraint).Clause : PdfAClause.None, resolved, vobj, owner ?? fallbackOwner) == false)
					{
						ok = false;
					}
					// Complete runs after ValidateObject, so the child context is finished only
					// once its object has been validated.
					childContext.Complete();
				}
			}
			return ok;
		}
		/// <summary>
		/// Reports a missing entry only when the flags say Required and not Disallowed; otherwise
		/// it returns true. The clause and extra message come from the first RequiredIfSignaled
		/// constraint, or failing that the first IgnoredIfNotSignaled one. When the entry's object
		/// def has a constant value, the message states the value the entry must have instead of
		/// saying it is missing.
		/// </summary>
		bool CheckRequired(ref FormatItemDef format, ItemDef def, ItemFlags flags, List<SignalConstraint> constraints)
		{
			if ((flags & (ItemFlags.Required | ItemFlags.Disallowed)) == ItemFlags.Required)
			{
				SignalConstraint constraint = null;
				Signal signal = null;
				if (constraints != null)
				{
					SignalConstraint ignoredConstraint = null;
					Signal ignoredSignal = null;
					for (int i = 0; i < constraints.Count; i++)
					{
						ConstraintFlags constraintFlags = constraints[i].Flags;
						if ((constraintFlags & ConstraintFlags.RequiredIfSignaled) != ConstraintFlags.None)
						{
							constraint = constraints[i];
							signal = GetSignal(format.Context, constraint.Index);
							break;
						}
						if (ignoredConstraint == null && (constraintFlags & ConstraintFlags.IgnoredIfNotSignaled) != ConstraintFlags.None)
						{
							ignoredConstraint = constraints[i];
							ignoredSignal = GetSignal(format.Context, ignoredConstraint.Index);
						}
					}
					if (constraint == null)
					{
						constraint = ignoredConstraint;
						signal = ignoredSignal;
					}
				}
				// The object def comes from def directly, or from the type table when def has a
				// nonzero Type.
				ObjectDef objectDef = ((def.ObjectDef ?? ((def.Type != 0) ? PdfAObjectDefinitions.GetDef(def.Type) : null)));
				string constantValue = (objectDef != null) ? objectDef.ConstantValue : null;
				string message = (constantValue == null) ? FormatString("required entry '{0}' is missing", new object[] {
					format.Entry
				}) : FormatString("required entry '{0}' must be '{1}'", new object[] {
					format.Entry,
					constantValue
				});
				// GetSignal returns null for the conformance pseudo-indices, so those add no text.
				if (signal != null && signal.SignalMessage != null)
				{
					message = message + "; " + signal.SignalMessage + ".";
				}
				format.AddErrorFormat(this, (constraint is PdfAConstraint) ? ((PdfAConstraint)constraint).Clause : PdfAClause.None, message);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Reports prohibited entries when the Disallowed flag is set or a constraint result
		/// carries the disallowed bit, then checks the IsRef and IsNotRef rules against the
		/// unresolved atom. Only the reference checks return false; prohibition and uniqueness
		/// errors are recorded without changing the return value.
		/// </summary>
		bool CheckDisallowed(ref FormatItemDef format, ItemFlags flags, PdfAValidator.SignalResult results, List<SignalConstraint> constraints, Atom atom, Atom resolved, ValidationObject vobj)
		{
			if ((flags & ItemFlags.Disallowed) != ItemFlags.None || (results & PdfAValidator.SignalResult.disallowed) != PdfAValidator.SignalResult.Empty)
			{
				bool reported = false;
				if (constraints != null)
				{
					bool uniqueReported = false;
					// The loop stops once both a prohibition and a uniqueness error have been
					// reported, so each kind is reported at most once per item.
					for (int k = 0; k < constraints.Count && (!reported || !uniqueReported); k++)
					{
						SignalConstraint constraint = constraints[k];
						ConstraintFlags constraintFlags = constraint.Flags;
						if (!reported && (constraintFlags & ConstraintFlags.DisallowedIfSignaled) != ConstraintFlags.None)
						{
							string text = null;
							// The value is shown in the message only when the entry is also
							// required and present: a name as its text, a string in single quotes,
							// and any other atom by ToString.
							if ((flags & ItemFlags.Required) == ItemFlags.Required && !IsNullResolved(resolved))
							{
								NameAtom nameAtom = resolved as NameAtom;
								if (nameAtom != null)
								{
									text = nameAtom.Text;
								}
								else
								{
									StringAtom stringAtom = resolved as StringAtom;
									if (stringAtom != null)
									{
										text = "'" + stringAtom.Text + "'";
									}
									else
									{
										text = resolved.ToString();
									}
								}
							}
							string str = (text == null) ? FormatString("entry '{0}' is prohibited", new object[] {
								format.Entry
							}) : FormatString("entry '{0}' with value {1} is prohibited", new object[] {
								format.Entry,
								text
							});
							Signal signal = GetSignal(format.Context, constraint.Index);
							if (signal != null && signal.SignalMessage != null)
							{
								str = str + "; " + signal.SignalMessage + ".";
							}
							format.AddErrorFormat(this, (constraint is PdfAConstraint) ? ((PdfAConstraint)constraint).Clause : PdfAClause.None, str);
							reported = true;
						}
						if (!uniqueReported && (constraintFlags & ConstraintFlags.UniqueIndirectObjIfSignaled) != ConstraintFlags.None && vobj != null)
						{
							// The first object ID seen for a UniqueIndex is recorded in
							// fontsDssExistence, where a slot holding 0 counts as unset; a later,
							// different ID is an error, while the same ID again passes.
							PdfAUniqueObjConstraint pdfAUniqueObjConstraint = (PdfAUniqueObjConstraint)constraint;
							int num = pdfAUniqueObjConstraint.UniqueIndex;
							if (fontsDssExistence == null)
							{
								fontsDssExistence = new int[1];
								fontsDssExistence[num] = vobj.Object.ID;
							}
							else if (fontsDssExistence[num] == 0)
							{
								fontsDssExistence[num] = vobj.Object.ID;
							}
							else if (fontsDssExistence[num] != vobj.Object.ID)
							{
								string str2 = "the value must be unique (indirect object)";
								Signal signal2 = GetSignal(format.Context, constraint.Index);
								if (signal2 != null && signal2.SignalMessage != null)
								{
									str2 = str2 + "; " + signal2.SignalMessage + ".";
								}
								format.AddErrorEntryFormat(this, pdfAUniqueObjConstraint.Clause, str2);
								uniqueReported = true;
							}
						}
					}
				}
				// A Disallowed flag with no constraint message reported still gets the generic
				// prohibition error.
				if ((flags & ItemFlags.Disallowed) != ItemFlags.None && !reported)
				{
					format.AddErrorFormat(this, PdfAClause.None, FormatString("entry '{0}' is prohibited", new object[]
					{
						format.Entry
					}));
				}
			}
			// These tests use the atom as written, not the resolved one, because whether it is a
			// reference is what matters.
			if ((flags & ItemFlags.IsRef) != ItemFlags.None && !(atom is RefAtom))
			{
				format.AddErrorEntryFormat(this, PdfAClause.None, "the value must be an indirect object");
				return false;
			}
			if ((flags & ItemFlags.IsNotRef) != ItemFlags.None && atom is RefAtom)
			{
				format.AddErrorEntryFormat(this, PdfAClause.None, "the value must be a direct object");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Raises each of def's signals that is not already set and whose condition holds for the
		/// atom; signals already raised are not evaluated again.
		/// </summary>
		void ProcessSignals(ref FormatItemDef format, ItemDef def, Atom atom, ValidationObject vobj, ValidationObject owner)
		{
			Signal[] signals = def.Signals;
			if (signals == null)
			{
				return;
			}
			for (int i = 0; i < signals.Length; i++)
			{
				Signal signal = signals[i];
				if (!IsSignaled(format.Context, signal) && EvaluateSignal(ref format, def, atom, vobj, owner, signal))
				{
					RaiseSignal(format.Context, vobj, signal);
				}
			}
		}
		/// <summary>
		/// Decides whether a signal's condition holds; each branch except Def passes its raw
		/// outcome through signal.Operate, which gives the final answer, and Def delegates to
		/// EvaluateDefSignal.
		/// </summary>
		bool EvaluateSignal(ref FormatItemDef format, ItemDef def, Atom atom, ValidationObject vobj, ValidationObject owner, Signal signal)
		{
			switch (signal.Type)
			{
			case SignalType.Conjunction:
				{
					// A conjunction holds when each part is either already signaled or evaluates
					// true; the first failing part ends the check.
					Signal[] signals = ((ConjunctionSignal)signal).Signals;
					for (int i = 0; i < signals.Length; i++)
					{
						if (!IsSignaled(format.Context, signals[i]) && EvaluateSignal(ref format, def, atom, vobj, owner, signals[i]) == false)
						{
							return signal.Operate(false);
						}
					}
					return signal.Operate(true);
				}
			case SignalType.User:
				{
					UserSignal userSignal = (UserSignal)signal;
					// A user signal tests another signal, named by IndepGlobal and IndepIndex.
					return signal.Operate(IsSignaled(format.Context, userSignal.IndepGlobal, userSignal.IndepIndex));
				}
			case SignalType.Existence:
				// Existence holds here because in this flow ProcessSignals is reached only after
				// the missing-value branch of ValidateItem has returned.
				return signal.Operate(true);
			case SignalType.Text:
				{
					// Text matches names and strings by exact text; any other atom type fails.
					string text = (atom is NameAtom) ? ((NameAtom)atom).Text : ((atom is StringAtom) ? ((StringAtom)atom).Text : null);
					return signal.Operate(text != null && text == ((TextSignal)signal).Text);
				}
			case SignalType.Number:
				return signal.Operate(atom is NumAtom && ((NumAtom)atom).Real == ((NumberSignal)signal).Number);
			case SignalType.IntegerFlag:
				// IntegerFlag holds when the number has any bit of the flag mask set.
				return signal.Operate(atom is NumAtom && ((((NumAtom)atom).Num & ((IntegerFlagSignal)signal).Flag) != 0));
			// A rectangle counts as empty when its first and third numbers are equal, or, with
			// four or more entries, its second and fourth. For example [0 0 0 10] is empty by the
			// first test and [0 5 10 5] by the second; a non-numeric element makes that pair's
			// test fail.
			case SignalType.RectangleEmpty:
				{
					double num = 0.0;
					ArrayAtom arrayAtom = atom as ArrayAtom;
					int num2 = (arrayAtom == null) ? 0 : arrayAtom.Count;
					if (num2 >= 3)
					{
						NumAtom numAtom = Resolve(arrayAtom[0], null) as NumAtom;
						if (numAtom != null)
						{
							num = numAtom.Real;
							numAtom = Resolve(arrayAtom[2], null) as NumAtom;
						}
						if (numAtom != null && num == numAtom.Real)
						{
							return signal.Operate(true);
						}
					}
					if (num2 >= 4)
					{
						NumAtom numAtom = Resolve(arrayAtom[1], null) as NumAtom;
						if (numAtom != null)
						{
							num = numAtom.Real;
							numAtom = Resolve(arrayAtom[3], null) as NumAtom;
						}
						if (numAtom != null && num == numAtom.Real)
						{
							return signal.Operate(true);
						}
					}
					return signal.Operate(false);
				}
			case SignalType.Def:
				return EvaluateDefSignal(format.Context, format.Object, atom, vobj, owner, (DefSignal)signal);
			case SignalType.SkipValidation:
				// SkipValidation never holds as a condition of its own.
				return signal.Operate(false);
			default:
				break;
			}
			return signal.Operate(false);
		}

		/// <summary>
		/// Runs the def's signal constraints first and answers false, without Operate, when any of
		/// them yields Skip. For an ItemRef, only three widget annotation types can match, decided
		/// by one name entry of the dictionary or, when that is not a name, by another entry. For
		/// other defs the atom is validated in full against the def's object definition, and that
		/// result decides the signal.
		/// </summary>
		bool EvaluateDefSignal(ValidationContext context, IndirectObject obj, Atom atom, ValidationObject vobj, ValidationObject owner, DefSignal signal)
		{
			if (signal.Def.Constraints != null)
			{
				AtomType type = atom?.mAtom.Type ?? AtomType.Null;
				// KeepAlive keeps atom reachable until after its inner atom's type has been read.
				GC.KeepAlive(atom);
				string text = null;
				for (int i = 0; i < signal.Def.Constraints.Length; i++)
				{
					SignalConstraintBase signalConstraintBase = signal.Def.Constraints[i] as SignalConstraintBase;
					if (signalConstraintBase != null)
					{
						ItemFlags itemFlags = ItemFlags.None;
						SignalConstraint signalConstraint;
						if ((EvaluateSignal(context, signalConstraintBase, atom, type, ref text, ref itemFlags, out signalConstraint) & PdfAValidator.SignalResult.StateMask) == PdfAValidator.SignalResult.Skip)
						{
							return false;
						}
					}
				}
			}

			ItemRef itemRef = signal.Def as ItemRef;
			if (itemRef != null)
			{
				if (itemRef.Type != PdfObjectType.FieldWidgetAnnot && itemRef.Type != PdfObjectType.PdfAStatelessFieldWidgetAnnot && itemRef.Type != PdfObjectType.PdfAStatefulFieldWidgetAnnot)
				{
					return signal.Operate(false);
				}
				bool flag = false;
				DictAtom dictAtom = atom as DictAtom;
				if (dictAtom != null)
				{
					NameAtom nameAtom;
					if ((nameAtom = Resolve(dictAtom[am.bkj(1512964490)], null) as NameAtom) != null)
					{
						if (nameAtom.Text == am.bkj(1512976342))
						{
							flag = true;
						}
					}
					else
					{
						nameAtom = (Resolve(dictAtom[am.bkj(1512978064)], null) as NameAtom);
						if (((nameAtom != null) ? nameAtom.Text : null) == am.bkj(1512994722))
						{
							flag = true;
						}
					}
				}
				return signal.Operate(flag);
			}
			else
			{
				// isHighLevel_ is set while the object is validated only to test the signal and is restored
				// afterwards, even though the result is used only as a yes or no answer.
				bool savedIsHighLevel = this.isHighLevel_;
				this.isHighLevel_ = true;

				ObjectDef objectDef = signal.Def.ObjectDef;
				var objectAndAtom = ObjectAndAtom.FromValidationObject(atom, vobj);

				// The check uses a fresh ValidationContext built from the signal's object def, not
				// a child of context, and falls back to obj when there is no validation object.
				ValidationContext validationContext = new ValidationContext(objectDef, in objectAndAtom);

				bool flag2 = ValidateObject(new FormatObjectDef(signal.Def.ObjectDef, (vobj == null) ? obj : vobj.Object, validationContext), PdfAClause.None, atom, vobj, owner);
				validationContext.Complete();
				this.isHighLevel_ = savedIsHighLevel;
				return signal.Operate(flag2);
			}
		}
		/// <summary>
		/// Stores a global signal at its Index in fontsSignals, which is allocated on first use
		/// with GlobalSignalCount slots; a resource signal is also passed on to the validation
		/// object's resources.
		/// </summary>
		internal void SignalGlobal(ValidationObject vobj, Signal signal)
		{
			if (fontsSignals == null)
			{
				fontsSignals = new Signal[PdfAObjectDefinitions.GlobalSignalCount];
			}
			fontsSignals[signal.Index] = signal;
			if (vobj != null && ValidationObject.IsResourceSignal(signal))
			{
				vobj.SignalResources(signal);
			}
		}
		/// <summary>
		/// Global signals go to fontsSignals; others are raised on the current context's DefScope.
		/// </summary>
		void RaiseSignal(ValidationContext context, ValidationObject vobj, Signal signal)
		{
			if (signal.Global)
			{
				SignalGlobal(vobj, signal);
				return;
			}
			context.DefScope.Signal(signal);
		}
		/// <summary>
		/// Indices -2 to -7 are pseudo-signals answered by the document's conformance level rather
		/// than by raised signals.
		/// </summary>
		bool IsSignaled(ValidationContext context, int index)
		{
			switch (index)
			{
			case -2:
				return IsPdfAPart1;
			case -3:
				return IsPdfAPart1a;
			case -4:
				return IsPdfAPart2Or3;
			case -5:
				return IsPdfAPart2uOr3u;
			case -6:
				return IsPdfAPart2aOr3a;
			case -7:
				return IsPdfAPart3;
			default:
				break;
			}
			return context.Signaled(index);
		}

		/// <summary>
		/// Nothing counts as globally signaled until SignalGlobal first allocates the array.
		/// </summary>
		bool IsGlobalSignaled(int index)
		{
			if (fontsSignals == null)
			{
				return false;
			}

			return fontsSignals[index] != null;
		}

		bool IsSignaled(ValidationContext context, Signal signal)
		{
			return IsSignaled(context, signal.Global, signal.Index);
		}

		bool IsSignaled(ValidationContext context, bool global, int index)
		{
			if (!global)
			{
				// int.MaxValue as a local index never counts as signaled.
				return index != int.MaxValue && IsSignaled(context, index);
			}
			return IsGlobalSignaled(index);
		}
		bool IsConstraintSignaled(ValidationContext context, SignalConstraint constraint)
		{
			if (constraint.Global)
			{
				// Index int.MaxValue - 1 marks a version constraint, which holds when its spec is
				// not above the current pdfALevel_ and version_.
				if (constraint.Index != int.MaxValue - 1)
				{
					return IsGlobalSignaled(constraint.Index);
				}
				return !((VersionConstraint)constraint).Spec.Above(pdfALevel_, version_);
			}
			// A non-global constraint is looked up by index in the context, including the
			// conformance pseudo-indices.
			return IsSignaled(context, constraint.Index);
		}
		/// <summary>
		/// The conformance pseudo-indices have no Signal object, so null is returned for them;
		/// callers test for null before reading SignalMessage.
		/// </summary>
		Signal GetSignal(ValidationContext context, int index)
		{
			if (index >= -7 && index <= -2)
			{
				return null;
			}
			return context.GetSignal(index);
		}
	}
}
