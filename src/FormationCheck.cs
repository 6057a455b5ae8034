/*
 * Shows Name and reports the GameCenterKey achievement once every LevelSelect in neededLevels is
 * Finished; otherwise shows "?". An empty neededLevels counts as unlocked.
 */
using UnityEngine;

public class FormationCheck : MonoBehaviour {
	public LevelSelect[] neededLevels;
	public TextMesh TextObj;
	public string Name;

	public bool unlocked;

	public string GameCenterKey;

	public void CheckFormation() {
		int Count = 0;
		for(int i = 0; i < neededLevels.Length; i++) {
			if(!neededLevels[i].Finished) {
				Count++;
			}
		}
		if(Count == 0) {
			TextObj.text = Name;
			unlocked = true;
			GameProgress.instance.ReportAchievment(GameCenterKey);
		}else{
			TextObj.text = "?";
		}
	}
}
