/*
 * Object kinds, each with an explicit 32-bit integer value, and every value is distinct. Casting
 * an int therefore gives at most one named member. An int that matches none still casts without
 * error, but it equals no member and falls through any switch over these names.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	#pragma warning disable CS1591

	internal enum ObjectType : int
	{
		Catalog = 1667331169,
		Pages = 1885431667,
		Page = 1885431653,
		Annotation = 1634627183,
		Stream = 1937011309,
		Outline = 1869968492,
		Font = 1718578804,
		FontDesc = 1718510707,
		Bookmark = 1651470187,
		Image = 1768776039,
		PixMap = 1785750887,
		Text = 1952807028,
		Graphic = 1818848869,
		EMF = 2003135846,
		Gecko = 1734699887,
		Layer = 1818327397,
		Grid = 1735551332,
		EPS = 2003136627,
		ColorSpace = 1668246643,
		ICCProfile = 1768121200,
		XRef = 2020762982,
		GraphicsState = 1735553908,
		ObjStm = 1868723060,
		FormXObject = 1719168866,
		TilingPattern = 1953067105,
		StreamShading = 1936943201,
		StreamFunction = 1936094574,
		FileSpecification = 1718383472,
		EmbeddedFile = 1701668460,
		Metadata = 1835365473,
		D3DStream = 862221172,
	}
}
