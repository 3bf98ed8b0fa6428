// The start: plays the engine's part. It builds the scene, runs its first frame, so that
// MainEntry.Start runs as the engine would run it, then reads typed commands until end of input or
// until the game quits.
using System;
using UnityEngine;

Scene.Build();
Host.Step(Commands.Frame);
string line;
while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
    Commands.Execute(line);
