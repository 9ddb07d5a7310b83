/*
 * IccProfile is the StreamObject wrapper the factory picks for ICC profile objects. MakeArray maps
 * object IDs to IccProfiles through the shared helper, leaving null for any ID of another type.
 */
namespace WebAlvetor.ABCpdf5.Objects
{
	using System.ComponentModel;
	using WebAlvetor.ABCpdf14.Internal;

	[Category("Component")]
	[Description("An ICC Color Profile.")]
	public class IccProfile : WebAlvetor.ABCpdf5.Objects.StreamObject
	{
		///@cond INTERNAL
		// internal member functions
		// constructors
		internal IccProfile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		internal static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return WebAlvetor.ABCpdf5.Objects.IndirectObject.MakeArray<IccProfile>(inIDs, inObjects);
		}
		///@endcond
	}
}
