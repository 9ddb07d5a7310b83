using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using em = WebAlvetor.ABCpdf14.Elements.EntryNames;

namespace WebAlvetor.ABCpdf14.Elements
{
  /// <summary>
  /// A rich-media animation element.
  /// </summary>
  public class RichMediaAnimationElement : Element
  {
    /// <summary>
    /// Constructs a new instance of the class.
    /// </summary>
    public RichMediaAnimationElement() : base() {}
    /// <summary>
    /// Constructs a new instance of the class.
    /// </summary>
    /// <param name="atom">The atom to initialize with.</param>
    /// <param name="host">The host object from which the atom is drawn.</param>
    /// <exception cref = "ArgumentException">Throws if the atom is not compatible with this object type.</exception>
    /// <exception cref = "IndirectObjectHostNotFoundException">Throws if the atom is an IndirectAtom not owned by the host or the host cannot be resolved.</exception>
    /// <exception cref = "IndirectObjectZombieException">Throws if the atom is an IndirectAtom targeting a zombie object.</exception>
    public RichMediaAnimationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am._("InvalidAtom")); }
    /// <summary>
    /// Constructs a new instance of the class.
    /// </summary>
    /// <param name="obj">The indirect object to initialize with.</param>
    /// <exception cref = "ArgumentException">Throws if the atom is not compatible with this object type.</exception>
    public RichMediaAnimationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am._("InvalidAtom")); }
    /// <summary>
    /// Manually constructs a new instance of the class.
    /// <para>Construction logic is conditional on options provided.</para>
    /// </summary>
    /// <param name="relation">An element to which this element is related.</param>
    /// <param name="options">Creation options.</param>
    /// <seealso cref="CreationOptions"/>
    public RichMediaAnimationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
      if (options == CreationOptions.Indirect) Indirect = true;
      if (options == CreationOptions.Direct) Indirect = false;
      Create(relation.Host);
    }

    /// <summary>
    /// Assigns element to atom and host.
    /// </summary>
    /// <param name="atom">Source atom.</param>
    /// <param name="host">Source host.</param>
    /// <returns>Whether assigned.</returns>
    public override bool Assign(Atom atom, IndirectObject host)
    {
      // Non-dictionary atoms are refused, so the atom constructor throws ArgumentException for
      // them.
      return base.Assign(atom, host) && Atom is DictAtom;
    }

    /// <summary>
    /// Clones the element, with all its properties.
    /// </summary>
    /// <returns>A cloned copy of this element.</returns>
    public override object Clone() { return Element.Clone(this, Indirect); }

    /// <summary>
    /// Returns which version of PDF an entry was introduced.
    /// </summary>
    /// <param name="entry">Entry name.</param>
    /// <returns>Returns <see cref="PDFVersion"/>.</returns>
    public override PDFVersion GetEntryVersion(string entry)
    {
      var version = base.GetEntryVersion(entry);
      // Base-class names keep their base version; the entries here all need PDF 1.7 extension
      // level 3.
      if (version != PDFVersion.None) return version;
      switch(entry)
      {
        case("Type"): return PDFVersion.PDF17Extension3;
        case("Subtype"): return PDFVersion.PDF17Extension3;
        case("PlayCount"): return PDFVersion.PDF17Extension3;
        case("Speed"): return PDFVersion.PDF17Extension3;
      }
      return version;
    }

    /// <summary>
    /// Checks all properties of this element - used internally when saving.
    /// </summary>
    /// <param name="validation">A validation context.</param>
    public override void Validate(Validation validation)
    {
      try
      {
        if (!validation.Start(this)) return;
        base.Validate(validation);
        ValidationContext = validation;
        validation.Start("Type");
        var entryType = EntryType;
        // A missing Type passes; a present one must be RichMediaAnimation.
        if (entryType != null && entryType != "RichMediaAnimation") validation.ReportIncorrectEntryValue(entryType);
        validation.Start("Subtype");
        var entrySubtype = EntrySubtype;
        // Subtype is optional but, when present, must be None, Linear or Oscillating.
        if (entrySubtype != null && entrySubtype != "None" && entrySubtype != "Linear" && entrySubtype != "Oscillating") validation.ReportIncorrectEntryValue(entrySubtype);
        validation.Start("PlayCount");
        // PlayCount is only read, so a malformed value surfaces as an exception; no count range is
        // checked.
        var entryPlayCount = EntryPlayCount;
        validation.Start("Speed");
        var entrySpeed = EntrySpeed;
        // A null Speed compares false and is not reported; zero or a negative value is reported,
        // so 0.5 passes and 0 does not.
        if (entrySpeed <= 0) validation.ReportIncorrectEntryValue(entrySpeed.ToString());
      }
      catch(Exception exception)
      {
        validation.ReportException(this, exception);
      }
      finally
      {
        // The context is cleared in finally so it never outlives this validation pass, even after
        // an exception.
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// The EntryType entry, if present, is a <c>Name</c> and must be <c>RichMediaAnimation</c> for a rich-media animation dictionary.
    /// </summary>
    public string EntryType 
    {
      get 
      {
        return GetName(em.Type);
      }
      set
      {
        SetName(em.Type, value);
      }
    }

    /// <summary>
    /// The EntrySubtype entry specifies the animation style and must be one of <c>None</c>, <c>Linear</c> or <c>Oscillating</c>.
    /// </summary>
    public string EntrySubtype 
    {
      get 
      {
        return GetName(em.Subtype);
      }
      set
      {
        SetName(em.Subtype, value);
      }
    }

    /// <summary>
    /// The EntryPlayCount entry specifies the number of times the animation is played.
    /// </summary>
    public int? EntryPlayCount 
    {
      get 
      {
        return GetNum(em.PlayCount);
      }
      set
      {
        SetNum(em.PlayCount, value);
      }
    }

    /// <summary>
    /// The EntrySpeed entry specifies the speed of animation and must be a positive number. 1.0 denotes the default speed; 0.5 denotes a half speed and 2.0 denotes a double speed.
    /// </summary>
    public double? EntrySpeed 
    {
      get 
      {
        // Speed is read as a real, so a stored integer such as 2 is returned as 2.0.
        return GetReal(em.Speed);
      }
      set
      {
        SetReal(em.Speed, value);
      }
    }

    /// <summary>
    /// Clears any cached content.
    /// <para>Elements cache objects internally to help with performance, for example an element that needs a font object will hold onto it so that other elements can reuse it.</para>
    /// <para>Calling this method clears the cache and forces elements to regenerate on demand.</para>
    /// <para>Elements that had identical underlying content will continue to share a new instance created on demand.</para>
    /// <para>Element <c>Count</c> is unaffected, <see cref="Doc.ObjectSoup"/> is unchanged.</para>
    /// </summary>
    public override void ClearCache()
    {
      // This element caches no child objects, so only the base cache is cleared.
      base.ClearCache();
    }
  }
}
