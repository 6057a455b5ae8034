/*
 * Holds scene-wide lists of robots and decorations, reachable through the static instance. In
 * Awake it sorts Robots by their color value and gathers the eight per-color decoration lists into
 * DoodadsList. That array is indexed by the integer value of colorType, so the list for a color c
 * is DoodadsList[(int)c].
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectsManager : MonoBehaviour
{

    public static ObjectsManager instance;
    public List<Item> Robots = new List<Item>();
    public List<Doodads>[] DoodadsList;
    /// <summary>
    /// Sets the length of DoodadsList; a colorType whose integer value is 8 or more would fall
    /// outside the array.
    /// </summary>
    private int numberOfColors = 8;
    public List<Doodads> NONEDoodads;
    public List<Doodads> BlueDoodads;
    public List<Doodads> RedDoodads;
    public List<Doodads> GreenDoodads;
    public List<Doodads> OrangeDoodads;
    public List<Doodads> WhiteDoodads;
    public List<Doodads> BlackDoodads;
    public List<Doodads> VioletDoodads;



    void Update ()
    {

    }

    private void Awake()
    {
        instance = this;
        // LINQ OrderBy is a stable sort, so robots of the same color keep their inspector order.
        Robots = Robots.OrderBy(x => x.color).ToList();
        AddDoodadsToMajorList();
    }

    private void AddDoodadsToMajorList()
    {
        DoodadsList = new List<Doodads>[numberOfColors];
        DoodadsList[(int)colorType.NONE] = NONEDoodads;
        DoodadsList[(int)colorType.Blue] = BlueDoodads;
        DoodadsList[(int)colorType.Red] = RedDoodads;
        DoodadsList[(int)colorType.Green] = GreenDoodads;
        DoodadsList[(int)colorType.Orange] = OrangeDoodads;
        DoodadsList[(int)colorType.White] = WhiteDoodads;
        DoodadsList[(int)colorType.Black] = BlackDoodads;
        DoodadsList[(int)colorType.Violet] = VioletDoodads;
    }



}
