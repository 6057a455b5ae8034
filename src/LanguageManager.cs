/*
 * Keeps the chosen language index in PlayerPrefs under languageKey and pushes it to every listed
 * ChangeText. Start waits one second, then either applies a saved index or stores 0 on a first
 * run. NextLanguage cycles through languageList and wraps to 0 after the last entry.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LanguageManager : MonoBehaviour
{

    public static LanguageManager instance;

    public SystemLanguage deviceLanguage;
    public SystemLanguage curLanguage;
    public int curLanguageInt;
    public SystemLanguage[] languageList;

    public ChangeText[] TextsToChange;
    public string languageKey = "language";

    private void Awake()
    {
        instance = this;
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        if (PlayerPrefs.HasKey(languageKey))
        {
            curLanguageInt = PlayerPrefs.GetInt(languageKey);
            curLanguage = languageList[curLanguageInt];
            // A saved index of 0 is not pushed to the texts; only other saved languages trigger
            // ChangeLanguage.
            if (curLanguageInt != 0)
            {
                ChangeLanguage();
            }
        }
        else
        {
            curLanguage = languageList[0];
            curLanguageInt = 0;
            PlayerPrefs.SetInt(languageKey, curLanguageInt);
        }
    }

    public void NextLanguage()
    {
        curLanguageInt++;
        // Example: with three languages, moving on from index 2 wraps to 0.
        if (curLanguageInt >= languageList.Length)
        {
            curLanguageInt = 0;
        }
        curLanguage = languageList[curLanguageInt];
        PlayerPrefs.SetInt(languageKey, curLanguageInt);
        ChangeLanguage();
    }

    public void ChangeLanguage()
    {
        foreach (ChangeText c in TextsToChange)
        {
            c.GetText(curLanguageInt);
        }
    }

}
