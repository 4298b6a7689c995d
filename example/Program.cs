// The host's part of the game's random-map engine: sets the variables, builds the map and shows
// what the script asked for.
using System;

RMScript script = new RMScript();
if (args.Length > 0)
{
  script.VariableSet("scenarioFile", args[0]);
}
if (args.Length > 1)
{
  script.VariableSet("playerLevel", args[1]);
}
script.Main();
Console.WriteLine(script.mStatusText);
foreach (Trigger trigger in script.mTriggers)
{
  Console.WriteLine(trigger);
}
