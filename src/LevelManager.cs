/*
 * Runs one puzzle round. It builds a board of colored bases, robots, doodads and connecting lines,
 * scrambles the robots, then counts down time and steps until every robot stands on a base of its
 * own color or a mode counter runs out. BuildLevel must follow one of the SetValues overloads,
 * because it reads the randomize, timing, drop and award flags they set. After sorting, Bases,
 * Items and Doodads share indexes, and Items[0] stays an unplaced prefab, so one base is left
 * free. EndLevel then saves level progress or scores the mode and moves on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public partial class LevelManager : MonoBehaviour
{
    public LevelSelect currentLevelSelect;  
    public List<Base> Bases = new List<Base>();
    List<Item> Items = new List<Item>();
    List<Doodads> Doodads = new List<Doodads>();
    List<Line> Lines = new List<Line>();
    public List<int> ItemLayout = new List<int>();
    Solver Solver;
	/// <summary>
	/// Set in Awake; the last LevelManager to wake is the one other scripts reach.
	/// </summary>
	public static LevelManager instance;
    public bool dontRandomize;
    /// <summary>
    /// When set, BuildLevel skips the solver and SetTimeAndSteps takes stepsRequired from
    /// stepsRequiredPreset instead.
    /// </summary>
    public bool dontSolve;
    bool randomize;
    bool hasCounters;
    bool dropItems;  
    bool showAwards = true;        
    /// <summary>
    /// Seconds granted per required step; stepsFaktor is the number of spare moves added on top of
    /// stepsRequired.
    /// </summary>
    float timeFaktor;
    int stepsFaktor;    
	Item lastItemMoved;
    /// <summary>
    /// The base with no robot on it; it starts as Bases[0] and is moved by the layout code and by
    /// RestartLevel.
    /// </summary>
    public Base freeBase;
	public int stepsRequiredPreset;
    public int stepsRequired;
    public int currentSteps;
    public float timeRequired;
    /// <summary>
    /// Counts down in Update and can go below zero; at the end, zero or more left counts as a time
    /// success.
    /// </summary>
    public float currentTime;    
    public bool timeRunning;
    public colorType normalLineColor;
    public bool isTutorial, isLastTutorial;
    public Tutorial tutorialSequence;
    public ModeSelect curMode;
    /// <summary>
    /// Set once a mode's counter runs out; it blocks repeat mode-end handling and the automatic
    /// next-round load in EndLevel.
    /// </summary>
    bool timeSuccess, stepsSuccess, ended;

    void Awake() {
        instance = this;
        Solver = gameObject.AddComponent<Solver>();
    }
    
    void Update() {
        if(timeRunning) {
            // For plain levels CheckIfEndMode returns at once, so running over time just leaves
            // currentTime negative until EndLevel stops the clock.
            currentTime -= Time.deltaTime;
            CheckIfEndMode();
        }
    }
    
    public void SetValues(LevelSelect levelSelect) {
        currentLevelSelect = levelSelect;
        GameManager.instance.LevelName.text = currentLevelSelect.customLevelName;
        // dontRandomize overrides whatever the level asks for.
        if (dontRandomize) {
            randomize = false;
        } else {
            randomize = currentLevelSelect.randomize;
        }        
        timeFaktor = currentLevelSelect.timeFaktor;
		stepsFaktor = currentLevelSelect.stepsFaktor;
        dropItems = currentLevelSelect.dropItems;
        showAwards = currentLevelSelect.showAwards;

        GameManager.instance.GetCounter(currentLevelSelect.counterType, Colors.instance.colors[(int)normalLineColor]);
        GameObject Planet = Instantiate(levelSelect.PlanetPrefab, GameManager.instance.PlanetPos.position, Quaternion.identity) as GameObject;
        Planet.transform.parent = transform;

        GameProgress.instance.SetLastPlanetPlayed(currentLevelSelect);
    }
    
    /// <summary>
    /// Sets up a mode run instead of a level. currentLevelSelect and stepsFaktor are not touched
    /// here, robots are never dropped, two seconds are granted per required step, and awards show
    /// only for a random mode.
    /// </summary>
    public void SetValues(ModeSelect modeSelect) {
        GameManager.instance.LevelName.text = string.Empty;
        GameObject QuestionMark = Instantiate(modeSelect.QuestionMark, GameManager.instance.PlanetPos.position, Quaternion.identity) as GameObject;
        QuestionMark.transform.parent = transform;
        curMode = modeSelect;
		if(dontRandomize) {
			randomize = false;
		} else {
			randomize = true;
		}
		timeFaktor = 2;
		dropItems = false;
		showAwards = curMode.RandomMode;
        GameManager.instance.GetCounter(curMode.counterType, Colors.instance.colors[(int)normalLineColor]);
    }
    
    /// <summary>
    /// The order matters. Bases must be sorted by color before robots are picked and placed per
    /// base, and lines and doodads need that final base order. The scramble happens before the
    /// solver step and before SetTimeAndSteps reads stepsRequired. Robots are lifted before
    /// StartTime drops them. Tutorials do not start the clock here; a TextSequence with allowPlay
    /// calls StartTime instead.
    /// </summary>
    public void BuildLevel() {               
        SortBaseList();
        SortItemList();
        GenerateLines();              
        GenerateDoodads();                
        RearrangeItems();  
        if(!dontSolve) Solver.GoThroughTree();                    
        PrepareDropItems();  
        SetTimeAndSteps();        
        CheckBaseAnimations();        
        if(!isTutorial) {
            StartCoroutine(StartTime(2.5f));
        } else {
            tutorialSequence.StartSequence();
        }                
    }

    /// <summary>
    /// Resets both counters from stepsRequired, so RestartLevel can call it again for a fresh
    /// attempt.
    /// </summary>
    void SetTimeAndSteps() {
        if(dontSolve) {
            stepsRequired = stepsRequiredPreset;
        }        
        currentSteps = stepsRequired + stepsFaktor;      
        // Example: stepsRequired 6, stepsFaktor 3 and timeFaktor 2 give 9 steps and 12 seconds;
        // stepsRequired 2 would give 4 seconds, which is raised to the 5 second floor.
        timeRequired = stepsRequired * timeFaktor;      
        if(timeRequired < 5) {
            timeRequired = 5;
        }        
        currentTime = timeRequired;
    }
    
    /// <summary>
    /// Waits the delay plus 0.8 s, then restarts the clock and input without dropping robots;
    /// RestartLevel uses it after moving robots back in place.
    /// </summary>
    public IEnumerator ResumeTime(float delay) {
        yield return new WaitForSeconds(delay + 0.8f);        
        timeRunning = true;
        GameManager.instance.canPlay = true;
    }

    /// <summary>
    /// Drops the lifted robots at once and opens play delay + 0.8 s later, so with BuildLevel's 2.5
    /// the player waits 3.3 s.
    /// </summary>
    public IEnumerator StartTime(float delay) {   
        DropItems();
        yield return new WaitForSeconds(delay + 0.8f);        
        timeRunning = true;
        GameManager.instance.canPlay = true;
    }
    
    /// <summary>
    /// Lifts each placed robot body to local y 10, with its animator off and its shadow fully
    /// transparent, so DropItems can tween it down. Index 0 is skipped because Items[0] is the
    /// unplaced prefab.
    /// </summary>
    void PrepareDropItems() {
        if(dropItems) {
            for(int i = 1; i < Items.Count; i++) {
                Items[i].Body.GetComponent<Animator>().enabled = false; 
                Items[i].Body.transform.localPosition = new Vector2(Items[i].Body.transform.localPosition.x , 10);  
                Items[i].Shadow.color = new Color(1,1,1,0);
            }
        }
    }
    
    /// <summary>
    /// The lifted robots fall back to local y 0 while their shadows fade in; each robot's animator
    /// starts once it has landed.
    /// </summary>
    void DropItems() {
        if(dropItems) {
            for(int i = 1; i < Items.Count; i++) {
                Items[i].Body.transform.DOLocalMoveY(0, 1f).SetEase(Ease.OutBounce).OnComplete(Items[i].enableAnimator);
                Items[i].Shadow.DOFade(1, 1f);
            }
        }
    }
    
    /// <summary>
    /// currentSteps may go below zero; for a level that only costs the steps award, but it ends a
    /// steps-based mode through CheckIfEndMode.
    /// </summary>
    public void MinusStep() {
        currentSteps--;  
        CheckBaseAnimations();
        CheckIfEndMode();
    }
    
    /// <summary>
    /// Doodads[i] sits on Bases[i], the base robot i was first placed on. Its animation runs while
    /// robot i stands on a base of its own color and stops otherwise.
    /// </summary>
    public void CheckBaseAnimations() {
        for(int i = 1; i < Items.Count; i++) {
            if(Items[i].color == Items[i].curBase.color) {
                StartCoroutine(Doodads[i].Animate());
            } else {
                Doodads[i].Stop();
            }
            Items[i].checkHappy();
        } 
    }

    /// <summary>
    /// Puts every robot back on the base that records it as startingItem, frees the base without
    /// one, redraws lines and resets both counters, then reopens play 2.8 s later.
    /// </summary>
    public void RestartLevel() {
        if(GameManager.instance.GUIAwards != null) {
            Destroy(GameManager.instance.GUIAwards.gameObject);
        }
        timeRunning = false;
        foreach(Base b in Bases) {            
            if(b.startingItem != null) {                
                b.startingItem.curBase = b;                
                b.curItem = b.startingItem;
                b.isFree = false;
                b.startingItem.transform.position = b.transform.position + new Vector3(0,0,-1);
            }
        }
        // This second pass runs after all starting items are placed, so freeBase ends as the last
        // base in list order with no starting item.
        foreach(Base b in Bases) {            
            if(b.startingItem != null) {
                b.isFree = false;
            } else {
                b.isFree = true;
                b.curItem = null;
                freeBase = b;
            }            
        }
        ShowLines();        
        CheckBaseAnimations();                 
        // A level is recognized by currentLevelSelect being set and a mode by curMode; the counter
        // is refreshed only when it is already visible.
        if(currentLevelSelect != null) {
            if(GameManager.instance.GUICounter.gameObject.activeSelf) {                
                GameManager.instance.GetCounter(currentLevelSelect.counterType, Colors.instance.colors[(int)normalLineColor]);
            }            
        } else if(curMode != null){
            if(GameManager.instance.GUICounter.gameObject.activeSelf) {                
                GameManager.instance.GetCounter(curMode.counterType, Colors.instance.colors[(int)normalLineColor]);
            } 
        }
        GameManager.instance.enableGameScreenMenu(true);
        SetTimeAndSteps();
        StartCoroutine(ResumeTime(2));   
    }
    
    /// <summary>
    /// Items.Count - 1 is the number of placed robots, so the round ends only when all of them
    /// match their base color; for example, 5 bases give 4 robots and need 4 matches.
    /// </summary>
    public void CheckIfFinished() {
        if(numberOfMatches() == Items.Count - 1) {
            StartCoroutine(EndLevel());
        }
    }
    
    /// <summary>
    /// Zero left on a counter still counts as success. Saving reads currentLevelSelect.LevelNumber,
    /// so saveSuccess must be false for mode runs, as EndLevel passes it.
    /// </summary>
    public void UpdateLevelProgressOnSuccess(bool saveSuccess) {
        if(currentTime >= 0) {
            timeSuccess = true;
            Debug.Log("timeSuccess true");       
        }            
        if(currentSteps >= 0) {
            stepsSuccess = true;
            Debug.Log("stepsSuccess true");
        }            
        if(saveSuccess) GameProgress.instance.SaveSuccess(currentLevelSelect.LevelNumber, timeSuccess, stepsSuccess);
    }
    
    /// <summary>
    /// A mode run ends once, when the counter it runs on is used up; Both and None never end.
    /// </summary>
    public void CheckIfEndMode() {      
        if(curMode == null) return;                 
        // Update calls this every frame while the clock runs, so ended keeps the score from being
        // shown more than once.
        if(ended) return;
        if((curMode.counterType == counterType.TimeAndScore && currentTime < 0) || (curMode.counterType == counterType.StepsAndScore && currentSteps < 0)) {
            ended = true;
            timeRunning = false;
            GameManager.instance.canPlay = false;
            curMode.ShowScore(Colors.instance.colors[(int)normalLineColor]);
        }
    }
    
    /// <summary>
    /// Input and the clock stop first; one second later the lines fade and progress is recorded.
    /// Awards then take precedence. Without them, a tutorial loads its next part, and a mode loads
    /// its next round unless its counter already ran out and showed the score.
    /// </summary>
    public IEnumerator EndLevel() {
        GameManager.instance.canPlay = false;
		GameManager.instance.GameScreenMenu.DisableAll(0.4f);
	    timeRunning = false;        
        yield return new WaitForSeconds(1);
        FadeLines();        
        if(curMode == null) {
            UpdateLevelProgressOnSuccess(true);
        } else {
            // Mode runs pass false so that nothing is saved against a level number.
            UpdateLevelProgressOnSuccess(false);
            // What is left of both counters is added, neither below zero.
            curMode.AddScore(Mathf.Max(currentSteps, 0) + Mathf.Max((int)currentTime, 0));
        }                            
        if(showAwards) {            
            GameManager.instance.GetGUIAwards();
            StartCoroutine(GameManager.instance.GUIAwards.ShowAwards(timeSuccess,stepsSuccess));            
        } else if(isTutorial) { 
            StartCoroutine(tutorialSequence.LoadNextTutotial()); 
        } else if(!ended) {
            curMode.loadNext((int)curMode.curScore);
        }
    }
    
    /// <summary>
    /// With randomize set, colors are shuffled across the existing base objects by swapping each
    /// base's color with a random other base's, and each base is repainted and renamed. The list is
    /// then ordered by color enum value, each base records its index, and the first base becomes
    /// the free base. Needs at least one base, and at least two when shuffling, because rand must
    /// differ from i.
    /// </summary>
    void SortBaseList() {
        if(randomize) {
            for(int i = 0; i < Bases.Count; i++) {
                colorType temp = Bases[i].color;
                int rand = Random.Range(0, Bases.Count);
                while(i == rand) {
                    rand = Random.Range(0, Bases.Count);
                }
                Bases[i].color = Bases[rand].color;
                Bases[rand].color = temp; 
            }
            for(int i = 0; i < Bases.Count; i++) {
                Colors.instance.SetColor(Bases[i].gameObject, Bases[i].color);
                Bases[i].name = "Base " + Bases[i].color;
            }  
        }
        Bases = Bases.OrderBy(x => x.color).ToList();
        for(int i = 0; i < Bases.Count; i++) {
            Bases[i].NrInLMBaseList = i;
        }
        freeBase = Bases[0];
    }
    
    /// <summary>
    /// Picks the robot prefab for each base color and orders the prefabs by color. It then
    /// instantiates all but the first onto the base at the same index, at z -1 relative to that
    /// base. Items[0] stays a prefab reference matching the free Bases[0], which is why loops over
    /// Items start at 1.
    /// </summary>
    void SortItemList() {
        for(int i = 0; i < Bases.Count; i++) {
            Item go = ObjectsManager.instance.Robots[(int)Bases[i].color];
            Items.Add(go);
        }
        Items = Items.OrderBy(x => x.color).ToList();
        for(int i = 1; i < Bases.Count; i++) {            
            Item go = Instantiate(Items[i], Bases[i].gameObject.transform.position + new Vector3(0,0,-1), Quaternion.identity) as Item;            
            Items[i] = go;
            Items[i].gameObject.transform.parent = gameObject.transform;            
            Items[i].curBase = Bases[i];
            Bases[i].curItem = Items[i];            
        }
    }
    
    /// <summary>
    /// Gives each base one doodad set, picked at random from the prefabs listed for its color and
    /// placed as a child at local z -0.5; adding them in Bases order keeps Doodads[i] on Bases[i].
    /// </summary>
    void GenerateDoodads() {
        for(int i = 0; i < Bases.Count; i++) {
            int j = (int)Bases[i].color;
            int max = ObjectsManager.instance.DoodadsList[j].Count;
            Doodads BaseDoodads = ObjectsManager.instance.DoodadsList[j][Random.Range(0, max)];
            BaseDoodads = Instantiate(BaseDoodads, Vector3.zero, Quaternion.identity) as Doodads;
            Doodads.Add(BaseDoodads);
            BaseDoodads.transform.parent = Bases[i].transform;
            BaseDoodads.transform.localPosition = new Vector3(0,0,-0.5f);
        }
    }
    
    /// <summary>
    /// A preset layout is used only when not randomizing and only when it has an entry per Items
    /// slot. ItemLayout[0] is the index of the base to leave free and ItemLayout[i] is the base for
    /// robot i; for example, {2, 0, 1} frees Bases[2], moves robot 1 to Bases[0] and robot 2 to
    /// Bases[1].
    /// </summary>
    void RearrangeItems() {
        if(randomize || ItemLayout.Count < Items.Count) {
            switchItems();
        } else { 
            Bases[ItemLayout[0]].isFree = true;
            Bases[ItemLayout[0]].curItem = null;
            freeBase = Bases[ItemLayout[0]];
            for(int i = 1; i < ItemLayout.Count; i++) {
                Items[i].changeBase(Bases[ItemLayout[i]]);
            }
        }
    }

    /// <summary>
    /// For each base, swaps its robot with the robot of a random other base, then writes the result
    /// back to positions, curBase and startingItem. The pass stops at the first pick whose other
    /// base is empty. When both bases hold robots, it also stops if the swap would put either robot
    /// on a base of its own color. Swaps made before the stop are kept.
    /// </summary>
    public void switchItems() {
		int a = 0;
        for(int i = 0; i < Bases.Count; i++) {
			a++;
			Debug.Log (a);
            int rand1 = Random.Range(0, Bases.Count);
            while(rand1 == i) {
                rand1 = Random.Range(0, Bases.Count);
            }
            Item tempItem;
            if(Bases[rand1].curItem != null) {                
                tempItem = Bases[rand1].curItem;
            } else {
                // break leaves the whole for loop, not just this step.
                break;                
            }
            if(Bases[i].curItem != null) {
                if(Bases[rand1].color == Bases[i].curItem.color || Bases[i].color == tempItem.color) {
                    break;
                }
                Bases[rand1].curItem = Bases[i].curItem;
            } else {
                Bases[rand1].curItem = null;
            }
            Bases[i].curItem = tempItem;
        }         
        // The base left without a robot becomes freeBase, and startingItem records the scrambled
        // layout that RestartLevel returns to.
        for(int i = 0; i < Bases.Count; i++) {
            if(Bases[i].curItem != null) {
                Bases[i].curItem.curBase = Bases[i];                
                Bases[i].curItem.transform.position = Bases[i].transform.position + new Vector3(0,0,-1);
                Bases[i].startingItem = Bases[i].curItem;      
            } else {                
                Bases[i].isFree = true;
                freeBase = Bases[i];
            }
        }  
    }

    int numberOfMatches() {
        int matches = 0;
        for(int i = 1; i < Items.Count; i++) {
            if(Items[i].color == Items[i].curBase.color) {
                matches++;
            }
        }
        return matches;
    }
    
    /// <summary>
    /// A link listed on both bases is a two-way line and is drawn once, from the first base in
    /// sorted order. A link listed on only one side is one-way and gets an arrow. NONE in
    /// basesColor means the normal line color.
    /// </summary>
    void GenerateLines() {        
        // Bases already handled; a two-way link back to one of them was drawn when that base was
        // processed.
        List<Base> PreviousBases = new List<Base>();
        for(int i = 0; i < Bases.Count; i++) {
            for(int j = 0; j < Bases[i].connectionsToBases.Length; j++) {
                colorType lineColor = normalLineColor;               
                // basesColor runs parallel to connectionsToBases and may be shorter; missing
                // entries use the normal color.
                if(Bases[i].basesColor.Length > j) {
                    if(Bases[i].basesColor[j] != colorType.NONE) {
                        lineColor = Bases[i].basesColor[j];
                    }   
                }
                if(isOneWay(Bases[i], Bases[i].connectionsToBases[j])) {                   
                    GenerateOneWayLine(Bases[i], Bases[i].connectionsToBases[j], lineColor);
                } else if(!PreviousBases.Contains(Bases[i].connectionsToBases[j])) {                   
                    GenerateNormalLine(Bases[i], Bases[i].connectionsToBases[j], lineColor);
                }                
            }
            PreviousBases.Add(Bases[i]);
        }       
    }
    
    void GenerateNormalLine(Base thisBase, Base targetBase, colorType lineColor) {
        // base.transform is this LevelManager's own transform, so the line is created there and
        // then parented and moved to local z -0.2. Its end point sits at z -1 relative to the
        // target base.
        LineRenderer go = Instantiate(Colors.instance.line, base.transform.position, base.transform.rotation) as LineRenderer;
        go.transform.parent = gameObject.transform;
        go.transform.localPosition = new Vector3(0,0,-0.2f);
        go.SetPosition(0, thisBase.transform.position);           
        go.SetPosition(1, targetBase.transform.position + new Vector3(0,0,-1));    
        Colors.instance.SetLineColor(go, lineColor);
        // Kept in Lines so FadeLines and ShowLines can reach it at the end of the round and on
        // restart.
        Lines.Add(go.GetComponent<Line>());
    }
    
    void GenerateOneWayLine(Base thisBase, Base targetBase, colorType lineColor) {
        LineRenderer go = Instantiate(Colors.instance.line, base.transform.position, base.transform.rotation) as LineRenderer;
        go.transform.parent = gameObject.transform;
        go.transform.localPosition = new Vector3(0,0,-0.2f);
        // The line stops 1.1 units short of the target, measured back toward thisBase, and the
        // arrow is placed at that end.
        Vector3 _dir = (thisBase.transform.position - targetBase.transform.position).normalized;
        Vector3 linePos = targetBase.transform.position + _dir * 1.1f + new Vector3(0,0,-1);
        go.SetPosition(0, thisBase.transform.position);           
        go.SetPosition(1, linePos);            
        Vector3 heading = targetBase.transform.position - thisBase.transform.position;
        // Atan2(x, y) gives the angle from +y, clockwise. Negating it for a turn about +z puts the
        // arrow's local +y onto the heading. For example, a target straight to the right gives 90
        // degrees, then a -90 degree turn, and +y then points along +x.
        float angle = Mathf.Atan2(heading.x, heading.y) * Mathf.Rad2Deg;
        Quaternion dir = Quaternion.AngleAxis(-angle, Vector3.forward);  
        SpriteRenderer arrow = Instantiate(Colors.instance.arrow, linePos, Quaternion.identity) as SpriteRenderer;
        arrow.transform.parent = gameObject.transform;
        arrow.transform.rotation = dir;
        Colors.instance.SetLineColor(go, lineColor);
        Colors.instance.SetColor(arrow.gameObject, lineColor);
        go.GetComponent<Line>().arrow = arrow;             
        Lines.Add(go.GetComponent<Line>());			
    }
    
    void FadeLines() {
        foreach(Line line in Lines) line.FadeOut();
    }
    
    void FadedLinesOnStart() {
        foreach(Line line in Lines) line.FadeInstant();
    }
    
    void ShowLines() {
        foreach(Line line in Lines) line.Show();
    }
    
    /// <summary>
    /// Only the target's list is checked, so the link counts as one-way from thisBase whenever the
    /// target does not point back.
    /// </summary>
    public bool isOneWay(Base thisBase, Base BaseToCheck) {
        if(BaseToCheck.connectionsToBases.Contains(thisBase)) {
            return false;
        }
        return true;
    }
}
