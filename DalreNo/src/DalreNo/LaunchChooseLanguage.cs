/*
 * Builds a vertical column of language buttons from the localization manager's code-to-name pairs.
 * On a click it loads that language's locale file, hides the panel and starts the hotfix step in
 * Launch.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DalreNo
{
    public class LaunchChooseLanguage : MonoBehaviour
    {
        [SerializeField] private GameObject languageButtonPrafab;
        private  Dictionary<string, string> languageKV = new  Dictionary<string, string>();

        public void Init()
        {
            languageKV = SingletonObject<LocalizationManager>.instance.GetLanguageNamePairs();          

            int num = languageKV.Keys.Count;
            int height = languageButtonPrafab.GetComponent<UISprite>().height;
            int intervalHeight = 4;
            // Y of the top button, chosen so the column centers on zero: with 3 buttons 40 high,
            // (120 + 8) / 2 - 20 = 44, giving 44, 0 and -44.
            int fromY = (num * height + (num - 1) * intervalHeight)/2 - height/2;
            
            foreach (KeyValuePair<string, string> item in languageKV)
            {
                GameObject button = Instantiate(languageButtonPrafab);
                button.GetComponentInChildren<UILabel>().text = item.Value;
                button.transform.parent = transform;
                button.transform.localScale = new Vector3(1,1,1);
                button.transform.localPosition = new Vector3(0,fromY,0);

                fromY = fromY - height - intervalHeight;
                UIEventListener.Get(button).onClick = OnButtonClicked;
            }
        }
        private void  OnButtonClicked(GameObject o)
        {
            // Maps the clicked label back to its code by display name; if two codes share a name,
            // the first in dictionary order wins.
            string text = o.GetComponent<UISprite>().GetComponentInChildren<UILabel>().text;
            foreach (KeyValuePair<string, string> item in languageKV)
            {
                if (item.Value == text)
                {
                    Debug.Log(item.Key);
                    SingletonObject<LocalizationManager>.instance.LoadLocalesFile(item.Key);
                    gameObject.SetActive(false);
                    FindObjectOfType<Launch>().HotfixStart();
                    break;
                }
            }
        }
    }
}
