/// <summary>
/// A limit with a list: for "part" only the listed sticker types or serie IDs are allowed; for
/// "needReset" the list holds three "yes"/"no" flags (paster, filter, erase).
/// </summary>
[System.Serializable]
public class PartFunctionLimit : FunctionLimit
{
	public string[] containsArr;

	public PartFunctionLimit()
	{
	}

	public PartFunctionLimit(string _limitType)
	{
		limitType = _limitType;
	}

	public PartFunctionLimit(string _limitType, string[] _containsArr)
	{
		limitType = _limitType;
		containsArr = _containsArr;
	}
}
