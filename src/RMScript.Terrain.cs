using System.Collections.Generic;

public partial class RMScript
{
  // Returns the terrain of that name, adding it to terrainList the first time it is asked for.
  public TerrainData GetTerrain(string strName)
  {
    TerrainData terrain;
    if (!terrainList.TryGetValue(strName, out terrain))
    {
      terrain = new TerrainData(strName);
      terrainList[strName] = terrain;
    }
    return terrain;
  }
}

public class TerrainData
{
  public string mName;

  public TerrainData(string strName)
  {
    mName = strName;
  }
}

public enum TerrainPickerRegionType
{
}

public class AnimalCollective
{
}
