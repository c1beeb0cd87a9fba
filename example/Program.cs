using System;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part: registers the scene as build index 0, loads it and runs the
/// frame loop from the commands typed on standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Player.Register(0, MainScene.Build);
        Player.Start(0);
        Player.Run(Console.In);
    }
}
