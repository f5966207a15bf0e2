/*
 * Spawns a row of building prefabs under this object at start. It picks count distinct random
 * indexes into a seven-entry id table, unless defaultIds replaces them. Each prefab is loaded by
 * name from Resources, with the name prefix chosen by isThirdPartyBuilding. The buildings are set
 * edge to edge along local x with space between them.
 */
using UnityEngine;

public class Building : MonoBehaviour
{
	Transform buildingPoint;
	private Vector3 position;

	public bool isThirdPartyBuilding = false;

	public int count = 0;
	public float space = 0;
	
	int[] ids;
	public int[] defaultIds = null;

	private int[] zzbuildingId = new int[] {1, 2, 3, 4, 5, 6, 7};
	private int[] xbuiildingId = new int[] {1, 2, 3, 4, 5, 6, 7};

	void Start ()
	{
		if(isThirdPartyBuilding) {
			// Distinct draws come from seven values, so count must not exceed the table length.
			ids = GenerateUniqueRandom(count, 0, xbuiildingId.Length);
		} else {
			ids = GenerateUniqueRandom(count, 0, zzbuildingId.Length);
		}

		if(defaultIds != null && defaultIds.Length > 0) {
			ids = defaultIds; 
		}
		
		float preLength = 0;
		float preWidth = 0;
		for(int i=0; i<ids.Length; i++) 
		{
			Object prefab = null;
			if(isThirdPartyBuilding) {
				prefab = Resources.Load("Buildings/xBuilding" + xbuiildingId[ids[i]]);
			} else {
				prefab = Resources.Load("Buildings/zBuilding" + zzbuildingId[ids[i]]);
			}
			GameObject building = (GameObject)Instantiate(prefab);
			building.transform.position = Vector3.zero;
			building.transform.parent = transform;
			
			Vector3 buildingPostion = new Vector3();
			if(i==0) {
				buildingPostion.x = 0;
				preWidth = building.renderer.bounds.size.x / 2;
			} else {
				// The new centre is the previous centre plus both half widths plus space. For
				// example, a first building 4 wide, space 1 and a new building 2 wide give 0 + 2 +
				// 1 + 1 = 4.
				buildingPostion.x = preLength + preWidth + space + building.renderer.bounds.size.x / 2;
				preLength = buildingPostion.x;
				preWidth = building.renderer.bounds.size.x / 2;
			}
			// Lifting by half the bounds height puts the building's base at local y zero.
			buildingPostion.y = building.renderer.bounds.size.y / 2;
			buildingPostion.z = 0;
			building.transform.localPosition = buildingPostion;
			prefab = null;
		}
	}
	
	public int[] GenerateUniqueRandom(int amount, int min, int max)
	{
		int[] idList = new int[amount];
		for(int i=0;i<amount;i++)
		{
			bool idGenerated = false;
			while(!idGenerated)
			{
				// A draw that matches any earlier entry is discarded and drawn again.
				int num= UnityEngine.Random.Range(min,max);
				int checkIndex = 0;
				for(checkIndex = 0; checkIndex<i; checkIndex ++)
				{
					if(num == idList[checkIndex])
						break;
				}
				
				if(checkIndex == i)
				{
					idList[i] =num;
					idGenerated = true;
				}
			}
		}
		return idList;
	}
}
