/*
 * Runs the game without the engine's own player loop. Start fixes the culture and screen size,
 * adds the Client object and runs one frame so that Client's Start builds the first view. Main
 * then passes each line of standard input to Run until input ends. Run splits a line into a
 * command and an argument and takes one of four paths: it advances frames, sets the map scroll,
 * prints the UI tree, or sends pointer events to the object found at the argument's path under the
 * UI layer.
 */
#region

using System;
using System.Globalization;
using Game.Core;
using Game.Manager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#endregion

namespace Example
{
  /// <summary>
  /// Plays the Unity player's part: starts the game as its first scene would, then runs the commands
  /// of the README, one a line, from standard input.
  /// </summary>
  public static class Commands
  {
    private const float Frame = 1f / 60f;

    public static void Main(string[] args) {
      // Both width and height must be given; with zero or one argument the size stays 1920 by
      // 1080.
      Start(args.Length > 1 ? int.Parse(args[0]) : 1920, args.Length > 1 ? int.Parse(args[1]) : 1080);
      string line;
      while ((line = Console.ReadLine()) != null) {
        Run(line);
      }
    }

    public static void Start(int width, int height) {
      // Makes float.Parse in Run and ToString in Print use '.' as the decimal point, whatever the
      // machine's locale is.
      CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
      Screen.SetResolution(width, height, true);
      new GameObject("Client").AddComponent<Client>();
      // Client's Awake ran inside AddComponent, and its Start waits for this frame, so the views
      // exist before the first command is read.
      Player.RunFrame(Frame);
    }

    public static void Run(string line) {
      // Splits into at most two parts, so the argument may contain spaces. An empty line gives the
      // command "" and the reply "error: no command ".
      string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
      string command = words.Length > 0 ? words[0] : "";
      string arg = words.Length > 1 ? words[1] : "";
      Transform ui = UIManager.Instance.uiLayer;
      // The lookup runs for every command. For "wait 1.5" it searches for a child named "1.5",
      // finds nothing, and the result goes unused.
      Transform target = ui.Find(arg);
      if (command == "wait") {
        // Seconds are rounded to whole 1/60 frames: wait 1.5 runs 90 frames, wait 0.01 runs 1 (0.6
        // rounds up), and wait 0.005 runs none.
        for (int i = (int)Math.Round(float.Parse(arg) / Frame); i > 0; i--) {
          Player.RunFrame(Frame);
        }
      }
      else if (command == "scroll") {
        // The path is fixed to the map's scroll rect, and the argument is the position, not an
        // object path; values outside 0 to 1 are passed on as given.
        ui.Find("MapView/ScrollArea").GetComponent<ScrollRect>().horizontalNormalizedPosition = float.Parse(arg);
      }
      else if (command == "print") {
        Print(ui, "");
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
      }
      else if (command != "down" && command != "up" && command != "exit" && command != "click") {
        Console.WriteLine("error: no command " + command);
      }
      else if (target == null) {
        Console.WriteLine("error: no object " + arg);
      }
      else {
        Send(command, target.gameObject);
      }
    }

    /// <summary>Hands one pointer event, or a tap's down, up and click, to the object's handlers.</summary>
    private static void Send(string command, GameObject go) {
      PointerEventData data = new PointerEventData();
      bool isTap = command == "click";
      // A click sends down, up and then click in that order, as a tap does; exit is only sent by
      // its own command.
      if (command == "down" || isTap) Send<IPointerDownHandler>(go, handler => handler.OnPointerDown(data));
      if (command == "up" || isTap) Send<IPointerUpHandler>(go, handler => handler.OnPointerUp(data));
      if (command == "exit") Send<IPointerExitHandler>(go, handler => handler.OnPointerExit(data));
      if (isTap) Send<IPointerClickHandler>(go, handler => handler.OnPointerClick(data));
    }

    private static void Send<T>(GameObject go, Action<T> call) {
      // Every component that implements T gets the call, so several handlers on one object each
      // receive the event.
      foreach (T handler in go.GetComponents<T>()) call(handler);
    }

    /// <summary>
    /// Depth first, each level indented two more spaces, one line per object. For example "Sun on
    /// scale 1 z 10", with colour and fill added for an Image and x added for a ScrollRect.
    /// </summary>
    private static void Print(Transform parent, string indent) {
      for (int i = 0; i < parent.childCount; i++) {
        Transform child = parent.GetChild(i);
        // activeSelf reads only the object's own flag, so a child under an inactive parent still
        // prints "on".
        string line = indent + child.name + (child.gameObject.activeSelf ? " on" : " off") + " scale " +
          child.localScale.x.ToString("0.###") + " z " + child.eulerAngles.z.ToString("0.#");
        Image image = child.GetComponent<Image>();
        if (image != null) {
          line += " colour " + image.color + " fill " + image.fillAmount.ToString("0.###");
        }
        ScrollRect scrollRect = child.GetComponent<ScrollRect>();
        if (scrollRect != null) {
          line += " x " + scrollRect.horizontalNormalizedPosition.ToString("0.###");
        }
        Console.WriteLine(line);
        Print(child, indent + "  ");
      }
    }
  }
}
