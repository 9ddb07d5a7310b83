/*
 * Wraps Python document objects for C#. DocItem exposes a node's label and provenance list, and
 * DoclingDocument exposes its version, name and body plus its lists of groups, texts, pictures and
 * tables. Plain attributes are read from Python on each access. Wrapper-valued attributes go
 * through a RefAccessor, which receives the backing field by ref together with a bit value that is
 * different for each attribute in the class. Dispose checks the accessor's flags and, when any are
 * set, disposes the cached wrappers before calling the base Dispose.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal.Python;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
#pragma warning disable CA1508 // Avoid dead conditional code

internal class DocItem : NodeItem {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CachingDependentRef.RefAccessor _flags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefList<ProvenanceItem>? _prov;

	public DocItem(DocumentCache cache, in NewReference reference) : base(cache, in reference) {}
	public DocItem(DocumentCache cache, BorrowedReference reference) : base(cache, reference) {}

	// enum<DocItemLabel>
	public string? Label => GetAttrEnumValueStr("label", _cache.DocItemLabelClass, null);

	/// <summary>
	/// Bit 1 and the _prov field identify this attribute to the accessor; Dispose later releases
	/// whatever ends up in _prov.
	/// </summary>
	public DependentRefList<ProvenanceItem> Prov => _flags.GetAttrRefList(this, ref _prov, 1, "prov", _cache.ProvenanceItemClass);

	public override void Dispose() {
		// Cached wrappers are disposed only when the accessor reports set flags, and null fields
		// are skipped.
		if (_flags.HasRefFlags != 0/*HasFlags*/) {
			_prov?.Dispose();
		}
		base.Dispose();
	}
}

internal sealed class DoclingDocument : CachingDependentRef {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RefAccessor _flags;
	
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DocumentOrigin? _origin;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GroupItem? _body;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefList<GroupItem>? _groups;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefList<TextItem>? _texts;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefList<PictureItem>? _pictures;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefList<TableItem>? _tables;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefList<KeyValueItem>? _key_value_items;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefList<FormItem>? _form_items;
#pragma warning disable CS0414 // Remove unread private members
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefDict<long, PageItem>? _pages;
#pragma warning restore CS0414 // Remove unread private members

	public DoclingDocument(DocumentCache cache, in NewReference reference) : base(cache, in reference) {}
	public DoclingDocument(DocumentCache cache, BorrowedReference reference) : base(cache, reference) {}

	// string
	public string? Version	=> GetAttr<string>("version", null);
	// string
	public string? Name		=> GetAttr<string>("name", null);

	/// <summary>
	/// Each wrapper attribute passes its own bit (2, 4, 8, 16 or 32) and its own backing field, so
	/// the accessor keeps them apart.
	/// </summary>
	public GroupItem Body => _flags.GetAttrRef(this, ref _body, 2, "body", _cache.GroupItemClass);
	public DependentRefList<GroupItem> Groups => _flags.GetAttrRefList(this, ref _groups, 4, "groups", _cache.GroupItemClass);
	public DependentRefList<TextItem> Texts => _flags.GetAttrRefList(this, ref _texts, 8, "texts", _cache.TextItemClass);
	public DependentRefList<PictureItem> Pictures => _flags.GetAttrRefList(this, ref _pictures, 16, "pictures", _cache.PictureItemClass);
	public DependentRefList<TableItem> Tables => _flags.GetAttrRefList(this, ref _tables, 32, "tables", _cache.TableItemClass);

	public override void Dispose() {
		// All nine backing fields are disposed in declaration order when flags are set, before the
		// base Dispose runs.
		if (_flags.HasRefFlags != 0/*HasFlags*/) {
			_origin?.Dispose();
			_body?.Dispose();
			_groups?.Dispose();
			_texts?.Dispose();
			_pictures?.Dispose();
			_tables?.Dispose();
			_key_value_items?.Dispose();
			_form_items?.Dispose();
			_pages?.Dispose();
		}
		base.Dispose();
	}
}

#pragma warning restore CA1508 // Avoid dead conditional code

}
