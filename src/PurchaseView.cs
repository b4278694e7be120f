#region

using Game.Core;
using Game.Manager;

#endregion

namespace Game.Main.View
{
  /// <summary>
  /// The purchase view; its content belongs to the rest of the game.
  /// </summary>
  public class PurchaseView : BaseView
  {
    public PurchaseView() : base("prefabs/ui/purchaseview", Singleton<UIManager>.Instance.uiLayer) {
      viewName = "PurchaseView";
    }
  }
}
