// Plays the Unity host's part for the model viewer: builds the scene, steps frames and presses
// the buttons given as arguments (a category: Fruit, Animal, Animal2, Vegtables, Vehecle; next;
// previous), printing after each what the screen holds.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string server = Environment.GetEnvironmentVariable("ARCARD_SERVER");
        if (!string.IsNullOrEmpty(server))
        {
            Config.LOGINPATH = server.TrimEnd('/') + "/";
            Config.WEB_URL = Config.LOGINPATH + "UpLoad/UnityUpload.php";
            Config.IMAGEPATH = Config.LOGINPATH + "UpLoad/";
        }
        ModelViewerScene scene = ModelViewerScene.Build();
        Show(scene, "start");
        foreach (string button in args)
        {
            TrackObjectType type;
            if (button == "next") scene.manage.next();
            else if (button == "previous") scene.manage.previous();
            else if (Enum.TryParse(button, true, out type)) scene.manage.SetViewType(type);
            else
            {
                Console.Error.WriteLine("unknown button " + button + " (use a category, next or previous)");
                return 2;
            }
            Show(scene, button);
        }
        return 0;
    }

    static void Show(ModelViewerScene scene, string button)
    {
        bool playing = scene.WaitForNarration();
        Console.WriteLine("== " + button + ": label \"" + scene.label.text + "\", description \"" + scene.description.text
            + "\", model " + scene.Model() + ", narration " + (playing ? scene.narration.clip.name : "none"));
    }
}
