/*
 * Scales this object and lowers its first child by horizontal world position: full size near x = 0
 * and smallest at |x| ≥ 1.33333.
 */
using UnityEngine;

public class CharacterLayout : MonoBehaviour {
	private Transform character;
	private Vector3 scale1;
	private Vector3 pos1;
	private Vector3 st;
	private Vector3 pt;
	// Use this for initialization
	void Start () {
		character = transform.GetChild(0);
		scale1 = new Vector3(0.6f,0.6f,0.6f);
		pos1 = new Vector3(0f,-220f,150f);
		st = Vector3.one;
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.x>=1.33333f || transform.position.x<=-1.33333f){
			transform.localScale =scale1;
		}else{
			// Scale runs linearly from 1 at x = 0 to 0.6 at the edge; the child's y runs from -130
			// to -220, e.g. x = 0.66667 gives scale 0.8 and y -175.
			st.x = 0.6f+(1.33333f - Mathf.Abs(transform.position.x))*0.4f/1.33333f;
			st.y = st.x;
			st.z = st.y;
			transform.localScale = st;
		}

		if(transform.position.x>=1.33333f || transform.position.x<=-1.33333f){
			character.localPosition=pos1;
		}else{

			st.x = character.localPosition.x;
			st.y = -130f-Mathf.Abs(transform.position.x)*90f/1.33333f;
			st.z = character.localPosition.z;
			character.localPosition = st;
		}

		
	}
}
