using System;

public partial class RMScript
{
  // GT System: scales the guardians (nuggets) to the player's tier.

  // The player's tier, from 0 to the last tier of the nugget tables.
  private int _gtTier = 0;

  // Works out the player's tier from the level the host gives in the variable playerLevel.
  private void UtilsGT_PreInit()
  {
    int playerLevel;
    // A missing level, or one that is not a number, counts as the starting level.
    if (!int.TryParse(VariableGet("playerLevel", ""), out playerLevel))
    {
      playerLevel = _gtStartingPlayerLevel;
    }
    playerLevel = Math.Min(playerLevel, _gtMaxPlayerLevel);
    _gtTier = Math.Max(0, Math.Min((playerLevel - _gtStartingPlayerLevel) / _gtLevelsPerTier, _gtNuggetHp.Length - 1));
  }

  // At game start, sets the tier quest var and gives the nuggets that tier's stats.
  private void UtilsGT_Init()
  {
    CreateTrigger("UtilsGT_TIER_" + _gtCurrentTrackingIndex, true, true);
    _gtCurrentTrackingIndex++;
    TriggerEffect_QuestVarSet(_gtPlayerTier, _gtTier);
    TriggerEffect_SetNuggetStats(_gtNuggetHp[_gtTier], _gtNuggetMeleeDps[_gtTier], _gtNuggetRangedDps[_gtTier]);
  }
}
