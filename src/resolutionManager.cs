/*
 * Steps the screen through fullscreen resolutions scaled from the first screen size ever seen, and
 * keeps the choice in PlayerPrefs. Start reads or records that native size, loads the saved size
 * and index, and fills the labels. nextHigherResolution and nextLowerResolution move
 * __actualResolutionIndex through uniResolutions, where -1 means the startup size and both ends
 * wrap around, then apply, relabel and save.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class resolutionManager : MonoBehaviour {


  /// <summary>
  /// A menu label plus a factor of the native size; a factor of 0.5 on 1920x1080 gives 960x540.
  /// </summary>
  [System.Serializable]
  public class uniResolution
  {
    public string displayedText;
    public float factorFromInitialResolution;
  }

  public Vector2[] fixedResolutions;
  public uniResolution[] uniResolutions;
  //first try to read players native resolution
  public Vector2 startUpResolution;
  public int resX;
  public int resY;
  private Vector2 nativeResolution;

  /// <summary>
  /// PlayerPrefs keys; renaming them makes earlier saved values be ignored.
  /// </summary>
  private string KeyResX = "gameResX";
  private string KeyResY = "gameResY";
  private string KeyIndex = "gameResIndex";
  private string KeyInitX = "initX";
  private string KeyInitY = "initY";

  public Text resolutionText;
  public Text uniResolutionText;
  public int nrOfAvailableResolutions;
  public int __actualResolutionIndex;

  public string nativeResolutionString = "FULL";
  private string uniResolutionString = string.Empty;

  public Text debugText;

  void mDebug(string txt)
  {
    if(debugText != null)
    {
      debugText.text = txt;
    }
  }

  void Start () {
    uniResolutionString = nativeResolutionString;

    getNativeResolution();
    nrOfAvailableResolutions = fixedResolutions.Length;
    nrOfAvailableResolutions = uniResolutions.Length;

    loadActualResolution();
    actualizeUi();

    startUpResolution = nativeResolution;
  }

  void getNativeResolution()
  {
    // The init keys are written only when absent, so the native size stays the first recorded
    // screen size even after the game changes resolution.
    if (PlayerPrefs.HasKey(KeyInitX) && PlayerPrefs.HasKey(KeyInitY))
    {
      nativeResolution.x = PlayerPrefs.GetInt(KeyInitX);
      nativeResolution.y = PlayerPrefs.GetInt(KeyInitY);
    }else
    {
      //memorize inital resolution!
      PlayerPrefs.SetInt(KeyInitX, Screen.width);
      PlayerPrefs.SetInt(KeyInitY, Screen.height);
      nativeResolution.x = PlayerPrefs.GetInt(KeyInitX);
      nativeResolution.y = PlayerPrefs.GetInt(KeyInitY);
    }
  }

  void actualizeUi()
  {
    if(resolutionText != null)
    {
      resolutionText.text = resX.ToString() + "x" + resY.ToString();
    }

    if(uniResolutionText != null)
    {
      uniResolutionText.text = uniResolutionString;
    }
  }

  public void nextHigherResolution()
  {
    int i = getNearestXIndex();
    mDebug(i.ToString());
    __actualResolutionIndex++;
    i = __actualResolutionIndex;
    // Past the last entry, the index wraps to -1: with three entries, 2 becomes 3 and then -1.
    if (i > nrOfAvailableResolutions - 1)
    {
      i = -1;
      __actualResolutionIndex = -1;
    }
    setResolutionByIndex(i);
    actualizeUi();
    saveActualResolution();
  }

  public void nextLowerResolution()
  {
    int i = getNearestXIndex();
    mDebug(i.ToString());
    __actualResolutionIndex--;
    i = __actualResolutionIndex;
    // Below -1, the index wraps to the last entry: with three entries, -1 becomes -2 and then 2.
    if (i < -1)
    {
      i = nrOfAvailableResolutions - 1;
      __actualResolutionIndex = i;
    }
    setResolutionByIndex(i);
    actualizeUi();
    saveActualResolution();
  }

  /**
   * -1 == native resolution!
   * */
  void setResolutionByIndex(int index)
  {
    if (index >= 0 && index < nrOfAvailableResolutions)
    {
      // Casting truncates, so 0.75 * 1366 = 1024.5 gives 1024.
      resX = (int)(uniResolutions[index].factorFromInitialResolution * nativeResolution.x);
      resY = (int)(uniResolutions[index].factorFromInitialResolution * nativeResolution.y);
      uniResolutionString = uniResolutions[index].displayedText;
    }else
    {
      resX = (int)startUpResolution.x;
      resY = (int)startUpResolution.y;
      uniResolutionString = nativeResolutionString;
    }
    // Every change is applied in fullscreen mode.
    Screen.SetResolution(resX, resY, true);
    
  }

  int getNearestXIndex()
  {
    int actualResX = Screen.width;
    //critical start value for initializing process, resX == -1 doesnt work!
    int deltaX, index;
    // The strict comparison below keeps the earlier entry on ties.
    int minDelta = 90000;
    int counter = 0;
    index = -1;
    if (fixedResolutions != null)
    {
      foreach (var res in fixedResolutions)
      {
        deltaX = Mathf.Abs((actualResX - (int)res.x));
        if (deltaX < minDelta)
        {
          index = counter;
          minDelta = deltaX;
        }
        counter += 1;
      }
    }else
    {
      return -1;
    }
    //just if all resolution are smaller than native, select native!
    deltaX = Mathf.Abs((actualResX - (int)startUpResolution.x));
    if (deltaX < minDelta)
      index = -1;
    return index;
  }

  void loadActualResolution()
  {
    if(PlayerPrefs.HasKey(KeyResX) && PlayerPrefs.HasKey(KeyResY))
    {
      resX = PlayerPrefs.GetInt(KeyResX);
      resY = PlayerPrefs.GetInt(KeyResY);
      __actualResolutionIndex = PlayerPrefs.GetInt(KeyIndex);
      // Saved sizes under 320x240 are not applied, but they still end up in resX/resY and in the
      // label.
      if (resX >= 320 && resY >= 240)
      {
        Screen.SetResolution(resX, resY, true);
      }
    }else
    {
      resX = (int) nativeResolution.x;
      resY = (int) nativeResolution.y;
      __actualResolutionIndex = -1;

    }

    // An index outside 0 to count-1 shows the native label.
    if (__actualResolutionIndex >= 0 && __actualResolutionIndex < nrOfAvailableResolutions)
    {
      uniResolutionString = uniResolutions[__actualResolutionIndex].displayedText;
    }else
    {
      uniResolutionString = nativeResolutionString;
    }
  }

  void saveActualResolution()
  {
      PlayerPrefs.SetInt(KeyResX, resX);
      PlayerPrefs.SetInt(KeyResY, resY);
      PlayerPrefs.SetInt(KeyIndex, __actualResolutionIndex);
  }

}
