/// <summary>
/// Effect sound numbers (snd/e{n}). D_Button is the button sound, 1.
/// </summary>
public enum ESND_Eff
{
    D_Button = 1,
}
