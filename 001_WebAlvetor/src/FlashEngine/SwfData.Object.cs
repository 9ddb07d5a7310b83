/*
 * Models script objects as two dictionaries, one for property values and one for per-key attribute
 * bits, with lookups that fall back along a prototype chain. Reads, writes, deletes and
 * enumeration consult the attribute bits, while the raw helpers SetProperty and DeleteProperty
 * bypass them. Conversion to strings and numbers goes through GetDefaultValue, which calls the
 * object's own toString or valueOf methods and pops their result from the context stack. The file
 * also holds the abstract Primitive conversion contract, a float number type, and a Stage function
 * object whose accessors expose frame bounds, alignment and scale mode to scripts.
 */
namespace WebAlvetor.FlashEngine;

using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.Diagnostics;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Globalization;
using global::System.IO;
using global::System.Text;
using global::WebAlvetor.FlashEngine;
using global::WebAlvetor.FlashEngine.Execution;

//  - - - - - - - - - - - - - - - - - - - - - - - - -

internal abstract partial class SwfData : SwfFreeData
{

  //  - - - - - - - - - - - - - - - - - - - - - - - - -

  public partial class Object : SwfData
  {

    /// <summary>
    /// These are bit flags stored per key in memberAttributes. A key with no entry in memberAttributes has no attributes: it
    /// is enumerable, deletable and writable.
    /// </summary>
    [Flags]
    internal enum PropertyAttributes : byte
    {
      DontEnum    = 1,
      DontDelete  = 2,
      ReadOnly    = 4,

      /// <summary>
      /// Variable and Predefined are both 3 (hidden and undeletable but writable), and Fixed is 7.
      /// </summary>
      Variable    = DontEnum | DontDelete,
      Predefined  = DontEnum | DontDelete,
      Fixed       = DontEnum | DontDelete | ReadOnly,

      /// <summary>
      /// The kinds that the built-in classes give their members: a plain read-write value, a
      /// hidden back-link, a hidden constant, a read-only accessor and a read-write accessor.
      /// </summary>
      ReadWrite   = 0,
      External    = DontEnum,
      /// <summary>
      /// Several names here share a value, so a value read back from memberAttributes can't show
      /// which name it was stored under.
      /// </summary>
      ExternalFixed = Fixed,
      ExternGetter = Fixed,
      ExternStatic = DontEnum | DontDelete,
      HideExternal = DontEnum | DontDelete,
      NoMask      = 0,
      RawDataProperty = DontEnum | DontDelete,
    }

    /// <summary>
    /// The attributes that built-in methods are added with: hidden, fixed and read-only.
    /// </summary>
    internal static class FunctionAttributes
    {
      public const PropertyAttributes ExternConstructorReadOnly = PropertyAttributes.Fixed;
    }

    internal void SetOwnPropertyAttributes( string[] keyList, PropertyAttributes setAttr, PropertyAttributes clearAttr )
    {
      // When neither mask keeps or sets DontDelete, the result can't hold DontDelete, so ReadOnly
      // is taken out of the keep mask to match the ReadOnly-needs-DontDelete rule applied below.
      if (((clearAttr | setAttr) & PropertyAttributes.DontDelete) == 0)
        clearAttr &= ~PropertyAttributes.ReadOnly;
      if (keyList == null)
      {
        if (setAttr == 0)
        {
          // Keeping no bits and setting none means every stored attribute goes, so the whole table
          // is cleared.
          if (clearAttr == 0)
            memberAttributes.Clear();
          else
          {
            // Changes are gathered first and applied afterwards, because writing to memberAttributes while
            // enumerating it would invalidate the enumerator.
            List<KeyValuePair<string,PropertyAttributes>> list = new List<KeyValuePair<string,PropertyAttributes>>();
            foreach (var pair in memberAttributes)
            {
              var newAttr = pair.Value & clearAttr;
              if (newAttr != pair.Value)
                list.Add(new KeyValuePair<string,PropertyAttributes>(pair.Key, newAttr));
            }
            for (var i = 0; i < list.Count; i++)
            {
              var pair = list[i];
              if (pair.Value == 0)
                memberAttributes.Remove(pair.Key);
              else
                memberAttributes[pair.Key] = pair.Value;
            }
          }
          return;
        }
        // A null keyList means every own property. This loop enumerates members, so writing to memberAttributes
        // inside it is allowed.
        foreach (var key in members.Keys)
        {
          PropertyAttributes attr;
          if (!memberAttributes.TryGetValue(key, out attr))
            attr = 0;
          var newAttr = attr & clearAttr | setAttr;
          // ReadOnly is kept only alongside DontDelete. A property that would be ReadOnly but
          // deletable loses ReadOnly. If nothing is left after that, its entry in memberAttributes is removed
          // rather than stored as zero.
          if ((newAttr & Object.PropertyAttributes.ReadOnly) != 0 && (newAttr & Object.PropertyAttributes.DontDelete) == 0)
          {
            newAttr &= ~PropertyAttributes.ReadOnly;
            if (newAttr == 0)
            {
              if (memberAttributes.TryGetValue(key, out attr))
                memberAttributes.Remove(key);
              continue;
            }
          }
          if (newAttr != attr)
            memberAttributes[key] = newAttr;
        }
        return;
      }
      // From here on keyList is non-null, and only the listed keys are touched.
      if (setAttr == 0)
      {
        if (clearAttr == 0)
        {
          // With both masks zero, each listed key loses its entry, which means it has no
          // attributes at all.
          for (var i = 0; i < keyList.Length; i++)
            memberAttributes.Remove(keyList[i]);
        }
        else
        {
          for (var i = 0; i < keyList.Length; i++)
          {
            var key = keyList[i];
            PropertyAttributes attr;
            if (memberAttributes.TryGetValue(key, out attr))
            {
              // If no kept bit remains, the entry is removed instead of being stored as zero, so
              // memberAttributes never holds a zero value from this path.
              if ((attr & clearAttr) == 0)
                memberAttributes.Remove(key);
              else if (attr != (attr & clearAttr))
                memberAttributes[key] = attr & clearAttr;
            }
          }
        }
        return;
      }
      // This branch handles a non-zero setAttr, applying the same ReadOnly rule as the
      // null-keyList loop.
      for (var i = 0; i < keyList.Length; i++)
      {
        var key = keyList[i];
        PropertyAttributes attr;
        var exists = memberAttributes.TryGetValue(key, out attr);
        var newAttr = attr & clearAttr | setAttr;
        if ((newAttr & Object.PropertyAttributes.ReadOnly) != 0 && (newAttr & Object.PropertyAttributes.DontDelete) == 0)
        {
          newAttr &= ~PropertyAttributes.ReadOnly;
          if (newAttr == 0)
          {
            if (exists)
              memberAttributes.Remove(key);
            continue;
          }
        }
        // Attributes are recorded only for keys that already carry attributes or exist as own
        // properties. This stops listed but unknown keys from adding orphan entries to memberAttributes.
        if (newAttr != attr && (exists || members.ContainsKey(key)))
          memberAttributes[key] = newAttr;
      }
    }

    /// <summary>
    /// Writes the value directly, with no ReadOnly check and no accessor SetData call, and leaves
    /// any attributes for the key as they were.
    /// </summary>
    internal void SetProperty( string key, SwfMemberData value )
    {
      members[key] = value;
    }
    /// <summary>
    /// Removes both the attributes and the value even when DontDelete is set, unlike Delete, which
    /// refuses such keys.
    /// </summary>
    internal void DeleteProperty( string key )
    {
      memberAttributes.Remove(key);
      members.Remove(key);
    }

    /// <summary>
    /// Lazily pairs each own member with this object as its source. Changing members while a caller
    /// is still enumerating makes the dictionary enumerator throw.
    /// </summary>
    internal virtual IEnumerable<KeyValuePair<string,SwfMemberSource>> AllOwnProperties
    {
      get
      {
        foreach (var pair in members)
          yield return new KeyValuePair<string,SwfMemberSource>(pair.Key, new SwfMemberSource(this, pair.Value));
      }
    }
    /// <summary>
    /// Yields every own key, including hidden ones; callers filter with CanEnumerateOwn.
    /// </summary>
    internal virtual IEnumerable<string> AllOwnEnumerableKeys
    {
      get
      {
        return members.Keys;
      }
    }
    public override SwfDataType DataType
    {
      get
      {
        return SwfDataType.Object;
      }
    }

    public override SwfData.String TypeName
    {
      get
      {
        // Objects backed by a sprite display object report "movieclip" as their type name instead
        // of "object".
        return new SwfData.String(DisplayObject is SwfSprite ? "movieclip" : "object");
      }
    }

    /// <summary>
    /// Own keys are gathered first and prototypes after, and a key is added only the first time it
    /// is seen. The nearest object therefore decides enumerability, so a hidden own key also hides
    /// an enumerable inherited key of the same name. Values are then read through Get from this
    /// object, so accessors run, and written with Put into v. The first error stops the copy, and
    /// properties already copied stay in v.
    /// </summary>
    public SwfData CopyEnumerablePropertiesTo( SwfContext context, Object v )
    {
      var remKeys = new Dictionary<string, bool>(StringComparer.Ordinal);
      foreach (var pair in AllOwnEnumerableKeys)
        remKeys.Add(pair, CanEnumerateOwn(pair));
      for (var target = Prototype; target != null; target = target.Prototype)
      {
        foreach (var pair in target.AllOwnEnumerableKeys)
        {
          if (!remKeys.ContainsKey(pair))
            remKeys.Add(pair, target.CanEnumerateOwn(pair));
        }
      }
      foreach (var pair in remKeys)
      {
        if (pair.Value)
        {
          SwfData data;
          Object directObj;
          var err = Get(context, this, pair.Key, out data, out directObj);
          if (err != null)
            return err;
          err = v.Put(context, pair.Key, data);
          if (err != null)
            return err;
        }
      }
      return null;
    }

    public override bool ToBoolean()
    {
      // Any object converts to true, whatever its contents.
      return true;
    }
    public override SwfData _ToString( SwfContext context, out string outV )
    {
      SwfData.Primitive prim;
      // The String hint makes GetDefaultValue try toString before valueOf.
      var err = GetDefaultValue(context, out prim, SwfDataType.String);
      if (err != null)
      {
        outV = null;
        return err;
      }
      return prim._ToString(context, out outV);
    }
    public override SwfData ToDouble( SwfContext context, out double outV )
    {
      SwfData.Primitive prim;
      // The Double hint makes GetDefaultValue try valueOf before toString.
      var err = GetDefaultValue(context, out prim, SwfDataType.Double);
      if (err != null)
      {
        outV = 0;
        return err;
      }
      return prim.ToDouble(context, out outV);
    }
    public override SwfData ToInt32( SwfContext context, out int outV )
    {
      double val;
      var err = ToDouble(context, out val);
      if (err != null)
      {
        outV = 0;
        return err;
      }
      outV = SwfContext.ToInt32(val);
      return null;
    }
    public override SwfData TryToInteger( SwfContext context, out bool outSuccessful, out int outV )
    {
      double val;
      var err = ToDouble(context, out val);
      if (err != null)
      {
        outV = 0;
        outSuccessful = false;
        return err;
      }
      outSuccessful = SwfContext.TryToInteger(val, out outV);
      return null;
    }
    public override SwfData TryTruncateToInt32( SwfContext context, out bool outSuccessful, out int outV )
    {
      double val;
      var err = ToDouble(context, out val);
      if (err != null)
      {
        outV = 0;
        outSuccessful = false;
        return err;
      }
      outSuccessful = SwfContext.TryTruncateToInt32(val, out outV);
      return null;
    }
    public override SwfData ToObject( GlobalObject global, out Object outV )
    {
      // An object is already an object, so it returns itself and needs no wrapper.
      outV = this;
      return null;
    }

    public virtual bool HasOwnProperty( string key )
    {
      return members.ContainsKey(key);
    }
    /// <summary>
    /// A key that isn't an own property is reported as not enumerable, even when a prototype has
    /// it.
    /// </summary>
    public virtual bool CanEnumerateOwn( string key )
    {
      if (!members.ContainsKey(key))
        return false;
      PropertyAttributes attr;
      return !memberAttributes.TryGetValue(key, out attr) || (attr & Object.PropertyAttributes.DontEnum) == 0;
    }
    /// <summary>
    /// outHasProperty separates a missing key from one that exists but holds undefined. The
    /// member's accessor gets the holder's prototype and the original receiver obj, so accessors
    /// found on a prototype still act on the object being read.
    /// </summary>
    public virtual SwfData TryGet( SwfContext context, Object obj, string key, out bool outHasProperty, out SwfData outV )
    {
      SwfMemberData result;
      if (members.TryGetValue(key, out result))
      {
        outHasProperty = true;
        var invoke = new SwfData.Invocation(Prototype, obj);
        return result.GetData(context, ref invoke, out outV);
      }
      if (Prototype == null)
      {
        outHasProperty = false;
        outV = SwfData.Undefined.Instance;
        return null;
      }
      return Prototype.TryGet(context, obj, key, out outHasProperty, out outV);
    }
    public SwfData Get( SwfContext context, Object obj, string key, out SwfData outV, out Object outDirectObj )
    {
      return Get(context, obj, key, null, out outV, out outDirectObj);
    }
    /// <summary>
    /// excludePrototype stops the walk before that prototype is entered. Example: for a chain a to
    /// b to c with excludePrototype = c and the key only on c, the walk ends at b and returns
    /// undefined, with outDirectObj = b. On a miss, outDirectObj is the last object visited.
    /// </summary>
    public virtual SwfData Get( SwfContext context, Object obj, string key, Object excludePrototype, out SwfData outV, out Object outDirectObj )
    {
      SwfMemberData result;
      if (members.TryGetValue(key, out result))
      {
        outDirectObj = this;
        var invoke = new SwfData.Invocation(Prototype, obj);
        return result.GetData(context, ref invoke, out outV);
      }
      if (Prototype == null || Prototype == excludePrototype)
      {
        outDirectObj = this;
        outV = SwfData.Undefined.Instance;
        return null;
      }
      return Prototype.Get(context, obj, key, excludePrototype, out outV, out outDirectObj);
    }
    /// <summary>
    /// Returns the stored member without running accessors, and Undefined.Instance on a miss.
    /// outObj is always the original receiver obj.
    /// </summary>
    internal virtual SwfMemberData GetMember( Object obj, string key, out Object outObj, out Object outDirectObj )
    {
      SwfMemberData result;
      if (members.TryGetValue(key, out result))
      {
        outDirectObj = this;
        outObj = obj;
        return result;
      }
      if (Prototype == null)
      {
        outDirectObj = this;
        outObj = obj;
        return SwfData.Undefined.Instance;
      }
      return Prototype.GetMember(obj, key, out outObj, out outDirectObj);
    }

    public virtual SwfData DefineLocalVariable( SwfContext context, string key, SwfData value )
    {
      // A key found anywhere on the chain is assigned through Put, so ReadOnly and setters apply.
      // A null value leaves the existing property untouched.
      if (HasProperty(key))
      {
        if (value != null)
          return Put(context, key, null, value);
        return null;
      }
      else
      {
        // A new variable stores null as undefined and gets exactly DontDelete, so it stays
        // enumerable and writable.
        members[key] = (SwfMemberData)(value ?? SwfData.Undefined.Instance);
        memberAttributes[key] = PropertyAttributes.DontDelete;
      }
      return null;
    }
    public SwfData Put( SwfContext context, uint i, SwfData value )
    {
      // The invariant culture keeps index keys in plain digits, so 12 always becomes "12".
      return Put(context, i, i.ToString(NumberFormatInfo.InvariantInfo), null, value);
    }
    public SwfData Put( SwfContext context, uint i, string key, SwfData value )
    {
      return Put(context, i, key, null, value);
    }
    /// <summary>
    /// Walks the chain from this object and hands the value to the first member found, with this as
    /// receiver. If none is found, a new own property is created. This overload doesn't consult
    /// memberAttributes.
    /// </summary>
    public virtual SwfData Put( SwfContext context, uint i, string key, Object excludePrototype, SwfData value )
    {
      var currObj = this;
      do
      {
        SwfMemberData result;
        if (currObj.members.TryGetValue(key, out result))
        {
          var invoke = new SwfData.Invocation(currObj.Prototype, this);
          return result.SetData(context, ref invoke, key, value);
        }
        currObj = currObj.Prototype;
      }
      while (currObj != null && Prototype != excludePrototype);
      members[key] = value;
      return null;
    }
    public SwfData Put( SwfContext context, string key, uint value )
    {
      // Values up to int.MaxValue are stored as Int32. Larger ones, such as 3000000000, are stored
      // as Double so they don't wrap to a negative number.
      if (value <= int.MaxValue)
        return Put(context, key, null, new SwfData.Int32((int)value));
      return Put(context, key, null, new SwfData.Double(value));
    }
    public SwfData Put( SwfContext context, string key, SwfData value )
    {
      return Put(context, key, null, value);
    }
    public virtual SwfData Put( SwfContext context, string key, Object excludePrototype, SwfData value )
    {
      Object obj;
      SwfMemberData result;
      // A write to a read-only property is dropped without an error: null is returned and nothing
      // changes.
      if (!CanPut(key, excludePrototype, out result, out obj))
        return null;
      // result is null only when no object on the walked chain holds the key, so the value becomes
      // a new own property.
      if (result == null)
        members[key] = value;
      else
      {
        // An existing member, own or inherited, takes the write through its SetData, receiving its
        // holder's prototype and this as receiver.
        var invoke = new SwfData.Invocation(obj.Prototype, this);
        return result.SetData(context, ref invoke, key, value);
      }
      return null;
    }
    /// <summary>
    /// ReadOnly is checked only on the object that actually holds the key, so an inherited
    /// read-only property blocks writes on inheriting objects as well. On a miss, outAttr is null
    /// from TryGetValue and the write is allowed.
    /// </summary>
    private bool CanPut( string key, Object excludePrototype, out SwfMemberData outAttr, out Object outObj )
    {
      if (members.TryGetValue(key, out outAttr))
      {
        outObj = this;
        PropertyAttributes attr;
        return !memberAttributes.TryGetValue(key, out attr) || (attr & Object.PropertyAttributes.ReadOnly) == 0;
      }
      else
      {
        if (Prototype == null || Prototype == excludePrototype)
        {
          outObj = this;
          return true;
        }
        return Prototype.CanPut(key, excludePrototype, out outAttr, out outObj);
      }
    }
    public virtual bool HasProperty( string key )
    {
      // Checks own members, then the whole prototype chain, with no exclusion of any prototype.
      return members.ContainsKey(key) || Prototype != null && Prototype.HasProperty(key);
    }
    /// <summary>
    /// A DontDelete key is kept and false is returned. A key that doesn't exist still returns true.
    /// </summary>
    public virtual bool Delete( string key )
    {
      PropertyAttributes attr;
      if (memberAttributes.TryGetValue(key, out attr))
      {
        if ((attr & Object.PropertyAttributes.DontDelete) != 0)
          return false;
        memberAttributes.Remove(key);
      }
      members.Remove(key);
      return true;
    }
    public virtual SwfData GetDefaultValue( SwfContext context, out SwfData.Primitive outV, SwfDataType hint )
    {
      return GetDefaultValue(context, this, out outV, hint);
    }
    internal virtual SwfData GetDefaultValue( SwfContext context, Object obj, out SwfData.Primitive outV, SwfDataType hint )
    {
      // For each method, a missing or non-function member, or a non-primitive result, falls
      // through to the other method. A script error from either call is returned at once, with
      // outV set to undefined.
      if (hint == SwfDataType.String)
      {
        SwfData v_;
        var err = RunCall(context, obj, "toString", out v_);
        if (err != null)
        {
          outV = SwfData.Undefined.Instance;
          return err;
        }
        if (v_ != null)
        {
          outV = v_ as SwfData.Primitive;
          if (outV != null)
            return null;
        }
        err = RunCall(context, obj, "valueOf", out v_);
        if (err != null)
        {
          outV = SwfData.Undefined.Instance;
          return err;
        }
        if (v_ != null)
        {
          outV = v_ as SwfData.Primitive;
          if (outV != null)
            return null;
        }
      }
      else
      {
        SwfData v_;
        var err = RunCall(context, obj, "valueOf", out v_);
        if (err != null)
        {
          outV = SwfData.Undefined.Instance;
          return err;
        }
        if (v_ != null)
        {
          outV = v_ as SwfData.Primitive;
          if (outV != null)
            return null;
        }
        err = RunCall(context, obj, "toString", out v_);
        if (err != null)
        {
          outV = SwfData.Undefined.Instance;
          return err;
        }
        if (v_ != null)
        {
          outV = v_ as SwfData.Primitive;
          if (outV != null)
            return null;
        }
      }
      outV = SwfData.Undefined.Instance;
      // Reached only when neither toString nor valueOf gave a primitive.
      return context.NewTypeErrorIn(false, "cannot get default value");
    }
    /// <summary>
    /// A member that isn't a function yields no error and a null outVal, which GetDefaultValue
    /// treats as no result.
    /// </summary>
    private SwfData RunCall( SwfContext context, Object obj, string key, out SwfData outVal )
    {
      Object method_;
      SwfData method;
      var err = Get(context, obj, key, out method, out method_);
      if (err != null)
      {
        outVal = null;
        return err;
      }
      var fn = method as SwfData.Function;
      if (fn == null)
      {
        outVal = null;
        return null;
      }
      // The call runs with the prototype of the object holding the method and obj as receiver,
      // without arguments.
      var callArgs = new SwfData.CallArgs(new SwfData.Invocation(method_.Prototype, obj), null);
      err = fn.Call(context, ref callArgs);
      if (err != null)
      {
        outVal = null;
        return err;
      }
      // The called function leaves its return value on the context stack, and it is popped here.
      return context.Pop(out outVal);
    }

    /// <summary>
    /// Returns obj itself when it already has the requested type, otherwise its NativeSuperObject
    /// if that has it, and null for a null obj or no match.
    /// </summary>
    protected static NativeObj GetNativeObject<NativeObj>( SwfData.Object obj )
      where NativeObj : SwfData.Object
    {
      var nat = obj as NativeObj;
      if (nat == null)
        return obj != null ? obj.NativeSuperObject as NativeObj : default(NativeObj);
      return nat;
    }
    protected static NativeIntf GetNativeInterface<NativeIntf>( SwfData.Object obj )
      where NativeIntf : class
    {
      var nat = obj as NativeIntf;
      if (nat == null)
        return obj != null ? obj.NativeSuperObject as NativeIntf : default(NativeIntf);
      return nat;
    }

    //  - - - - - - - - - - - - - - - - - - - - - - - - -

    internal sealed class ObjectMock : SwfData.Object
    {
      public ObjectMock( SwfData.ConstructInfoT info ) : base(info)
      {
      }
    }
  }

  //  - - - - - - - - - - - - - - - - - - - - - - - - -

  public abstract class Primitive : SwfData
  {
    protected Primitive()
    {
    }

    public abstract string _ToString( SwfData.GlobalObject global );
    public abstract double ToDouble( SwfData.GlobalObject global );
    public abstract uint ToUInt32();
    public abstract ushort ToUInt16();
    public abstract int ToInt32();
    public abstract bool TryToInteger( out int outV );
    public abstract bool TryTruncateToInt32( out int outV );
  }

  //  - - - - - - - - - - - - - - - - - - - - - - - - -

  public sealed class Single : Number
  {
    public Single()
    {
    }
    public Single( float v )
    {
      this.Value = v;
    }

    public override string ToString()
    {
      // float.ToString uses the current culture, unlike _ToString, which formats through
      // SwfContext.
      return Value.ToString();
    }

    public override SwfDataType DataType
    {
      get
      {
        return SwfDataType.Single;
      }
    }

    public override bool ToBoolean()
    {
      // Both 0 and NaN convert to false.
      return (Value != 0) && (!float.IsNaN(Value));
    }
    public override string _ToString( SwfData.GlobalObject global )
    {
      return SwfContext._ToString(Value);
    }
    public override double ToDouble( GlobalObject global )
    {
      return Value;
    }
    public override uint ToUInt32()
    {
      // The value goes through the Int32 conversion first; in an unchecked context a result of -1
      // then becomes 4294967295.
      return (uint)SwfContext.ToInt32(Value);
    }
    public override ushort ToUInt16()
    {
      // Only the low 16 bits survive the cast, so 65537 becomes 1 in an unchecked context.
      return (ushort)SwfContext.ToInt32(Value);
    }
    public override int ToInt32()
    {
      return SwfContext.ToInt32(Value);
    }
    public override bool TryToInteger( out int outV )
    {
      return SwfContext.TryToInteger(Value, out outV);
    }
    public override bool TryTruncateToInt32( out int outV )
    {
      return SwfContext.TryTruncateToInt32(Value, out outV);
    }
    public override SwfData _ToString( SwfContext context, out string outV )
    {
      outV = SwfContext._ToString(Value);
      return null;
    }
    public override SwfData ToDouble( SwfContext context, out double outV )
    {
      outV = Value;
      return null;
    }
    public override SwfData ToInt32( SwfContext context, out int outV )
    {
      outV = SwfContext.ToInt32(Value);
      return null;
    }
    public override SwfData TryToInteger( SwfContext context, out bool outSuccessful, out int outV )
    {
      outSuccessful = SwfContext.TryToInteger(Value, out outV);
      return null;
    }
    public override SwfData TryTruncateToInt32( SwfContext context, out bool outSuccessful, out int outV )
    {
      outSuccessful = SwfContext.TryTruncateToInt32(Value, out outV);
      return null;
    }
    public override SwfData ToObject( GlobalObject global, out Object outV )
    {
      // Wrapping creates a new NumberObject each time, built from the float value.
      outV = new NumberObject(global, Value);
      return null;
    }

    public float Value;
  }

  //  - - - - - - - - - - - - - - - - - - - - - - - - -

  public sealed partial class Stage : Function
  {
    /// <summary>
    /// The stage size starts as the movie's frame bounds, and both unscaled sizes start equal to
    /// them. The Fixed members are hidden, undeletable and read-only, while the Variable ones are
    /// hidden and undeletable but writable.
    /// </summary>
    public Stage( SwfData.GlobalObject global, SwfMovie movie ) : base(global, 0)
    {
      this.rect = movie.Header.FrameBounds;
      this.unscaledWidth = rect.Width;
      this.unscaledHeight = rect.Height;
      this.updatesNeeded = true;

      var info = global.ConstructInfo;
      var linkProto = global.FunctionPrototype;

      AddProperty("width", new SwfMemberData.Property(info, linkProto, this.ECMA_get_width, null), Object.PropertyAttributes.Fixed);
      AddProperty("height", new SwfMemberData.Property(info, linkProto, this.ECMA_get_height, null), Object.PropertyAttributes.Fixed);
      AddProperty("align", new SwfMemberData.Property(info, linkProto, this.ECMA_get_align, this.ECMA_set_align), Object.PropertyAttributes.Variable);
      AddProperty("scaleMode", new SwfMemberData.Property(info, linkProto, this.ECMA_get_scaleMode, this.ScaleMode_set), Object.PropertyAttributes.Variable);
      AddProperty("quality", new SwfMemberData.Property(info, linkProto, this.MaintainAspectRatio_get, this.MaintainAspectRatio_set), Object.PropertyAttributes.Variable);
      AddProperty("addChildAt", new SwfData.Function.DelegateFunction(info, linkProto, this.AddListener, 1), Object.PropertyAttributes.Fixed);
      AddProperty("removeChild", new SwfData.Function.DelegateFunction(info, linkProto, this.RemoveListener, 1), Object.PropertyAttributes.Fixed);
    }

    public override int Length
    {
      get
      {
        return 0;
      }
    }
    /// <summary>
    /// Scripts can neither call the stage nor construct it with new; both raise a TypeError.
    /// </summary>
    public override SwfData Call( SwfContext context, ref SwfData.CallArgs args )
    {
      return context.NewTypeErrorIn(true, "Stage");
    }
    public override SwfData New( SwfContext context, ref SwfData.CallArgs args )
    {
      return context.NewTypeErrorInNew(true, "Stage");
    }

    public double X
    {
      get
      {
        return rect.Left;
      }
    }
    public double Y
    {
      get
      {
        return rect.Top;
      }
    }
    public double Width
    {
      get
      {
        // Only the NoScale mode reports the size set through SetNoScaleWidth; every other mode
        // reports the frame bounds.
        return scaleMode == ScaleMode.NoScale ? unscaledWidth : rect.Width;
      }
    }
    public void SetNoScaleWidth( double v )
    {
      this.unscaledWidth = v;
    }
    public double Height
    {
      get
      {
        return scaleMode == ScaleMode.NoScale ? unscaledHeight : rect.Height;
      }
    }
    public void SetNoScaleHeight( double v )
    {
      this.unscaledHeight = v;
    }
    public StageAlign Align
    {
      get
      {
        return align;
      }
      set
      {
        align = value;
      }
    }
    public ScaleMode ScaleMode
    {
      get
      {
        return scaleMode;
      }
      set
      {
        scaleMode = value;
      }
    }
    private SwfData ECMA_get_width( SwfContext context, ref SwfData.CallArgs args )
    {
      // The stored width is divided by 20 before scripts see it, so 11000 becomes 550.
      return context.Push(Width / 20.0);
    }
    private SwfData ECMA_get_height( SwfContext context, ref SwfData.CallArgs args )
    {
      return context.Push(Height / 20.0);
    }
    private SwfData ECMA_get_align( SwfContext context, ref SwfData.CallArgs args )
    {
      string str;
      switch (align)
      {
        case StageAlign.Left:
        str = "L";
        break;
        case StageAlign.Right:
        str = "R";
        break;
        case StageAlign.Top:
        str = "T";
        break;
        case StageAlign.Bottom:
        str = "B";
        break;
        case StageAlign.Left | StageAlign.Top:
        str = "LT";
        break;
        case StageAlign.Left | StageAlign.Bottom:
        str = "LB";
        break;
        case StageAlign.Right | StageAlign.Top:
        str = "RT";
        break;
        case StageAlign.Right | StageAlign.Bottom:
        str = "RB";
        break;
        // Any other combination, including Center, reads back as an empty string.
        default:
        str = string.Empty;
        break;
      }
      return context.Push(str);
    }
    private SwfData ECMA_set_align( SwfContext context, ref SwfData.CallArgs args )
    {
      // Calling the setter without an argument resets alignment to Center.
      if (args.Length <= 0)
      {
        align = StageAlign.Center;
        return context.PushUndefined();
      }
      string str = null;
      SwfData err;
      {
        SwfData arg;
        err = args.Get(context, 0, out arg) ?? arg._ToString(context, out str);
      }
      if (err != null)
        return context.PushUndefinedIfSilent(err);
      var retried = false;
      while (true)
      {
        switch (str)
        {
          case "L":
          align = StageAlign.Left;
          return context.PushUndefined();
          case "R":
          align = StageAlign.Right;
          return context.PushUndefined();
          case "T":
          align = StageAlign.Top;
          return context.PushUndefined();
          case "B":
          align = StageAlign.Bottom;
          return context.PushUndefined();
          case "LT":
          align = StageAlign.Left | StageAlign.Top;
          return context.PushUndefined();
          case "LB":
          align = StageAlign.Left | StageAlign.Bottom;
          return context.PushUndefined();
          case "RT":
          align = StageAlign.Right | StageAlign.Top;
          return context.PushUndefined();
          case "RB":
          align = StageAlign.Right | StageAlign.Bottom;
          return context.PushUndefined();
        }
        // An unmatched string gets one uppercase retry if it has at most two characters, so "lt"
        // becomes LT and sets Left | Top. "TL" and "top" don't match and fall to Center.
        if (retried || str.Length > 2)
          break;
        retried = true;
        str = str.ToUpperInvariant();
      }
      align = StageAlign.Center;
      return context.PushUndefined();
    }
    private SwfData ECMA_get_scaleMode( SwfContext context, ref SwfData.CallArgs args )
    {
      string str;
      switch (scaleMode)
      {
        case ScaleMode.NoBorder:
        str = "noBorder";
        break;
        case ScaleMode.ExactFit:
        str = "exactFit";
        break;
        case ScaleMode.NoScale:
        str = "noScale";
        break;
        // Any value not listed here, including the default, reads as "showAll".
        default:
        str = "showAll";
        break;
      }
      return context.Push(str);
    }

    /// <summary>
    /// The frame bounds from the movie header, used for X, Y and the scaled size.
    /// </summary>
    private RectI rect;
    /// <summary>
    /// The unscaled width and height are reported only while scaleMode is NoScale.
    /// </summary>
    private double unscaledWidth;
    private double unscaledHeight;
    private StageAlign align;
    private ScaleMode scaleMode;
    /// <summary>
    /// Set to true when the stage is built.
    /// </summary>
    private bool updatesNeeded;
    private List<Object> listeners;
    /// <summary>
    /// The flag that the script reads and writes through the quality property.
    /// </summary>
    private bool rbd;
  }
}
