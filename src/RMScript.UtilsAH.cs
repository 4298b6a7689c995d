public partial class RMScript
{
  // UtilsAH aka Area Helpers for random maps.

  // Returns the trigger location of the centre of the scenario's area of that name, or null when
  // the scenario has no such area.
  private string UtilsAH_ConvertAreaToTriggerString(string strAreaName)
  {
    Area area = GetScenarioArea(strAreaName);
    if (area == null)
    {
      return null;
    }
    return GetTriggerLocationString(area.mCenterX, area.mCenterZ);
  }

  // Places a grouping for the player at (x, z) in metres, named after the camp it belongs to.
  private void UtilsAH_AddGrouping(int playerID, string strGrouping, float x, float z, string prefix, int index, bool bRotate)
  {
    ObjectDef groupingDef = new ObjectDef(prefix + index + "_GROUPING");
    groupingDef.AddItem(strGrouping, 1);
    // Only when asked is the grouping turned to a random heading.
    groupingDef.SetRandomHeading(bRotate);
    groupingDef.PlaceAtLoc(playerID, XMetersToFraction(x), ZMetersToFraction(z), 1);
  }
}
