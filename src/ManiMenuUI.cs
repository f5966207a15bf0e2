using UnityEngine;

public class ManiMenuUI : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnForestButtonClick() 
	{
		// Set before loading so the endless scene reads the chosen setting when it starts.
		GameState.iCurrentScreenId = GameState.GAMESCREEN_FOREST;
		// Loading by name requires "EndlessScene" to be in the build settings.
		Application.LoadLevel("EndlessScene");
	}
	
	public void OnStreetButtonClick() 
	{
		GameState.iCurrentScreenId = GameState.GAMESCREEN_STREET;
		Application.LoadLevel("EndlessScene");
	}
}
