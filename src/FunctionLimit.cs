/// <summary>
/// One usage limit of a character, read from the character JSON.
/// functionName: "pasterTypeLimit", "filterLimit", "otherSeriesLimit", "eraseLimit", "maxNumLimit" or "needReset".
/// limitType: "no" (no limit), "yes" (forbidden), "part" (see PartFunctionLimit), or the number text for "maxNumLimit".
/// </summary>
[System.Serializable]
public class FunctionLimit
{
	public string functionName;
	public string limitType = "no";
}
