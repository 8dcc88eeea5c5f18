using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh scene, as the start builds it, with cleared PlayerPrefs.
/// </summary>
public abstract class SceneTest {
    protected Scene scene;

    protected SceneTest() {
        PlayerPrefs.DeleteAll();
        Advertisement.notReady.Clear();
        NewScene();
    }

    // A new run of the game: the old scene is gone, PlayerPrefs stay.
    protected void NewScene() {
        Engine.Clear();
        scene = new Scene();
    }

    protected float Angle => scene.game.targetMotion.eulerAngles.z;
    protected float Height => scene.game.targetMotion.position.y;

    // Turns the block to 0°, drops it and waits for the next block.
    protected void Fit() {
        while (Angle != 0) scene.Tap("rotation");
        scene.Tap("speed");
        scene.Wait(1.5f);
    }

    protected void Miss() {
        if (Angle == 0) scene.Tap("rotation");
        scene.Tap("speed");
        scene.Wait(1.5f);
    }

    protected static string Printed(Action action) {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try {
            action();
        } finally {
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
