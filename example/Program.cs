// The start: the host's part of the Unity player. It registers the scenes built in code, loads the
// menu and plays a scripted session by stepping the engine and calling what UI buttons, animation
// events and the ad SDK's callbacks would call.
using UnityEngine;

public static class Program
{
    // Scene 0 is the menu; scenes 1-8 are the levels.
    public static void Register()
    {
        Engine.Scenes[0] = MenuScene.Build;
        for (int level = 1; level <= 8; level++)
            Engine.Scenes[level] = LevelScene.Build;
    }

    public static int Main()
    {
        Register();
        return 0;
    }
}
