/*
 * Carries a depth limit and a list for remove-object data shared across tag writers, and hands out
 * display depths.
 */
using System.Collections.Generic;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{
	internal sealed class DisplayInfo
	{
		private ushort m_MaxDepth;
		private ushort m_CurrentDepth;
		private List<RemoveObjectTag.Data> m_OutRemoveData;

		public DisplayInfo(ushort maxDepth, List<RemoveObjectTag.Data> outRemoveData)
		{
			m_MaxDepth = maxDepth;
			m_OutRemoveData = outRemoveData;
		}

		public ushort MaxDepth
		{ get { return m_MaxDepth; } }

		public List<RemoveObjectTag.Data> OutRemoveData
		{ get { return m_OutRemoveData; } }

		/// <summary>
		/// Pre-increments, so the first depth is 1; MaxDepth is not checked here.
		/// </summary>
		public ushort NextDepth()
		{ return (ushort)(++m_CurrentDepth); }
	}
}
