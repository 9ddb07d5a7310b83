namespace WebAlvetor.FlashEngine;

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

/// <summary>
/// Maintains a collection of SWF colors, styles, shapes, etc. that have been turned into PDF objects.
/// Keeps track of a shared pool of objects that are shareable between different topn objects such as images,
/// shapes, forms, shared resources, etc.
/// </summary>
internal sealed partial class SwfPdfObjectManager : PdfObjectManager
{
	/// <summary>
	/// Comparers for every keyed collection come from this cache, so keys built here sort by the
	/// same rules wherever they are used.
	/// </summary>
	public readonly SwfPdfRenderer.Cache Cache;

	/// <summary>
	/// Images and clips share this list, so a tag's id is its index here and keeps the same value
	/// in both key kinds. Entries are never removed, which keeps old ids valid.
	/// </summary>
	private List<SwfDefinitionTag> definitionTags;

	/// <summary>
	/// Keeps track of images referenced by ImageKey structures. Used to avoid translating SWF images multiple
	/// times.
	/// </summary>
	private SortedDictionary<ImageKey, Image> images;

	/// <summary>
	/// Keeps track of clips referenced by ClipKey structures. Used to avoid translating SWF clips multiple
	/// times.
	/// </summary>
	private SortedDictionary<ClipKey, Clip> clips;

	/// <summary>
	/// Keeps track of SWF morph fill styles. Used to avoid translating SWF fills multiple times.
	/// </summary>
	private List<ISwfMorphFillStyle> morphFillStyles;

	/// <summary>
	/// Keeps track of pattern functions referenced by PatternFunctionKey structures.
	/// </summary>
	private SortedDictionary<PatternFunctionKey, PatternFunction> patternFunctions;

	/// <summary>
	/// Keeps track of patterns referenced by PatternKey structures.
	/// </summary>
	private SortedDictionary<PatternKey, Pattern> patterns;

	public SwfPdfObjectManager( SwfPdfRenderer.Cache cache, Doc doc ) : base( doc )
	{
		Cache = cache;

		definitionTags = new List<SwfDefinitionTag>( );
		// The approximate comparer treats keys whose color transforms are close as equal, so
		// near-identical images reuse one entry.
		images = new SortedDictionary<ImageKey, Image>( cache.ImageKeyApproximateComparer );
		clips = new SortedDictionary<ClipKey, Clip>( cache.ClipKeyComparer );

		morphFillStyles = new List<ISwfMorphFillStyle>( );
		patternFunctions = new SortedDictionary<PatternFunctionKey, PatternFunction>( cache.PatternFunctionKeyApproximateComparer );
		patterns = new SortedDictionary<PatternKey, Pattern>( cache.PatternKeyApproximateComparer );
	}

	/// <summary>
	/// Returns true only when the tag is new and was appended, telling the caller it must translate
	/// and add the image. Lookup is linear in the number of tags seen.
	/// </summary>
	public bool AddImageKey( SwfDefineBitsBaseTag tag, ColorMatrixD colorTransform, out ImageKey outKey )
	{
		int tagId = definitionTags.IndexOf( tag );
		if ( tagId >= 0 )
		{
			outKey = new ImageKey( tagId, colorTransform );
			return false;
		}
		// The new id equals the old count, so with three tags stored the next tag gets id 3.
		tagId = definitionTags.Count;
		definitionTags.Add( tag );
		outKey = new ImageKey( tagId, colorTransform );
		return true;
	}

	/// <summary>
	/// Unlike AddImageKey this never registers the tag; on false the key is default and must not be
	/// used for lookup.
	/// </summary>
	public bool GetImageKey( SwfDefineBitsBaseTag tag, ColorMatrixD colorTransform, out ImageKey outKey )
	{
		int tagId = definitionTags.IndexOf( tag );
		if ( tagId < 0 )
		{
			outKey = default( ImageKey );
			return false;
		}
		outKey = new ImageKey( tagId, colorTransform );
		return true;
	}

	public void AddImage( ImageKey key, Image image )
	{
		// The pixmap and mask are added to the soup only when they belong to another collection,
		// so objects already in this document are not added twice.
		if ( !ReferenceEquals( image.PixMap.mObjects, _soup ) ) _soup.Add( image.PixMap );
		if ( ( image.Mask != null ) && ( !ReferenceEquals( image.Mask.mObjects, _soup ) ) ) _soup.Add( image.Mask );
		// Dictionary Add throws on a key that compares equal, including one that is only close, so
		// each key may be stored once.
		images.Add( key, image );
	}

	public Image GetImage( ImageKey key )
	{
		Image image;
		// A missing key yields null rather than an exception.
		images.TryGetValue( key, out image );
		return image;
	}

	/// <summary>
	/// Returns true only for a tag seen for the first time; the ratio does not affect whether the
	/// tag is new.
	/// </summary>
	public bool AddClipKey( SwfVisualTag tag, ushort ratio, out ClipKey outKey )
	{
		int tagId = definitionTags.IndexOf( tag );
		if ( tagId >= 0 )
		{
			outKey = new ClipKey( tagId, ratio );
			return false;
		}
		tagId = definitionTags.Count;
		definitionTags.Add( tag );
		outKey = new ClipKey( tagId, ratio );
		return true;
	}

	public bool GetClipKey( SwfVisualTag tag, ushort ratio, out ClipKey outKey )
	{
		int tagId = definitionTags.IndexOf( tag );
		if ( tagId < 0 )
		{
			outKey = default( ClipKey );
			return false;
		}
		outKey = new ClipKey( tagId, ratio );
		return true;
	}

	public void AddClip( ClipKey key, Clip clip )
	{
		clips.Add( key, clip );
	}

	public Clip GetClip( ClipKey key )
	{
		Clip clip;
		clips.TryGetValue( key, out clip );
		return clip;
	}

	public bool AddPatternKey( ISwfFillStyle style, MatrixD matrix, ColorMatrixD colorTransform, out PatternKey outKey )
	{
		// Keys are built from the original morph style, so every ratio of one morph style shares a
		// style id and differs only by Ratio.
		ISwfMorphFillStyle orig = style.OriginalStyle;
		int styleId = morphFillStyles.IndexOf( orig );
		if ( styleId >= 0 )
		{
			outKey = new PatternKey( styleId, style.Ratio, matrix, colorTransform );
			return false;
		}
		// The new style id equals the old count, so with two styles stored the next one gets id 2.
		styleId = morphFillStyles.Count;
		morphFillStyles.Add( orig );
		outKey = new PatternKey( styleId, style.Ratio, matrix, colorTransform );
		return true;
	}

	public bool GetPatternKey( ISwfFillStyle style, MatrixD matrix, ColorMatrixD colorTransform, out PatternKey outKey )
	{
		ISwfMorphFillStyle orig = style.OriginalStyle;
		int styleId = morphFillStyles.IndexOf( orig );
		if ( styleId < 0 )
		{
			outKey = default( PatternKey );
			return false;
		}
		outKey = new PatternKey( styleId, style.Ratio, matrix, colorTransform );
		return true;
	}

	public void AddPattern( PatternKey key, Pattern pattern )
	{
		// Throws if an equal or close key is already present.
		patterns.Add( key, pattern );
	}

	public Pattern GetPattern( PatternKey key )
	{
		Pattern pattern;
		patterns.TryGetValue( key, out pattern );
		return pattern;
	}

	public void AddPatternFunction( PatternFunctionKey key, PatternFunction func )
	{
		// Throws if an equal or close key is already present.
		patternFunctions.Add( key, func );
	}

	public PatternFunction GetPatternFunction( PatternFunctionKey key )
	{
		PatternFunction func;
		patternFunctions.TryGetValue( key, out func );
		return func;
	}
}
