/*
 * Reloads the active scene after TimeToReload. Through the static Restart flag, it makes the
 * reloaded scene's instance skip the title: after TimeToStart, it turns ExitScript off and
 * BackRestartScript on, applies the canvas states, starts the game, fires the start triggers and
 * refreshes the car configuration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class restartScript : MonoBehaviour
{

  public UIPressBottonToStart uiPressButtonToStart;
  public Animator[] StartAnimator;
  public carBodyManager cbm;

  private ExitScript myExit;
  private BackRestartScript myRestart;

  [System.Serializable]
  public class CanvasActivation
  {
    public Canvas canvas;
    public bool enabled;
  }
  public CanvasActivation[] canvasConfiguration;

  public float TimeToReload = 1f;
  public float TimeToStart = 1f;
  public string TriggerString = "startgame";

  //Restart occured !
  public static bool Restart = false;



  public void setRestart()
  {
    Restart = true;
    // timeScale is global and may be 0 or slowed from play. WaitForSeconds runs on scaled time, so
    // at 0 the reload would never come.
    Time.timeScale = 1;
    StartCoroutine(delayedLoad());
  }



  void Start()
  {
    if (Restart)
    {
      StartCoroutine(delayedRestart());
      // Clearing the static flag, which outlives the reload, lets later ordinary loads start
      // normally.
      Restart = false;
    }
  }

  IEnumerator delayedLoad()
  {
    yield return new WaitForSeconds(TimeToReload);
    SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
  }

  IEnumerator delayedRestart()
  {
    yield return new WaitForSeconds(TimeToStart);
    setConfiguration();
  }

  void setConfiguration()
  {
    //reset exit script!
    ExitScript es = GetComponent<ExitScript>();
    es.enabled = false;
    BackRestartScript brs = GetComponent<BackRestartScript>();
    brs.enabled = true;

    if (canvasConfiguration != null)
    {
      foreach (var canvasConfig in canvasConfiguration)
      {
        canvasConfig.canvas.enabled = canvasConfig.enabled;
      }
    }

    uiPressButtonToStart.startGame();

    if (StartAnimator != null)
    {
      foreach (var anim in StartAnimator)
      {
        anim.SetTrigger(TriggerString);
      }
    }

    cbm.actualizeCarConfiguration();

  }
}
