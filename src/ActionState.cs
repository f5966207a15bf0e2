/// <summary>
/// What the runner is doing (ActionCtrl.GetActionState); shape-shifting is allowed only in Run.
/// </summary>
public enum ActionState
{
	Idle,
	Run,
	Jump,
	Fly,
	Fall,
	Dead
}
