/*
 * Has the same shape as M_VAR: one public int, float and string, with no behaviour.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class M_VAR2 : MonoBehaviour {

public int i_param;
public float f_param;
public string s_param;

}
