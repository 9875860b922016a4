// Stand-in for Input.Touches' TapDetector: holds the charge mode setting only.
using UnityEngine;

public enum _ChargeMode { _fixed, _lowSpeed, _highSpeed, _hop }

public class TapDetector : MonoBehaviour
{
    public _ChargeMode chargeMode = _ChargeMode._fixed;
}
