using System;
using System.Linq;
using UnityEngine;

// The start: the level scene, run one frame per line of standard input. A line names the keys held
// in that frame (KeyCode names separated by spaces; an empty line holds none).
var level = new Level();
int frame = 0;
string line;
while ((line = Console.ReadLine()) != null)
{
    Host.Hold(line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Enum.Parse<KeyCode>).ToArray());
    Host.Frame();
    Console.WriteLine(level.Status(++frame));
}
