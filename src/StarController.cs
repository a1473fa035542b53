/*
 * Tracks stars earned in a session and a lifetime total saved in PlayerPrefs under "Star", and
 * drives the game-over screen. Awake publishes the instance through a static property for other
 * scripts. ShowStarInGameOver sets the continue cost, banks session stars into the total and
 * configures the ad buttons. Once adsIsShowed is set, it runs the doubling reward instead, whose
 * tween chain animates the two RectTransforms before doubling the shown session count.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StarController : MonoBehaviour
{
    public Text starTextInGame, starTextInGameOver, allStarTextInGameOver, continueStarCostText;
    public GameObject[] adsButtons;

    [HideInInspector]
    public int allStarValue, starValueInSession;
    [HideInInspector]
    public float continueStarCostValue;
    [HideInInspector]
    public bool adsIsShowed;

    /// <summary>
    /// Subtracted from the session count whenever session stars are banked into the total.
    /// </summary>
    int tempCount;

    public static StarController Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        tempCount = 0;
        adsIsShowed = false;
        starValueInSession = 0;
        allStarValue = PlayerPrefs.GetInt("Star");
        UpdateStarCount();
        Panel_double_coins.SetActive(false);
    }

    public void AddStar()
    {
        starValueInSession += 1;
        UpdateStarCount();
    }

    public void AddStar(int value)
    {
        starValueInSession += value;
        UpdateStarCount();
    }

    public void MultiplyStar()
    {
        // Doubles the session count and refreshes only the game-over text; the saved total is
        // unchanged.
        starValueInSession *= 2;
        starTextInGameOver.text = starValueInSession.ToString();
    }

    public void AddAllStar(int value)
    {
        // Saves the new total at once; the game-over text shows session plus value without
        // changing the session count.
        allStarValue += value;
        PlayerPrefs.SetInt("Star", allStarValue);
        starTextInGameOver.text = (starValueInSession + value).ToString();
        UpdateAllStarCount();
    }

    public void MinusStars()
    {
        // The cost is truncated to int, so e.g. a cost of 22.5 removes 22 stars; session stars are
        // then cleared.
        allStarValue -= (int)continueStarCostValue;
        PlayerPrefs.SetInt("Star", allStarValue);
        starValueInSession = 0;
        starTextInGameOver.text = starValueInSession.ToString();
        UpdateStarCount();
        UpdateAllStarCount();
    }

    public void UpdateStarCount()
    {
        starTextInGame.text = starValueInSession.ToString();
    }

    public void UpdateAllStarCount()
    {
        allStarTextInGameOver.text = allStarValue.ToString();
    }

    public void ShowStarInGameOver()
    {
        if (!adsIsShowed)
        {
            // The cost is 20 below 20 session stars and otherwise 1.5 times the session, e.g. 30
            // stars cost 45.
            if (starValueInSession < 20)
            {
                continueStarCostValue = 20;
            }
            else if (starValueInSession >= 10)
            {
                continueStarCostValue = starValueInSession;
                continueStarCostValue *= 1.5f;
            }
            continueStarCostText.text = "continue  " + (int)continueStarCostValue;

            // Banks the session, less tempCount, into the total and saves it right away.
            allStarValue += starValueInSession - tempCount;
            PlayerPrefs.SetInt("Star", allStarValue);

            starTextInGameOver.text = starValueInSession.ToString();
            double_money_count_text.text = starValueInSession.ToString();
            allStarTextInGameOver.text = allStarValue.ToString();
        }
        else
        {
            GiveRewardToPlayer();
        }

        // Button 0 is hidden in every branch; button 1 appears only when a reward video is loaded
        // and the session has at least 10 stars.
        if (Start_Admob.Instance.RewardVideoIsLoaded())
        {
            if (starValueInSession < 10)
            {
                adsButtons[0].SetActive(false);
                adsButtons[1].SetActive(false);
            }
            else
            {
                adsButtons[0].SetActive(false);
                adsButtons[1].SetActive(true);

                // Clearing the flag lets GiveRewardToPlayer2 run again, and the near-instant
                // tweens reset both badges to their start positions and scales.
                ok_is_pressed = false;
                Money.DOAnchorPos(new Vector2(47, 276.86f), 0.01f);
                Double_Money.DOAnchorPos(new Vector2(47, 152), 0.01f);
                Money.DOScale(1, 0.01f);
                Double_Money.DOScale(0, 0.01f);
            }

        }
        else
        {
            adsButtons[0].SetActive(false);
            adsButtons[1].SetActive(false);
        }
    }

    public void Status_RewContButton(bool stat)
    {
        adsButtons[0].SetActive(stat);
        adsButtons[1].SetActive(stat);
    }


    public RectTransform Money, Double_Money;
    public Text double_money_count_text;
    public GameObject Panel_double_coins;
    private bool ok_is_pressed;
    /// <summary>
    /// Shows the panel and calls GiveRewardToPlayer2 after 2 s, unless it is called first.
    /// </summary>
    public void GiveRewardToPlayer()
    {
        Panel_double_coins.SetActive(true);
        Invoke("GiveRewardToPlayer2", 2f);
    }

    public void GiveRewardToPlayer2()
    {
        // The flag lets the reward run once per reset of ok_is_pressed, whether it comes from the
        // timer or a direct call; CancelInvoke drops the pending timed call.
        if (ok_is_pressed) return;
        ok_is_pressed = true;
        CancelInvoke("GiveRewardToPlayer2");
        Panel_double_coins.SetActive(false);
        Double_Money.gameObject.SetActive(true);
        // The total is saved before the animation starts; the session count is doubled only when
        // both tweens finish.
        allStarValue += starValueInSession - tempCount;
        PlayerPrefs.SetInt("Star", allStarValue);
        Double_Money.DOScale(1, 0.8f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            Money.DOAnchorPos(new Vector2(47, 222.6f), 0.8f);
            Double_Money.DOAnchorPos(new Vector2(47, 222.6f), 0.8f).OnComplete(() =>
            {
                Double_Money.DOScale(0, 0.01f);
                Money.DOScale(1.2f, 0.4f).SetEase(Ease.OutSine);
                starValueInSession *= 2;
                starTextInGameOver.text = starValueInSession.ToString();
                allStarTextInGameOver.text = allStarValue.ToString();
            });
        });
        
    }
}
