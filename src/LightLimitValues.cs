/// <summary>
/// Limits of the light slider, given by the native side as JSON; missing keys keep these defaults.
/// </summary>
[System.Serializable]
public class LightLimitValues
{
	public float environmentMin = 0;
	public float environmentMax = 1;
	public float mainLightMin = 0;
	public float mainLightMax = 0.5f;
	public float hdrAdd = 1.2f;
	public float hdrOrigin = 1.3f;
	/// <summary>
	/// Slider value above which the skybox exposure is raised.
	/// </summary>
	public float addThread = 0.5f;
	public float reflectionMax = 1;
}
