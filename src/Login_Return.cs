/// <summary>
/// The login server's reply, handed on by GameEventManager.TriggerNetwork; nothing reads a field of
/// it, so it carries none.
/// </summary>
public class Login_Return
{
}
