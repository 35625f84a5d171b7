/*
 * Attaches an empty ending component to a scene object; it has no behaviour.
 */
using UnityEngine;

public class V_ENDING : MonoBehaviour {

}
