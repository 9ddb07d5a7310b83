/*
 * Base for control tags that write themselves through WriteTo. OccupiesDepth returns false unless
 * overridden and leaves outDepth unchanged.
 */
namespace WebAlvetor.FlashWrite;
#region ControlTag class
/*
Purpose: SWF control tag.
*/
internal abstract class ControlTag {
	#region Protected:

	#region Constructors:
protected ControlTag () {}
	#endregion

	#region Base virtual methods:
public virtual bool OccupiesDepth (ref ushort outDepth) {return false;}
	#endregion

	#region Virtual methods:
public abstract uint WriteTo (SwfWriter writer, DisplayInfo info);
	#endregion
	#endregion
}
#endregion
