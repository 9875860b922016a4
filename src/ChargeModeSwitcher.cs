/*
 * Shows a top-right button labelled with the tap detector's current charge mode, and each click
 * moves that mode one step through a fixed four-mode cycle and writes it back to the detector.
 * Start turns the detector's starting mode into a cycle index so that clicks continue from it.
 */
using UnityEngine;

public class ChargeModeSwitcher : MonoBehaviour {

    public TapDetector tapDetector;
    /// <summary>
    /// Index 0 to 3 into the cycle fixed, lowSpeed, highSpeed, hop; it stays 0 if the starting mode
    /// is none of these.
    /// </summary>
    int type;
	// Use this for initialization
	void Start () {
        if (tapDetector.chargeMode == _ChargeMode._fixed)
        {
            type = 0;
        }
        else if (tapDetector.chargeMode == _ChargeMode._lowSpeed)
        {
            type = 1;
        }
        else if (tapDetector.chargeMode == _ChargeMode._highSpeed)
        {
            type = 2;
        }
        else if (tapDetector.chargeMode == _ChargeMode._hop)
        {
            type = 3;
        }
      
	}
	
	// Update is called once per frame
	void Update () {
	}
    void OnGUI()
    {
        if (GUI.Button(new Rect(Screen.width-150, 40, 130, 40), tapDetector.chargeMode.ToString()))
        {
            type++;
            if (type > 3)
            {
                type = 0;
            }
            if (type == 0)
            {
                tapDetector.chargeMode = _ChargeMode._fixed;
            }
            else if (type == 1)
            {
                tapDetector.chargeMode = _ChargeMode._lowSpeed;
            }
            else if (type == 2)
            {
                tapDetector.chargeMode = _ChargeMode._highSpeed;
            }
            else if (type == 3)
            {
                tapDetector.chargeMode = _ChargeMode._hop;
            }
        }
    }

}
