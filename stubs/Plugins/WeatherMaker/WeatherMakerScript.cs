// Stand-in for the Weather Maker asset's scripts (Digital Ruby) that src/DigitalRuby lacks:
// WeatherMakerScript, WeatherMakerFallingParticleScript, WeatherMakerThunderAndLightningScript.
// They keep the values set on them; no weather is drawn.
using UnityEngine;

namespace DigitalRuby.WeatherMaker
{
	public class WeatherMakerFallingParticleScript : MonoBehaviour
	{
	}

	public class WeatherMakerThunderAndLightningScript : MonoBehaviour
	{
		public bool EnableLightning;
	}

	public class WeatherMakerScript : MonoBehaviour
	{
		public WeatherMakerFallingParticleScript RainScript;
		public WeatherMakerFallingParticleScript SnowScript;
		public WeatherMakerFallingParticleScript HailScript;
		public WeatherMakerFallingParticleScript SleetScript;
		public WeatherMakerThunderAndLightningScript LightningScript;

		public WeatherMakerFallingParticleScript CurrentPrecipitation;
		public float PrecipitationIntensity;
		public bool WindEnabled;

		// In the asset these scripts come wired from the prefab; a script added in code gets its own.
		private void Awake()
		{
			if (RainScript == null) RainScript = gameObject.AddComponent<WeatherMakerFallingParticleScript>();
			if (SnowScript == null) SnowScript = gameObject.AddComponent<WeatherMakerFallingParticleScript>();
			if (HailScript == null) HailScript = gameObject.AddComponent<WeatherMakerFallingParticleScript>();
			if (SleetScript == null) SleetScript = gameObject.AddComponent<WeatherMakerFallingParticleScript>();
			if (LightningScript == null) LightningScript = gameObject.AddComponent<WeatherMakerThunderAndLightningScript>();
		}
	}
}
