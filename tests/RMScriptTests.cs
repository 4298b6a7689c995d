using System;
using System.IO;
using System.Linq;
using Xunit;

// The stand-in records placements on the one map being built, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RMScriptTests
{
  /// <summary>
  /// The sample scenario is read from the test's output directory, so it must be copied there for
  /// the build to find it.
  /// </summary>
  private static readonly string SampleScenario = Path.Combine(AppContext.BaseDirectory, "sample-scenario.txt");

  // Runs the map as the host does.
  private static RMScript BuildMap(string strScenarioFile, string strPlayerLevel = null)
  {
    // Constructing the script makes it RandomMap.Current, so ObjectDefs placed from here on record
    // on this map.
    RMScript script = new RMScript();
    // A null argument leaves the variable unset, so VariableGet falls back to its default; for
    // playerLevel that means the starting level.
    if (strScenarioFile != null) script.VariableSet("scenarioFile", strScenarioFile);
    if (strPlayerLevel != null) script.VariableSet("playerLevel", strPlayerLevel);
    script.Main();
    return script;
  }

  private static Trigger Find(RMScript script, string strName)
  {
    // Single fails the test when no trigger, or more than one trigger, has this name.
    return script.mTriggers.Single(t => t.mName == strName);
  }

  [Fact]
  public void MainBuildsTheSampleMap()
  {
    RMScript script = BuildMap(SampleScenario);

    Assert.Equal("Done.", script.mStatusText);
    Assert.Equal(new[] { "Greek Inland" }, script.terrainList.Keys);
    var disablers = script.mTriggers.Where(t => t.mName.StartsWith("CUSTOM_QV_DISABLE_")).ToList();
    Assert.Equal(10, disablers.Count);
    Assert.All(disablers, t => Assert.True(t.mActive && t.mRunImmediately && t.mConditions.Count == 1));
    Assert.Equal(new[] { "QuestVarSet E_Range_1_ISDEAD 2" }, Find(script, "CUSTOM_QV_DISABLE_E_Range_1_ISDEAD_1004").mEffects);
    var enablers = script.mTriggers.Where(t => t.mName.StartsWith("CUSTOM_QV_ENABLE_")).ToList();
    // Substring(6) drops the leading "Timer " from the first condition and leaves only the
    // seconds.
    Assert.Equal(new[] { "480", "660", "900", "220", "220", "600", "420", "420", "540", "720" }, enablers.Select(t => t.mConditions[0].Substring(6)));
    Assert.Equal(new[] { "QuestVarCheck W_Stables_1_ISDEAD == 2" }, enablers[0].mConditions.Skip(1));
    Assert.Equal(new[] { "QuestVarSet W_Stables_1_ISDEAD 0" }, enablers[0].mEffects);

    var spawns = script.mTriggers.Where(t => t.mName.EndsWith("_TRIGGER_SPAWN")).ToList();
    Assert.Equal(new[] { "60", "60", "60", "30", "30", "30", "30", "20", "25", "30" }, spawns.Select(t => t.mConditions[0].Substring(6)));
    // The last word of the second condition is the count it compares against. For example,
    // "PlayerUnitCount 2 Gr_Arc_Toxotai < 5" gives 5.
    Assert.Equal(new[] { 5, 5, 5, 5, 5, 5, 5, 8, 9, 12 }, spawns.Select(t => int.Parse(t.mConditions[1].Split(' ').Last())));
    Trigger spawn = Find(script, "UtilsCA_CAMPL_1001_TRIGGER_SPAWN");
    Assert.Equal(new[] { "Timer 60", "PlayerUnitCount 2 Gr_Arc_Toxotai < 5", "QuestVarCheck E_Range_1_ISDEAD == 0", "PlayerPopulation 2 < 180", "QuestVarCheck ATTACK_COMPLETE == 0" }, spawn.mConditions);
    Trigger move = Find(script, "UtilsCA_CAMPL_1001_TRIGGER_MOVE");
    // The arguments are player, army, unit, location, count and "true". FireEvent chains the spawn
    // to the move trigger by its ID.
    Assert.Equal(new[] { "ArmyDeploy 2 0 Gr_Arc_Toxotai 254,0,82 1 true", "FireEvent " + move.mID }, spawn.mEffects);
    // The trailing -1 is the linked trigger ID when no loop trigger follows the move.
    Assert.Equal(new[] { "ArmyMove 2 0 320,0,180 true -1" }, move.mEffects);
    Assert.Equal("ArmyDeploy 5 9 NPC_ThracianHorseman 73,0,303 1 true", Find(script, "UtilsCA_CAMPL_1010_TRIGGER_SPAWN").mEffects[0]);
    // With no playerLevel the tier is 0. Its stats print through the "0.##" format, so the melee
    // value shows as 0.18.
    Assert.Equal(new[] { "QuestVarSet GT_PlayerTier 0", "SetNuggetStats 150 0.18 0.15" }, Find(script, "UtilsGT_TIER_1001").mEffects);
  }

  [Fact]
  public void MainWithoutScenarioFileBuildsNoCamp()
  {
    RMScript script = BuildMap(null);

    // Main stops at the missing scenario, before it creates any trigger or army.
    Assert.Equal("Failed to load. Invalid scenarioFile.", script.mStatusText);
    Assert.Empty(script.mTriggers);
    Assert.Empty(script.mArmies);
  }

  [Fact]
  public void CampAtLocWithFactoryHoldsWhileFactoryArmyIsNear()
  {
    RMScript script = BuildMap(SampleScenario);
    Class spawners = new Class("spawners");

    // Player 3 gets a factory at fraction (0.25, 0.5), a 10 second start delay, a 5 second spawn
    // interval and a 40 second loop delay.
    int spawnID = script.UtilsCA_MakeCampAtLoc(3, "Barracks", "Pikeman", 10f, 5f, "1,0,1", spawners, 0.25f, 0.5f, null, 0, bForceArmy: true, nLoopDelay: 40f);

    Assert.Equal("Barracks", script.mObjects.Single(o => o.mName == "UtilsCA_CAMPL_1011_FACTORY").mUnit);
    Army factoryArmy = script.mArmies.Single(a => a.mName == "UtilsCA_CAMPL_1011_ARMY_SPAWN");
    Assert.Single(factoryArmy.mObjectDefIDs);
    Trigger spawn = script.mTriggers[spawnID];
    Assert.Equal("UtilsCA_CAMPL_1011_TRIGGER_SPAWN", spawn.mName);
    Assert.Equal(4, spawn.mPriority);
    // With a start delay the spawn trigger starts off, and the START trigger below fires it after
    // 10 seconds.
    Assert.False(spawn.mActive);
    // 100,0,200 is the factory point (0.25, 0.5) turned into metres, which is each fraction times
    // the map's size.
    Assert.Contains("ArmyDistanceToPoint 3 " + factoryArmy.mID + " 100,0,200 < 10", spawn.mConditions);
    // This camp, with MaintainCount 0, must have no unit-count condition.
    Assert.DoesNotContain(spawn.mConditions, c => c.StartsWith("PlayerUnitCount"));
    Trigger loop = Find(script, "UtilsCA_CAMPL_1011_TRIGGER_LOOP");
    Assert.True(loop.mLoop && !loop.mActive);
    Assert.Equal(new[] { "Timer 40" }, loop.mConditions);
    // Unlike the sample camps' -1, this move links to the loop trigger's ID.
    Assert.EndsWith(" true " + loop.mID, Find(script, "UtilsCA_CAMPL_1011_TRIGGER_MOVE").mEffects[0]);
    Trigger start = Find(script, "UtilsCA_CAMPL_1011_TRIGGER_START");
    Assert.Equal(new[] { "Timer 10" }, start.mConditions);
    Assert.Equal(new[] { "FireEvent " + spawnID }, start.mEffects);

    // No start delay: the spawn trigger is active from the start, and a slower one keeps its priority.
    spawn = script.mTriggers[script.UtilsCA_MakeCampAtLoc(3, null, "Pikeman", 0f, 6f, null, spawners, 0.25f, 0.5f, null, 0)];
    Assert.Equal("UtilsCA_CAMPL_1012_TRIGGER_SPAWN", spawn.mName);
    Assert.True(spawn.mActive);
    Assert.Equal(5, spawn.mPriority);
    // The only trigger named for camp 1012 is its SPAWN trigger.
    Assert.DoesNotContain(script.mTriggers, t => t.mName.StartsWith("UtilsCA_CAMPL_1012_TRIGGER_") && !t.mName.EndsWith("SPAWN"));
  }

  [Fact]
  public void CampInAreaDeploysWhereItsFactoryLanded()
  {
    RMScript script = BuildMap(SampleScenario);
    Class spawners = new Class("spawners");
    Area area = new Area("Hideout", 120f, 60f);

    // A null area and a null factory unit both return -1. They use no camp number, since the next
    // call still gets 1011.
    Assert.Equal(-1, script.UtilsCA_MakeCampInArea(3, "Barracks", "Pikeman", 0f, 20f, "1,0,1", spawners, null, 5f, 5f));
    Assert.Equal(-1, script.UtilsCA_MakeCampInArea(3, null, "Pikeman", 0f, 20f, "1,0,1", spawners, area, 5f, 5f));
    int spawnID = script.UtilsCA_MakeCampInArea(3, "Barracks", "Pikeman", 0f, 20f, "1,0,1", spawners, area, 5f, 0f, "Q", 4, bForceArmy: true);

    Trigger spawn = script.mTriggers[spawnID];
    Assert.Equal("UtilsCA_CAMPA_1011_TRIGGER_SPAWN", spawn.mName);
    // With a class distance of 0, only the edge constraint is recorded on the factory.
    Assert.Equal(new[] { "UtilsCA_CAMPA_1011_EDGE" }, script.mObjects.Single(o => o.mName == "UtilsCA_CAMPA_1011_FACTORY").mConstraints);
    Assert.Contains("PlayerUnitCount 3 Pikeman <= 4", spawn.mConditions);
    Assert.Contains("QuestVarCheck Q == 0", spawn.mConditions);
    Assert.StartsWith("ArmyDeploy 3 ", spawn.mEffects[0]);
    Assert.EndsWith(" Pikeman 120,0,60 1 true", spawn.mEffects[0]);
    // UtilsCA_MakeCampInArea takes no loop delay, yet its loop waits 19 seconds, the same as the
    // default of UtilsCA_MakeCampAtLoc.
    Assert.Equal(new[] { "Timer 19" }, Find(script, "UtilsCA_CAMPA_1011_TRIGGER_LOOP").mConditions);
  }

  [Fact]
  public void EnablerAndDisablerWaitOnlyForADelay()
  {
    // The failed build leaves no triggers, so the disabler and the enabler are triggers 0 and 1.
    RMScript script = BuildMap(null);

    script.FactoryDisabler("Q", 30f);
    script.FactoryEnabler("Q", 0f);

    // A 30 second delay gives the disabler a Timer condition ahead of its check, and it does not
    // run immediately.
    Assert.False(script.mTriggers[0].mRunImmediately);
    Assert.Equal(new[] { "Timer 30", "QuestVarCheck Q == 0" }, script.mTriggers[0].mConditions);
    // A delay of 0 gives no Timer, and the enabler runs immediately.
    Assert.True(script.mTriggers[1].mRunImmediately);
    Assert.Equal(new[] { "QuestVarCheck Q == 2" }, script.mTriggers[1].mConditions);
  }

  [Theory]
  [InlineData(null, 0)]
  [InlineData("level", 0)]
  [InlineData("19", 0)]
  [InlineData("25", 1)]
  [InlineData("40", 4)]
  [InlineData("41", 4)]
  public void PlayerLevelGivesTheTier(string strPlayerLevel, int nTier)
  {
    // These are the expected nugget hitpoints for each tier. The check compares only the first
    // SetNuggetStats argument.
    float[] hitpoints = { 150f, 180f, 225f, 450f, 700f };
    RMScript script = BuildMap(SampleScenario, strPlayerLevel);

    // "level" is not a number, so it counts as the starting level, like null. 41 gives the same
    // tier as 40.
    Trigger tier = Find(script, "UtilsGT_TIER_1001");
    Assert.True(tier.mActive && tier.mRunImmediately);
    Assert.Equal("QuestVarSet GT_PlayerTier " + nTier, tier.mEffects[0]);
    Assert.StartsWith("SetNuggetStats " + hitpoints[nTier] + " ", tier.mEffects[1]);
  }

  [Fact]
  public void ScenarioWithoutTargetAreaBuildsCampsWithNoMove()
  {
    string scenarioFile = Path.GetTempFileName();
    File.WriteAllText(scenarioFile, "size 400 400\n");
    RMScript script = BuildMap(scenarioFile);
    // The file is deleted as soon as the build returns, so every check below rests on what Main
    // recorded.
    File.Delete(scenarioFile);

    Assert.Equal("Done.", script.mStatusText);
    Assert.Equal(10, script.mTriggers.Count(t => t.mName.EndsWith("_TRIGGER_SPAWN")));
    // Without a target area the camps get no MOVE trigger and no ArmyMove effect.
    Assert.DoesNotContain(script.mTriggers, t => t.mName.EndsWith("_TRIGGER_MOVE"));
    Assert.DoesNotContain(script.mTriggers, t => t.mEffects.Any(e => e.StartsWith("ArmyMove")));
  }

  [Fact]
  public void CampGroupingIsPlacedAtItsPointPlusOffset()
  {
    RMScript script = BuildMap(SampleScenario);
    Class spawners = new Class("spawners");

    script.UtilsCA_MakeCampAtLoc(3, null, "Pikeman", 0f, 20f, null, spawners, 0.25f, 0.5f, null, 0, strCampGrouping: "Ruins", offsetX: 10f, offsetZ: -5f, bRotate: true);
    script.UtilsCA_MakeCampInArea(4, "Barracks", "Pikeman", 0f, 20f, null, spawners, new Area("Hideout", 120f, 60f), 0f, 0f, strCampGrouping: "Tents", offsetX: 2f);

    PlacedObject atLoc = script.mObjects.Single(o => o.mName == "UtilsCA_CAMPL_1011_GROUPING");
    // The point (0.25, 0.5) is (100, 200) in metres. The offset (10, -5) moves it to (110, 195).
    // Rounding to two places absorbs float error from the metre-to-fraction-and-back conversion.
    Assert.Equal(("Ruins", 3, 110f, 195f, true), (atLoc.mUnit, atLoc.mPlayerID, MathF.Round(atLoc.mX, 2), MathF.Round(atLoc.mZ, 2), atLoc.mRandomHeading));
    PlacedObject inArea = script.mObjects.Single(o => o.mName == "UtilsCA_CAMPA_1012_GROUPING");
    // The area centre (120, 60) plus offsetX 2 gives (122, 60). bRotate defaults to false, so
    // there is no random heading.
    Assert.Equal(("Tents", 4, 122f, 60f, false), (inArea.mUnit, inArea.mPlayerID, MathF.Round(inArea.mX, 2), MathF.Round(inArea.mZ, 2), inArea.mRandomHeading));
  }
}
