/*
 * Loads m_Level asynchronously with scene activation held back, shows the progress on a slider,
 * and lets the scene activate once progress reaches 0.9.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;


    public class LoadingScreen : MonoBehaviour
    {	
        public Slider m_Slider;

        AsyncOperation m_Async;

        public string m_Level;

        // Update is called once per frame
        void Update()
        {
            if (m_Async == null)
                return;
            // While activation is held back, Unity stops progress at 0.9, so dividing by 0.9
            // spreads loading over 0 to 1; for example, 0.45 shows as 0.5.
            m_Slider.value = m_Async.progress / 0.9f;
            if (m_Async.progress >= 0.9f)
            {
                m_Async.allowSceneActivation = true;
            }
        }

        IEnumerator Start()
        {
            m_Async = SceneManager.LoadSceneAsync(m_Level);

            if (m_Async != null)
            {
                m_Async.allowSceneActivation = false;
            }

            yield return m_Async;
        }
    }
