/*
 * Editor markers for ground cells: each GridNode holds a MapData field type, guard position or
 * can't-stand, and draws an icon gizmo.
 */
using UnityEngine;

[System.Serializable]
public class MapData
{
	public enum FieldTypeID
	{
		GuardPosition = 0,
		CanNotStand = 1,
	}

	public MapData.FieldTypeID fieldtype;

}

//作用于美术的格子放置在场景里，可视化射箭游戏的地面的工具更加方便。
public class GridNode : MonoBehaviour 
{
	//场景美术工具中的设置的类型
	public MapData _mapData;

	//画出场景编辑器里面的位置点
	void OnDrawGizmos ()
	{
		Gizmos.DrawIcon(transform.position,"gridnode.tif");

	}

	
}
