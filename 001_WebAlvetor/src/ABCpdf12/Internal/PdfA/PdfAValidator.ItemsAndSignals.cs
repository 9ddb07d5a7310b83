/*
 * Checks one dictionary or array entry against its item definition during PDF/A validation, and
 * keeps the signal state that conditional rules read. Validate resolves the value, then either
 * checks only whether a null entry is required, or finds the actual definition, which may be
 * reached through a chain of parent definitions. It raises the signals those definitions carry,
 * merges their readiness results, and reports disallowed-value and reference-form errors at once
 * or hooks them to the DefScope's Completed event when they are deferred. It then validates the
 * value as a child object, either in place or by queueing the indirect target. Global signals live
 * in fym by index, local ones in the context's DefScope, and indices -2 to -7 are answered from
 * the PDF/A part properties.
 */
using System;
using System.Collections.Generic;
using Atom = WebAlvetor.ABCpdf12.Atoms.Atom;
using ArrayAtom = WebAlvetor.ABCpdf12.Atoms.ArrayAtom;
using DictAtom = WebAlvetor.ABCpdf12.Atoms.DictAtom;
using IndirectObject = WebAlvetor.ABCpdf12.Objects.IndirectObject;
using NameAtom = WebAlvetor.ABCpdf12.Atoms.NameAtom;
using NumAtom = WebAlvetor.ABCpdf12.Atoms.NumAtom;
using StringAtom = WebAlvetor.ABCpdf12.Atoms.StringAtom;
using PdfValidation = WebAlvetor.ABCpdf12.Internal.PdfValidation;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
  internal partial class PdfAValidator : PdfValidator
  {
    /// <summary>
    /// Returns false when any error was recorded and true early on any Skip outcome.
    /// directObjNoCheck receives the indirect object the value resolves to, or null for a direct
    /// value, and later steps branch on it.
    /// </summary>
    private bool Validate(bool skip, FormatItemDef format, PdfValidation.ItemDef def, Atom value, 
      ValidationObject offsetObj, ValidationObject directObj, ref ValidationObject directObjNoCheck, 
      ValidationContext avoidContext, DirectParent avoidDirectParent, 
      out PdfValidation.ItemFlags flags)
    {
      Atom avoidDirectObj = null;
      bool mayNeedDisposing = false;
      if (!IsNull(value, skip))
      {
        // offsetObj is preferred over directObj as the base for resolving; when the value leads to
        // an indirect object, that object's atom replaces the plain resolved atom.
        directObjNoCheck = ResolveObj(value, offsetObj ?? directObj, out avoidDirectObj, ref mayNeedDisposing);
        if (directObjNoCheck != null) avoidDirectObj = directObjNoCheck.Atom;
      }
      DefScope scope = format.Context.DefScope;
      bool ok = true;
      flags = def.Flags;
      List<PdfValidation.SignalConstraint> constraints = null;
      Ready ready;
      Ready state;
      // With no value only the required check applies. Invalid alone does not return early, so the
      // required error can still be reported on top of it.
      if (IsNullResolved(avoidDirectObj, skip))
      {
        ready = Validated(ref format, def, null, ref flags, ref constraints);
        state = ready & Ready.FlagsMask;
        switch (state)
        {
          case Ready.Skip:
            return true;
          
          case Ready.Invalid:
          case Ready.Invalid | Ready.Deferred:
            ok = false;
            break;
        }

        // A Deferred result means signals that decide the outcome may not be set until the scope
        // ends, so the required check runs from the Completed event with the flags and constraints
        // captured now.
        if (state == Ready.Deferred || state == (Ready.Invalid | Ready.Deferred))
        {
          scope.Completed += new DefScope.CompleteMethod(new DeferredRequiredCheck(this, ref format, def, flags, constraints).OnCompleted);
        }
        else if (!Validated(ref format, def, flags, constraints)) ok = false;

        return ok;
      }

      // aboveThis ends up as the highest PdfSpec among def, its parents and atomDef, so one
      // warning can cover the newest feature in use.
      PdfValidation.PdfSpec aboveThis = def.PdfSpec;
      Atom defAtom = scope == null ? null : scope.Atom;
      PdfValidation.IResolver nonCheck = NewResolver(avoidContext);

      ready = default;
      // The list is shared through _cache, so it is cleared here because GetActualDef adds the
      // parent definitions it passes through.
      List<PdfValidation.ItemDef> parentDefs = _cache.DefList;
      parentDefs.Clear();
      PdfValidation.ItemDef.CachedDef cachedDef = default;
      PdfValidation.ItemDef atomDef = 
        def.GetActualDef(nonCheck, directObjNoCheck?.Object, avoidDirectObj, defAtom, parentDefs, ref cachedDef);		
      if (atomDef != null)
      {
				// Signals of def and its parents are raised before any readiness check so
				// conditions in these definitions see them. The loop decrements before use; with
				// three parents it visits indices 1 and then 0, merging each parent's flags and
				// spec.
				if (parentDefs.Count > 0)
        {
          Validated(ref format, def, avoidDirectObj, directObjNoCheck, offsetObj ?? directObj);
					for (int i = parentDefs.Count - 1; i > 0;)
					{
            i--;
						if (parentDefs[i].PdfSpec.AboveOrdering(fxm, aboveThis)) aboveThis = parentDefs[i].PdfSpec;
						flags |= parentDefs[i].Flags;
            Validated(ref format, parentDefs[i], avoidDirectObj, directObjNoCheck, offsetObj ?? directObj);
          }
					if (atomDef.PdfSpec.AboveOrdering(fxm, aboveThis)) aboveThis = atomDef.PdfSpec;
					flags |= atomDef.Flags;
        }
				Validated(ref format, atomDef, avoidDirectObj, directObjNoCheck, offsetObj ?? directObj);
					
        // Readiness runs for def, then each parent from last to first, then atomDef. Results are
        // ORed into ready so that any Deferred or Disallowed bit survives, while a Skip at any
        // stage ends validation as passing.
        Ready result = Validated(ref format, def, avoidDirectObj, ref flags, ref constraints);
        switch (result & Ready.FlagsMask)
        {
          case Ready.Skip:
            return true;

          case Ready.Invalid:
          case Ready.Invalid | Ready.Deferred:
            ok = false;
            break;
        }

        ready |= result;
				// The increment clause ORs each parent's result into ready after its switch; with
				// two parents the body runs for index 1 then 0.
				for (int i = parentDefs.Count; i > 0; ready |= result)
				{
          i--;
					result = Validated(ref format, parentDefs[i], avoidDirectObj, ref flags, ref constraints);
          switch (result & Ready.FlagsMask)
					{
						case Ready.Skip:
							return true;

						case Ready.Invalid:
						case Ready.Invalid | Ready.Deferred:
							ok = false;
							break;
					}
				}

        // When atomDef is def itself it was already checked above and is not checked twice.
        if (!ReferenceEquals(atomDef, def))
				{
          result = Validated(ref format, atomDef, avoidDirectObj, ref flags, ref constraints);
          switch (result & Ready.FlagsMask)
          {
            case Ready.Skip:
              return true;

            case Ready.Invalid:
            case Ready.Invalid | Ready.Deferred:
              ok = false;
              break;
          }

          ready |= result;
        }
      }
      if (PdfValidation.ObjectDef.NonDefPdfSpecIsAboveAny(aboveThis, fxm, fxt))
      {
        format.AddWarningForUsing(this, aboveThis);
      }

      PdfValidation.ObjectDef childDef = null;
      // Only for a direct value: a dictionary definition marked Indirect means the entry should
      // have been a reference, so IsRef is set and the reference check below reports it.
      if (atomDef != null && directObjNoCheck == null)
      {
        childDef = DefOf(cachedDef, atomDef, nonCheck, null, avoidDirectObj, defAtom);
        if (childDef is PdfValidation.DictDef childDictDef && (childDictDef.DictFlags & PdfValidation.DictFlags.Indirect) != 0)
        {
          flags |= PdfValidation.ItemFlags.IsRef;
        }
      }

      state = ready & Ready.FlagsMask;
      // The value checks are deferred in the same way as the required check, keeping value, flags,
      // ready and constraints for the Completed handler.
      if (state == Ready.Deferred || state == (Ready.Invalid | Ready.Deferred))
      {
        scope.Completed += new DefScope.CompleteMethod(new DeferredValueCheck(this, ref format, def, value, avoidDirectObj, directObjNoCheck, flags, ready, constraints).OnCompleted);
      }
      else if (!Validated(ref format, flags, ready, constraints, value, avoidDirectObj, directObjNoCheck)) ok = false;

      // Reached after the disallowed and reference checks, so those errors are still recorded. The
      // message names the expected type only when one is known and is not the default abstract
      // one.
      if (atomDef == null)
      {
        PdfValidation.ItemRef itemRef = def as PdfValidation.ItemRef;
        childDef = itemRef == null ? def.ObjectDef : PdfAObjectDefinitions.GetDef(itemRef.Type);
				format.AddErrorEntryFormat(this, PdfAClause.None, childDef == null || childDef.TypeNameIsDefaultAbstract ? Strings.PDFAVLDATOMDFNOTFOUND : Format(Strings.PDFAVLDATOMDFTYPENOTFOUND, childDef.TypeName));

        return false;
      }

      // A tree-parent entry must point to the same native object as the parent recorded in the
      // tree scope; without a tree scope nothing is checked.
      if ((flags & PdfValidation.ItemFlags.IsTreeParent) != 0)
      {
        TreeScope treeScope = avoidContext.TreeScope;
        if (treeScope != null && !Atom.NativeSame(treeScope.Parent, avoidDirectObj))
        {
					format.AddErrorEntryFormat(this, PdfAClause.None, Strings.PDFAVLDATWRONGTREEPARENT);
          ok = false;
        }
      }
      else
      {
        PdfValidation.ItemRef itemRef = atomDef as PdfValidation.ItemRef;
        // A reference to a typed object is not validated here: a child context for that type is
        // attached to the target and the target is queued, so it is checked later with that
        // context.
        if (itemRef != null && directObjNoCheck != null)
        {
          ValidationContext child = format.Context.GetChild(cachedDef.RefDef ?? PdfAObjectDefinitions.GetDef(itemRef.Type), itemRef.Flags, avoidDirectObj, true);
          child.PageId = format.Context.PageId;
          directObjNoCheck.AddContext(child);
          EnqueueValidation(directObjNoCheck, mayNeedDisposing);
        }
        else
        {
          // With no concrete object definition there is nothing further to validate and the result
          // so far stands.
          if (childDef == null && (childDef = DefOf(cachedDef, atomDef, nonCheck, directObjNoCheck == null ? null : directObjNoCheck.Object, avoidDirectObj, defAtom)) == null) return ok;
          PdfValidation.SignalConstraint clauseConstraint = null;
          // When any checker bits are set, the first IgnoredIfNotSignaled constraint supplies the
          // clause that errors in the child object are filed under.
          if ((ready & Ready.AllCheckers) != 0 && constraints != null)
          {
            for (int i = 0; i < constraints.Count; i++)
            {
              if ((constraints[i].Flags & PdfValidation.ConstraintFlags.IgnoredIfNotSignaled) != 0)
              {
                clauseConstraint = constraints[i];
                break;
              }
            }
          }
          ValidationContext child = format.Context.GetChild(childDef, atomDef.Flags, avoidDirectObj, itemRef != null);
          child.PageId = format.Context.PageId;
          if (directObjNoCheck == null) child.SetDirectParent(ref avoidDirectParent);
          // A direct value reports through the owning object and entry, so its messages point at
          // where it sits; an indirect value reports through its own object.
          FormatObjectDef formatObjectDef = directObjNoCheck == null ? 
            new FormatObjectDef(childDef, format.Object, child, format.EntryFormat, format.Entry) : 
            new FormatObjectDef(childDef, directObjNoCheck.Object, child);
          PdfAConstraint pdfAConstraint = clauseConstraint as PdfAConstraint;
          if (!ValidateObject(formatObjectDef, pdfAConstraint == null ? PdfAClause.None : pdfAConstraint.Clause, 
            avoidDirectObj, directObjNoCheck, offsetObj ?? directObj)) ok = false;
          child.Complete();
        }
      }

      return ok;
    }

    /// <summary>
    /// Reports a missing entry only when Required is set and Disallowed is not; an item flagged
    /// both raises nothing here. The first RequiredIfSignaled constraint gives the clause and the
    /// signal message, and the first IgnoredIfNotSignaled constraint is used only when none exists.
    /// </summary>
    private bool Validated(ref FormatItemDef format, PdfValidation.ItemDef def,
      PdfValidation.ItemFlags flags, List<PdfValidation.SignalConstraint> constraints)
    {
      if ((flags & (PdfValidation.ItemFlags.Required | PdfValidation.ItemFlags.Disallowed)) == PdfValidation.ItemFlags.Required)
      {
        // Possible additional information
        PdfValidation.SignalConstraint signalConstraint = null;
        PdfValidation.Signal signal = null;
        if (constraints != null)
        {
          PdfValidation.SignalConstraint anyCaseConstraint = null;
          PdfValidation.Signal anyCaseSignal = null;
          for (int i = 0; i < constraints.Count; i++)
          {
            PdfValidation.ConstraintFlags constraintFlags = constraints[i].Flags;
            if ((constraintFlags & PdfValidation.ConstraintFlags.RequiredIfSignaled) != 0)
            {
              signalConstraint = constraints[i];
              signal = ResolveSignal(format.Context, signalConstraint.Index);
              break;
            }
            if (anyCaseConstraint == null && (constraintFlags & PdfValidation.ConstraintFlags.IgnoredIfNotSignaled) != 0)
            {
              anyCaseConstraint = constraints[i];
              anyCaseSignal = ResolveSignal(format.Context, anyCaseConstraint.Index);
            }
          }
          if (signalConstraint == null)
          {
            signalConstraint = anyCaseConstraint;
            signal = anyCaseSignal;
          }
        }

        // The definition's ObjectDef is preferred and the type lookup is the fallback; a constant
        // value from it is added to the message to say what was expected.
        PdfValidation.ObjectDef objectDef = def.ObjectDef ?? 
          (def.Type != PdfObjectType.None ? PdfAObjectDefinitions.GetDef(def.Type) : null);
        string constant = objectDef == null ? null : objectDef.ConstantValue;
        string err = constant == null ? Format(Strings.PDFAVLDATNOTFOUND, format.Entry) : Format(Strings.PDFAVLDATNOTFOUNDVALUE, format.Entry, constant);
        if (signal != null && signal.SignalMessage != null) err += Strings.PDFA_POINTINGTOCOMMA + signal.SignalMessage + Strings.PDFA_TERMINATOR;
        format.AddErrorFormat(this, signalConstraint is PdfAConstraint constraint ? constraint.Clause : PdfAClause.None, err);

        return false;
      }
      return true;
    }

    /// <summary>
    /// Reports disallowed values and wrong reference form. value is the unresolved atom, since only
    /// it shows whether the entry was written as a reference, while directObj is the resolved atom
    /// used in messages.
    /// </summary>
    private bool Validated(ref FormatItemDef format, PdfValidation.ItemFlags flags, Ready ready, 
			List<PdfValidation.SignalConstraint> constraints, Atom value, Atom directObj, ValidationObject directObject)
    {
      if ((flags & PdfValidation.ItemFlags.Disallowed) != 0 || (ready & Ready.Disallowed) != 0)
      {
        // Possible additional information
        PdfValidation.SignalConstraint signalConstraint;
        bool found = false;
        int i;
        bool indirectObjectConstraintFound = false;
        if (constraints != null)
        {
          // The scan stops once both a disallowed error and a unique-object error have been
          // recorded, so each is reported at most once per call.
          for (i = 0; i < constraints.Count && (!found || !indirectObjectConstraintFound); i++)
          {
						signalConstraint = constraints[i];
						PdfValidation.ConstraintFlags constraintFlags = signalConstraint.Flags;
						if (!found && (constraintFlags & PdfValidation.ConstraintFlags.DisallowedIfSignaled) != 0)
            {
              string err = null;
              // The value is quoted in the message only when the item is also required and not
              // null: names as text, strings inside enclosing marks, other atoms through ToString.
              if ((flags & PdfValidation.ItemFlags.Required) == PdfValidation.ItemFlags.Required && !IsNullResolved(directObj))
							{
								if (directObj is NameAtom nameAtom)
								{
									err = nameAtom.Text;
								}
								else if (directObj is StringAtom stringAtom)
								{
									err = Strings.PDFA_POINTINGTOENCLOSING + stringAtom.Text + Strings.PDFA_POINTINGTOENCLOSING;
								}
								else
								{
									err = directObj.ToString();
								}
							}
							err = err == null ? Format(Strings.PDFAVLDATDISALLOWED, format.Entry) : Format(Strings.PDFAVLDATDISALLOWEDVALUE, format.Entry, err);

              PdfValidation.Signal signal = ResolveSignal(format.Context, signalConstraint.Index);
              if (signal != null && signal.SignalMessage != null) err += Strings.PDFA_POINTINGTOCOMMA + signal.SignalMessage + Strings.PDFA_TERMINATOR;
              format.AddErrorFormat(this, signalConstraint is PdfAConstraint constraint ? constraint.Clause : PdfAClause.None, err);
							found = true;
            }

            // fyl keeps the first object ID seen for each UniqueIndex, with zero meaning none yet.
            // A later entry pointing to the same object passes, and one pointing to a different
            // object reports the error.
            if (!indirectObjectConstraintFound && (constraintFlags & PdfValidation.ConstraintFlags.UniqueIndirectObjIfSignaled) != 0 && directObject != null)
            {
              PdfAUniqueObjConstraint indirectObjectConstraint = (PdfAUniqueObjConstraint)signalConstraint;
              int uniqueIndex = indirectObjectConstraint.UniqueIndex;
              if (fyl == null)
              {
                fyl = new int[1];
                fyl[uniqueIndex] = directObject.Object.ID;
              }
              else if (fyl[uniqueIndex] == 0)
              {
                fyl[uniqueIndex] = directObject.Object.ID;
              }
              else if (fyl[uniqueIndex] != directObject.Object.ID)
              {
                string err = Strings.PDFA_ONEINDIRECTCATOLOG;
                PdfValidation.Signal signal = ResolveSignal(format.Context, signalConstraint.Index);
								if (signal != null && signal.SignalMessage != null) err += Strings.PDFA_POINTINGTOCOMMA + signal.SignalMessage + Strings.PDFA_TERMINATOR;
								format.AddErrorEntryFormat(this, indirectObjectConstraint.Clause, err);

								indirectObjectConstraintFound = true;
              }
            }
          }
        }

        // A disallowed item with no signaled constraint to explain it still gets the generic
        // message.
        if ((flags & PdfValidation.ItemFlags.Disallowed) != 0 && !found)
        {
					format.AddErrorFormat(this, PdfAClause.None, Format(Strings.PDFAVLDATDISALLOWED, format.Entry));
				}
      }

      // IsRef and IsNotRef are exclusive outcomes here: each failure records one error and returns
      // false at once.
      if ((flags & PdfValidation.ItemFlags.IsRef) != 0 && !(value is Atoms.RefAtom)) 
      {
				format.AddErrorEntryFormat(this, PdfAClause.None, Strings.PDFAVLDATINDIRECTOBJECT);

				return false;
      }

      if ((flags & PdfValidation.ItemFlags.IsNotRef) != 0 && value is Atoms.RefAtom) 
      {		
				format.AddErrorEntryFormat(this, PdfAClause.None, Strings.PDFAVLDATNOINDIRECTOBJECT);

        return false;
      }

      return true;
    }

    /// <summary>
    /// Raises each of the definition's signals whose condition holds; signals already set are
    /// skipped, so a later definition cannot clear them.
    /// </summary>
    private void Validated(ref FormatItemDef format, PdfValidation.ItemDef def, Atom value, ValidationObject offsetObj, ValidationObject directObj)
    {
      PdfValidation.Signal[] signals = def.Signals;
      if (signals == null) return;

      for (int i = 0; i < signals.Length; i++)
      {
        PdfValidation.Signal signal = signals[i];
        if (Signaled(format.Context, signal)) continue;

        if (Validated(ref format, def, value, offsetObj, directObj, signal))
        {
          Signal(format.Context, offsetObj, signal);
        }
      }
    }

    /// <summary>
    /// Each raw outcome passes through signal.Operate before it is returned. A conjunction treats
    /// parts that are already signaled as met and stops at the first part that fails.
    /// </summary>
    private bool Validated(ref FormatItemDef format, PdfValidation.ItemDef defParent, Atom value, ValidationObject offsetObj, ValidationObject directObj, PdfValidation.Signal signal)
    {
      switch (signal.Type)
      {
        case PdfValidation.SignalType.Conjunction:
          PdfValidation.Signal[] conjunctions = ((PdfValidation.ConjunctionSignal)signal).Signals;
          for (int i = 0; i < conjunctions.Length; i++)
          {
            if (Signaled(format.Context, conjunctions[i])) continue;
            if (!Validated(ref format, defParent, value, offsetObj, directObj, conjunctions[i])) return signal.Operate(false);
          }
          return signal.Operate(true);

        case PdfValidation.SignalType.User:
          PdfValidation.UserSignal user = (PdfValidation.UserSignal)signal;          
          return signal.Operate(Signaled(format.Context, user.IndepGlobal, user.IndepIndex));

        case PdfValidation.SignalType.Existence:
          return signal.Operate(true);

        case PdfValidation.SignalType.Text:
          string text = value is NameAtom atomNameAtom ? atomNameAtom.Text : value is StringAtom stringAtom ? stringAtom.Text : null;
          return signal.Operate(text != null && text == ((PdfValidation.TextSignal)signal).Text);

        case PdfValidation.SignalType.Number:
          return signal.Operate(value is NumAtom numAtom && numAtom.Real == ((PdfValidation.NumberSignal)signal).Number);

        case PdfValidation.SignalType.IntegerFlag:
          return signal.Operate(value is NumAtom numFlagAtom && (numFlagAtom.Num & ((PdfValidation.IntegerFlagSignal)signal).Flag) != 0);

        // True when the rectangle has zero width or height: elements 0 and 2 are compared first,
        // then 1 and 3. For [0 0 0 10] elements 0 and 2 are equal; for [0 5 10 5] the width check
        // fails but 5 equals 5, so both give true.
        case PdfValidation.SignalType.RectangleEmpty:
          double r = 0;
          NumAtom num;
          ArrayAtom rectangle = value as ArrayAtom;
          int count = rectangle == null ? 0 : rectangle.Count;
          if (count >= 3)
          {
            num = Resolve(rectangle[0], null) as NumAtom;
            if (num != null)
            {
              r = num.Real;
              num = Resolve(rectangle[2], null) as NumAtom;
            }
            if (num != null && r == num.Real) return signal.Operate(true);
          }
          if (count >= 4)
          {
            num = Resolve(rectangle[1], null) as NumAtom;
            if (num != null)
            {
              r = num.Real;
              num = Resolve(rectangle[3], null) as NumAtom;
            }
            if (num != null && r == num.Real) return signal.Operate(true);
          }
          return signal.Operate(false);

        case PdfValidation.SignalType.Def:
          return Validated(format.Context, format.Object, value, offsetObj, directObj, (PdfValidation.DefSignal)signal);

        case PdfValidation.SignalType.SkipValidation:
          return signal.Operate(false);

        default:
          return signal.Operate(false);
      }
    }

    /// <summary>
    /// A Skip from any of the definition's signal constraints makes the signal false without
    /// passing through Operate.
    /// </summary>
    private bool Validated(ValidationContext context, IndirectObject parent, Atom value, ValidationObject offsetObj, ValidationObject directObj, PdfValidation.DefSignal defSignal)
    {
      if (defSignal.Def.Constraints != null)
      {
        // KeepAlive keeps value reachable until its inner atom's type has been read.
        AtomType type = value == null ? AtomType.Null : value.mAtom.Type; GC.KeepAlive(value);
        string hex = null;
        for (int i = 0; i < defSignal.Def.Constraints.Length; i++)
        {
          if (defSignal.Def.Constraints[i] is PdfValidation.SignalConstraintBase signalConstraint)
          {
            PdfValidation.ItemFlags flags = PdfValidation.ItemFlags.None;
            if ((Validated(context, signalConstraint, value, type, ref hex, ref flags, out _) & Ready.FlagsMask) == Ready.Skip) return false;
          }
        }
      }

      PdfValidation.ItemRef itemRef = defSignal.Def as PdfValidation.ItemRef;
      // For a plain definition the value is validated against its object definition in a throwaway
      // context; fxp is set for that run and restored afterwards, and the pass or fail result
      // becomes the signal's outcome.
      if (itemRef == null)
      {
        bool old = fxp;
        fxp = true;
        ValidationContext sideContext = new ValidationContext(defSignal.Def.ObjectDef, value);
        bool checkSide = ValidateObject(new FormatObjectDef(defSignal.Def.ObjectDef, offsetObj == null ? parent : offsetObj.Object, sideContext), PdfAClause.None, value, offsetObj, directObj);
        sideContext.Complete();
        fxp = old;

        return defSignal.Operate(checkSide);
      }

      // Among referenced types only the field widget annotation kinds can signal. They do when FT
      // is Btn, or when FT is missing and Subtype is Widget.
      if  (itemRef.Type != PdfObjectType.FieldWidgetAnnot && itemRef.Type != PdfObjectType.PdfAStatelessFieldWidgetAnnot && itemRef.Type != PdfObjectType.PdfAStatefulFieldWidgetAnnot) return defSignal.Operate(false);

      bool anyappearance = false;
      DictAtom dict = value as DictAtom;
      if (dict != null)
      {
        NameAtom nameAtom = Resolve(dict["FT"], null) as NameAtom;
        if (nameAtom != null)
        {
          if (nameAtom.Text == "Btn") anyappearance = true;
        }
        else
        {
          nameAtom = Resolve(dict["Subtype"], null) as NameAtom;
          if (nameAtom?.Text == "Widget") anyappearance = true;
        }
      }
      return defSignal.Operate(anyappearance);
    }

    internal void SignalGlobal(ValidationObject directObject, PdfValidation.Signal signal)
    {
      // fym is created on first use with five slots and indexed by signal index; resource signals
      // are also passed to the object so its resources can react.
      if (fym == null) fym = new PdfValidation.Signal[5];
      fym[signal.Index] = signal;

      if (directObject != null && ValidationObject.IsResourceSignal(signal)) directObject.SignalResources(signal);
    }

    private void Signal(ValidationContext context, ValidationObject directObject, PdfValidation.Signal signal)
    {
      if (signal.Global) SignalGlobal(directObject, signal);
      else context.DefScope.Signal(signal);
    }

    /// <summary>
    /// Indices -2 to -7 report which PDF/A part is being checked rather than a stored signal; any
    /// other index is looked up in the context.
    /// </summary>
    private bool Signaled(ValidationContext context, int index)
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
          return context.Signaled(index);
      }
    }

    private bool IsGlobalSignaled(int index)
    {
      return fym != null && fym[index] != null;
    }

    private bool Signaled(ValidationContext context, PdfValidation.Signal signal)
    {
      return Signaled(context, signal.Global, signal.Index);
    }

    private bool Signaled(ValidationContext context, bool global, int index)
    {
      // A local signal with index int.MaxValue never counts as signaled.
      if (!global) return index != int.MaxValue && Signaled(context, index);
      return IsGlobalSignaled(index);
    }

    private bool Signaled(ValidationContext context, PdfValidation.SignalConstraint constraint)
    {
      if (constraint.Global)
      {
        // A global constraint with index int.MaxValue - 1 is a version constraint; it counts as
        // signaled when its spec is not above fxm and fxt.
        if (constraint.Index != int.MaxValue - 1) return IsGlobalSignaled(constraint.Index);
        return !((PdfValidation.VersionConstraint)constraint).Spec.Above(fxm, fxt);
      }
      return Signaled(context, constraint.Index);
    }

    private PdfValidation.Signal ResolveSignal(ValidationContext context, int index)
    {
      // The part indices have no Signal object, so callers get null and add no signal message.
      if (index >= -7 && index <= -2) return null;
      return context.GetSignal(index);
    }
  }
}
