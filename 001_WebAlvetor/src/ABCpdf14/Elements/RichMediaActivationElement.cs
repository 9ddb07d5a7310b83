using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using em = WebAlvetor.ABCpdf14.Elements.EntryNames;

namespace WebAlvetor.ABCpdf14.Elements
{
  /// <summary>
  /// A rich-media activation element.
  /// </summary>
  public class RichMediaActivationElement : Element
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RichMediaAnimationElement mEntryAnimation;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected D3DViewElement mEntryView;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RichMediaConfigElement mEntryConfiguration;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RichMediaPresentationElement mEntryPresentation;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ArrayElement<FileSpecificationElement> mEntryScripts;

    /// <summary>
    /// Constructs a new instance of the class.
    /// </summary>
    public RichMediaActivationElement() : base() {}
    /// <summary>
    /// Constructs a new instance of the class.
    /// </summary>
    /// <param name="atom">The atom to initialize with.</param>
    /// <param name="host">The host object from which the atom is drawn.</param>
    /// <exception cref = "ArgumentException">Throws if the atom is not compatible with this object type.</exception>
    /// <exception cref = "IndirectObjectHostNotFoundException">Throws if the atom is an IndirectAtom not owned by the host or the host cannot be resolved.</exception>
    /// <exception cref = "IndirectObjectZombieException">Throws if the atom is an IndirectAtom targeting a zombie object.</exception>
    public RichMediaActivationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am._("InvalidAtom")); }
    /// <summary>
    /// Constructs a new instance of the class.
    /// </summary>
    /// <param name="obj">The indirect object to initialize with.</param>
    /// <exception cref = "ArgumentException">Throws if the atom is not compatible with this object type.</exception>
    public RichMediaActivationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am._("InvalidAtom")); }
    /// <summary>
    /// Manually constructs a new instance of the class.
    /// <para>Construction logic is conditional on options provided.</para>
    /// </summary>
    /// <param name="relation">An element to which this element is related.</param>
    /// <param name="options">Creation options.</param>
    /// <seealso cref="CreationOptions"/>
    public RichMediaActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
      // Only dictionary atoms are accepted; any other atom makes Assign return false.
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
      // Names the base class already versions keep that answer; all entries listed here arrive
      // with PDF 1.7 extension level 3.
      if (version != PDFVersion.None) return version;
      switch(entry)
      {
        case("Type"): return PDFVersion.PDF17Extension3;
        case("Condition"): return PDFVersion.PDF17Extension3;
        case("Animation"): return PDFVersion.PDF17Extension3;
        case("View"): return PDFVersion.PDF17Extension3;
        case("Configuration"): return PDFVersion.PDF17Extension3;
        case("Presentation"): return PDFVersion.PDF17Extension3;
        case("Scripts"): return PDFVersion.PDF17Extension3;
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
        // Type is optional, so only a present value other than RichMediaActivation is reported.
        if (entryType != null && entryType != "RichMediaActivation") validation.ReportIncorrectEntryValue(entryType);
        validation.Start("Condition");
        var entryCondition = EntryCondition;
        // Condition is optional; when present it must be one of XA, PO or PV, anything else is
        // reported.
        if (entryCondition != null && entryCondition != "XA" && entryCondition != "PO" && entryCondition != "PV") validation.ReportIncorrectEntryValue(entryCondition);
        validation.Start("Animation");
        var entryAnimation = EntryAnimation;
        if (entryAnimation != null) entryAnimation.Validate(validation);
        validation.Start("View");
        var entryView = EntryView;
        if (entryView != null)
        {
          // View must be an indirect object; a direct one is reported but still validated, so both
          // faults appear.
          if (entryView.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
          entryView.Validate(validation);
        }
        validation.Start("Configuration");
        var entryConfiguration = EntryConfiguration;
        if (entryConfiguration != null)
        {
          // Configuration follows the same rule as View: a direct object is reported and then
          // validated.
          if (entryConfiguration.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
          entryConfiguration.Validate(validation);
        }
        validation.Start("Presentation");
        var entryPresentation = EntryPresentation;
        // Animation and Presentation may be direct, so no indirect check is made for them.
        if (entryPresentation != null) entryPresentation.Validate(validation);
        validation.Start("Scripts");
        var entryScripts = EntryScripts;
        if (entryScripts != null)
        {
          int numScripts = entryScripts.Count;
          try
          {
            // The scripts array uses this element's context only during the loop; the finally
            // block always resets it.
            mEntryScripts.ValidationContext = ValidationContext;
            // ReSharper disable once ForCanBeConvertedToForeach
            for (int i = 0; i < numScripts; i++)
            {
              var script = entryScripts[i];
              // Null script entries are skipped, not reported.
              if (script != null) script.Validate(validation);
            }
          }
          finally
          {
            mEntryScripts.ValidationContext = null;
          }
        }
      }
      catch(Exception exception)
      {
        validation.ReportException(this, exception);
      }
      finally
      {
        ValidationContext = null;
        validation.Finish(this);
      }
    }

    /// <summary>
    /// The EntryType entry, if present, is a <c>Name</c> and must be <c>RichMediaActivation</c> for a rich-media activation dictionary.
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
    /// The EntryCondition entry indicates the conditions under which the content is activated.
    /// </summary>
    public string EntryCondition 
    {
      get 
      {
        return GetName(em.Condition);
      }
      set
      {
        SetName(em.Condition, value);
      }
    }

    /// <summary>
    /// A rich-media animation dictionary that specifies how to present rich-media content.
    /// </summary>
    public RichMediaAnimationElement EntryAnimation 
    {
      get 
      {
        // Animation and Presentation are read with false for the indirect flag, View,
        // Configuration and Scripts with true, matching the indirect checks in Validate.
        return mEntryAnimation ??= GetElement<RichMediaAnimationElement>(em.Animation, false, null);
      }
      set
      {
        mEntryAnimation = SetElement(em.Animation, false, null, value);
      }
    }

    /// <summary>
    /// A rich-media view dictionary that specifies a particular 3D view.
    /// </summary>
    public D3DViewElement EntryView 
    {
      get 
      {
        // View is cached on first read and is expected to be indirect.
        return mEntryView ??= GetElement<D3DViewElement>(em.View, true, null);
      }
      set
      {
        mEntryView = SetElement(em.View, true, null, value);
      }
    }

    /// <summary>
    /// A rich-media configuration dictionary that specifies the initial conditions under which the rich-media content is rendered.
    /// </summary>
    public RichMediaConfigElement EntryConfiguration 
    {
      get 
      {
        return mEntryConfiguration ??= GetElement<RichMediaConfigElement>(em.Configuration, true, null);
      }
      set
      {
        mEntryConfiguration = SetElement(em.Configuration, true, null, value);
      }
    }

    /// <summary>
    /// A rich-media presentation dictionary that specifies the ways the rich-media content is to be presented.
    /// </summary>
    public RichMediaPresentationElement EntryPresentation 
    {
      get 
      {
        return mEntryPresentation ??= GetElement<RichMediaPresentationElement>(em.Presentation, false, null);
      }
      set
      {
        mEntryPresentation = SetElement(em.Presentation, false, null, value);
      }
    }

    /// <summary>
    /// An array of file specifications for the scripts used by the rich-media content.
    /// </summary>
    public ArrayElement<FileSpecificationElement> EntryScripts 
    {
      get 
      {
        return mEntryScripts ??= GetArrayElement<FileSpecificationElement>(em.Scripts, true, false, false, ElementFactories.FileSpecificationFactory);
      }
      set
      {
        mEntryScripts = SetArrayElement(em.Scripts, true, false, false, ElementFactories.FileSpecificationFactory, value);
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
      base.ClearCache();
      // Clearing every cached child forces later reads to reflect the current dictionary.
      mEntryAnimation = null;
      mEntryView = null;
      mEntryConfiguration = null;
      mEntryPresentation = null;
      mEntryScripts = null;
    }
  }
}
