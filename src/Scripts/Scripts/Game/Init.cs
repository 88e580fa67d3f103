/*
 * Reads the process command line at startup. Without "-launcher" the game quits. With both
 * "-launcher" and "-modded" it creates a ModLoader object that is kept across scene loads.
 * Otherwise it adds a different component to a new object that is not kept across loads.
 */
using System;
using StarseekerStuff; // This is for the other mod idk
using UnityEngine;

public class Init : MonoBehaviour
{
    private void Awake()
    {
        string[] args = Environment.GetCommandLineArgs();
        bool hasLauncherArg = false;
        bool hasModdedArg = false;
        
        foreach (string arg in args)
        {
            if (arg == "-launcher") hasLauncherArg = true;
            if (arg == "-modded") hasModdedArg = true;
        }

        if (!hasLauncherArg)
        {
            Debug.LogWarning("Missing -launcher argument. Exiting game...");
            Application.Quit();
            // The return skips the rest of Awake, since Application.Quit does not end the frame at
            // once and does nothing in the editor.
            return;
        }
        
        if (hasModdedArg && hasLauncherArg)
        {
            GameObject loaderObj = new GameObject("ModLoader");
            
            loaderObj.AddComponent<ModLoader>(); // This is for the other mod idk
            
            DontDestroyOnLoad(loaderObj);
        }
        else
        {
            new GameObject("FuckTarvok").AddComponent<DankIsGay>();
        }
    }
}
