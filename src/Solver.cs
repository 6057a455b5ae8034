/*
 * Finds the fewest moves a level needs with a breadth-first search over board states. The start
 * state copies each base's current item color, with 0 for the free base. The goal state takes each
 * base's own color. A move slides an item from a base connected to the free base into it, subject
 * to the connection's color. futureStates serves as both queue and seen-list, walked by the index
 * step. The first goal state reached has the smallest step count, which is written to
 * LevelManager; if the queue runs dry, GameManager's counters are disabled instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Solver : MonoBehaviour
{
    public SolverState startState;
    public List<SolverState> futureStates = new List<SolverState>();
    public SolverState finishedState;
    public SolverState curState;

    private LevelManager LevelManager;

    public void Awake()
    {
        LevelManager = gameObject.GetComponent<LevelManager>();
    }

    public void GoThroughTree()
    {
        bool finished = false;
        int step = 0;
        GetStartState();
        SetFinishedState();
        futureStates.Add(startState);

        while (!finished)
        {
            // Every reachable state was visited without reaching the goal, so there is no solution
            // and step counting is turned off.
            if (futureStates.Count <= step)
            {
                finished = true;
                GameManager.instance.DisableAllCounters();
                break;
            }
            curState = futureStates[step];


            // States are queued with step equal to their parent's plus one and are visited in
            // queue order, so the first match is a shortest solution.
            if (IsEqualToFinished(curState.ItemOnBase))
            {
                finished = true;
                giveStepNumber(curState.step);
                curState.step++;
                break;
            }

            List<Base> availableMoves = new List<Base>();

            for (int i = 0; i < LevelManager.Bases.Count; i++)
            {
                if (canMove(curState,LevelManager.Bases[i])){

                    // Moving from lastBase would slide the item just moved straight back; that
                    // layout equals the grandparent state, which is already queued.
                    if (i == curState.lastBase)
                    {
                        continue;
                    }
                    else
                    {
                        availableMoves.Add(LevelManager.Bases[i]);
                    }
                }
            }

            for (int i = 0; i < availableMoves.Count; i++)
            {
                SolverState newState = ScriptableObject.CreateInstance<SolverState>();
                newState.GenerateSolverState(curState, availableMoves[i]);
                // List.Contains uses SolverState.Equals, which compares the item layout only, so a
                // layout already queued at an equal or smaller step is not queued again.
                if (!futureStates.Contains(newState)) {

                    futureStates.Add(newState);
                }
            }

            step++;
        }
    }

    public bool IsEqualToFinished(List<int> list)
    {
        // Only the given list's length is walked, so finishedState must have at least as many
        // entries.
        int length = list.Count;

        for (int i = 0; i < length; i++)
        {
            if (list[i] == finishedState.ItemOnBase[i])
            {

            }
            else { return false; }
        }

        return true;
    }

    bool canMove(SolverState curState, Base targetBaseToMoveFrom)
    {
        // The move is allowed when this base is not the free one, lists the free base among its
        // connections, and the connection passes its color check. The check passes if the base has
        // no colors at all, the connection's color is NONE, or the color equals that of the item
        // being moved. Example: a connection colored c passes only when the item on this base has
        // color value (int)c.
        int currentFree = curState.freeBase;
        if (currentFree != targetBaseToMoveFrom.NrInLMBaseList)
        {
            //Is it a valid connection?
            if (targetBaseToMoveFrom.connectionsToBases.Contains(LevelManager.Bases[currentFree]))
            {
                // basesColor runs parallel to connectionsToBases, so the same index gives the
                // color of this connection.
                int index = Array.IndexOf(targetBaseToMoveFrom.connectionsToBases, LevelManager.Bases[currentFree]);
                if (targetBaseToMoveFrom.basesColor.Length == 0)
                {
                    return true;
                }
                else if (targetBaseToMoveFrom.basesColor[index] == colorType.NONE)
                {
                    return true;
                }
                else if ((int)targetBaseToMoveFrom.basesColor[index] == curState.ItemOnBase[targetBaseToMoveFrom.NrInLMBaseList])
                {
                    return true;
                }
            }
        }

        return false;
    }

    void giveStepNumber(int steps)
    {
        LevelManager.stepsRequired = steps;
        LevelManager.currentSteps = steps;
    }

    void GetStartState()
    {
        SolverState state = ScriptableObject.CreateInstance<SolverState>();

        state.step = 0;
        List<int> myList = new List<int>();


        for (int i = 0; i < LevelManager.Bases.Count; i++)
        {
            if (!LevelManager.Bases[i].isFree)
            {
                // Insert at index i on a list of length i acts like Add, so positions match base
                // indices. If several bases are free, the last one becomes freeBase.
                myList.Insert(i, (int)LevelManager.Bases[i].curItem.color);
            }
            else
            {
                myList.Insert(i, 0);
                state.freeBase = i;
                state.lastBase = i;
            }
        }
        state.ItemOnBase = myList;
        startState = state;
    }

    void SetFinishedState()
    {
        finishedState = ScriptableObject.CreateInstance<SolverState>();
        for (int i = 0; i < LevelManager.Bases.Count; i++)
        {
            // The goal layout holds each base's own color as an int, so a base whose color
            // converts to 0 matches an empty slot.
            finishedState.ItemOnBase.Insert(i, (int)LevelManager.Bases[i].color);
        }
    }


}
