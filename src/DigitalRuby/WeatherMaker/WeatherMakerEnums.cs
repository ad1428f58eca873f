/*
 * Enumerations for the weather renderer's settings: blur shader, camera projection, lightning
 * quality, tween playback and stopping, sky UV mapping, sky source, fog falloff and sun quality.
 * Every member has an explicit value, so reordering members leaves the stored integers unchanged.
 */
namespace DigitalRuby.WeatherMaker
{
    public enum BlurShaderType
    {
        None = 0,
        GaussianBlur7 = 1,
        GaussianBlur17 = 2
    }

    public enum CameraMode
    {
        Auto = 0,
        Perspective = 1,
        OrthographicXY = 2,
        OrthographicXZ = 3,
        /// <summary>
        /// Unknown is the last member, not the default, so a zero-initialized field of this type
        /// reads as Auto.
        /// </summary>
        Unknown = 4
    }

    public enum LightningBoltQualitySetting
    {
        UseScript = 0,
        LimitToQualitySetting = 1
    }

    public enum TweenState
    {
        Running = 0,
        Paused = 1,
        Stopped = 2
    }

    public enum TweenStopBehavior
    {
        DoNotModify = 0,
        Complete = 1
    }

    public enum UVMode
    {
        Sphere = 0,
        Panorama = 1,
        PanoramaMirrorDown = 2,
        Dome = 3,
        DomeMirrorDown = 4,
        DomeDouble = 5,
        FishEyeMirrored = 6,
        FishEye360 = 7
    }

    public enum WeatherMakeSkyMode
    {
        Textured = 0,
        ProceduralTextured = 1,
        Procedural = 2
    }

    public enum WeatherMakerFogMode
    {
        None = 0,
        Constant = 1,
        Linear = 2,
        Exponential = 3,
        ExponentialSquared = 4
    }

    public enum WeatherMakerSunMode
    {
        Disabled = 0,
        HighQuality = 1,
        Fast = 2
    }
}
