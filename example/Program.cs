using System;
using System.Globalization;
using RavingBots.MultiInput.UnityMouse;
using UnityEngine;

/// <summary>
/// The start: loads the game's objects on the engine stand-in and plays one round, handing in what
/// the mice and the physics would. The game's own log lines and the host's steps are printed with
/// the game time.
/// </summary>
public static class Program
{
    static void Say(string step)
    {
        Console.WriteLine("[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "] host: " + step);
    }

    public static int Main()
    {
        var scene = GameScene.Build();
        scene.Activate();
        Say("two mice connected");
        Engine.RunSeconds(1);
        Say("splash alpha " + scene.cameraController.splashCanvasGroup.alpha.ToString("0.00", CultureInfo.InvariantCulture));
        Engine.RunSeconds(8);
        Say("splash alpha " + scene.cameraController.splashCanvasGroup.alpha.ToString("0.00", CultureInfo.InvariantCulture) + ", scene shown");

        for (int mouse = 0; mouse < 2; mouse++)
        {
            Say("player " + (mouse + 1) + " clicks, holds both buttons and scrolls");
            scene.PlayTutorial(mouse);
            Say("tutorial " + mouse + ": " + scene.tutorials[mouse].GetCurrentState());
        }
        Engine.RunSeconds(1.2f + (float)scene.intro.duration);
        Say("round running: " + scene.game.gameStarted);

        Say("player 1 holds both buttons: tongue out");
        InputMouse.SetButtons(0, true, true);
        foreach (var spot in scene.spots)
        {
            Say("tongue at " + spot.name + (spot.isBad ? " (bad)" : "") + ": trigger contacts");
            scene.Lick(spot);
            Say("score " + scene.game.score + (scene.tongueController.electric ? ", tongue zapped" : ""));
        }
        InputMouse.SetButtons(0, false, false);
        Say("player 1 lets go");

        for (int i = 0; i < 4000 && scene.game.gameStarted; i++) Engine.Run(1);
        Say("camera log: " + scene.cameraController.logText.text);
        Say("tutorial 0: " + scene.tutorials[0].GetCurrentState());
        return scene.game.gameStarted ? 1 : 0;
    }
}
