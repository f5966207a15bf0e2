/// <summary>
/// Turns JSON text into the game's data objects.
/// </summary>
public class ParseJSON
{
	static ParseJSON instance;

	public static ParseJSON GetInstance()
	{
		if (instance == null)
		{
			instance = new ParseJSON();
		}
		return instance;
	}

	public Config_info Parse_Config_info(string json)
	{
		LitJson.JSONNode node = LitJson.JSON.Parse(json);
		Config_info info = new Config_info();
		info.store_update_info = node["store_update_info"].Value;
		return info;
	}
}
