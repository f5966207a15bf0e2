/*
 * Makes every Lolipop under this object bob with iTween ping-pong moves. Each prop starts interval
 * seconds after the one before it.
 */
using UnityEngine;
using System.Collections;

public class FloatPropGroup : MonoBehaviour
{
	private int iPropCount;
	private Lolipop[] props;
	
	public float interval = 0.1f;
	
	public float moveOffset = 0.1f;
	public float moveTime = 1f;
	
	void Start ()
	{
		props = transform.GetComponentsInChildren<Lolipop>();
		
		iPropCount = props.Length;
		
		StartFloating();
	}
	
	void StartFloating()
	{
		for(int i=0; i<iPropCount; i++)
		{
			Hashtable hash = new Hashtable();
			hash.Add("easeType", iTween.EaseType.linear);
			// The target is taken from each prop's world height at start. For example, 2.0 with
			// moveOffset 0.1 gives 2.1.
			hash.Add("y", props[i].transform.position.y + moveOffset);
			hash.Add("time", moveTime);
			// Prop 3 with interval 0.1 starts after 0.3 seconds.
			hash.Add("delay", interval * i);
			hash.Add("loopType", "pingPong");
			
			iTween.MoveTo(props[i].gameObject, hash);
		}
	}
}
