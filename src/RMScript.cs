using System.Collections.Generic;

public partial class RMScript : RandomMap
{
  // UtilsCA aka Camp Arguments MOD for random maps.
  // This is an extension of Camp Helpers, allowing for more fine tuning.

  // Returns trigger ID if successful, used for optional chaining.
  private int Core_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, int nPredefinedArmyID)
  {
    // Without an area to place in or a factory unit, no camp is built, no name index is used up,
    // and -1 tells chained callers that no trigger exists.
    if (spawnArea == null || string.IsNullOrEmpty(strFactoryUnit))
    {
      return -1;
    }

    string campPrefix = "UtilsCA_CAMPA_";
    string noEvents = "true";
    string destination = null;
    int moveTrigger = -1;
    int spawnTrigger = -1;
    // A caller may pass an existing army so that several camps feed one force; -1 means this camp
    // gets its own deploy army.
    int armyID = nPredefinedArmyID;
    if (armyID == -1)
    {
      // Names include m_CurrentCampIndex so that each camp's armies, objects and triggers stay
      // distinct from other camps.
      armyID = CreateArmy(playerID, campPrefix + m_CurrentCampIndex + "_ARMY_DEPLOY");
    }

    // Add a factory that ties the camp together.
    ObjectDef factoryDef = new ObjectDef(campPrefix + m_CurrentCampIndex + "_FACTORY");
    factoryDef.AddItem(strFactoryUnit, 1);
    factoryDef.AddToClass(cSpawnerClass);

    // Create any constraints needed for the camp.
    if (nEdgeDist > 0)
    {
      Constraint edgeConstraint = new EdgeDistanceConstraint(campPrefix + m_CurrentCampIndex + "_EDGE", spawnArea, nEdgeDist);
      factoryDef.AddConstraint(edgeConstraint);
    }
    if (nClassDist > 0)
    {
      Constraint classConstraint = new ClassDistanceConstraint(campPrefix + m_CurrentCampIndex + "_CLASS", cSpawnerClass, nClassDist);
      factoryDef.AddConstraint(classConstraint);
    }

    factoryDef.PlaceInArea(playerID, spawnArea, 1);

    // Now we get the location of the new hideout we just built.
    float originX = 0f;
    float originZ = 0f;
    // Spawns and the distance check use the spot where the factory actually landed, which the
    // constraints may move away from the area's centre.
    GetUnitPosition(factoryDef.GetUnitPlacedOfPlayer(playerID), out originX, out originZ);
    destination = GetTriggerLocationString(originX, originZ);

    // create a new barbarian army for hideout and any barbarians camped there.
    int spawnArmyID = CreateArmy(playerID, campPrefix + m_CurrentCampIndex + "_ARMY_SPAWN");
    // The factory goes into its own army, separate from the deploy army, so the distance check
    // below can watch the factory alone.
    AddUnitsToArmy(playerID, spawnArmyID, factoryDef.mID);

    if (!string.IsNullOrEmpty(strCampGrouping))
    {
      UtilsAH_AddGrouping(playerID, strCampGrouping, originX + offsetX, originZ + offsetZ, campPrefix, m_CurrentCampIndex, bRotate);
    }

    if (!string.IsNullOrEmpty(strTargetLoc))
    {
      if (bForceArmy)
      {
        // Need a separate trigger to loop after delay instead of on attack
        CreateTrigger(campPrefix + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
        // This loop delay is fixed at 19 seconds here, while the location-based version takes it
        // as a parameter.
        TriggerCondition_Timer(19f);

        // Build all insurgents into a force that will move onto the player
        TriggerEffect_ArmyMove(playerID, armyID, strTargetLoc, "true");
      }

      // Build all insurgents into a force that will move onto the player
      moveTrigger = CreateTrigger(campPrefix + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
      TriggerEffect_ArmyMove(playerID, armyID, strTargetLoc, "true");
    }

    // Trigger the deployment
    spawnTrigger = CreateTrigger(campPrefix + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);
    // The spawn trigger loops, so it checks all of its conditions again on every interval.
    TriggerCondition_Timer(nSpawnInterval);

    // * Only spawn while the camp's own army is still at the camp
    if (spawnArmyID > -1)
    {
      // This condition stops spawning once the factory's army is no longer within 10 m of the
      // spawn point.
      TriggerCondition_ArmyDistanceToPoint(playerID, spawnArmyID, destination, "<", 10f);
    }

    if (MaintainCount > 0)
    {
      // Deploying pauses once the player has more than MaintainCount of this unit, so the cap
      // works as a ceiling rather than a quota.
      TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<=", MaintainCount);
    }

    // * Campaign mission related condition request
    if (!string.IsNullOrEmpty(strReqQuestVar))
    {
      // Spawning happens only while the quest var is exactly 0. FactoryDisabler and FactoryEnabler
      // switch it between 0 and 2 to pause and resume the camp.
      TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
    }

    // * Ensure population is never reached anyway
    TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);

    // * Stop spawning barbarians when campaign objective is done
    TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);
    // Each pass deploys exactly one unit, so the spawn rate is one unit per nSpawnInterval
    // seconds.
    TriggerEffect_ArmyDeploy(playerID, armyID, strDeployUnit, destination, 1, noEvents);

    // * Activate the moving of the army created here, happens after each spawn
    if (moveTrigger > -1)
    {
      // Firing the move trigger after each deploy sends each new unit after the army's target.
      TriggerEffect_FireEvent(moveTrigger);
    }

    // * This is when we start, we do this last so we can queue up other triggers
    // even if they have zero delay, they won't activate until this runs
    if (nStartDelay > 0)
    {
      // This applies to the spawn trigger, which is still the current one. It then waits in an off
      // state until the start trigger fires it. With no delay, it is active from the start.
      SetTriggerActive(false);
      CreateTrigger(campPrefix + m_CurrentCampIndex + "_TRIGGER_START", true, false);
      TriggerCondition_Timer(nStartDelay);
      TriggerEffect_FireEvent(spawnTrigger);
    }

    // The index is bumped only after all names for this camp are built. Bumping it earlier would
    // split one camp's triggers across two indices.
    m_CurrentCampIndex++;
    return spawnTrigger;
  }

  // Returns trigger ID if successful, used for optional chaining.
  private int Core_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, List<Constraint> factoryConstraints, float minFactoryDistance, float maxFactoryDistance, float nLoopDelay, int nPredefinedArmyID)
  {
    float nX = 0;
    float nZ = 0;
    string campPrefix = "UtilsCA_CAMPL_";
    string noEvents = "true";
    string destination = null;
    int loopTrigger = -1;
    int moveTrigger = -1;
    int spawnTrigger = -1;
    int factoryArmyID = -1;
    int armyID = nPredefinedArmyID;
    if (armyID == -1)
    {
      armyID = CreateArmy(playerID, campPrefix + m_CurrentCampIndex + "_ARMY_DEPLOY");
    }

    // Add a factory that ties the camp together.
    if (!string.IsNullOrEmpty(strFactoryUnit))
    {
      // Make a factory within range of the spawn location
      ObjectDef factoryDef = new ObjectDef(campPrefix + m_CurrentCampIndex + "_FACTORY");
      factoryDef.AddItem(strFactoryUnit, 1);
      factoryDef.SetMinDistance(minFactoryDistance);
      factoryDef.SetMaxDistance(maxFactoryDistance);
      factoryDef.AddToClass(cSpawnerClass);
      if (factoryConstraints != null)
      {
        foreach (var cons in factoryConstraints)
        {
          factoryDef.AddConstraint(cons);
        }
      }

      // The factory is placed between minFactoryDistance and maxFactoryDistance from the given
      // fractional location, subject to the extra constraints.
      factoryDef.PlaceAtLoc(playerID, locX, locZ, 1);

      // find new location of the factory
      GetUnitPosition(factoryDef.GetUnitPlacedOfPlayer(playerID), out nX, out nZ);
      destination = GetTriggerLocationString(nX, nZ);

      // create a new barbarian army for hideout and any barbarians camped there.
      factoryArmyID = CreateArmy(playerID, campPrefix + m_CurrentCampIndex + "_ARMY_SPAWN");
      AddUnitsToArmy(playerID, factoryArmyID, factoryDef.mID);
    }
    else
    {
      // Without a factory, the camp spawns at the given point itself. The fractions are converted
      // to meters because trigger locations are in meters.
      nX = XFractionToMeters(locX);
      nZ = ZFractionToMeters(locZ);
      destination = GetTriggerLocationString(nX, nZ);
    }

    if (!string.IsNullOrEmpty(strCampGrouping))
    {
      UtilsAH_AddGrouping(playerID, strCampGrouping, nX + offsetX, nZ + offsetZ, campPrefix, m_CurrentCampIndex, bRotate);
    }

    if (!string.IsNullOrEmpty(strTargetLoc))
    {
      if (bForceArmy)
      {
        // Need a separate trigger to loop after delay instead of on attack
        loopTrigger = CreateTrigger(campPrefix + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
        TriggerCondition_Timer(nLoopDelay);

        // Build all insurgents into a force that will move onto the player
        TriggerEffect_ArmyMove(playerID, armyID, strTargetLoc, "true");
      }

      // Build all insurgents into a force that will move onto the player
      moveTrigger = CreateTrigger(campPrefix + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
      // This links the move to the loop trigger. loopTrigger stays -1 when bForceArmy is
      // false.
      TriggerEffect_ArmyMove(playerID, armyID, strTargetLoc, "true", loopTrigger);
    }

    // Trigger the deployment
    spawnTrigger = CreateTrigger(campPrefix + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);
    // At intervals of 5 seconds or less, raising the priority keeps each deploy ahead of its
    // follow-up move.
    if (nSpawnInterval <= 5f)
    {
      // If spawns are really frequent, the effects are sometimes delayed and reordered, probably
      // because the unit spawns and effects are on different yields.
      // Making the trigger higher priority (lower number) than other effects makes
      // the spawns work more consistently.
      SetTriggerPriority(4);
    }
    TriggerCondition_Timer(nSpawnInterval);

    // * Only spawn while the factory army is still at the camp
    if (factoryArmyID > -1)
    {
      TriggerCondition_ArmyDistanceToPoint(playerID, factoryArmyID, destination, "<", 10f);
    }

    if (MaintainCount > 0)
    {
      // This version uses "<", so the player stops gaining units at MaintainCount itself. For
      // example, with a count of 5, the fifth unit is the last one deployed.
      TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
    }

    // * Campaign mission related condition request
    if (!string.IsNullOrEmpty(strReqQuestVar))
    {
      TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
    }

    // * Ensure population is never reached anyway
    TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);

    // * Stop spawning barbarians when campaign objective is done
    TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);
    TriggerEffect_ArmyDeploy(playerID, armyID, strDeployUnit, destination, 1, noEvents);

    // * Activate the moving of the army created here, happens after each spawn
    if (moveTrigger > -1)
    {
      TriggerEffect_FireEvent(moveTrigger);
    }

    // * This is when we start, we do this last so we can queue up other triggers
    // even if they have zero delay, they won't activate until this runs
    if (nStartDelay > 0)
    {
      SetTriggerActive(false);
      CreateTrigger(campPrefix + m_CurrentCampIndex + "_TRIGGER_START", true, false);
      TriggerCondition_Timer(nStartDelay);
      TriggerEffect_FireEvent(spawnTrigger);
    }

    m_CurrentCampIndex++;
    return spawnTrigger;
  }

  // Code for GT System Start

  private int _gtCurrentTrackingIndex = 1001;
  private readonly int _gtLevelsPerTier = 5;
  private readonly int _gtMaxPlayerLevel = 40;
  private readonly float[] _gtNuggetHp = new float[] { 150f, 180f, 225f, 450f, 700f };
  private readonly float[] _gtNuggetMeleeDps = new float[] { 0.18f, 0.18f, 0.27f, 0.55f, 0.7f };
  private readonly float[] _gtNuggetRangedDps = new float[] { 0.15f, 0.15f, 0.27f, 0.55f, 0.7f };
  private readonly string _gtPlayerTier = "GT_PlayerTier";
  private readonly int _gtStartingPlayerLevel = 20;

  // Code for GT System End

  private int m_CurrentCampIndex = 1001;
  private int m_CurrentGroupIndex = 1001;
  private int m_CurrentForceCompleteIndex = 1;
  private int m_CurrentObjectIndex = 1;
  private int m_CurrentAreaIndex = 1;
  private int m_MaxPopAllowed = 180;

  private string m_DefaultTerrain = "Greek Inland";

  // Enemy players
  private int m_EnemyPlayerID_2 = 2;
  private int m_EnemyPlayerID_5 = 5;

  private int m_CurrentTriggerIndex = 1001;

  private string m_PopupTextResourceBonus = "{61954}";
  public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();
  public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType, AnimalCollective>();

  Class playerGroupingClass = new Class("player Grouping");
  int m_CurrentCTTriggerIndex = 1001;
  int m_CurrentCHTriggerIndex = 1001;

  // internal stuff
  int m_TechStatusActive = 2; // TECHSTATUS_ACTIVE;
  int m_TechStatusObtainable = 1; // TECHSTATUS_OBTAINABLE;
  int[] m_TechData_Start = new int[]{ 74, 113, 780, 833, 1916,
            1420, 1576, 2364 };
  int[,] m_TechData_Age = new int[,]{ { 0, 1, 2 }, { 110, 111, 112 }, { 773, 774, 775 }, { 830, 831, 832 }, { 1917, 1918, 1919 },
			{ 1483, 1418, 1419 }, { 1573, 1574, 1575 }, { 2365, 2366, 2367 }};
  int[,] m_TechData_ChampionAge = new int[,]{ { 0, 1498, 1179 }, { 110, 111, 112 }, { 1777, 1499, 1181 }, { 1757, 1500, 1180 }, { 1917, 1992, 1993 },
			{ 1483, 1501, 1505 }, { 1744, 1646, 1648 }, { 2365, 2467, 2468 }};
  int[,] m_TechData_DummyAge = new int[,]{ { -1, -1, -1 }, { 442, 443, 444 }, { -1, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 },
			{ 1484, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 }};

  public override void Main()
  {
    UtilsGT_PreInit();
    SetStatusText("", 0.01f);
    // scenarioFile is a constant string that scenario editor injects into the scenario editor auto-generated file as a variable called
    // scenarioFile that points to our scenario file to read map information needed below.
    string scenarioFile = VariableGet("scenarioFile", "");
    // Without a scenario file there is no map to build on, so generation stops before anything is
    // placed.
    if (string.IsNullOrEmpty(scenarioFile))
    {
      SetStatusText("Failed to load. Invalid scenarioFile.", 1.0f);
      return;
    }

    GetTerrain(m_DefaultTerrain);

    // make generator aware of map size and objects
    InitializeFromScenario(scenarioFile);

    // This lets random map know to skip "beautification" of map contents,
    // so the scenario's objects are kept as they are.
    SetSkipBeautify(true);

    Class questTargets = new Class("questTargets");

    new ClassDistanceConstraint("quest target constraint", questTargets, 30f);
    PlaceExternalObjects(questTargets, 0f);

    // GT System Start
    UtilsGT_Init();

    FinishMapVisuals();

    PostInitSetup(questTargets);

    SetStatusText("Done.", 1.0f);
  }

  private void FinishMapVisuals()
  {
  }

  // Other map modifications that need to happen later
  private void PostInitSetup(Class cSpawnerClass)
  {
    // These run immediately and change each quest var from 0 to 2, which pauses its camp from the
    // start. A var holding any other value is left alone.
    FactoryDisabler("W_Stables_1_ISDEAD", 0.0f);
    FactoryDisabler("W_Stables_2_ISDEAD", 0.0f);
    FactoryDisabler("W_Stables_3_ISDEAD", 0.0f);

    FactoryDisabler("E_Range_1_ISDEAD", 0.0f);
    FactoryDisabler("E_Range_2_ISDEAD", 0.0f);
    FactoryDisabler("E_Range_3_ISDEAD", 0.0f);

    FactoryDisabler("M_Stables_1_ISDEAD", 0.0f);
    FactoryDisabler("M_Stables_2_ISDEAD", 0.0f);
    FactoryDisabler("M_Stables_3_ISDEAD", 0.0f);
    FactoryDisabler("M_Stables_4_ISDEAD", 0.0f);

    // These timers bring the camps back in waves, counted in seconds. For example, E_Range_1 and
    // E_Range_2 resume at 220 s and E_Range_3 at 600 s, but only if the var is still 2.
    FactoryEnabler("W_Stables_1_ISDEAD", 480.0f);
    FactoryEnabler("W_Stables_2_ISDEAD", 660.0f);
    FactoryEnabler("W_Stables_3_ISDEAD", 900.0f);

    FactoryEnabler("E_Range_1_ISDEAD", 220.0f);
    FactoryEnabler("E_Range_2_ISDEAD", 220.0f);
    FactoryEnabler("E_Range_3_ISDEAD", 600.0f);

    FactoryEnabler("M_Stables_1_ISDEAD", 420.0f);
    FactoryEnabler("M_Stables_2_ISDEAD", 420.0f);
    FactoryEnabler("M_Stables_3_ISDEAD", 540.0f);
    FactoryEnabler("M_Stables_4_ISDEAD", 720.0f);

    string playerArea = UtilsAH_ConvertAreaToTriggerString("Player1");

    // This cap applies to the archer and Sarissophoroi camps of player 2. The horseman camps below
    // use their own caps of 8, 9 and 12.
    int numOfHorsemen = 5;

    // Metres are turned into fractions here because the camp helper converts them back to metres.
    // With a null factory, the spawn point is this exact spot, for example (254, 82).
    UtilsCA_MakeCampAtLoc(m_EnemyPlayerID_2, null, "Gr_Arc_Toxotai", 1.0f, 60.0f, playerArea, cSpawnerClass,
      XMetersToFraction(254), ZMetersToFraction(82), "E_Range_1_ISDEAD", numOfHorsemen);
    UtilsCA_MakeCampAtLoc(m_EnemyPlayerID_2, null, "Gr_Arc_Toxotai", 1.0f, 60.0f, playerArea, cSpawnerClass,
      XMetersToFraction(253), ZMetersToFraction(78), "E_Range_2_ISDEAD", numOfHorsemen);
    UtilsCA_MakeCampAtLoc(m_EnemyPlayerID_2, null, "Gr_Arc_Peltast", 1.0f, 60.0f, playerArea, cSpawnerClass,
      XMetersToFraction(245), ZMetersToFraction(75), "E_Range_3_ISDEAD", numOfHorsemen);
    
    UtilsCA_MakeCampAtLoc(m_EnemyPlayerID_2, null, "Gr_Cav_Sarissophoroi", 1.0f, 30.0f, playerArea, cSpawnerClass,
      XMetersToFraction(215), ZMetersToFraction(272), "M_Stables_1_ISDEAD", numOfHorsemen);
    UtilsCA_MakeCampAtLoc(m_EnemyPlayerID_2, null, "Gr_Cav_Sarissophoroi", 1.0f, 30.0f, playerArea, cSpawnerClass,
      XMetersToFraction(225), ZMetersToFraction(268), "M_Stables_2_ISDEAD", numOfHorsemen);
    UtilsCA_MakeCampAtLoc(m_EnemyPlayerID_2, null, "Gr_Cav_Sarissophoroi", 1.0f, 30.0f, playerArea, cSpawnerClass,
      XMetersToFraction(224), ZMetersToFraction(253), "M_Stables_3_ISDEAD", numOfHorsemen);
    UtilsCA_MakeCampAtLoc(m_EnemyPlayerID_2, null, "Gr_Cav_Sarissophoroi", 1.0f, 30.0f, playerArea, cSpawnerClass,
      XMetersToFraction(211), ZMetersToFraction(253), "M_Stables_4_ISDEAD", numOfHorsemen);

    // The intervals are staggered at 20, 25 and 30 s, so these camps, once enabled, produce one
    // horseman every 20 to 30 seconds while under their caps.
    UtilsCA_MakeCampAtLoc(m_EnemyPlayerID_5, null, "NPC_ThracianHorseman", 1.0f, 20f, playerArea, cSpawnerClass,
      XMetersToFraction(92), ZMetersToFraction(317), "W_Stables_1_ISDEAD", 8);
    UtilsCA_MakeCampAtLoc(m_EnemyPlayerID_5, null, "NPC_ThracianHorseman", 1.0f, 25f, playerArea, cSpawnerClass,
      XMetersToFraction(87), ZMetersToFraction(313), "W_Stables_2_ISDEAD", 9);
    UtilsCA_MakeCampAtLoc(m_EnemyPlayerID_5, null, "NPC_ThracianHorseman", 1.0f, 30f, playerArea, cSpawnerClass,
      XMetersToFraction(73), ZMetersToFraction(303), "W_Stables_3_ISDEAD", 12);
  }
	
	/// <summary>Creates a trigger to enable a factory once a quest var is set to the proper value.</summary>
	public void FactoryEnabler(string strQV, float nDelay)
	{
		// The index suffix lets the enabler and disabler for the same var exist as separate
		// triggers.
		CreateTrigger("CUSTOM_QV_ENABLE_" + strQV + "_" + m_CurrentTriggerIndex);
		// With a zero delay, the trigger runs immediately instead of waiting on a timer.
		if (nDelay > 0)
		{
			TriggerCondition_Timer(nDelay);
		}
		else
		{
			SetTriggerRunImmediately(true);
		}
		// This fires only while the var is 2, the value the disabler sets, and then returns it to
		// 0 so the camp spawns again.
		TriggerCondition_QuestVarCheck(strQV, "==", 2);
		TriggerEffect_QuestVarSet(strQV, 0);
		m_CurrentTriggerIndex++;
	}
	
	/// <summary>Creates a trigger to disable a factory once a quest var is set to the proper value.</summary>
	public void FactoryDisabler(string strQV, float nDelay)
	{
		CreateTrigger("CUSTOM_QV_DISABLE_" + strQV + "_" + m_CurrentTriggerIndex);
		if (nDelay > 0)
		{
			TriggerCondition_Timer(nDelay);
		}
		else
		{
			SetTriggerRunImmediately(true);
		}
		// This fires only from 0, so running it twice on the same var has no further effect.
		TriggerCondition_QuestVarCheck(strQV, "==", 0);
		TriggerEffect_QuestVarSet(strQV, 2);
    m_CurrentTriggerIndex++;
	}
}
