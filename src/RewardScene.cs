/*
 * Sets up the reward run. Start, as a coroutine, instantiates the character prefab named by
 * Runner.id, waits half a second, fires the game-start event and switches the character's
 * ActionCtrl into flappy-bird mode. LoadParticles then attaches effect prefabs to the camera and
 * the character.
 */
using UnityEngine;
using System.Collections;

public class RewardScene : MonoBehaviour {
    private GameObject runner;    

    IEnumerator Start()
    {
        string id = Runner.id;
        // A null or empty id falls back to "GGBond", so a prefab at Characters/GGBond must exist.
        if (id == null || id == string.Empty)
            id = "GGBond";
        Object _p = Resources.Load("Characters/" + id);
        runner = Instantiate(_p) as GameObject;
        _p = null;
        // The reference to the loaded prefab is dropped first, so UnloadUnusedAssets can free
        // whatever the instance does not use.
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(0.5f);        
        GameEventManager.TriggerGameStart();
        runner.GetComponent<ActionCtrl>().StartFlappyBird();
        LoadParticles();
    }

    void LoadParticles()
    {
        // Without a runner, no effects are created.
        if (runner == null)
            return;

        Object bg = Resources.Load("Bonus/liuxing");
        GameObject _bg = Instantiate(bg) as GameObject;
        _bg.transform.parent = Camera.main.transform;
        // Parented to the main camera, this effect follows the view and sits 2 units along the
        // camera's local z axis.
        _bg.transform.localPosition = new Vector3(1, 0, 2);

		bg = Resources.Load("Bonus/star_1");
        _bg = Instantiate(bg) as GameObject;
        // These two effects are children of the runner, slightly above its origin, so they move
        // with it.
        _bg.transform.parent = runner.transform;
        _bg.transform.localPosition = new Vector3(0, 0.02f, 0);

		bg = Resources.Load("Bonus/tuowei");
        _bg = Instantiate(bg) as GameObject;
        _bg.transform.parent = runner.transform;
        _bg.transform.localPosition = new Vector3(0, 0.025f, 0);

        bg = null;
        Resources.UnloadUnusedAssets();
    }
}
