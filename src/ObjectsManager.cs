using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The values index DoodadsList, so they must stay between 0 and numberOfColors minus 1.
/// </summary>
public enum colorType
{
    NONE = 0,
    BLUE = 1,
    RED = 2,
    GREEN = 3,
    ORANGE = 4,
    WHITE = 5,
    BLACK = 6,
    VIOLET = 7
};

public class ObjectsManager : MonoBehaviour
{

    public static ObjectsManager instance;
    public List<Item> Robots = new List<Item>();
    public List<Doodads>[] DoodadsList;
    /// <summary>
    /// Must be at least the highest colorType value plus 1, or the assignments below run past the
    /// array.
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
        // Robots are sorted by colour once, in Awake, before other scripts can read the list.
        Robots = Robots.OrderBy(x => x.color).ToList();
        AddDoodadsToMajorList();
    }

    private void AddDoodadsToMajorList()
    {
        DoodadsList = new List<Doodads>[numberOfColors];
        DoodadsList[(int)colorType.NONE] = NONEDoodads;
        DoodadsList[(int)colorType.BLUE] = BlueDoodads;
        DoodadsList[(int)colorType.RED] = RedDoodads;
        DoodadsList[(int)colorType.GREEN] = GreenDoodads;
        DoodadsList[(int)colorType.ORANGE] = OrangeDoodads;
        DoodadsList[(int)colorType.WHITE] = WhiteDoodads;
        DoodadsList[(int)colorType.BLACK] = BlackDoodads;
        DoodadsList[(int)colorType.VIOLET] = VioletDoodads;
    }



}
