// Stand-in for the game engine's random-map API: object definitions, classes, constraints and
// areas, only the members that the map script calls. The engine's placement solver is not
// rebuilt: a unit lands on the given point, or on the area's centre, and is recorded on the map.
using System.Collections.Generic;

public class ObjectDef
{
  private static int s_NextID = 0;

  public int mID;
  public string mName;
  private List<string> m_Units = new List<string>();
  private List<Constraint> m_Constraints = new List<Constraint>();
  private bool m_RandomHeading = false;
  private Dictionary<int, int> m_UnitOfPlayer = new Dictionary<int, int>();

  public ObjectDef(string strName)
  {
    mID = s_NextID++;
    mName = strName;
  }

  public void AddItem(string strUnit, int nCount)
  {
    for (int i = 0; i < nCount; i++) m_Units.Add(strUnit);
  }

  public void AddToClass(Class cClass) { }
  public void AddConstraint(Constraint constraint) { m_Constraints.Add(constraint); }
  public void SetMinDistance(float nDistance) { }
  public void SetMaxDistance(float nDistance) { }

  // The engine turns each placed unit to a random heading.
  public void SetRandomHeading(bool bRandom) { m_RandomHeading = bRandom; }

  public void PlaceAtLoc(int playerID, float xFraction, float zFraction, int nCount)
  {
    RandomMap map = RandomMap.Current;
    Place(playerID, map.XFractionToMeters(xFraction), map.ZFractionToMeters(zFraction), nCount);
  }

  public void PlaceInArea(int playerID, Area area, int nCount)
  {
    Place(playerID, area.mCenterX, area.mCenterZ, nCount);
  }

  // Unit IDs are indices into the map's placed objects.
  public int GetUnitPlacedOfPlayer(int playerID)
  {
    int unitID;
    return m_UnitOfPlayer.TryGetValue(playerID, out unitID) ? unitID : -1;
  }

  private void Place(int playerID, float x, float z, int nCount)
  {
    List<PlacedObject> objects = RandomMap.Current.mObjects;
    for (int i = 0; i < nCount; i++)
    {
      foreach (string unit in m_Units)
      {
        PlacedObject placed = new PlacedObject { mName = mName, mUnit = unit, mPlayerID = playerID, mX = x, mZ = z, mRandomHeading = m_RandomHeading };
        foreach (Constraint constraint in m_Constraints) placed.mConstraints.Add(constraint.mName);
        m_UnitOfPlayer[playerID] = objects.Count;
        objects.Add(placed);
      }
    }
  }
}

public class Class
{
  public string mName;
  public Class(string strName) { mName = strName; }
}

public class Constraint
{
  public string mName;
  public Constraint(string strName) { mName = strName; }
}

// The placement solver is not rebuilt, so the constraints keep only their names.
public class EdgeDistanceConstraint : Constraint
{
  public EdgeDistanceConstraint(string strName, Area area, float nDistance) : base(strName) { }
}

public class ClassDistanceConstraint : Constraint
{
  public ClassDistanceConstraint(string strName, Class cClass, float nDistance) : base(strName) { }
}

public class Area
{
  public string mName;
  public float mCenterX;
  public float mCenterZ;
  public Area(string strName, float x, float z) { mName = strName; mCenterX = x; mCenterZ = z; }
}
