/// <summary>
/// The "config_info" object of the text asset UI/config.
/// </summary>
public class Config_info
{
	public string store_update_info;
}
