/*
 * Cycles through a configured list of language names. It saves the chosen position in PlayerPrefs
 * under "languageID" and passes the name to leanLocalization. Any id out of range falls back to 0,
 * so UI_next_language returns to the first language after the last.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lean.Localization
{
	public class LanguageManager : MonoBehaviour {
		public String[] languages;
		private int index;
		private int maxIndex;

		public LeanLocalization leanLocalization;

		// Use this for initialization
		void Start () {
			maxIndex = languages.Length-1;
			index = PlayerPrefs.GetInt("languageID");
			set_language_ID(index);
		}


		public void set_language_ID(int id)
		{
			if(id>maxIndex)
			{id=0;index=0;}

			if(id<0)
			{id=0;index=0;}

			PlayerPrefs.SetInt("languageID",id);
			leanLocalization.SetCurrentLanguage(languages[id]);
		}

		public void UI_next_language()
		{
			index++;
			set_language_ID(index);
		}

	}
}
