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
    private readonly StringWriter audio = new StringWriter();

    public MapViewTests() {
      Console.SetOut(audio);
      while (ui.childCount > 0) {
        ui.GetChild(0).SetParent(null);
      }
      Commands.Start(1920, 1080);
    }

    private static Transform Find(string path) {
      return ui.Find("MapView/" + path);
    }

    [Fact]
    public void OpensTheMapWithEveryButtonWiredAndTheMusicLooping() {
      foreach (string button in new[] { "BtnA", "BtnB", "BtnC", "BtnD", "BtnE", "BtnF", "BtnPurchase", "BtnReset" }) {
        Assert.NotNull(Find(button).GetComponent<UIEventSystem>());
      }
      Assert.Contains("audio: play music_main_scene loop", audio.ToString());
    }

    [Fact]
    public void SceneButtonsLoadTheSceneOfTheirName() {
      Commands.Run("click MapView/BtnC");
      Assert.Equal("SCENE_3", SceneManager.GetActiveScene().name);
      Assert.Contains("audio: play sound_btn_1", audio.ToString());
      Commands.Run("click MapView/BtnF");
      Assert.Equal("SCENE_6", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PurchaseButtonZoomsWhilePressedAndOpensThePurchaseViewOnClick() {
      Commands.Run("down MapView/BtnPurchase");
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
  }
}
