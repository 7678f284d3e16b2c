using UnityEngine;

public class BoosterAdManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowBoosterAd()
	{
		// Set before showing so the close handler grants coins. Facebook is used when both
		// networks are on.
		AdController.controller.fromBooster = true;
		if(AdController.controller.facebookOn)
			InGameFBAd.instance.ShowRewadFBInterstitial();
		else if(AdController.controller.admobOn)
			AdController.controller.ShowAdmobInterstitial();
	}

	void OnDestroy()
	{
	}
}
