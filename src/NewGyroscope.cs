using UnityEngine;

/// <summary>
/// The AR camera's gyroscope driver (UsetGyroscope) under the name the AR scene uses, plus which
/// webcam is in use. The scene starts on the back camera.
/// </summary>
public class NewGyroscope : UsetGyroscope
{
    public static bool IsBackCamera = true;

    void Awake()
    {
        IsBackCamera = true;
    }
}
