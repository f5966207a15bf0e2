/// <summary>
/// A camera trick chosen on a LinearSpring; the value indexes CameraTrick.trickName.
/// </summary>
public enum CameraTrickMethord
{
	ZoomIn,
	ZoomOut
}
