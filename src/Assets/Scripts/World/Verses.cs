/*
 * Stores each verse as a folder under a Verses directory beside the game's data folder, holding a
 * verse.json with its name and seed. CreateVerse validates the seed, refuses a name whose folder
 * already exists, creates the folder and writes the file through SaveVerse. LoadVerse reads the
 * file back and returns null if it is missing.
 */
using System;
using System.IO;
using UnityEngine;

/*
Verses/
  VerseName/
    verse.json
*/

[Serializable]
public class VerseData
{
    public string verseName;
    public int[] seed;
}

public static class Verses
{
    public static string VersesRootPath
    {
        get
        {
            // Application.dataPath is the Assets folder in the editor and the data folder in a
            // player build, so Verses ends up in the project or game folder.
            string gameDataPath = Application.dataPath;

            string gameFolder = Path.GetFullPath(Path.Combine(gameDataPath, ".."));

            return Path.Combine(gameFolder, "Verses");
        }
    }

    public static VerseData CreateVerse(string verseName, int[] seed)
    {
        // Runs before the seed check, so the root folder is created even when the seed is
        // rejected.
        EnsureRootExists();

        if (seed == null || seed.Length != 4)
        {
            Debug.LogError("Verse seed must contain exactly 4 numbers.");
            return null;
        }

        string versePath = Path.Combine(VersesRootPath, verseName);

        if (Directory.Exists(versePath))
        {
            Debug.LogError("Verse '" + verseName + "' already exists!");
            return null;
        }

        // Create Verse Folder
        Directory.CreateDirectory(versePath);

        // The seed is stored as a copy, so later changes to the caller's array do not alter the
        // saved data.
        VerseData data = new()
        {
            verseName = verseName,
            seed = (int[])seed.Clone()
        };

        SaveVerse(data);

        Debug.Log(
            "Created Verse '" + verseName +
            "' with seed [" + string.Join(", ", seed) + "]"
        );

        return data;
    }

    public static void SaveVerse(VerseData data)
    {
        string versePath = Path.Combine(VersesRootPath, data.verseName);

        string jsonPath = Path.Combine(versePath, "verse.json");

        string json = JsonUtility.ToJson(data, true);

        // Overwrites any existing file; the verse folder must already exist.
        File.WriteAllText(jsonPath, json);
    }

    public static VerseData LoadVerse(string verseName)
    {
        string jsonPath = Path.Combine(
            VersesRootPath,
            verseName,
            "verse.json"
        );

        if (!File.Exists(jsonPath))
        {
            Debug.LogError("Verse '" + verseName + "' not found!");
            return null;
        }

        string json = File.ReadAllText(jsonPath);

        return JsonUtility.FromJson<VerseData>(json);
    }

    private static void EnsureRootExists()
    {
        if (!Directory.Exists(VersesRootPath))
        {
            Directory.CreateDirectory(VersesRootPath);
        }
    }
}
