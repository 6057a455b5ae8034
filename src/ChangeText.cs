/*
 * Sets its TextMesh to texts[language], or to texts[0] when language is past the end of the array.
 */
using UnityEngine;

public class ChangeText : MonoBehaviour
{
	public string[] texts;
	private TextMesh TextObj;
	
    void Start()
	{
		TextObj = gameObject.GetComponent<TextMesh>();
	}
	
	public void GetText(int language)
	{
		if(language < texts.Length)
		{
			TextObj.text = texts[language];
		}
		else
		{
			TextObj.text = texts[0]; 
		}

	}
}
