/*
 * Holds a single public flag, doNotCrash, false by default, and has no behaviour of its own.
 */
using UnityEngine;

public class dontCrash : MonoBehaviour {

    public bool doNotCrash = false;

}
