using UnityEngine;

public class WaterFollow : MonoBehaviour {
	GameObject mainCamera;
	// Use this for initialization
	void Start () {
		// The camera is looked up only once, so a MainCamera-tagged object must exist by Start.
		mainCamera = GameObject.FindWithTag("MainCamera");
	}
	
	// Update is called once per frame
	void Update () {
		// Water stays 10 units left of the camera on x; y and z are never changed.
		float x = mainCamera.transform.position.x - 10;
		Vector3 pos = this.transform.position;
		pos.x = x;
		this.transform.position = pos;
	}
}
