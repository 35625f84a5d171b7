/*
 * Resets this object's world rotation to identity whenever rotateY is called.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class M_ROTATIONY : MonoBehaviour {

	public void rotateY()
	{
		transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
	}
}
