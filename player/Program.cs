/*
 * The start: does the host's part of a Unity player and no more. It tells the engine stand-in
 * which objects scene 0 (start-up and login) and scene 1 (the hall) hold, loads scene 0, then
 * hands over to the frame loop, which reads typed commands from stdin (see README).
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Engine.RegisterScene(0, "Scenes/0");
        Engine.RegisterScene(1, "Scenes/1");
        SceneManager.LoadScene(0);
        Engine.Run(Console.In, Console.Out);
    }
}
