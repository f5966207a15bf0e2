/// <summary>
/// Its only member is a parameterless constructor with an empty body.
/// </summary>
public class UserLevelInfo
{
    public UserLevelInfo()
    {
    }
}
