// Starts the game at the Splash scene, then plays the lines typed on stdin (see README).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Install();
SceneManager.LoadScene("Splash");
Host.Step(Player.Frame);
string line;
while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
{
    try
    {
        Player.Run(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("cannot do that: " + e.Message);
    }
}
