using System;
using System.IO;

// The start: the scene is built, then each typed line is a command; the save file is kept in a
// folder (the first argument, or ./save) that survives between runs. "offline" after it launches the
// device without network, until the command "online".
var saveFolder = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
Directory.CreateDirectory(saveFolder);
Console.WriteLine(Commands.Launch(saveFolder, !(args.Length > 1 && args[1] == "offline")));

string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim() != "") Console.WriteLine(Commands.Do(line));
}
