using UnityEngine;
using UnityEngine.UI;


/**
 * script to select randomly one of all possible included texts in this object
 * and write it into target text to dislay this in the actual game ..
 * 
 * */

public class RandomTextScript : MonoBehaviour {

  public Text[] baseTexts;
  public Text targetText;

	void Start ()
  {
    selectRandomText();
	}
	
  void selectRandomText()
  {
    int nrTexts = baseTexts.Length;
    // The index runs from 0 to Length-1; an empty baseTexts makes the lookup throw.
    int rndId = Random.Range(0, nrTexts);
    targetText.text = baseTexts[rndId].text;
  }
}
