/// <summary>
/// Touch release state passed to the camera release callback; 1 is a plain tap.
/// </summary>
public enum ECamTouchState
{
    TouchOther = 1
}
