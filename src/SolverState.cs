/*
 * Holds one board layout in the solver's search: the item color on each base by base index, the
 * empty base, the number of moves that led here, and the base filled by the last move.
 * GenerateSolverState builds a child state from a parent and one move, and Clone followed by
 * Generate does the same in two steps. Equality compares only the layout, so List.Contains treats
 * states with the same items in place as equal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SolverState : ScriptableObject, IEquatable<SolverState>
{
    public List<int> ItemOnBase = new List<int>();
    public int freeBase;
    public int step;
    public int lastBase;

    /// <summary>
    /// Copies by appending, so ItemOnBase must start empty; step becomes the parent's plus one, and
    /// lastBase becomes the parent's free base.
    /// </summary>
    public void Clone(SolverState other)
    {
        ItemOnBase.AddRange(other.ItemOnBase);
        freeBase = other.freeBase;
        step = other.step;
        step++;
        lastBase = other.freeBase;
    }

    public void Generate(Base b)
    {
        lastBase = freeBase;
        ItemOnBase[freeBase] = ItemOnBase[b.NrInLMBaseList];
        ItemOnBase[b.NrInLMBaseList] = 0;
        freeBase = b.NrInLMBaseList;
    }  

     public void GenerateSolverState(SolverState other, Base b)
    {
        ItemOnBase.AddRange(other.ItemOnBase);
        freeBase = other.freeBase;
        step = other.step+1;
        lastBase = other.freeBase;

        // Example: layout [2,0,3] with freeBase 1 and a move from base 2 gives [2,3,0] with
        // freeBase 2 and lastBase 1.
        ItemOnBase[freeBase] = ItemOnBase[b.NrInLMBaseList];
        ItemOnBase[b.NrInLMBaseList] = 0;
        freeBase = b.NrInLMBaseList;
    }

    /// <summary>
    /// Walks this state's length; freeBase, step and lastBase are ignored.
    /// </summary>
    public bool Equals(SolverState other)
    {
        for (int i = 0; i < ItemOnBase.Count; i++)
        {
            if (ItemOnBase[i] == other.ItemOnBase[i])
            {

            }
            else { return false; }
        }

        return true;
    }
}
