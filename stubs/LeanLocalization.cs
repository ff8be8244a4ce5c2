// Small working replacement of the outside localization library's component
// (Lean.Localization.LeanLocalization): it holds the current language for the host to print.
using UnityEngine;

namespace Lean.Localization
{
    public class LeanLocalization : MonoBehaviour
    {
        public string CurrentLanguage;
        public void SetCurrentLanguage(string newLanguage) => CurrentLanguage = newLanguage;
    }
}
