/*
 * A planet button on the level map. Start adds a number label and spawns either the planet or the
 * locked model as a child; a click on an unlocked button asks GameManager to start its level.
 * Progress for level N is a three-character string under "lA"+N whose positions mean finished,
 * finished in time and finished within steps. CheckPrefs reads that string into the flags, and
 * CheckAward turns the flags into award sprites. Unlock writes "000" when no save exists, so a
 * saved key also marks the level as unlocked.
 */
using UnityEngine;
using DG.Tweening;

public class LevelSelect : ButtonClass {

	public GameManager GameManager;
    public GameProgress GameProgress;

    public LevelManager Level;

	/// <summary>
	/// Used as the PlayerPrefs key suffix, and shown as the label unless customLevelName is set.
	/// </summary>
	public int LevelNumber;
    public string customLevelName;
	public bool unlocked = false;
    /// <summary>
    /// Levels unlocked when this one is won; each of them also gets a planet line drawn from this
    /// one.
    /// </summary>
    public LevelSelect[] UnlockOnSuccess;

    public counterType counterType;

	public bool randomize;
	public bool dropItems;
	public bool solve;
	public int stepsFaktor;
    public float timeFaktor = 2;

    public bool Finished = false,
				FinishedTime = false,
				FinishedSteps = false;

    public bool showAwards = true;
    public GameObject FormationName;
    public SpriteRenderer[] AwardPlaces;

    public GameObject LockedObj;
    public GameObject PlanetPrefab;
    public GameObject Planet;

    public bool isTutorial;
    public bool backToMenuAfterComplete;
    public LevelSelect customNextLevel;

	void Start ()
	{
		GameManager = GameManager.instance;
        GameProgress = GameProgress.instance;
        // GetPlanetNr reads PlanetNrPrefab from GameProgress, so the GameProgress instance must be
        // fetched first.
        GetPlanetNr();
        GetPlanet();
        if (GetComponent<SpriteRenderer>() != null)
        {
            // The object's own sprite is hidden, and the spawned child is drawn in its place.
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    // Load Planet Objects
    void GetPlanet()
    {
        // The previous child is destroyed first, so calling this again after an unlock swaps the
        // locked model for the planet instead of stacking both.
        if (Planet != null)
        {
            Destroy(Planet.gameObject);
        }
        if (unlocked)
        {
            Planet = Instantiate(PlanetPrefab, transform.position, Quaternion.identity) as GameObject;
            Planet.transform.parent = gameObject.transform;
        }
        else
        {
            Planet = Instantiate(LockedObj, transform.position, Quaternion.identity) as GameObject;
            Planet.transform.parent = gameObject.transform;
        }
    }

    // Create the Text for Level Number.
    public void GetPlanetNr()
    {
        TextMesh nr = Instantiate(GameProgress.PlanetNrPrefab, Vector3.zero, Quaternion.identity) as TextMesh;
        nr.gameObject.transform.parent = gameObject.transform;
        nr.gameObject.transform.localPosition = new Vector3(-0.5f, 0.5f, 0f);
        if (customLevelName != string.Empty)
        {
            nr.text = customLevelName;
        }
        else
        { 
            nr.text = LevelNumber.ToString();
        }
    }

    // Open level if Button is clicked
    public override void DoButton()
    {
        if (unlocked)
        {
            StartCoroutine(GameManager.SwitchToLevelFromMenu(this));
        }
    }

    // Check if level completion awards need to be displayed
    public void CheckAward()
    {
        // Sets sprites only for flags that are true and never clears a slot here; it also rebuilds
        // the planet, so CheckAllAwards redraws every planet.
        GetPlanet();
        if (Finished)
        {
            AwardPlaces[0].sprite = GameProgress.AwardsForLevels[0];
        }
        
        if (FinishedTime)
        {
            AwardPlaces[1].sprite = GameProgress.AwardsForLevels[1];
        }

        if (FinishedSteps)
        {
            AwardPlaces[2].sprite = GameProgress.AwardsForLevels[2];
        }
    }

    // Unlock next Level
    public void UnlockNext()
    {
        foreach (LevelSelect L in UnlockOnSuccess)
        {
            L.Unlock();
            GameProgress.GeneratePlanetLine(this.gameObject.transform.position, L.gameObject.transform.position);
        }
    }

    // Unlock this Level
    public void Unlock()
    {
        unlocked = true;
        GetPlanet();
        // Existing progress is kept; only a level with no key gets "000".
        if (!PlayerPrefs.HasKey("lA"+LevelNumber))
        {
            PlayerPrefs.SetString("lA" + LevelNumber, "000");
        }
    }

    // Check if this is unlocked
    public void CheckPrefs()
	{
        // No key means the level was never unlocked, so its flags and planet stay as they are.
        if (!PlayerPrefs.HasKey("lA" + LevelNumber)) { return; }
        string playerPrefValues = PlayerPrefs.GetString("lA" + LevelNumber);
        Unlock();
        // Each character is compared by position. Example: "101" sets Finished and FinishedSteps
        // but leaves FinishedTime false.
        if (playerPrefValues[0].ToString() == "1")
        {
            Finished = true;
            // Lines to successors are drawn only for finished levels; they start visible, and
            // GameProgress hides them right after.
            foreach (LevelSelect L in UnlockOnSuccess)
            {
                GameProgress.GeneratePlanetLine(this.gameObject.transform.position, L.gameObject.transform.position);
            }
        }
        if (playerPrefValues[1].ToString() == "1")
        {
            FinishedTime = true;
        }

        if (playerPrefValues[2].ToString() == "1")
        {
            FinishedSteps = true;
        }
    }
}
