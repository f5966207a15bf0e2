using UnityEngine;

/// <summary>
/// Box that follows its target and hands candies touching it to the runner while the magnet state
/// is on.
/// </summary>
public class MagnetBox : MonoBehaviour
{
    private Transform target;
    private Runner runner;
        
    void Update ()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
    }
    
    private void OnTriggerEnter(Collider other)
    {
        // Contains, not equality, so any tag including the candy tag matches.
        if (other.tag.Contains(TagManager.Lolipop) && runner != null && runner.IsStated(RunnerState.Magnet))
        {
			//棒棒糖被吸引
            runner.AddMagnetLolipop(other.transform);             
        }
    }
    
    /// <summary>
    /// Sets the target for the magnet. It is recommended to use Runner (put on character).
    /// </summary>
    /// <param name='target'>
    /// Target.
    /// </param>
    public void SetTarget(Transform target)
    {
        this.target = target;
        // A target without Runner leaves runner null, and the trigger then never pulls candy.
        this.runner = target.GetComponent<Runner>();
        if(runner == null)
        {
            Debug.LogError("There should be a component named \"Runner\" attached to character.");
        }
    }
}
