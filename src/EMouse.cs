/// <summary>
/// Touch state handed to the release callback of Camera_Move. UP is a tap released without a
/// drag, state 1 (PRESS) in the camera's numbering.
/// </summary>
public enum EMouse
{
    UP = 1,
}
