/*
 * Analytics categories and a disposable sender for registration, login, scene starts, categorized
 * events and purchases.
 */
namespace DRARITEC.Statistics
{
  using IAP;
  using System;
  using System.Collections.Generic;

  public enum Category
  {
    UI,
    Map,
    Minigames,
    InApp,
    Banners,
    /// <summary>
    /// Alias of Banners with the same value, so both names compare equal.
    /// </summary>
    Banner = Banners,
    GameplayMain,
    CharacterGag
  }

  public interface IStatSender: IDisposable
  {
    void Init();

    void SendRegistration();
    void SendLogin();
    void SceneStart(string location);

    void SendEvent(string eventName, Category category, IDictionary<string, object> data);
    void SendPurchase(IProduct product, DateTime purchaseStartTime);
  }
}
