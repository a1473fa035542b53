/*
 * Keeps a per-device tally of saved coins and a set of unlocked-item flags in PlayerPrefs and
 * reconciles both with a copy held through FSG.iOSKeychain.Keychain. At startup on iPhone, Start
 * seeds the local coin tally and then runs Inspection_SavedDataInCloud, which merges each flag
 * family and the coin count in both directions. When the stored coin count is higher than the
 * local one, GetValueFromCloud_CoinsPlayerPref adopts it and credits the gap to the "Star"
 * balance. Buy_CoinsPlayerPref is the entry point for adding coins later, and ICloud_Read and
 * ICloud_Write wrap every store access.
 */
using System;

public class SELNONO_iCloudSaved : UnityEngine.MonoBehaviour
{

	/// <summary>
	/// Single surviving instance, set in Awake and reached by other scripts through this static.
	/// </summary>
	public static SELNONO_iCloudSaved Instance;

	private string _MoneyKeyName = "countCoins";

	private string _Local_CountSavedCoins = "local_savedCoins";

	/// <summary>
	/// Each lenght_ field is how many indexed keys of one family Inspection_SavedDataInCloud
	/// visits, from index 0 up to this count minus one.
	/// </summary>
	private int lenght_Islands = 5;

	private int lenght_BuyBt = 6;

	private int lenght_Axes = 11;

	private int lenght_Hammers = 11;

	private int lenght_Picks = 10;

	private int lenght_Saws = 10;

	private int lenght_Bits = 11;

	private void Awake()
	{
		// A second copy created by a later scene load destroys its own GameObject, so only the
		// first object keeps running and persists across scenes.
		if (!SELNONO_iCloudSaved.Instance)
		{
			SELNONO_iCloudSaved.Instance = this;
			UnityEngine.Object.DontDestroyOnLoad(this);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Start()
	{
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			// Seeding runs before the merge so the local coin key exists before it is read and
			// compared.
			this.Initialization_CoinsPlayerPrf();
			this.Inspection_SavedDataInCloud();
		}
	}

	private void Initialization_CoinsPlayerPrf()
	{
		if (!UnityEngine.PlayerPrefs.HasKey(this._Local_CountSavedCoins))
		{
			UnityEngine.PlayerPrefs.SetFloat(this._Local_CountSavedCoins, 0f);
		}
	}

	/// <summary>
	/// Merges unlocked-item flags and the coin count between PlayerPrefs and the store, so either
	/// side can restore the other.
	/// </summary>
	public void Inspection_SavedDataInCloud()
	{
		for (int i = 0; i < this.lenght_Islands; i++)
		{
			string key = "protective_skill_NewLevels_" + i;
			int localFlag = UnityEngine.PlayerPrefs.GetInt(key);
			int cloudFlag = this.ICloud_Read(key);
			// Flags only move toward unlocked: local 0 with stored 1 sets local to 1, and local
			// nonzero with stored 0 writes 1 to the store. Any other pair, such as both 1, is left
			// unchanged.
			if (localFlag == 0)
			{
				if (cloudFlag == 1)
				{
					UnityEngine.PlayerPrefs.SetInt(key, 1);
				}
			}
			else if (cloudFlag == 0)
			{
				this.ICloud_Write(key, 1);
			}
		}
		for (int i = 0; i < this.lenght_BuyBt; i++)
		{
			string key = "Level" + i;
			int localFlag = UnityEngine.PlayerPrefs.GetInt(key);
			int cloudFlag = this.ICloud_Read(key);
			if (localFlag == 0)
			{
				if (cloudFlag == 1)
				{
					UnityEngine.PlayerPrefs.SetInt(key, 1);
				}
			}
			else if (cloudFlag == 0)
			{
				this.ICloud_Write(key, 1);
			}
		}
		for (int i = 0; i < this.lenght_Axes; i++)
		{
			string key = "protective_skill_Level_1_" + i;
			int localFlag = UnityEngine.PlayerPrefs.GetInt(key);
			int cloudFlag = this.ICloud_Read(key);
			if (localFlag == 0)
			{
				if (cloudFlag == 1)
				{
					UnityEngine.PlayerPrefs.SetInt(key, 1);
				}
			}
			else if (cloudFlag == 0)
			{
				this.ICloud_Write(key, 1);
			}
		}
		for (int i = 0; i < this.lenght_Hammers; i++)
		{
			string key = "protective_skill_Level_2_" + i;
			int localFlag = UnityEngine.PlayerPrefs.GetInt(key);
			int cloudFlag = this.ICloud_Read(key);
			if (localFlag == 0)
			{
				if (cloudFlag == 1)
				{
					UnityEngine.PlayerPrefs.SetInt(key, 1);
				}
			}
			else if (cloudFlag == 0)
			{
				this.ICloud_Write(key, 1);
			}
		}
		for (int i = 0; i < this.lenght_Picks; i++)
		{
			string key = "protective_skill_Level_3_" + i;
			int localFlag = UnityEngine.PlayerPrefs.GetInt(key);
			int cloudFlag = this.ICloud_Read(key);
			if (localFlag == 0)
			{
				if (cloudFlag == 1)
				{
					UnityEngine.PlayerPrefs.SetInt(key, 1);
				}
			}
			else if (cloudFlag == 0)
			{
				this.ICloud_Write(key, 1);
			}
		}
		for (int i = 0; i < this.lenght_Saws; i++)
		{
			string key = "protective_skill_Level_4_" + i;
			int localFlag = UnityEngine.PlayerPrefs.GetInt(key);
			int cloudFlag = this.ICloud_Read(key);
			if (localFlag == 0)
			{
				if (cloudFlag == 1)
				{
					UnityEngine.PlayerPrefs.SetInt(key, 1);
				}
			}
			else if (cloudFlag == 0)
			{
				this.ICloud_Write(key, 1);
			}
		}
		for (int i = 0; i < this.lenght_Bits; i++)
		{
			string key = "protective_skill_Level_5_" + i;
			int localFlag = UnityEngine.PlayerPrefs.GetInt(key);
			int cloudFlag = this.ICloud_Read(key);
			if (localFlag == 0)
			{
				if (cloudFlag == 1)
				{
					UnityEngine.PlayerPrefs.SetInt(key, 1);
				}
			}
			else if (cloudFlag == 0)
			{
				this.ICloud_Write(key, 1);
			}
		}
		// A stored value of 0 also covers a missing key or a failed read, since ICloud_Read
		// returns 0 then. In that case any positive local count is pushed up.
		if (this.ICloud_Read(this._MoneyKeyName) == 0)
		{
			UnityEngine.Debug.Log("--------- 1  getValue ------> 0 ");
			int localCoins = (int)UnityEngine.PlayerPrefs.GetFloat(this._Local_CountSavedCoins);
			if (localCoins > 0)
			{
				this.ICloud_Write(this._MoneyKeyName, localCoins);
			}
		}
		else
		{
			int cloudCoins = this.ICloud_Read(this._MoneyKeyName);
			int localCoins = (int)UnityEngine.PlayerPrefs.GetFloat(this._Local_CountSavedCoins);
			// Worked case: local 40 and stored 55 raise local to 55 with a gap of 15. Local 70 and
			// stored 55 change nothing locally, and 70 is written to the store instead.
			this.GetValueFromCloud_CoinsPlayerPref(cloudCoins);
			if (localCoins > cloudCoins)
			{
				this.ICloud_Write(this._MoneyKeyName, localCoins);
			}
		}
	}

	private void GetValueFromCloud_CoinsPlayerPref(float val)
	{
		float localCoins = UnityEngine.PlayerPrefs.GetFloat(this._Local_CountSavedCoins);
		if (localCoins < val)
		{
			float difference = val - localCoins;
			UnityEngine.PlayerPrefs.SetFloat(this._Local_CountSavedCoins, val);
			// Only runs when the stored count is higher. Adopts that count locally, calls
			// Bouth_ADS, adds the gap to the "Star" balance, then calls Return_CoinsOnCloud.
			Unity_PurchaiseIAP.Instance.Bouth_ADS();
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainMenu")
			{
				if (BuyIslandsController.Instance)
				{
					UnityEngine.Debug.Log("--- data gets 1----");
					BuyIslandsController.Instance.AddStarsButton((int)difference);
				}
				else
				{
					UnityEngine.Debug.Log("--- data gets 111 ----");
					int stars = UnityEngine.PlayerPrefs.GetInt("Star");
					stars += (int)difference;
					UnityEngine.PlayerPrefs.SetInt("Star", stars);
					// Invoke finds the method by its string name, so renaming
					// UpdateStarValuesAfterGetCloud stops this refresh. It fires 3 seconds later,
					// and only if MainMenuController.Instance exists and the active scene is still
					// MainMenu.
					base.Invoke("UpdateStarValuesAfterGetCloud", 3f);
				}
			}
			else
			{
				UnityEngine.Debug.Log("--- data gets 2----");
				int stars = UnityEngine.PlayerPrefs.GetInt("Star");
				stars += (int)difference;
				UnityEngine.PlayerPrefs.SetInt("Star", stars);
			}
			My_GoogleAnalytics.Instance.Return_CoinsOnCloud();
		}
	}

	private void UpdateStarValuesAfterGetCloud()
	{
		if (MainMenuController.Instance)
		{
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainMenu")
			{
				MainMenuController.Instance.UpdateStarValues();
			}
		}
	}

	public void Buy_CoinsPlayerPref(float buy_val = 1f)
	{
		// Adds buy_val to the local float tally and pushes the new total to the store if it is
		// higher there. The "Star" balance grows by buy_val truncated to an int, so 2.7 adds 2.7
		// to the tally but 2 to Star.
		float total = buy_val + UnityEngine.PlayerPrefs.GetFloat(this._Local_CountSavedCoins);
		UnityEngine.PlayerPrefs.SetFloat(this._Local_CountSavedCoins, total);
		int cloudCoins = this.ICloud_Read(this._MoneyKeyName);
		int localCoins = (int)UnityEngine.PlayerPrefs.GetFloat(this._Local_CountSavedCoins);
		if (cloudCoins < localCoins)
		{
			this.ICloud_Write(this._MoneyKeyName, localCoins);
		}

		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainMenu")
		{
			if (BuyIslandsController.Instance)
			{
				BuyIslandsController.Instance.AddStarsButton((int)buy_val);
			}
			else
			{
				int stars = UnityEngine.PlayerPrefs.GetInt("Star");
				stars += (int)buy_val;
				UnityEngine.PlayerPrefs.SetInt("Star", stars);
			}
		}
		else
		{
			int stars = UnityEngine.PlayerPrefs.GetInt("Star");
			stars += (int)buy_val;
			UnityEngine.PlayerPrefs.SetInt("Star", stars);
		}
	}

	/// <summary>
	/// Returns the stored value parsed as an int. An empty string, a failed lookup or text that
	/// does not parse all leave the result at 0, and any exception is logged.
	/// </summary>
	private int ICloud_Read(string keyNameR)
	{
		int result = 0;
		try
		{
			string value = FSG.iOSKeychain.Keychain.GetValue(keyNameR);
			if (value != string.Empty)
			{
				result = int.Parse(FSG.iOSKeychain.Keychain.GetValue(keyNameR));
			}
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.Log("----------------> Произошла ошибка получения данных от ICloud <---------------" + ex);
		}
		return result;
	}

	public void ICloud_Write(string keyNameW, int value = 0)
	{
		try
		{
			// Values are stored as their decimal text, which is the form ICloud_Read parses back.
			FSG.iOSKeychain.Keychain.SetValue(keyNameW, string.Empty + value);
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.Log("----------------> Произошла ошибка записи данных в ICloud <---------------" + ex);
		}
	}
}
