/*
 * Holds the one shared JPEG tables tag as a single field rather than a list.
 */
namespace WebAlvetor.FlashEngine;
#region SwfUniqueTags class
/*
Purpose: Non-duplicatable SWF control tags.
*/
internal sealed class SwfUniqueTags {
	#region Public:

	#region Constructors:
public SwfUniqueTags () {}
	#endregion

	#region Fields:

	#region tags:
public SwfJpegTablesTag JpegTablesTag;
	#endregion

	#endregion

	#endregion
}
#endregion
