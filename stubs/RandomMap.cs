// Stand-in for the game engine's random-map API: only the members that the map script calls.
// It does not rebuild the engine. It keeps a record of what the script asked for (triggers,
// armies, placed objects, status text) so that a run can be read and tested.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public abstract class RandomMap
{
  // The host builds one map at a time; ObjectDef records its placements on this one.
  public static RandomMap Current;

  public string mStatusText = "";
  public List<Trigger> mTriggers = new List<Trigger>();
  public List<Army> mArmies = new List<Army>();
  public List<PlacedObject> mObjects = new List<PlacedObject>();

  private Dictionary<string, string> m_Variables = new Dictionary<string, string>();
  private Dictionary<string, Area> m_Areas = new Dictionary<string, Area>();
  private float m_SizeX = 1f;
  private float m_SizeZ = 1f;
  private Trigger m_CurrentTrigger;

  protected RandomMap()
  {
    Current = this;
  }

  public abstract void Main();

  // The host sets the variables that the script reads.
  public void VariableSet(string strName, string strValue)
  {
    m_Variables[strName] = strValue;
  }

  public string VariableGet(string strName, string strDefault)
  {
    string value;
    return m_Variables.TryGetValue(strName, out value) ? value : strDefault;
  }

  // The stand-in's scenario format, one entry a line:
  //   size <x metres> <z metres>
  //   area <name> <x metres> <z metres>   (the centre of a named area)
  public void InitializeFromScenario(string strFile)
  {
    foreach (string line in File.ReadAllLines(strFile))
    {
      string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
      if (parts.Length == 3 && parts[0] == "size")
      {
        m_SizeX = Number(parts[1]);
        m_SizeZ = Number(parts[2]);
      }
      else if (parts.Length == 4 && parts[0] == "area")
      {
        m_Areas[parts[1]] = new Area(parts[1], Number(parts[2]), Number(parts[3]));
      }
    }
  }

  public Area GetScenarioArea(string strName)
  {
    Area area;
    return m_Areas.TryGetValue(strName, out area) ? area : null;
  }

  public void SetSkipBeautify(bool bSkip)
  {
  }

  // The plain scenario has no objects of its own to place.
  public void PlaceExternalObjects(Class cClass, float nDistance)
  {
  }

  public void SetStatusText(string strText, float nProgress)
  {
    mStatusText = strText;
  }

  public float XFractionToMeters(float nFraction) { return nFraction * m_SizeX; }
  public float ZFractionToMeters(float nFraction) { return nFraction * m_SizeZ; }
  public float XMetersToFraction(float nMeters) { return nMeters / m_SizeX; }
  public float ZMetersToFraction(float nMeters) { return nMeters / m_SizeZ; }

  public int CreateArmy(int playerID, string strName)
  {
    mArmies.Add(new Army { mID = mArmies.Count, mPlayerID = playerID, mName = strName });
    return mArmies.Count - 1;
  }

  public void AddUnitsToArmy(int playerID, int armyID, int objectDefID)
  {
    mArmies[armyID].mObjectDefIDs.Add(objectDefID);
  }

  // Unit IDs are indices into mObjects.
  public void GetUnitPosition(int unitID, out float x, out float z)
  {
    x = mObjects[unitID].mX;
    z = mObjects[unitID].mZ;
  }

  public string GetTriggerLocationString(float x, float z)
  {
    return Text(x) + ",0," + Text(z);
  }

  public int CreateTrigger(string strName)
  {
    return CreateTrigger(strName, true, false, false);
  }

  public int CreateTrigger(string strName, bool bActive, bool bRunImmediately)
  {
    return CreateTrigger(strName, bActive, bRunImmediately, false);
  }

  public int CreateTrigger(string strName, bool bActive, bool bRunImmediately, bool bLoop)
  {
    m_CurrentTrigger = new Trigger { mID = mTriggers.Count, mName = strName, mActive = bActive, mRunImmediately = bRunImmediately, mLoop = bLoop };
    mTriggers.Add(m_CurrentTrigger);
    return m_CurrentTrigger.mID;
  }

  public void SetTriggerActive(bool bActive) { m_CurrentTrigger.mActive = bActive; }
  public void SetTriggerPriority(int nPriority) { m_CurrentTrigger.mPriority = nPriority; }
  public void SetTriggerRunImmediately(bool bRun) { m_CurrentTrigger.mRunImmediately = bRun; }

  public void TriggerCondition_Timer(float nSeconds) { Condition("Timer", nSeconds); }
  public void TriggerCondition_QuestVarCheck(string strVar, string strOp, int nValue) { Condition("QuestVarCheck", strVar, strOp, nValue); }
  public void TriggerCondition_PlayerPopulation(int playerID, string strOp, int nValue) { Condition("PlayerPopulation", playerID, strOp, nValue); }
  public void TriggerCondition_PlayerUnitCount(int playerID, string strUnit, string strOp, int nValue) { Condition("PlayerUnitCount", playerID, strUnit, strOp, nValue); }
  public void TriggerCondition_ArmyDistanceToPoint(int playerID, int armyID, string strLoc, string strOp, float nDistance) { Condition("ArmyDistanceToPoint", playerID, armyID, strLoc, strOp, nDistance); }

  public void TriggerEffect_ArmyMove(int playerID, int armyID, string strLoc, string strRun) { Effect("ArmyMove", playerID, armyID, strLoc, strRun); }
  public void TriggerEffect_ArmyMove(int playerID, int armyID, string strLoc, string strRun, int linkedTriggerID) { Effect("ArmyMove", playerID, armyID, strLoc, strRun, linkedTriggerID); }
  public void TriggerEffect_ArmyDeploy(int playerID, int armyID, string strUnit, string strLoc, int nCount, string strNoEvents) { Effect("ArmyDeploy", playerID, armyID, strUnit, strLoc, nCount, strNoEvents); }
  public void TriggerEffect_FireEvent(int triggerID) { Effect("FireEvent", triggerID); }
  public void TriggerEffect_QuestVarSet(string strVar, int nValue) { Effect("QuestVarSet", strVar, nValue); }
  public void TriggerEffect_SetNuggetStats(float nHitpoints, float nMeleeDps, float nRangedDps) { Effect("SetNuggetStats", nHitpoints, nMeleeDps, nRangedDps); }

  private void Condition(params object[] args) { m_CurrentTrigger.mConditions.Add(Line(args)); }
  private void Effect(params object[] args) { m_CurrentTrigger.mEffects.Add(Line(args)); }

  private static string Line(object[] args)
  {
    return string.Join(" ", Array.ConvertAll(args, a => a is float ? Text((float)a) : Convert.ToString(a, CultureInfo.InvariantCulture)));
  }

  private static string Text(float nValue)
  {
    return nValue.ToString("0.##", CultureInfo.InvariantCulture);
  }

  private static float Number(string strValue)
  {
    return float.Parse(strValue, CultureInfo.InvariantCulture);
  }
}

public class Trigger
{
  public int mID;
  public string mName;
  public bool mActive;
  public bool mRunImmediately;
  public bool mLoop;
  // The stand-in's default; a lower number runs first.
  public int mPriority = 5;
  public List<string> mConditions = new List<string>();
  public List<string> mEffects = new List<string>();

  public override string ToString()
  {
    string text = "trigger " + mID + " " + mName + (mActive ? " active" : " off") + (mRunImmediately ? " immediate" : "") + (mLoop ? " loop" : "") + " priority " + mPriority;
    foreach (string condition in mConditions) text += "\n  if " + condition;
    foreach (string effect in mEffects) text += "\n  do " + effect;
    return text;
  }
}

public class Army
{
  public int mID;
  public int mPlayerID;
  public string mName;
  public List<int> mObjectDefIDs = new List<int>();
}

public class PlacedObject
{
  public string mName;
  public string mUnit;
  public int mPlayerID;
  public float mX;
  public float mZ;
  public bool mRandomHeading;
  public List<string> mConstraints = new List<string>();
}
