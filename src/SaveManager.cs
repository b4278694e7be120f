/*
 * Keeps one flag in memory and writes it to save.txt under persistentDataPath, as "True" or
 * "False", on every set. The constructor reads it back, and a missing file means false.
 * ClearArchive deletes the file and resets the flag without writing a new file.
 */
#region

using System.IO;
using Game.Core;
using UnityEngine;

#endregion

namespace Game.Manager
{
  /// <summary>The saved progress: a file holding the lamp's state, True or False.</summary>
  public class SaveManager : Singleton<SaveManager>
  {
    private readonly string path = Path.Combine(Application.persistentDataPath, "save.txt");
    private bool isMapViewLampOpen;

    public SaveManager() {
      // Text that is not a bool makes bool.Parse throw, so the first read of Instance fails.
      isMapViewLampOpen = File.Exists(path) && bool.Parse(File.ReadAllText(path));
    }

    public bool IsMapViewLampOpen {
      get { return isMapViewLampOpen; }
      set {
        isMapViewLampOpen = value;
        // Needed because the first save can happen before the folder exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(path, value.ToString());
      }
    }

    public void ClearArchive() {
      File.Delete(path);
      isMapViewLampOpen = false;
    }
  }
}
