using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI; // Siehe http://docs.unity3d.com/ScriptReference/UI.Text.html

// Dieses Script hängt auf der UI-Canvas-Komponente "Text". Es soll die Entfernung, die der Spieler in x-Richtung von seinem
// Startpunkt zurückgelegt hat anzeigen. Gerechnet wird nur aus der Position relativ zum
// Start.
// Der Positionswert wird in der Canvas-Schriftart in der UI angezeigt.
public class TransformXtoText : MonoBehaviour
{
    // das zu beobachtende Fahrzeug, dessen Position umgerechnet angezeigt werden soll.
    public Transform playerPosition;
    // die UI-Canvas Komponente auf die der umgerechnete x-Positionswert geschrieben wird.
    public Text textDisplay;
    // die Fließkommadarstellung der x-Position des Fahrzeugs relativ zum Start
    private float f_x;
    // welche die Ganzzahldarstellung der x-Position des Fahrzeugs relativ zum Start
    public int i_x;
    // hält die letzte ganzzahlige i_x-Wertbelegung
    private int old_i_x;
    // Startposition Spielerauto bzw. Startpunkt Weltinformationen in x-Richtung.
    private float startX;

    // additionale Punkte durch zerstörte Häuser
    public float housePoints;
    // additionale Punkte durch "Verkürzungsprozesse" zwischen Spieler und "Vordermann"
    public float carDistancePoints;
    // Created Combo Text on Screen
    public CrateCombatText cct;

	// The Challenge time setter
	public challenge_DriveDistance c_DD;

    // setting Challenge Multiplier
    public Challenge_multiplier c_m;
    
    public bool onlyIntegerValue = true;

    /*
     * Punkte scaling
     * 
     * der i_x Wert - auch ausgedrückt in Punkten - soll die vom Spieler in x-Richtung zurückgelegte Strecke, dazu die
     * durch das Evozieren von close distance moments addierten Punkten und die fürs zerstören der
     * Gebäude addierten Punkten ergeben.
     * 
     */
    public float PointsScaleFaktor = 0.1f;

    /* 
     * close distance moments
     * 
     * Der Spieler kann durch präzises fahren nahe an andere Fahrzeuge "ran fahren"
     * und so "close distance moments" evozieren.
     * Bei jedem Aufruf wird der jeweilige Multiplikator (1 + i) hochgezählt.
     * 
     */
    public float closeDistanceMultiplier = 2.0f;
    public float closeDistanceDuration = 3.0f;

    public bool countingEnabled = true;
    public bool inZDirection = true;

    // backuping the Target Time
    public static float __targetTime;

    /// <summary>
    /// Static, so the count is shared by all instances and survives scene reloads; Start resets it.
    /// </summary>
    private static int activeMultipliers;

    public Text comboTextDisplay;
    public Slider comboTimeSlider;
    private float __comboTimeLeft;
    public Animator comboTimeAnimator;

    void Start() {
        if (inZDirection == false) {
            startX = playerPosition.position.x;
        } else {
            startX = playerPosition.position.z;
        }
        // Punktezuwächse vor Classszenestart "nullen"
        carDistancePoints = 0;
        activeMultipliers = 0;
    }

    public void activateMultiplier() {
        if (cct != null) {
            // activeMultipliers is read before the coroutine increments it, so this is the
            // displayed factor for the new hit. With closeDistanceMultiplier 2 the first hit shows
            // 3, the second 5, the third 7.
            float _tmpMult = (activeMultipliers + 1) * closeDistanceMultiplier + 1;

            // Set Animation-Trigger on first multiplier-hit
            if(activeMultipliers == 0 && comboTimeAnimator != null) {
                comboTimeAnimator.SetTrigger("show");
            }

            if (c_m != null) {
                c_m.setCallengeMultiplier(_tmpMult);
            }

            cct.create("*" + _tmpMult.ToString(), false);

            if (comboTextDisplay != null) {
                comboTextDisplay.text = (_tmpMult).ToString();
            }
        }
        // The coroutine starts even when cct is null, so points still accrue without the combo
        // text.
        StartCoroutine(startAsyncMultiplier());
    }

    IEnumerator startAsyncMultiplier() {

        float now = Time.realtimeSinceStartup;
        // __targetTime is static, so every new hit moves the end time of all running coroutines
        // too. They all stop together, 3 s after the last hit. realtimeSinceStartup ignores
        // Time.timeScale.
        __targetTime = now + closeDistanceDuration;

        float startDistance;

        if (inZDirection == false) {
            startDistance = playerPosition.position.x;
        } else {
            startDistance = playerPosition.position.z;
        }


        float deltaDistance = 0;
        float deltaPoints = 0;

        float generatedPoints = 0;

        activeMultipliers = activeMultipliers + 1;

        while (now < __targetTime) {
            now = Time.realtimeSinceStartup;

            if (inZDirection == false) {
                deltaDistance = playerPosition.position.x - startDistance;
                // Each tick adds only the distance since the previous tick. Driving backwards
                // gives negative points. Every running coroutine adds its own share, so two active
                // hits double the bonus. Example: 5 units in one tick gives 2 * 0.1 * 5 = 1 point
                // per coroutine.
                deltaPoints = closeDistanceMultiplier * PointsScaleFaktor * deltaDistance;

                // Falls hin und her, dann von neuem Startpunkt noch weiter raus
                startDistance = playerPosition.position.x;

            } else {
                deltaDistance = playerPosition.position.z - startDistance;
                deltaPoints = closeDistanceMultiplier * PointsScaleFaktor * deltaDistance;

                // Falls hin und her, dann von neuem Startpunkt noch weiter raus
                startDistance = playerPosition.position.z;

            }

            carDistancePoints += deltaPoints;
            generatedPoints += deltaPoints;

            yield return new WaitForSeconds(0.1f);
        }

        // The clamp keeps the counter from going below zero, since Start may reset it while
        // coroutines are still running.
        activeMultipliers = activeMultipliers - 1;
        if (activeMultipliers < 0) {
            activeMultipliers = 0;
        }

        if (activeMultipliers == 0 && comboTimeAnimator != null) {
            comboTimeAnimator.SetTrigger("hide");
        }
    }

    void Update() {
        float now = Time.realtimeSinceStartup;
        float differenceToEnd = 0f;

        if (countingEnabled == true) {
            if (inZDirection == false) {
                f_x = (playerPosition.position.x - startX) * PointsScaleFaktor;
            } else {
                f_x = (playerPosition.position.z - startX) * PointsScaleFaktor;
            }
        }

        // The cast truncates toward zero, so 12.9 shows as 12 and -0.5 shows as 0.
        i_x = (int) (f_x + carDistancePoints + housePoints);

        if (onlyIntegerValue)
            textDisplay.text = i_x.ToString();
        else
            textDisplay.text = f_x.ToString();

        if (c_DD != null) {
            // This fires on any change of the integer score, including decreases. It also fires on
            // the first frame if the score is not 0, because old_i_x starts at 0.
            if (i_x != old_i_x) {
                c_DD.DistanceIncrease();
            }
        }


        if (activeMultipliers == 0 ) {
            if( comboTextDisplay != null ) {
                comboTextDisplay.text = "1";
            }
            if( comboTimeSlider != null) {
                comboTimeSlider.value = 0;
            }
        } else {
            if( comboTimeSlider != null ) {
                // The slider gets the fraction of combo time left. With 1.5 s left of 3 s it shows
                // 0.5.
                __comboTimeLeft = __targetTime - now;
                differenceToEnd = __comboTimeLeft / closeDistanceDuration;
                comboTimeSlider.value = differenceToEnd;
            }
        }

        old_i_x = i_x;
    }
}
