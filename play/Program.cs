using System;
using UnityEngine;

// Reads commands from standard input, one a line, and prints the screen after each.
Host.Boot();
Console.WriteLine(Host.Screen());
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(Host.Command(line));
}
