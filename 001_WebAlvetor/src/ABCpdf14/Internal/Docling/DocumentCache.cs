/*
 * Holds the Python modules and class objects that the Docling wrappers need, looking each one up
 * only when it is first used and keeping the reference until Dispose. Every public property goes
 * through LazyGetAttr. That method imports a module into a module field if needed, reads the named
 * entry from the module's dictionary and stores it in the property's own field, so later reads
 * return a borrowed view of the same object. Wrappers such as PageItem take this cache in their
 * constructors and reach classes through it. Dispose should run only after those wrappers are
 * finished, because every borrowed reference it handed out depends on the fields it releases.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {

  /// <summary>
  /// Owns every NewReference field below. Callers only ever receive BorrowedReference values, so
  /// nothing outside this class releases them.
  /// </summary>
  internal sealed class DocumentCache: IDisposable {

    /// <summary>
    /// Nothing is loaded at construction: each class and module is resolved on first property
    /// access, so creating a cache makes no Python calls beyond the PythonCache field initializer.
    /// </summary>
    public DocumentCache() {
    }

    /// <summary>
    /// Borrows without failing on a null reference. LazyGetAttr uses it only where the reference
    /// has already been checked or filled.
    /// </summary>
    static BorrowedReference BorrowNullable(in NewReference a) {
      return a.BorrowNullable();
    }

    /// <summary>
    /// Borrows and throws on a null reference. It is used right after a call that produces a new
    /// reference, so a failed import or string creation becomes an exception rather than a null
    /// pointer passed further on.
    /// </summary>
    static BorrowedReference BorrowOrThrow(in NewReference a) {
      return a.BorrowOrThrow();
    }

    /// <summary>
    /// Module references, filled by LazyGetPyModuleAttr and LazyGetTypingAttr the first time either
    /// needs its module. They are kept until Dispose so later lookups skip the import.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference PyModule_pydantic;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference PyModule_typing;
    /// <summary>
    /// One field per property below. Each stays null until its property is first read, then holds
    /// the owned reference from the dictionary lookup; DebuggerBrowsable hides these raw references
    /// from debugger windows.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _pathClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _anyUrlClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _docItemLabelClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _groupLabelClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _graphCellLabelClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _graphLinkLabelClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _codeLanguageLabelClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _coordOriginClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _sizeClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _boundingBoxClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _pictureClassificationClassClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _pictureClassificationDataClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _descriptionAnnotationClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _pictureMoleculeDataClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _miscAnnotationClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _chartLineClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _chartBarClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _chartStackedBarClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _chartSliceClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _chartPointClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _pictureLineChartDataClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _pictureBarChartDataClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _pictureStackedBarChartDataClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _picturePieChartDataClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _pictureScatterChartDataClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _tableCellClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _tableDataClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _pictureTabularChartDataClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _documentOriginClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _refItemClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _imageRefClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _provenanceItemClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _groupItemClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _formattingClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _floatingItemClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _textItemClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _pictureItemClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _tableItemClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _graphCellClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _graphLinkClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _graphDataClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _keyValueItemClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _formItemClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _pageItemClass;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] NewReference _doclingDocumentClass;

    /// <summary>
    /// When host is still null, imports module into cache (or reuses cache if it is already set),
    /// fetches name from the module's dictionary as a new reference into host, and returns a
    /// borrowed view of host. Example: the first DocItemLabelClass read imports the module and
    /// fills _docItemLabelClass; a second read goes straight to the return. The borrowed result
    /// stays valid only while host is held, that is, until Dispose.
    /// </summary>
    static BorrowedReference LazyGetAttr(ref NewReference cache, string module, ref NewReference host, string name) {
      // A filled host skips every Python call. After a failure host stays null, so the next read
      // tries the lookup again.
      if (NewReference.IsNull(in host)) {
        NewReference module_ref;
        BorrowedReference module_b;
        // The import happens only while the shared module field is empty. Many properties share
        // one module field, so only the first of them pays for the import.
        if (NewReference.IsNull(in cache)) {
          module_ref = Runtime.PyImport_ImportModule(module);
          module_b = BorrowOrThrow(in module_ref);
          // Rejects a non-module result before its dictionary is read.
          if (!PyModule.IsModule(module_b)) {
            throw new InvalidCastException(am.bkj(1512869361));
          }
          // Ownership of the new module reference moves into cache only after the check passes;
          // from then on Dispose releases it.
          cache = module_ref;
        } else {
          module_b = BorrowNullable(in cache);
        }

        // PyModule_GetDict returns a borrowed dictionary owned by the module, so it is not
        // released here.
        var module_dict = Runtime.PyModule_GetDict(module_b);
        // The key must be a Python string because PyObject_GetItem takes an object key. It is a
        // new reference, released in the finally block whether the lookup succeeds or throws.
        var name_str = Runtime.PyString_FromString(name);
        try {
          // On success the lookup returns a new reference, which becomes the owned cached value.
          // For an absent name it returns null with a Python error set.
          host = Runtime.PyObject_GetItem(module_dict, BorrowOrThrow(in name_str));
          if (NewReference.IsNull(in host)) {
            // Turns the pending Python error, such as a KeyError for an absent name, into a CLR
            // exception and leaves host null.
            throw PythonException.ThrowLastAsClrException();
          }
        } finally {
          name_str.Dispose();
        }
      }
      // host cannot be null here: either it was filled on an earlier call or it was checked just
      // above.
      return BorrowNullable(in host);
    }

    /// <summary>
    /// Overload that keeps no module field. The module lands in a local that is released in the
    /// finally block, so only host stays cached; PathClass is its one caller.
    /// </summary>
    static BorrowedReference LazyGetAttr(string module, ref NewReference host, string name) {
      // default is a null reference, which sends LazyGetAttr into its import branch whenever host
      // is empty.
      NewReference module_null = default;
      try {
        return LazyGetAttr(ref module_null, module, ref host, name);
      } finally {
        // Releases the local module reference whether the lookup succeeded or threw. If host was
        // already filled, the local was never set.
        module_null.Dispose();
      }
    }

    /// <summary>
    /// Binds LazyGetAttr to PyModule_pydantic; AnyUrlClass is the one property that uses it.
    /// </summary>
    BorrowedReference LazyGetPyModuleAttr(ref NewReference host, string name) {
      return LazyGetAttr(ref PyModule_pydantic, am.bkj(1512869317) /* "pydantic" */, ref host, name);
    }

    /// <summary>
    /// Binds LazyGetAttr to PyModule_typing. Every class property after AnyUrlClass goes through it
    /// and therefore shares that one module reference.
    /// </summary>
    BorrowedReference LazyGetTypingAttr(ref NewReference host, string name) {
      return LazyGetAttr(ref PyModule_typing, am.bkj(1512869293) /* "typing" */, ref host, name);
    }

    /// <summary>
    /// The module for this class is not held by the cache once the lookup finishes, unlike the
    /// modules behind the other properties.
    /// </summary>
    public BorrowedReference PathClass { get => LazyGetAttr(am.bkj(1512869255), ref _pathClass, am.bkj(1513009071) /* "Path" */); }
    public BorrowedReference AnyUrlClass { get => LazyGetPyModuleAttr(ref _anyUrlClass, am.bkj(1512869265) /* "AnyUrl" */); }
    public BorrowedReference DocItemLabelClass { get => LazyGetTypingAttr(ref _docItemLabelClass, am.bkj(1512869218) /* "DocItemLabel" */); }
    public BorrowedReference GroupLabelClass { get => LazyGetTypingAttr(ref _groupLabelClass, am.bkj(1512869233) /* "GroupLabel" */); }
    public BorrowedReference GraphCellLabelClass { get => LazyGetTypingAttr(ref _graphCellLabelClass, am.bkj(1512869190) /* "GraphCellLabel" */); }
    public BorrowedReference GraphLinkLabelClass { get => LazyGetTypingAttr(ref _graphLinkLabelClass, am.bkj(1512869163) /* "GraphLinkLabel" */); }
    public BorrowedReference CodeLanguageLabelClass { get => LazyGetTypingAttr(ref _codeLanguageLabelClass, am.bkj(1512869180) /* "CodeLanguageLabel" */); }
    public BorrowedReference CoordOriginClass { get => LazyGetTypingAttr(ref _coordOriginClass, am.bkj(1512869124) /* "CoordOrigin" */); }
    public BorrowedReference SizeClass { get => LazyGetTypingAttr(ref _sizeClass, am.bkj(1512991803) /* "Size" */); }
    public BorrowedReference BoundingBoxClass { get => LazyGetTypingAttr(ref _boundingBoxClass, am.bkj(1513021145) /* "BoundingBox" */); }
    public BorrowedReference PictureClassificationClassClass { get => LazyGetTypingAttr(ref _pictureClassificationClassClass, am.bkj(1512866538) /* "PictureClassificationClass" */); }
    public BorrowedReference PictureClassificationDataClass { get => LazyGetTypingAttr(ref _pictureClassificationDataClass, am.bkj(1512866507) /* "PictureClassificationData" */); }
    public BorrowedReference DescriptionAnnotationClass { get => LazyGetTypingAttr(ref _descriptionAnnotationClass, am.bkj(1512866475) /* "DescriptionAnnotation" */); }
    public BorrowedReference PictureMoleculeDataClass { get => LazyGetTypingAttr(ref _pictureMoleculeDataClass, am.bkj(1512866487) /* "PictureMoleculeData" */); }
    public BorrowedReference MiscAnnotationClass { get => LazyGetTypingAttr(ref _miscAnnotationClass, am.bkj(1512866461) /* "MiscAnnotation" */); }
    public BorrowedReference ChartLineClass { get => LazyGetTypingAttr(ref _chartLineClass, am.bkj(1512866406) /* "ChartLine" */); }
    public BorrowedReference ChartBarClass { get => LazyGetTypingAttr(ref _chartBarClass, am.bkj(1512866422) /* "ChartBar" */); }
    public BorrowedReference ChartStackedBarClass { get => LazyGetTypingAttr(ref _chartStackedBarClass, am.bkj(1512866369) /* "ChartStackedBar" */); }
    public BorrowedReference ChartSliceClass { get => LazyGetTypingAttr(ref _chartSliceClass, am.bkj(1512866347) /* "ChartSlice" */); }
    public BorrowedReference ChartPointClass { get => LazyGetTypingAttr(ref _chartPointClass, am.bkj(1512866360) /* "ChartPoint" */); }
    public BorrowedReference PictureLineChartDataClass { get => LazyGetTypingAttr(ref _pictureLineChartDataClass, am.bkj(1512866313) /* "PictureLineChartData" */); }
    public BorrowedReference PictureBarChartDataClass { get => LazyGetTypingAttr(ref _pictureBarChartDataClass, am.bkj(1512866324) /* "PictureBarChartData" */); }
    public BorrowedReference PictureStackedBarChartDataClass { get => LazyGetTypingAttr(ref _pictureStackedBarChartDataClass, am.bkj(1512866802) /* "PictureStackedBarChartData" */); }
    public BorrowedReference PicturePieChartDataClass { get => LazyGetTypingAttr(ref _picturePieChartDataClass, am.bkj(1512866771) /* "PicturePieChartData" */); }
    public BorrowedReference PictureScatterChartDataClass { get => LazyGetTypingAttr(ref _pictureScatterChartDataClass, am.bkj(1512866745) /* "PictureScatterChartData" */); }
    public BorrowedReference TableCellClass { get => LazyGetTypingAttr(ref _tableCellClass, am.bkj(1512866715) /* "TableCell" */); }
    public BorrowedReference TableDataClass { get => LazyGetTypingAttr(ref _tableDataClass, am.bkj(1512866667) /* "TableData" */); }
    public BorrowedReference PictureTabularChartDataClass { get => LazyGetTypingAttr(ref _pictureTabularChartDataClass, am.bkj(1512866683) /* "PictureTabularChartData" */); }
    public BorrowedReference DocumentOriginClass { get => LazyGetTypingAttr(ref _documentOriginClass, am.bkj(1512866629) /* "DocumentOrigin" */); }
    public BorrowedReference RefItemClass { get => LazyGetTypingAttr(ref _refItemClass, am.bkj(1512866606) /* "RefItem" */); }
    public BorrowedReference ImageRefClass { get => LazyGetTypingAttr(ref _imageRefClass, am.bkj(1512866616) /* "ImageRef" */); }
    public BorrowedReference ProvenanceItemClass { get => LazyGetTypingAttr(ref _provenanceItemClass, am.bkj(1512866571) /* "ProvenanceItem" */); }
    public BorrowedReference GroupItemClass { get => LazyGetTypingAttr(ref _groupItemClass, am.bkj(1512866588) /* "GroupItem" */); }
    public BorrowedReference FormattingClass { get => LazyGetTypingAttr(ref _formattingClass, am.bkj(1512866028) /* "Formatting" */); }
    public BorrowedReference FloatingItemClass { get => LazyGetTypingAttr(ref _floatingItemClass, am.bkj(1512866045) /* "FloatingItem" */); }
    public BorrowedReference TextItemClass { get => LazyGetTypingAttr(ref _textItemClass, am.bkj(1512865984) /* "TextItem" */); }
    public BorrowedReference PictureItemClass { get => LazyGetTypingAttr(ref _pictureItemClass, am.bkj(1512866003) /* "PictureItem" */); }
    public BorrowedReference TableItemClass { get => LazyGetTypingAttr(ref _tableItemClass, am.bkj(1512865953) /* "TableItem" */); }
    public BorrowedReference GraphCellClass { get => LazyGetTypingAttr(ref _graphCellClass, am.bkj(1512865969) /* "GraphCell" */); }
    public BorrowedReference GraphLinkClass { get => LazyGetTypingAttr(ref _graphLinkClass, am.bkj(1512865921) /* "GraphLink" */); }
    public BorrowedReference GraphDataClass { get => LazyGetTypingAttr(ref _graphDataClass, am.bkj(1512865937) /* "GraphData" */); }
    public BorrowedReference KeyValueItemClass { get => LazyGetTypingAttr(ref _keyValueItemClass, am.bkj(1512865889) /* "KeyValueItem" */); }
    public BorrowedReference FormItemClass { get => LazyGetTypingAttr(ref _formItemClass, am.bkj(1512865908) /* "FormItem" */); }
    public BorrowedReference PageItemClass { get => LazyGetTypingAttr(ref _pageItemClass, am.bkj(1512865863) /* "PageItem" */); }
    public BorrowedReference DoclingDocumentClass { get => LazyGetTypingAttr(ref _doclingDocumentClass, am.bkj(1512865878) /* "DoclingDocument" */); }

    /// <summary>
    /// Owned by the cache, created on first use by PlaceHolder_PageItem and released first in
    /// Dispose.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] PageItem _placeHolderPageItem;
    /// <summary>
    /// A PageItem over BorrowedReference.Null, reused on every later read so all callers get the
    /// same instance.
    /// </summary>
    public PageItem PlaceHolder_PageItem => _placeHolderPageItem ?? (_placeHolderPageItem = new PageItem(this, BorrowedReference.Null));

    /// <summary>
    /// Releases the placeholder PageItem first, then the class references in reverse declaration
    /// order, then the two modules they came from, and PythonCache last. Fields that were never
    /// read are still default and pass through Dispose like the rest.
    /// </summary>
    public void Dispose() {
      // PlaceHolders
      if (_placeHolderPageItem != null) {
        // Nulling the field means a later PlaceHolder_PageItem read builds a new instance rather
        // than returning the disposed one.
        _placeHolderPageItem.Dispose(); _placeHolderPageItem = null;
      }

      _doclingDocumentClass.Dispose();
      _pageItemClass.Dispose();
      _formItemClass.Dispose();
      _keyValueItemClass.Dispose();
      _graphDataClass.Dispose();
      _graphLinkClass.Dispose();
      _graphCellClass.Dispose();
      _tableItemClass.Dispose();
      _pictureItemClass.Dispose();
      _textItemClass.Dispose();
      _floatingItemClass.Dispose();
      _formattingClass.Dispose();
      _groupItemClass.Dispose();
      _provenanceItemClass.Dispose();
      _imageRefClass.Dispose();
      _refItemClass.Dispose();
      _documentOriginClass.Dispose();
      _pictureTabularChartDataClass.Dispose();
      _tableDataClass.Dispose();
      _tableCellClass.Dispose();
      _pictureScatterChartDataClass.Dispose();
      _picturePieChartDataClass.Dispose();
      _pictureStackedBarChartDataClass.Dispose();
      _pictureBarChartDataClass.Dispose();
      _pictureLineChartDataClass.Dispose();
      _chartPointClass.Dispose();
      _chartSliceClass.Dispose();
      _chartStackedBarClass.Dispose();
      _chartBarClass.Dispose();
      _chartLineClass.Dispose();
      _miscAnnotationClass.Dispose();
      _pictureMoleculeDataClass.Dispose();
      _descriptionAnnotationClass.Dispose();
      _pictureClassificationDataClass.Dispose();
      _pictureClassificationClassClass.Dispose();
      _boundingBoxClass.Dispose();
      _sizeClass.Dispose();
      _coordOriginClass.Dispose();
      _codeLanguageLabelClass.Dispose();
      _graphLinkLabelClass.Dispose();
      _graphCellLabelClass.Dispose();
      _groupLabelClass.Dispose();
      _docItemLabelClass.Dispose();
      _anyUrlClass.Dispose();
      _pathClass.Dispose();

      // Modules are released only after every class taken from their dictionaries.
      PyModule_typing.Dispose();
      PyModule_pydantic.Dispose();

      // Internal
      PythonCache?.Dispose();
    }

    /// <summary>
    /// Created together with the cache and readonly, so it cannot be replaced; Dispose releases it
    /// after every Python reference above.
    /// </summary>
    public readonly PythonCache PythonCache = new PythonCache();
  }
}
