// The start: plays the Unity player's part for the three scenes, reading commands from standard input.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GallaDex.TrackAndTrainFramework.Example
{
    public static class Program
    {
        /// <summary>
        /// Needs the data folder of saved tracks and takes an optional track index. It then reads
        /// commands one line at a time until input ends or "quit" is given, and prints the screen
        /// only when asked.
        /// </summary>
        public static void Main(string[] args) {
            if (args.Length < 1) {
                Console.WriteLine("usage: dotnet run --project example -- <data folder> [track index]");
                return;
            }
            // The index defaults to 0. It is handed on only to the single-track play scene.
            UnityPlayer.start(args[0], args.Length > 1 ? int.Parse(args[1]) : 0);
            show();
            string line;
            while ((line = Console.ReadLine()) != null) {
                // The split is limited to two parts, so the rest of the line stays one argument.
                // For example, "frames 50" gives {"frames", "50"}, and an empty line gives {""},
                // which reaches the default case.
                string[] command = line.Trim().Split(' ', 2);
                switch (command[0]) {
                    case "click":
                        // A click already runs one frame after its message, so its effect shows at
                        // the next "show".
                        if (command.Length < 2 || !UnityPlayer.click(command[1])) Console.WriteLine("nothing active of that name");
                        break;
                    case "frames":
                        // With no number, one frame runs; zero or a negative number runs none.
                        // Each frame moves time by a fixed 0.02, so "frames 50" is one second of
                        // play.
                        for (int i = command.Length > 1 ? int.Parse(command[1]) : 1; i > 0; i--) EngineHost.runFrame();
                        break;
                    case "show":
                        show();
                        break;
                    case "quit":
                        return;
                    default:
                        Console.WriteLine("commands: click NAME, frames N, show, quit");
                        break;
                }
            }
        }

        /* what the screen would show */
        private static void show() {
            Console.WriteLine("scene: " + UnityPlayer.currentScene);
            GameObject editorImage = GameObject.Find("TrackEditorImage");
            // The image is reported as shown when Find returns it, and as hidden otherwise.
            if (UnityPlayer.currentScene == "MainMenu") Console.WriteLine("track editor image: " + (editorImage ? "shown" : "hidden"));
            GameObject list = GameObject.Find("ContentCreatedassetDataRoot");
            // The list root exists only in the track-choice scene. A child without Text is the
            // no-data item, whose picture is an Image.
            for (int i = 0; list && i < list.transform.childCount; i++) {
                Transform item = list.transform.GetChild(i);
                Text text = item.GetComponentInChildren<Text>();
                RawImage picture = item.GetComponentInChildren<RawImage>();
                Console.WriteLine(text ? "track: " + text.text + ", picture " + picture.texture.width + "x" + picture.texture.height : "track: none saved");
            }
            // Tiles are listed only while the station panel camera is found, and tiles that hold
            // no part sprite are skipped.
            if (GameObject.Find("CameraStationPanel")) {
                foreach (BBOnCreateBaseController tile in UnityEngine.Object.FindObjectsOfType<BBOnCreateBaseController>()) {
                    Sprite part = tile.GetComponent<SpriteRenderer>().sprite;
                    if (part == null) continue;
                    SpriteRenderer marker = tile.transform.Find("New Sprite").GetComponent<SpriteRenderer>();
                    SpriteRenderer arrow = tile.transform.Find("New Sprite (1)").GetComponent<SpriteRenderer>();
                    // The arrow's up axis picks one of four words. For example, a rotation of 90
                    // degrees about z turns up into (-1, 0, 0), so "left".
                    Vector3 pointing = arrow.transform.rotation * Vector3.up;
                    // Only an exact Color.red is called red; any other colour prints as yellow.
                    Console.WriteLine("tile " + tile.name + ": " + part.name
                        + (marker.enabled ? ", marker " + (marker.color.Equals(Color.red) ? "red" : "yellow") : "")
                        + (arrow.enabled ? ", arrow " + (pointing.y > 0.5f ? "up" : pointing.y < -0.5f ? "down" : pointing.x > 0.5f ? "right" : "left") : ""));
                }
            }
            // The locomotive is tagged Player too, but it has a walker, so it is left to the loop
            // below.
            foreach (GameObject vehicle in GameObject.FindGameObjectsWithTag("Player")) {
                if (!vehicle.GetComponent<SplineWalker>()) Console.WriteLine("vehicle " + vehicle.name + " at " + vehicle.transform.position);
            }
            foreach (SplineWalker walker in UnityEngine.Object.FindObjectsOfType<SplineWalker>()) {
                // Only a walker with a sound controller, such as the locomotive prefab's, reports
                // its sound.
                Console.WriteLine("vehicle " + walker.name + " at " + walker.transform.position + ", speed " + walker.speed
                    + (walker.soundController ? ", sound " + (walker.soundController.backgroundSound.isPlaying ? "on" : "off") : ""));
            }
            foreach (SmoothFollow follow in UnityEngine.Object.FindObjectsOfType<SmoothFollow>()) {
                Console.WriteLine("camera on " + (follow.target ? follow.target.name : "nothing") + " at " + follow.transform.position);
            }
        }
    }
}
