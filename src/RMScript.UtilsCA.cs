using System.Collections.Generic;

public partial class RMScript
{
  // UtilsCA public calls: map scripts make their camps through these. Each hands its arguments on
  // to the matching Core_ builder.

  // Makes a camp at a fractional location. Returns the spawn trigger's ID, used for optional chaining.
  public int UtilsCA_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ, string strReqQuestVar, int MaintainCount, bool bForceArmy = false, string strCampGrouping = null, float offsetX = 0, float offsetZ = 0, bool bRotate = false, List<Constraint> factoryConstraints = null, float minFactoryDistance = 0, float maxFactoryDistance = 0, float nLoopDelay = 19f, int nPredefinedArmyID = -1)
  {
    return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, bForceArmy, cSpawnerClass, locX, locZ, strCampGrouping, offsetX, offsetZ, bRotate, strReqQuestVar, MaintainCount, factoryConstraints, minFactoryDistance, maxFactoryDistance, nLoopDelay, nPredefinedArmyID);
  }

  // Makes a camp whose factory is placed in an area. Returns the spawn trigger's ID, or -1 when
  // there is no area or no factory unit.
  public int UtilsCA_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strReqQuestVar = null, int MaintainCount = 0, bool bForceArmy = false, string strCampGrouping = null, float offsetX = 0, float offsetZ = 0, bool bRotate = false, int nPredefinedArmyID = -1)
  {
    return Core_MakeCampInArea(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, bForceArmy, cSpawnerClass, spawnArea, nEdgeDist, nClassDist, strCampGrouping, offsetX, offsetZ, bRotate, strReqQuestVar, MaintainCount, nPredefinedArmyID);
  }
}
