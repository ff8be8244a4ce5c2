/*
 * Spawns short-lived floating combat texts as children of this object after a fixed delay, using a
 * Hit or Crit animation. disableCombatTexts stops further spawns and hides the most recent text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrateCombatText : MonoBehaviour
{
    public GameObject CBTprefab;
    GameObject __lastInitializedCombatText;
    bool spawnEnabled = true;
    public float spawnDelay = 0.2f;
    // Use this for initialization
    void Start()
    {

    }

    public void disableCombatTexts()
    {
        spawnEnabled = false;
        if(__lastInitializedCombatText != null)
            __lastInitializedCombatText.gameObject.SetActive(false);
    }

    public void create(string text, bool isCrit)
    {
        StartCoroutine(createDelay(text, isCrit));
    }

    IEnumerator createDelay(string text, bool isCrit)
    {
        yield return new WaitForSeconds(spawnDelay);
        // Checked after the delay, so disableCombatTexts also cancels texts that are already
        // queued.
        if (spawnEnabled)
        {
            if (!isCrit)
            {
                InitCBT(text).GetComponent<Animator>().SetTrigger("Hit");
            }
            else
            {
                InitCBT(text).GetComponent<Animator>().SetTrigger("Crit");
            }
        }
    }

    GameObject InitCBT(string text)
    {
        GameObject go = Instantiate(CBTprefab);

        RectTransform rectTransform = go.GetComponent<RectTransform>();

        // SetParent keeps the world position, so the prefab's local position, scale and rotation
        // are copied afterwards to place the text relative to this object.
        go.transform.SetParent(this.transform);

        rectTransform.transform.localPosition = CBTprefab.transform.localPosition;
        rectTransform.transform.localScale = CBTprefab.transform.localScale;
        rectTransform.transform.localRotation = CBTprefab.transform.localRotation;

        go.GetComponent<UnityEngine.UI.Text>().text = text;

        __lastInitializedCombatText = go;

        // Each text removes itself after 2 seconds.
        Destroy(go.gameObject, 2f);
        return go;
    }
}
