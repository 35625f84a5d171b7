/*
 * Destroys its own GameObject 1.3 seconds after Start runs.
 */
using UnityEngine;

public class M_DESTROY : MonoBehaviour {

	void Start () 
	{
		Invoke("play_destroy", 1.3f);
	}

	public void play_destroy()
	{
		Destroy(this.gameObject);
	}
}
