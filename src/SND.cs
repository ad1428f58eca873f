/// <summary>
/// Effect sound numbers (snd/e{n}); GUI_BTN_OK is the button sound, 1.
/// </summary>
public enum SND
{
    GUI_BTN_OK = 1,
}
