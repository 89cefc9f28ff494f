/*
 * Root of a Clipper result tree. m_AllPolys holds every node it owns and m_Childs holds its
 * top-level nodes; Clear empties both.
 */
using System.Collections.Generic;

namespace ClipperLib
{
	public class PolyTree : PolyNode
	{
		internal List<PolyNode> m_AllPolys = new List<PolyNode>();

		/// <summary>
		/// Clears all PolyNodes held by the PolyTree.
		/// </summary> 
		public void Clear()
		{
			for (int i = 0; i < m_AllPolys.Count; i++)
				m_AllPolys[i] = null;
			m_AllPolys.Clear();
			m_Childs.Clear();
		}

		public PolyNode GetFirst()
		{
			if (m_Childs.Count > 0)
				return m_Childs[0];
			else
				return null;
		}

		public int Total
		{
			get
			{
				int result = m_AllPolys.Count;
				// One is subtracted when the first owned node is not the first top-level child, so
				// that node is left out of the count.
				if (result > 0 && this.m_Childs[0] != m_AllPolys[0]) result--;
				return result;
			}
		}
	}
}
