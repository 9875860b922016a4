/// <summary>
/// Display states of CharacterBounds used as rotate modes; ints because CharacterBounds keeps its
/// state as an int.
/// </summary>
public static class BoundsRotateControlMode
{
	public const int SphereRoRotate = CharacterBounds.state_sphere;
}
