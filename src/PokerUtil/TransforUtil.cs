/*
 * Searches a Transform hierarchy by name below tr, never comparing tr itself. Each level's direct
 * children are checked first, and only then is each child's subtree searched in order.
 */
using UnityEngine;

namespace PokerUtil
{
	public class TransforUtil
	{
		public TransforUtil()
		{
		}
		
		
		/// <summary>
		/// 在zhi指定的层级关系下查找名称为name的Transform
		/// </summary>
		/// <returns>The bone.</returns>
		/// <param name="name">Name.</param>
		/// <param name="tr">Tr.</param>
		public static Transform GetBone(string name,Transform tr)
		{
			if(tr==null)
			{
				return null;
			}
			int cc=tr.childCount;
			
			//在所有孩子中寻找
			for(int i=0;i<cc;i++)
			{
				Transform ch=tr.GetChild(i);
				if(ch.name==name)
				{
					return ch;
				}
			}
			
			//没有找到，则遍历其下一个层级的子节点
			Transform tp = null;
			// The first match found in child order wins. A deeper match under an earlier child
			// beats one under a later child.
			for(int i=0;i<cc;i++)
			{
				Transform ch=tr.GetChild(i);
				tp=GetBone(name,ch);
				if(tp!=null)
				{
					return tp;
				}
			}
			return null;
		}
		
	}
}
