/*
 * Gives every test class one temp folder per process as Application.persistentDataPath. Before
 * each test it deletes that folder's files, keeping any ending in PlayerPrefs.txt, then resets the
 * game singleton and Host.
 */
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts with an empty persistent folder, no game and an empty scene.
public abstract class GameTest
{
    protected static readonly string folder = Path.Combine(Path.GetTempPath(), "railgame-tests-" + Environment.ProcessId);

    protected GameTest()
    {
        Application.persistentDataPath = folder;
        if (Directory.Exists(folder))
        {
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                if (!file.EndsWith("PlayerPrefs.txt")) File.Delete(file);
            }
        }
        Directory.CreateDirectory(folder);
        GameStateSingleton.reset();
        Host.Clear();
    }
}
