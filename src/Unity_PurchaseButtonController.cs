/*
 * Drives the purchase, reward-video and cross-promotion buttons as a scene-wide singleton. Its
 * handlers pass each action on to the IAP, ad and analytics singletons. PlayerPrefs stores the
 * no-ads status, the star total and a one-time flag for the promotion reward. Start changes button
 * visibility only when the active scene is "MainMenu", and it checks the reward video two seconds
 * later so the ad has time to load.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Unity_PurchaseButtonController : MonoBehaviour
{

	public GameObject Button_Reward_1;
	public GameObject Button_Reward_2;
	public GameObject Button_Reward_1UP;
	public GameObject Button_Reward_2UP;
	public GameObject Button_StarForArcher2_1;
	public GameObject Button_StarForArcher2_2;
	public GameObject Button_StarForArcher2_1UP;
	public GameObject Button_StarForArcher2_2UP;


	public GameObject Button_NoAds;
	public GameObject Button_RestorePurch;
	string status_NoADS = "status_noads";


	/// <summary>
	/// The first controller to wake claims this; any later one destroys its own GameObject, so
	/// handlers elsewhere reach a single instance.
	/// </summary>
	public static Unity_PurchaseButtonController Instance{ set; get;}


//	███████╗████████╗ █████╗ ██████╗ ████████╗
//	██╔════╝╚══██╔══╝██╔══██╗██╔══██╗╚══██╔══╝
//	███████╗   ██║   ███████║██████╔╝   ██║   
//	╚════██║   ██║   ██╔══██║██╔══██╗   ██║   
//	███████║   ██║   ██║  ██║██║  ██║   ██║   
//	╚══════╝   ╚═╝   ╚═╝  ╚═╝╚═╝  ╚═╝   ╚═╝   
	void Awake()
	{
		if (!Instance) 
		{
			Instance = this;
		} 
		else 
		{
			Destroy (gameObject);
		}            
	}	
	void Start () 
	{

		if (SceneManager.GetActiveScene ().name == "MainMenu") 
		{

			if (Unity_PurchaiseIAP.Instance.Status_Admob_Purchase == false) 
			{
				Button_NoAds.SetActive (false);
			}

			Button_RestorePurch.SetActive (false);

		}
			
		// The reward buttons show whether a video was loaded two seconds after start; this method
		// does not check again afterwards.
		Invoke("State_ButtonShowReward",2);
		State_ButtonGetStarForArcher2 ();
		
	}

	public void Buttton_ShowRewardVideo()
	{
		Start_Admob.Instance.ShowRewardVideo ();
		My_GoogleAnalytics.Instance.Click_Show_Rewaerd_Video ();

	}

	public void Buttton_Buy500coins()
	{
		Button_BuyCoins ("Buy_500coins");
	}

	public void Buttton_Buy1500coins()
	{
		Button_BuyCoins ("Buy_1500coins");
	}

	public void Buttton_Buy2500coins()
	{
		Button_BuyCoins ("Buy_2500coins");
	}

	
	/// <summary>
	/// A purchase goes ahead only when the saved-game login is authenticated; otherwise Timer_Start
	/// is called and nothing is bought. A product name outside the three cases is ignored.
	/// </summary>
	void Button_BuyCoins(string productName)
	{
		
		bool is_Buy = false;
		
		if (Unity_SavedGame.Instance._is_AuthenticateLogin == true) 
		{ 
			is_Buy = true;
		} 
		else 
		{ 
			Unity_SavedGame.Instance.Timer_Start ();
		}
		
		if (is_Buy == true) 
		{
			
			switch (productName) 
			{
				
			case "Buy_500coins":
				
				Unity_PurchaiseIAP.Instance.Buy_500coins ();
				
				break;
				
			case "Buy_1500coins":
				
				Unity_PurchaiseIAP.Instance.Buy_1500coins ();
				
				break;
				
			case "Buy_2500coins":
				
				Unity_PurchaiseIAP.Instance.Buy_2500coins ();
				
				break;
				
			}
			
		}
		
	}

	public void Button_Buy_no_ADS()
	{
		
		Unity_PurchaiseIAP.Instance.Buy_no_ads ();

	}


	public void Button_MoreGames()
	{
		// This is read before the flag is set to 1 on the next line, so it is 0 only on the very
		// first press.
		int Star_Archer2_Exist=PlayerPrefs.GetInt ("starForArcher2");
		PlayerPrefs.SetInt("starForArcher2",1);
		State_ButtonGetStarForArcher2 ();
		if (SceneManager.GetActiveScene ().name == "MainMenu") 
		{
			// In the main menu the 75 stars go through the island controller on every press, not
			// only the first.
			BuyIslandsController.Instance.AddStarsButton (75);
		} 
		else if (Star_Archer2_Exist == 0)
		{
			// Only the first press adds 75; 120 stars become 195.
			int StarCount=PlayerPrefs.GetInt ("Star");
			StarCount +=  75;
			
			PlayerPrefs.SetInt ("Star", StarCount);
		}
		// The store page opens whichever branch ran above.
		Application.OpenURL("market://details?id=com.selnono.TheArchers2");
	}

	


	//------------------------------------------------------------------------------------
	//---------------- Вывод готового Button_NoAds ---------------------------------------
	public void Set_VisibleButtons(int who, bool stat)
	{

		// Only who == 3 does anything. It records the no-ads purchase in PlayerPrefs under
		// status_NoADS, asks the IAP singleton to recheck its button and reports the purchase to
		// analytics. The button itself is toggled only in the main menu.
		switch (who) 
		{
		case 1:
			break;

		case 2:
			break;

		case 3:
			
			if (SceneManager.GetActiveScene ().name == "MainMenu") 
			{
				Button_NoAds.SetActive (stat);
			}

			PlayerPrefs.SetInt(status_NoADS,1);
			Unity_PurchaiseIAP.Instance.Inspection_NoADSButton();
			My_GoogleAnalytics.Instance.Buy_ADS();
			break;

		}

	}

	void State_ButtonGetStarForArcher2()
	{
		// A value of 0, which is also the result when the key was never saved, shows all four
		// promotion buttons; any other value hides them. Other scenes are left unchanged.
		int Star_Archer2_Exist=PlayerPrefs.GetInt ("starForArcher2");

		if (SceneManager.GetActiveScene ().name == "MainMenu") {

			if (Star_Archer2_Exist == 0)
			{
				Button_StarForArcher2_1.SetActive (true);
				Button_StarForArcher2_2.SetActive (true);
				Button_StarForArcher2_1UP.SetActive (true);
				Button_StarForArcher2_2UP.SetActive (true);
			} else {
				Button_StarForArcher2_1.SetActive (false);
				Button_StarForArcher2_2.SetActive (false);
				Button_StarForArcher2_1UP.SetActive (false);
				Button_StarForArcher2_2UP.SetActive (false);
			}

		}

	}

	public void State_ButtonShowReward()
	{ 
		
		if (SceneManager.GetActiveScene ().name == "MainMenu") {
			
			
			if (Start_Admob.Instance.RewardVideoIsLoaded ()) {
				Debug.Log ("------------ Button Show Ravard Video Eneblad ---------");
				// Each reward button is checked for null, so a reference left unassigned is
				// skipped instead of throwing.
				if (Button_Reward_1 !=null) {Button_Reward_1.SetActive (true);}
				if (Button_Reward_2 !=null) {Button_Reward_2.SetActive (true);}
				if (Button_Reward_1UP !=null) {Button_Reward_1UP.SetActive (true);}
				if (Button_Reward_2UP !=null) {Button_Reward_2UP.SetActive (true);}

			} else {
				Debug.Log ("------------ Button Show Ravard Video Disabled  ---------");
				if (Button_Reward_1 !=null) {Button_Reward_1.SetActive (false);}
				if (Button_Reward_2 !=null) {Button_Reward_2.SetActive (false);}
				if (Button_Reward_1UP !=null) {Button_Reward_1UP.SetActive (false);}
				if (Button_Reward_2UP !=null) {Button_Reward_2UP.SetActive (false);}
			}
			
		} 

	}

	public void Button_RestorePurchases()
	{
	}

}
