/*
 * Drives the map view through Commands, as the example does, and checks the result through the UI
 * tree, the active scene, the save flag and the console text. The constructor sends console output
 * to a StringWriter so audio lines can be asserted, detaches every child of the shared UI layer
 * and starts the game again. UIManager and SaveManager are process-wide singletons, and the save
 * file stays on disk, so their state carries over from one test to the next.
 */
#region

using System;
using System.IO;
using BasicScript.Component;
using Example;
using Game.Main.View;
using Game.Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

#endregion

namespace Tests
{
  /// <summary>Each test starts the game as the example does, on a cleared UI layer.</summary>
  public class MapViewTests
  {
    private static readonly Transform ui = UIManager.Instance.uiLayer;
    /// <summary>
    /// xUnit builds a new class instance for each test, so each test reads only its own output.
    /// </summary>
    private readonly StringWriter audio = new StringWriter();

    public MapViewTests() {
      Console.SetOut(audio);
      while (ui.childCount > 0) {
        // Detached objects are out of reach of Find, but their behaviours stay registered with
        // Player and still get Update.
        ui.GetChild(0).SetParent(null);
      }
      // Each start adds a new Client, whose Start puts a new map view under the now-empty layer at
      // child 0.
      Commands.Start(1920, 1080);
    }

    private static Transform Find(string path) {
      return ui.Find("MapView/" + path);
    }

    [Fact]
    public void OpensTheMapWithEveryButtonWiredAndTheMusicLooping() {
      // BtnLight sits inside the scroll area, unlike the other buttons.
      foreach (string button in new[] { "BtnA", "BtnB", "BtnC", "BtnD", "BtnE", "BtnF", "BtnPurchase", "BtnReset",
        "ScrollArea/BtnLight" }) {
        Assert.NotNull(Find(button).GetComponent<UIEventSystem>());
      }
      Assert.Contains("audio: play music_main_scene loop", audio.ToString());
    }

    [Fact]
    public void SceneButtonsLoadTheSceneOfTheirName() {
      // A click sends down, up and click; the test expects BtnC to load SCENE_3 and BtnF to load
      // SCENE_6.
      Commands.Run("click MapView/BtnC");
      Assert.Equal("SCENE_3", SceneManager.GetActiveScene().name);
      Assert.Contains("audio: play sound_btn_1", audio.ToString());
      Commands.Run("click MapView/BtnF");
      Assert.Equal("SCENE_6", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PurchaseButtonZoomsWhilePressedAndOpensThePurchaseViewOnClick() {
      Commands.Run("down MapView/BtnPurchase");
      // Down enlarges the button to 1.25; the asserts below expect both exit and up to return it
      // to 1.
      Assert.Equal(1.25f, Find("BtnPurchase").localScale.x);
      Assert.Contains("audio: play sound_btn_1", audio.ToString());
      Commands.Run("exit MapView/BtnPurchase");
      Assert.Equal(1f, Find("BtnPurchase").localScale.x);
      Commands.Run("down MapView/BtnPurchase");
      Commands.Run("up MapView/BtnPurchase");
      Assert.Equal(1f, Find("BtnPurchase").localScale.x);
      Commands.Run("click MapView/BtnPurchase");
      Assert.True(ui.Find("PurchaseView").gameObject.activeSelf);
    }

    [Fact]
    public void HoldingResetWipesTheSaveFlashesAndRewinds() {
      SaveManager.Instance.IsMapViewLampOpen = true;
      Commands.Run("down MapView/BtnReset");
      // 1.5 s is 90 frames. By then the hold is expected to have wiped the save and shown the
      // mask; 150 more frames should hide the mask, empty the fill and restore the scale.
      Commands.Run("wait 1.5");
      Assert.True(Find("Mask").gameObject.activeSelf);
      Assert.False(SaveManager.Instance.IsMapViewLampOpen);
      Commands.Run("wait 2.5");
      Assert.False(Find("Mask").gameObject.activeSelf);
      Assert.Equal(0f, Find("BtnReset/FillBG").GetComponent<Image>().fillAmount);
      Assert.Equal(1f, Find("BtnReset").localScale.x);
    }

    [Fact]
    public void ReleasingResetEarlyWipesNothingAndRewinds() {
      SaveManager.Instance.IsMapViewLampOpen = true;
      Commands.Run("down MapView/BtnReset");
      Commands.Run("wait 0.5");
      // After 30 frames the button is still held and enlarged, and nothing is wiped yet.
      Assert.Equal(1.25f, Find("BtnReset").localScale.x);
      // A release that ends in a click must not wipe the save either.
      Commands.Run("click MapView/BtnReset");
      Commands.Run("wait 1");
      Assert.Equal(0f, Find("BtnReset/FillBG").GetComponent<Image>().fillAmount);
      Assert.Equal(1f, Find("BtnReset").localScale.x);
      Assert.True(SaveManager.Instance.IsMapViewLampOpen);
    }

    [Fact]
    public void ScrollingIsHeldWithinBoundsThatFollowTheAspectRatio() {
      ScrollRect scrollRect = Find("ScrollArea").GetComponent<ScrollRect>();
      Commands.Run("scroll 1.5");
      // The bounds widen with the aspect ratio: at 1920 by 1080 the margin is 0.05 × 1.778 ≈
      // 0.0889, so 1.5 is held at about 1.0889 and −0.5 at about −0.0889 (four decimals). A value
      // of 1.05 is within bounds and stays.
      Assert.Equal(1f + 0.05f * 1920 / 1080, scrollRect.horizontalNormalizedPosition, 4);
      Commands.Run("scroll -0.5");
      Assert.Equal(-0.05f * 1920 / 1080, scrollRect.horizontalNormalizedPosition, 4);
      Commands.Run("scroll 1.05");
      Assert.Equal(1.05f, scrollRect.horizontalNormalizedPosition);
    }

    [Fact]
    public void LampTapsShowOrHideTheLightAndSaveIt() {
      GameObject light = Find("ScrollArea/BtnLight/Light").gameObject;
      bool wasOn = light.activeSelf;
      Commands.Run("click MapView/ScrollArea/BtnLight");
      Assert.Equal(!wasOn, light.activeSelf);
      Assert.Equal(!wasOn, SaveManager.Instance.IsMapViewLampOpen);
      Assert.Contains("audio: play sound_lamp_open_close", audio.ToString());
      Commands.Run("click MapView/ScrollArea/BtnLight");
      Assert.Equal(wasOn, light.activeSelf);
      Assert.Equal(wasOn, SaveManager.Instance.IsMapViewLampOpen);
      // A second start builds a second map view. Child 0 is still the first one, so GetChild(1) is
      // the new view, which reads the flag back from the save.
      Commands.Start(1920, 1080);
      Assert.Equal(wasOn, ui.GetChild(1).Find("ScrollArea/BtnLight/Light").gameObject.activeSelf);
    }

    [Fact]
    public void TheClockPicksSunOrMoonAndTheSky() {
      int hour = DateTime.Now.Hour;
      // Uses the local clock: hours 6 to 17 count as day, and 18 already counts as night.
      bool isDay = 6 <= hour && hour < 18;
      Transform shown = Find(isDay ? "ScrollArea/Sun" : "ScrollArea/Moon");
      Assert.True(shown.gameObject.activeSelf);
      Assert.False(Find(isDay ? "ScrollArea/Moon" : "ScrollArea/Sun").gameObject.activeSelf);
      Color sky = isDay ? new Color32(125, 174, 244, 255) : new Color32(34, 37, 91, 255);
      Assert.Equal(sky, Find("Sky").GetComponent<Image>().color);
      Commands.Run("wait 1");
      // wait 1 is 60 frames of 1/60 s, and at 10 degrees a second that gives 10, compared to one
      // decimal.
      Assert.Equal(10f, shown.eulerAngles.z, 1);
    }
  }
}
