// Stand-in for Amplify Color's AmplifyColorEffect: holds the colour-grading LUT and blend amount; renders nothing.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
    public Texture LutTexture;
    public float BlendAmount;
}
