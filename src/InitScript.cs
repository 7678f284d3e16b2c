using UnityEngine;

/// <summary>
/// Holds the player's coins and the booster ad's reward paths.
/// </summary>
public class InitScript : MonoBehaviour
{
    public static InitScript Instance;

    public int coins;

    void Awake()
    {
        Instance = this;
    }

    public void AddCoins(int count)
    {
        coins += count;
        Debug.Log("Coins: " + coins);
    }

    /// <summary>
    /// Pays the booster reward for a watched Facebook reward ad. The flag is cleared first, so a later
    /// ordinary AdMob interstitial close pays nothing.
    /// </summary>
    public void CheckRewardedAds()
    {
        AdController.controller.fromBooster = false;
        AdController.controller.CheckForReward();
    }

    /// <summary>
    /// The AdMob fallback of the booster ad: fromBooster is already set, so its close pays the coins.
    /// </summary>
    public void ShowRewardedInterstitial()
    {
        AdController.controller.ShowAdmobInterstitial();
    }
}
