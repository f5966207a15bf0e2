/*
 * Turns entry into this trigger collider into a tutorial request: when a collider whose tag
 * contains the Runner tag enters, it raises the show-tutorial event with this object's
 * iTutorialId.
 */
using UnityEngine;


public class TutorialTrigger : MonoBehaviour {

    private TutorialPanel panel;
    private GameLogic logic;

    private GameObject uiRoot;

    public int iTutorialId = 0;

	// Use this for initialization
	void Start () 
    {
        logic = GameObject.FindWithTag(TagManager.GameLogic).transform.GetComponent<GameLogic>();
        uiRoot = GameObject.Find("UIRoot");
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Contains(TagManager.Runner))
        {
            Debug.Log("TriggerShowTutorial " + iTutorialId);
            GameEventManager.TriggerShowTutorial(iTutorialId);
        }
    }
}
