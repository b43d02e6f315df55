using UnityEngine;

public class Shield : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// This turns 4 degrees per frame, so speed follows frame rate: at 60 fps it is 240 degrees
		// a second.
		transform.Rotate(new Vector3(0.0f,-4.0f,0.0f));
	}
}
