/*
 * Moves a bullet at constant speed along negative x and destroys it after duration seconds or on
 * its first collision with the runner.
 */
using UnityEngine;

public class RobotBullet : MonoBehaviour {

    private float elapsedTime;

    public float speed = 0.5f;
    public float duration = 5.0f;

    // Use this for initialization
    void Start () {
        elapsedTime = 0.0f;
        rigidbody.velocity = new Vector3(-speed, 0, 0);
    }
	
	// Update is called once per frame
	void Update () {
        elapsedTime += Time.deltaTime;
        if (duration < elapsedTime)
        {
            // The collider is disabled first because Destroy takes effect only at the end of the
            // frame, and this stops further contacts in the meantime.
            collider.enabled = false;
            Destroy(gameObject);
            this.enabled = false;
        }
	}

    void OnCollisionEnter(Collision other)
	{
        if (other.collider.CompareTag(TagManager.Runner))
        {
            collider.enabled = false;
            Destroy(gameObject);
        }
    }
}
