using UnityEngine;

using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Car;

/*
 * Attribut Paused
 * Nach der Publikation des Scripts auf einer Szene ist das Spielgeschehen (Unity Time) so lange angehalten, bis 
 * das Spiel über startGame gestartet wird. Erst danach wird in den 
 * normalen Betrieb zurück geschaltet und das Spielersfahrzeug gestartet.
 * 
 */
public class UIPressBottonToStart : MonoBehaviour {

    public bool paused;
    public float CameraDistanceBevoreStart = -10;
    public float startLerp =0.05f;
    public float timeToLerp = 3;
    // Wert der später wieder für das auto hergestllt werden soll (normal 0).
    public bool driveEnable;

    // Invulnerability Zeit
    public float invulnerabelTimeAtStartup=3.0f;

    // Some Variables GC and CarSpawner
    private carGameController cGC;
    public carsSpawner carSpawn;

    // CameraRoadrush
    public AutoCamRoadRush acrr;

    private float actualCameraDistance;
    private float originalDistance;
    private float timeDownCounter;

    // time to keep invulnerability up after start
    private float invulnerabilityTime = 0;

    private bool startDone = false;

    // Invulnerable slot
    private OnCollisionActivate oca;

    // Startup-ZoomingFX
    public GameObject startFxGameobject;

    // Rigidbody target zum einfrierenb
    private Rigidbody playerRigid;

    // Start is called before the first frame update
    void Start()
    {
        if (paused) {
            // timeScale 0 freezes scaled time and physics until startGame sets it back to 1.
            Time.timeScale = 0;
        } else {
            Time.timeScale = 1;
        }

        // GameController holen. 
        cGC = GameObject.FindGameObjectWithTag("Player").GetComponent<carGameController>();

        // Camera Handling
        originalDistance = 0f;
        // The camera starts pulled back by this offset. It is eased back to 0 only after startGame
        // and timeToLerp.
        acrr.m_distanceOffset = CameraDistanceBevoreStart;
        actualCameraDistance = CameraDistanceBevoreStart;

        // init auto
        if (driveEnable) {
            cGC.driveEnable = true;
        }
        else {
            cGC.driveEnable = false;
        }

        oca = GameObject.FindGameObjectWithTag("Player").GetComponent<OnCollisionActivate>();
        oca.invulnerable = true;

        playerRigid = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>();

        // Tagbasiert!
        playerRigid.isKinematic = true;

    }

    public void startGame() {

        playerRigid.isKinematic = false;

        Time.timeScale = 1;
        cGC.driveEnable = true;
        carSpawn.TimedSpawn = false;

        startDone = true;

        timeDownCounter = timeToLerp;
        invulnerabilityTime = invulnerabelTimeAtStartup;

        if (startFxGameobject != null) {
            startFxGameobject.SetActive(true);
        }

    }

    public void FixedUpdate() {
        if (startDone) {

            // Invulnerability
            if (invulnerabilityTime > 0) {
                // Time.deltaTime inside FixedUpdate is the fixed step, so both countdowns advance
                // per physics step.
                invulnerabilityTime -= Time.deltaTime;
                if (invulnerabilityTime <= 0) {
                    oca.invulnerable = false;

                    if (startFxGameobject != null) {
                        startFxGameobject.SetActive(false);
                    }
                }
            }

            // Zooming
            if (timeDownCounter > 0) {
                timeDownCounter -= Time.deltaTime;            
            }
            else {
                // Each step removes startLerp of the remaining distance. From -10 at 0.05 it takes
                // about 90 steps to pass -0.1, roughly 1.8 s at a 0.02 s fixed step.
                actualCameraDistance = Mathf.Lerp(actualCameraDistance, originalDistance, startLerp);
                if (actualCameraDistance > -0.1f) {
                    actualCameraDistance = 0f;
                    // startDone stays set until the invulnerability countdown above has run out too.
                    startDone = invulnerabilityTime > 0;
                }
            }
            acrr.m_distanceOffset = actualCameraDistance;
        }

    }
}
