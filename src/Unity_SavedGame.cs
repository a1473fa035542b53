/*
 * Keeps a coin total in PlayerPrefs and mirrors it to a Google Play Games saved-game slot. On
 * start it makes sure the local key exists, activates the platform with saved games enabled, signs
 * in and opens the "Autosaved" slot. A successful open caches the slot metadata and then reads its
 * bytes, which Get_DATA parses as a version byte, an 'A' marker and a float. When that float
 * exceeds the local total, the difference is added to the "Star" count. A purchase raises the
 * local total, stores it as a pending buffer and reopens the slot so that the load callback
 * commits it; a successful write clears the buffer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;

using System.Text;


public class Unity_SavedGame : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; any later copy destroys its own GameObject, so other scripts reach the
    /// surviving object through this field.
    /// </summary>
    public static Unity_SavedGame Instance;
    private SavedGameMetadataUpdate updatedMetadata;

    /// <summary>
    /// Slot name used at sign-in and after every purchase; passing null to SaveToCloud would show
    /// the selection UI instead.
    /// </summary>
    private string mAutoSaveName = "Autosaved";

    /// <summary>
    /// Becomes true only after a slot opens successfully, not on sign-in alone;
    /// Start_BuffCoinsPlayerPref will not commit the buffer until then.
    /// </summary>
    private bool _is_Authenticate;

    public bool _is_AuthenticateLogin
    {
        get
        {
            return _is_Authenticate;
        }
    }

    bool first_buildMetadata = true;
    /// <summary>
    /// Raised by Buy_CoinsPlayerPref and consumed once in SavedGameLoaded, which then commits
    /// _sum_forWrite.
    /// </summary>
    bool is_buy = false;

    private float _sum_forWrite = 0;
    /// <summary>
    /// Time.time at the last successful write. Because it starts at 0, the first commit adds all
    /// seconds since the app started.
    /// </summary>
    private float _playedTime_Saved = 0;

    /// <summary>
    /// Only Success is ever stored here, so once an open has succeeded, later failed opens do not
    /// block commits. _game is replaced after each successful write.
    /// </summary>
    private SavedGameRequestStatus _status;
    private ISavedGameMetadata _game;

    #region  PROTOCOL

    /// <summary>
    /// First payload byte; loaded data whose first byte differs from this is ignored.
    /// </summary>
    byte SaveGame_protocolVersion = 1; // Protocol Version
    //     ------+++++++++---++--++-----------
    //ID1 + ID2 + Protocol + S + C + Data
    //SC Save Coins - float  *           
    byte local_SaveGame_protocolVersion;
    /// <summary>
    /// Version byte, marker byte and a 4-byte float, 6 in total; Get_DATA rejects any other length.
    /// </summary>
    int length_save = 1 + 1 + 4; // S + C + Data

    /// <summary>
    /// PlayerPrefs key for a total still waiting to be committed; 0 means nothing is pending.
    /// </summary>
    string _BuffLocal_CountSavedCoins = "bufLocal_savedCoins";
    /// <summary>
    /// PlayerPrefs key for the coin total that is compared against the cloud value.
    /// </summary>
    string _Local_CountSavedCoins = "local_savedCoins";

    #endregion
    void Awake()
    {

        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);

        }
        else
        {
            Destroy(gameObject);
        }

    }

    void Start()
    {

        Timer_Start();

    }

    public void Timer_Start()
    {

        //----------- Disk

        Initialization_CoinsPlayerPrf();

        //!!GPGS LOGIN ---- Device

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();

        PlayGamesPlatform.InitializeInstance(config);

        // InitializeInstance and Activate must run before Authenticate, because the later casts of
        // Social.Active to PlayGamesPlatform depend on it.
        PlayGamesPlatform.Activate();


        //LOGIN
        Social.localUser.Authenticate(success =>
        {

            if (success)
            {
                Debug.Log("< -------------- We Auteriset  SAVED GAME services ----------------- >");
                SaveToCloud(mAutoSaveName);

            }
            else
            {
                // On failure _is_Authenticate stays false, so buffered totals are never sent to
                // the cloud.
                Debug.Log("< -------------- NO auterised SAVED GAME services ----------------- >");

            }

        });



    }

    //- GPGS Save to CLOUD AND DEVICE  CONSTANS METODS
    private void SaveToCloud(string filename)
    {
        //ACTIVE SELECT SAVE GAME UI AND SHOW 
        if (filename == null)
        {

            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Save game progress", 4, true, true, SavedGameSelected);
        }
        else
        {


            //*ConflictResolutionStrategy.UseLongestPlaytime - USE in any case longest save file
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
        }

    }

    //--------------------->>>>>> >>>>>> >>>>>> >>>  *2
    //resolve  if we new save name ( my RANDOM METOD with Name SAVE) 
    public void SavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
    {
        if (status == SelectUIStatus.SavedGameSelected)
        {
            // handler for selected game

            string filename = game.Filename;

            Debug.Log("opening saved game:  " + game);

            //random save name 
            if (filename == null || filename.Length == 0)
            {
                // Fallback name built from DateTime.ToBinary, used when the chosen slot has no
                // filename.
                filename = "save" + System.DateTime.Now.ToBinary();
            }

            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
        }
        else
        {

            //handle error 
            //save wher collision

            Debug.LogWarning("< ------------------- Error selecting save game: " + status + " ---------------------->");
        }
    }


    //*Resolve opend saved game - > read game 
    public void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {

        if (status == SavedGameRequestStatus.Success)
        {
            _status = SavedGameRequestStatus.Success;
            _game = game;
            _is_Authenticate = true;
            // handle reading or an error

            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
        }
        else
        {
            Debug.LogWarning("< ------ Error opening game: " + status + " -------- >");

        }

    }

    //*Save.Data resolve !
    public void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)


    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("SaveGameLoaded, success=" + status);

            // Get_DATA applies the cloud value and also commits any buffered total, so this may
            // lead to a write before the is_buy check below.
            Get_DATA(data);

            if (is_buy)
            {
                is_buy = false;
                // Runs only after a fresh open and read, so _game holds the metadata CommitUpdate
                // needs.
                Saved_GameInCloud(_sum_forWrite);
            }


        }
        else
        {
            //Handle error 
            Debug.LogWarning("Error reading game: " + status);
        }



    }


    //Save data in cloud
    public void Saved_GameInCloud(float count_coins)
    {

        if (_status == SavedGameRequestStatus.Success)
        {

            #region  Metadata_Save

            //MetaData SaveGame save

            //bool for protection repeates
            first_buildMetadata = false;

            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();

            // The new played time is the stored total plus the seconds since the last write. For
            // example, 10 min stored, Time.time 130 and _playedTime_Saved 100 give 10 min 30 s.
            // UseLongestPlaytime picks the slot version with the most played time, so this value
            // decides which copy wins a conflict.
            builder = builder.WithUpdatedPlayedTime(_game.TotalTimePlayed + System.TimeSpan.FromSeconds(Time.time - _playedTime_Saved));


            builder = builder.WithUpdatedDescription("Saved Game at " + System.DateTime.Now);

            updatedMetadata = builder.Build();

            //Return data ("SaveGame.DATA") - metod Send_DATA

            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(_game, updatedMetadata, Send_DATA(count_coins), SavedGameWritten);

            #endregion

        }
        else
        {
            Debug.Log("< ----- Erorr Saved_GAmeInCloud ------>");
        }


    }


    //Save game status
    public void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {


        //Successfull -> mean that data is saved in cloud ( and we in other device we get our save in TimerSave )
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("Game " + game.Description + " written");

            // Clears the pending total so Start_BuffCoinsPlayerPref will not send it again, and
            // keeps the returned metadata for the next commit.
            Set_BuffCoinsPlayerPref(0);
            _game = game;
            _playedTime_Saved = Time.time;

        }
        else
        {
            Debug.LogWarning("Error saving game: " + status);
        }



    }



    //-Save Spase METODS ( DELETE here not need)
    private void DeleteGameData(string filename)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        // Opens the slot with the same conflict rule as saving; the deletion itself happens in the
        // callback.
        savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, DeleteSavedGame);

    }

    // Callback on "Read Saved Game"
    public void DeleteSavedGame(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // Handle reading or writing of saved game.
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            savedGameClient.Delete(game);

            Debug.Log("< -------------- Opened File Save data is Deleted ---------------->");

        }
        else
        {
            // Handle error
            Debug.Log("< -------------- Opened File Save data --NO -- Deleted ---------------->");

        }
    }
    //-------------------------------------------
    #region  Protocol_Metod
    //---------------------------------------------

    //PROTOCOL VISUALISATION

    //S + C + Data
    //SC Save Coins - 4xBYTES ( Int32 - singl) *  

    byte[] Send_DATA(float count_coins = 77)
    {
        //-----------  LENGTH Forming 

        List<byte> finalByte = new List<byte>(length_save);

        //------------ LLLLLLlllllLLLLL HEADER LLLLLllllllLL
        //ID 1 , ID 2 - have not (not write bytes = 0 ;)
        finalByte.Add(SaveGame_protocolVersion); // ProtocolVersion 
        //Write operational identificators in file:
        finalByte.Add((byte)'A');

        //adding date
        finalByte.AddRange(System.BitConverter.GetBytes(count_coins));

        //converting to Array
        return finalByte.ToArray();


    }

    //get data se Save.DATA 
    void Get_DATA(byte[] data)
    {
        // Stays '\0' if the array is too short, so the check below fails.
        char operationA = '\0';

        // Arrays shorter than 2 bytes throw on indexing; the exception is caught and logged with
        // the array length.
        try
        {
            local_SaveGame_protocolVersion = data[0];
            operationA = (char)data[1];

        }
        catch (System.Exception e)
        {
            // if we saved data ( es = '{}' )
            Debug.Log("<<<<<<<<<<<<<< ОШИБКА РАСПАКОВКИ  ( Start ) " + e.ToString() + " >>>>>>>>>>>>>>>" + data.Length);
            if (data.Length == 0)
            {
                Debug.Log("< ------------------- Saved data = null --------------------- >");
            }

        }

        // For example, {1, 65, 0, 0, 200, 66} passes, and ToSingle at offset 2 reads 100 on a
        // little-endian machine, because BitConverter uses the machine's byte order.
        if (operationA == 'A' && data.Length == length_save && local_SaveGame_protocolVersion == SaveGame_protocolVersion)
        {
            try
            {
                float data_from_cloud = System.BitConverter.ToSingle(data, 2);

                Debug.Log("<<<<<<<<<<<<<< МЫ получили данные о сохраненной игре  >>>>>>>>>>>>>>>" + data_from_cloud);

                // Every valid cloud save calls this before the coin value is applied.
                Unity_PurchaiseIAP.Instance.Bouth_ADS();
                GetValueFromCloud_CoinsPlayerPref(data_from_cloud);
            }
            catch (System.Exception e)
            {

                Debug.Log("<<<<<<<<<<<<<< ОШИБКА РАСПАКОВКИ  ( 'A' ) " + e.ToString() + " >>>>>>>>>>>>>>>");
            }
        }
        else
        {
            Debug.Log("<<<<<<<<<<<<<< ОШИБКА РАСПАКОВКИ  ( 'A' )  Нету совпадения в IF >>>>>>>>>>>>>>>");
        }

        //--------------------- reInit Value Buff_Saved em

        Start_BuffCoinsPlayerPref();

    }
    #endregion

    //- Working file in our divaice

    //------------------ [Coins] PlayerPref control  && disk save file

    void Initialization_CoinsPlayerPrf()
    {
        //  Local Save in 

        if (!PlayerPrefs.HasKey(_Local_CountSavedCoins))
        {
            // Seeds 0 so later GetFloat reads and comparisons start from a defined total.
            PlayerPrefs.SetFloat(_Local_CountSavedCoins, 0);
        }
    }
    void GetValueFromCloud_CoinsPlayerPref(float val)
    {
        float local_counter_Coins = PlayerPrefs.GetFloat(_Local_CountSavedCoins);

        // Only ever raises the local total. For example, local 3 and cloud 5 sets local to 5 and
        // adds 2 stars, while a cloud value of 2 changes nothing.
        if (local_counter_Coins < val)
        {

            float valueDif = val - local_counter_Coins;

            PlayerPrefs.SetFloat(_Local_CountSavedCoins, val);

            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                if (BuyIslandsController.Instance)
                {
                    Debug.Log("--- data gets 1----");
                    // The difference is truncated to int, so a fractional part is dropped.
                    BuyIslandsController.Instance.AddStarsButton((int)valueDif);
                }
                else
                {
                    Debug.Log("--- data gets 111 ----");

                    int local_sum = PlayerPrefs.GetInt("Star");
                    local_sum += (int)valueDif;
                    PlayerPrefs.SetInt("Star", local_sum);
                    // The method is called by name after 3 seconds; the string must match
                    // UpdateStarValuesAfterGetCloud.
                    Invoke("UpdateStarValuesAfterGetCloud", 3f);

                }

            }
            else
            {
                Debug.Log("--- data gets 2----");

                int local_sum2 = PlayerPrefs.GetInt("Star");
                local_sum2 += (int)valueDif;
                PlayerPrefs.SetInt("Star", local_sum2);
            }
            // Runs once for every cloud value that raises the local total, whatever the scene.
            My_GoogleAnalytics.Instance.Return_CoinsOnCloud();
        }

    }

    private void UpdateStarValuesAfterGetCloud()
    {
        if (MainMenuController.Instance)
        {
            // The scene is checked again, because it may change during the 3-second delay.
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                MainMenuController.Instance.UpdateStarValues();
            }
        }
    }

    // Buy IAP value save
    public void Buy_CoinsPlayerPref(float buy_val = 1)
    {

        // For example, stored 4 plus buy_val 1 gives 5, which becomes the local total, the buffer
        // and the value written after the reopen.
        float buy_sum = buy_val + PlayerPrefs.GetFloat(_Local_CountSavedCoins);

        PlayerPrefs.SetFloat(_Local_CountSavedCoins, buy_sum);

        Set_BuffCoinsPlayerPref(buy_sum);

        _sum_forWrite = buy_sum;
        is_buy = true;


        // Reopening rather than committing directly refreshes _status and _game; SavedGameLoaded
        // then writes _sum_forWrite because is_buy is set.
        SaveToCloud(mAutoSaveName); // == Saved_GameInCloud(buy_sum);

        // Stars follow the same scene branches as GetValueFromCloud_CoinsPlayerPref, using the
        // purchased amount truncated to int.
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {

            if (BuyIslandsController.Instance)
            {
                BuyIslandsController.Instance.AddStarsButton((int)buy_val);
            }
            else
            {

                int local_sum = PlayerPrefs.GetInt("Star");
                local_sum += (int)buy_val;
                PlayerPrefs.SetInt("Star", local_sum);

            }

        }
        else
        {
            int local_sum2 = PlayerPrefs.GetInt("Star");
            local_sum2 += (int)buy_val;
            PlayerPrefs.SetInt("Star", local_sum2);
        }


    }

    //Bufer Save
    private void Start_BuffCoinsPlayerPref()
    {

        // Called at the end of every Get_DATA, including rejected payloads, so a total left over
        // from an earlier run is retried after each successful read.
        if (PlayerPrefs.HasKey(_BuffLocal_CountSavedCoins))
        {
            var buff_CoinsPlayerPref_val = PlayerPrefs.GetFloat(_BuffLocal_CountSavedCoins);

            // Needs both a positive buffer and an opened slot; SavedGameWritten then resets the
            // buffer to 0.
            if (buff_CoinsPlayerPref_val > 0 && _is_Authenticate)
            {
                Saved_GameInCloud(buff_CoinsPlayerPref_val);
            }
        }
        else
        {
            // Creates the key with 0, meaning nothing is pending.
            Set_BuffCoinsPlayerPref(0);
        }
    }

    public void Set_BuffCoinsPlayerPref(float buffVal)
    {

        PlayerPrefs.SetFloat(_BuffLocal_CountSavedCoins, buffVal);
    }




    //------------------
}
