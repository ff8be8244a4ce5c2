using UnityEngine;
using UnityEngine.UI;

public class WeatherManager : MonoBehaviour
{
    // either day/night-toggle switches through levelabschnitte or not: if not then no immediate change
    public bool recomputeIfSettingsChanged = false;

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so 0 means first run, 1 means on and -1
    /// means off.
    /// </summary>
    private string keyWeather = "weatherEnabled"; // enabled: 1, else -1
    private int weatherSet = 0;
    public Toggle Weather_toggle;

    // Weather parameter
    public float RainProbability = 0.5f;
    public float NightProbabiltiy = 0.5f;
    public GameObject RainObject;
    public Light[] DirectionalLightObjects;

    [System.Serializable]
    public class ColorSetting {
        public Color LightColor_DayNoRain ;
        public Vector2 MaterialOffset;
    }
    public ColorSetting[] ColorSetting_DayNoRain ;

    public Color LightColor_DayRain;

    // night mode varianten
    public Color LightColor_NightNoRain;
    public Color LightColor_NightRain;

    // global booleans
    public bool __itIsRaining = false;
    public bool __itIsNight = false;

    // accessing lights
    private GameObject[] lights;

    // Checking on Segments if a recalculation of lightsettings is needed
    public bool recalculateLightsOnNewSegments = true;
    public levelSegmentSpawner lSS;
    private int segmentNumber;
    private int oldSegmentNumber;

    public bool __lightsEnabled;
    public bool __weatherEnabled;
    public bool __Benchmarking = false;

    //  creating lightseffects
    public Material mat;
    

    // Use this for initialization
    void Start()
    {
        computeSettings();
    }

    public void setLights(bool enabled) {

        // setting lightstate on lights, generated on segements (tag "light")
        lights = GameObject.FindGameObjectsWithTag("Light");

        if (lights != null) {
            Light lightcomponent;
            foreach (GameObject lamp in lights) {
                lightcomponent = lamp.GetComponent<Light>();
                lightcomponent.enabled = enabled;
            }
        }
    }

    public void setDirectionalLightColors(Color col) {
        // setting color of all putsed sunlights
        if (DirectionalLightObjects != null) {
            foreach (Light l in DirectionalLightObjects) {
                l.color = col ;
            }
        }
    }

    private void computeSettings() {
        // fetching setting from playerprefs
        weatherSet = PlayerPrefs.GetInt(keyWeather);

        // Random day/night, rain/ noRain computation
        float randomFactRain = UnityEngine.Random.Range(0.0f, 1.0f);
        float randomFactNight = UnityEngine.Random.Range(0.0f, 1.0f);

        // coin who rolled of ok weather applied or settings overrules
        if (randomFactRain < RainProbability) {
            __itIsRaining = true;
        } else {
            __itIsRaining = false;
        }

        // coin who rolled of ok night applied or settings overrules
        if (randomFactNight < NightProbabiltiy) {
            __itIsNight = true;
        }
        else {
            __itIsNight = false;
        }


        // On first run the setting is stored as off and then handled by the -1 branch below.
        if (weatherSet == 0) {
            // Erst Initialisierung (Kill by default ;-) 
            PlayerPrefs.SetInt(keyWeather, -1);

            weatherSet = -1;
            __weatherEnabled = false;
        }
        if (weatherSet == 1) {
            Weather_toggle.isOn = true;
            __weatherEnabled = true;
        }
        // When weather is off, the random rolls are overridden and it is always day without rain.
        if (weatherSet == (-1)) {
            Weather_toggle.isOn = false;
            // setting states day/ no rain completly
            __itIsNight = false;
            __itIsRaining = false;

            // day weather on
            __weatherEnabled = false;

        }

        // Wie gewünscht auf verschiedenen Weatherzuständen kombinatorisch umschalten
        // setting all possible different states
        if (__itIsNight && __itIsRaining) {
            RainObject.SetActive(true);
            setDirectionalLightColors(LightColor_NightRain);
            __lightsEnabled = true;
        }
        if (!__itIsNight && __itIsRaining) {
            RainObject.SetActive(true);
            setDirectionalLightColors(LightColor_DayRain);
            __lightsEnabled = false;
        }
        if (__itIsNight && !__itIsRaining) {
            RainObject.SetActive(false);
            setDirectionalLightColors(LightColor_NightNoRain);
            __lightsEnabled = true;
        }
        if (!__itIsNight && !__itIsRaining) {
            RainObject.SetActive(false);
            // pick one of possible colors 
            int numberOfColors = ColorSetting_DayNoRain.Length;

            // The int overload excludes the max, so the index is 0 to Length-1.
            // ColorSetting_DayNoRain needs at least one entry, or the indexing below throws.
            int applyColor = UnityEngine.Random.Range(0, (numberOfColors));

            // setting line color
            setDirectionalLightColors(ColorSetting_DayNoRain[applyColor].LightColor_DayNoRain);
            // setting shadow
            if (mat != null) {
                mat.SetTextureOffset("_MainTex", ColorSetting_DayNoRain[applyColor].MaterialOffset);
            }

            __lightsEnabled = false;
        }

        setLights(__lightsEnabled);
    }

    // Als Event getriggert den Schalter "umklappen" und die Einstellung, falls recompute on click auf ja steht neu berechnen
    public void changeWeatherSetting() {
        bool stateVal = Weather_toggle.isOn;       

        // Umkodieren des Zustands
        if (stateVal == true) {
            PlayerPrefs.SetInt(keyWeather, 1);
        } else {
            PlayerPrefs.SetInt(keyWeather, -1);
        }

        // Without recompute, the new setting is only stored and takes effect on the next
        // computeSettings.
        if (recomputeIfSettingsChanged == true) {
            computeSettings();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (recalculateLightsOnNewSegments == true) {
            // let's see if we are on a new segment
            if (__weatherEnabled == true || __Benchmarking == true) {
                segmentNumber = lSS.__quantizisedPosition;
                // recalculating lights illumination
                if (segmentNumber != oldSegmentNumber) {
                    setLights(__lightsEnabled);
                    oldSegmentNumber = segmentNumber;
                }
            }
        }
    }
}
