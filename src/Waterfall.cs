using UnityEngine;

public class Waterfall : MonoBehaviour {

	public float speed = 0f;

	// Update is called once per frame
	void Update () {
		// The offset comes from Time.time and does not add up frame by frame. The material
		// property works on this renderer's own copy of the material.
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2 (0f, Time.time*speed);
	}
}
