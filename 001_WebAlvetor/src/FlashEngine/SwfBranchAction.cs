using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Supports functions common to all branch actions.
	/// </summary>
	/// <remarks>
	/// This is not an SwfActionType and should never be returned from
	/// ActionType. Its only purpose is to support common functions.
	/// </remarks>
	internal abstract class SwfBranchAction : SwfAction
	{
		/// <summary>
		/// The constructor is protected because only concrete branch actions derive from this
		/// class.
		/// </summary>
		protected SwfBranchAction()
		{}

		/// <summary>
		/// Gets the byte count of this action.
		/// </summary>
		public short ActionCount;
	}
}
