using UnityEngine;

public class LimitSides : MonoBehaviour {
	public Transform upSide;
	public Transform downSide;
	
	
	void Start () {
		// we want to change the size of all the sides accordingly with the camera size, they come to hide the
		// deep background
		// sides already do not move in y axis, so no need to change their positions
		float camDist = Camera.main.WorldToViewportPoint(Vector3.zero).z;
		Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3( 0, 0, camDist ));
		Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, camDist ));

		float cameraWidth = (topRight.x - bottomLeft.x);
		float cameraHeight = (topRight.y - bottomLeft.y);
		
		// this script is attached to backgroundGroup
		Vector3 temp = Camera.main.transform.position;
		temp.z = 0;
		transform.position = temp;
		
		// up side
		Vector3 newPos = upSide.position;
		// Each side moves by half the visible height from where it started. With a height of 10,
		// the up side gains 5 and the down side loses 5.
		newPos.y += cameraHeight/2;
		upSide.position = newPos;
		
		// down side
		newPos = downSide.position;
		newPos.y += -cameraHeight/2;
		downSide.position = newPos;
	}
	
	void Update(){
		Vector3 temp = transform.position;// this script is attached to backgroundGroup
		// Only x and y track the camera, and z keeps the 0 set in Start.
		temp.x = Camera.main.transform.position.x;// fix x
		temp.y = Camera.main.transform.position.y;// fix y
		transform.position = temp;
	}
	
}
