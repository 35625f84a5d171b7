// Replacement for the NGUI kit's NGUITools: AddChild puts a copy of a prefab (or a new empty object)
// under a parent, at the parent's origin with scale one and the parent's layer.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject a_parent)
	{
		return place(new GameObject("GameObject"), a_parent);
	}

	public static GameObject AddChild(GameObject a_parent, GameObject a_prefab)
	{
		if (a_prefab == null)
			return AddChild(a_parent);
		return place((GameObject)Object.Instantiate(a_prefab), a_parent);
	}

	static GameObject place(GameObject a_go, GameObject a_parent)
	{
		if (a_parent != null)
		{
			a_go.transform.parent = a_parent.transform;
			a_go.layer = a_parent.layer;
		}
		a_go.transform.localPosition = Vector3.zero;
		a_go.transform.localRotation = Quaternion.identity;
		a_go.transform.localScale = Vector3.one;
		return a_go;
	}
}
