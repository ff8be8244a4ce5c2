/*
 * Loads the scene named by LevelToLoad, synchronously, whenever compute_levelload is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GUILoadScene : MonoBehaviour 
{
	public string LevelToLoad;
	
	public GUILoadScene () {
		LevelToLoad = string.Empty;
	}
	
	public void compute_levelload()
	{
		SceneManager.LoadScene(LevelToLoad);
	}
}
