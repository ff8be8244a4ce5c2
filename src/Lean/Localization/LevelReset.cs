/*
 * When this object is clicked, reloads the active scene by name asynchronously, which restarts it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace Lean.Localization
{
	public class LevelReset : MonoBehaviour, IPointerClickHandler { 
		public void OnPointerClick(PointerEventData data) {
			SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
		}
	}
}
