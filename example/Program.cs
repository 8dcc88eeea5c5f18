// The start: the engine's part in a console. Builds the scene and runs it; each typed line taps
// the button it names, or runs "wait SECONDS" of frames, and then what is on screen is printed.
using System;
using System.Globalization;

Scene scene = new Scene();
Console.WriteLine(scene);
string line;
while ((line = Console.ReadLine()) != null) {
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
        scene.Wait(seconds);
    } else if (!scene.Tap(words[0])) {
        Console.WriteLine($"{words[0]}: no such button on screen");
    }
    Console.WriteLine(scene);
}
