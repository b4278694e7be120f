/*
 * Client's Start builds this controller, which shows the map back view at once. ChangeScene loads
 * the scene named after the enum member, so SceneType.SCENE_3 loads "SCENE_3". The purchase view
 * is made on its first open and reused after that. ClearArchive hands off to SaveManager.
 */
#region

using Game.Main.View;
using Game.Manager;
using UnityEngine.SceneManagement;

#endregion

namespace Game.Main.Controller
{
  public enum SceneType
  {
    SCENE_1,
    SCENE_2,
    SCENE_3,
    SCENE_4,
    SCENE_5,
    SCENE_6
  }

  public class SceneController
  {
    private PurchaseView purchaseView;

    public SceneController() {
      new MapBackView(this).Show();
    }

    public void ChangeScene(SceneType type) {
      SceneManager.LoadScene(type.ToString());
    }

    /// <summary>Opens or closes the purchase view; option is for the rest of the game.</summary>
    public void OCPurchaseView(bool isOpen, bool option) {
      if (isOpen) {
        if (purchaseView == null) {
          purchaseView = new PurchaseView();
        }
        purchaseView.Show();
      }
      else if (purchaseView != null) {
        purchaseView.Hide();
      }
    }

    public void ClearArchive() {
      SaveManager.Instance.ClearArchive();
    }
  }
}
