/*
 * Moves this object each LateUpdate toward a point distanceUp above the runner and distanceAway
 * along +x, snapping x exactly and easing y and z by smooth.
 */
using UnityEngine;

public class FollowedSprite : MonoBehaviour 
{
	public float distanceAway;	// 相机与Target的深度距离
	public float distanceUp;	// 相机与Target的高度距离
	public float smooth;		// 相机位置平滑插值的速度系数

	private Vector3 targetPosition;
	private Transform _follow;

	public Transform follow
	{
		get;
		set;
	}

	private Vector3 lastPosition;

	protected virtual void Start () 
	{
		//初始化摄像机位置
        lastPosition = transform.position;
    }

    protected virtual void LateUpdate()
    {
		// The first LateUpdate only finds the runner by tag and returns, so the object stays still
		// for that frame.
		if(_follow == null)
		{
            _follow = GameObject.FindWithTag(TagManager.Runner).transform;
			return;
		}
        //计算摄像机在远处的目标位置
        targetPosition = _follow.position
							+ Vector3.up * distanceUp
							+ Vector3.right * distanceAway;

        // 计算摄像机在当前位置和目标位置之间的插值位置，测试结果不带平滑插值平滑度更好
        Vector3 temp = Vector3.Lerp (transform.position, targetPosition, Time.deltaTime * smooth);

        // x is taken straight from the target, so only y and z lag behind; for example, a runner
        // at x 5 with distanceAway 2 puts the object at x 7 at once.
        temp.x = targetPosition.x;

		transform.position = temp;
    }
}
