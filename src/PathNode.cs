/*
 * Chains scene nodes one way: SetNext clears the old next node's parent, then links the new node
 * both ways.
 */
using UnityEngine;

/// <summary>
/// 用来连接一张地图里面的各个节点
/// </summary>
public class PathNode : MonoBehaviour {
	
	public PathNode m_parent;
	public PathNode m_next;

	public void SetNext(PathNode node)
	{
		if(m_next != null)
		{
			m_next.m_parent = null;
		}

		m_next = node;
		node.m_parent = this;
	}


	//美术编辑器里面显示的节点图标
	void OnDrawGizmos(){
		Gizmos.DrawIcon(transform.position,"Node.tif");
	}

}
