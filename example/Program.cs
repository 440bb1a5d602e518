// Starts the game in the boot scene and reads commands from standard input until it ends.
// `cleardata` as an argument sets GameState's Cleardata in the boot scene.
using System;
using System.Linq;

Host.Start(args.Contains("cleardata"));
string line;
while ((line = Console.ReadLine()) != null) Host.Do(line);
