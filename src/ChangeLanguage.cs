/*
 * Button that moves LanguageManager to the next language and, with changeOwnText, shows the
 * matching entry of texts on its own TextMesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeLanguage : ButtonClass
{
	public bool changeOwnText;
	public string[] texts;
	public bool startOn0;
	
	public void Awake()
	{
		StartCoroutine(adjustLanguage());
	}
	
	public IEnumerator adjustLanguage()
	{
		yield return new WaitForSeconds(2f);
		if(startOn0) {
			LanguageManager.instance.curLanguageInt = -1;
			LanguageManager.instance.NextLanguage();
		}
	}
	
	public override void DoButton()
	{
		LanguageManager.instance.NextLanguage();
		if (changeOwnText) {
			// texts is indexed by the language index NextLanguage just set, so it needs an entry
			// for every language index.
			GetComponent<TextMesh>().text = texts[LanguageManager.instance.curLanguageInt];
		}
	}
}
