/*
 * Drives the results screen: a fill bar climbs toward the static DisplayResultScore, then a
 * motivation text and a win or loss tune follow from whether the bar passed 75. Setting the static
 * isReset flag restarts the screen; the next Update clears the bar, draws a new random pick,
 * re-arms the music and clears the flag. Above 75 the god rays spin and the level label shows
 * CurrentLevelTxt plus one; otherwise it shows CurrentLevelTxt. Both text objects are looked up by
 * name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultsUI : MonoBehaviour
{
    public Image ResultBar;
    public Image Godrays;
    public GameObject CurrentLevel;
    public GameObject MotivatingTxt;

    //Score number bottomright
    public static int CurrentLevelTxt;

    //Bar progression
    public static float DisplayResultScore;
    public float CurrentResultScore;

    //Random motivation text
    public int randompick;
    private string[] Congrats = new string[6]{ "Een mooie prestatie! U heeft een niveau vrijgespeeld!",
                                               "Wow! U wordt steeds beter! U heeft een niveau vrijgespeeld!",
                                               "Goed Werk! Uw navigatie vermogen verbetert! U heeft een niveau vrijgespeeld!",
                                               "Gefeliciteerd! Tijd voor de volgende uitdaging! U heeft een niveau vrijgespeeld!",
                                               "Geweldig! U blijft vooruitgang boeken! U heeft een niveau vrijgespeeld!",
                                               "Goed Gedaan! U kunt nog moeilijkere uitdagingen aan! U heeft een niveau vrijgespeeld!"
    };

    private string[] Failed = new string[9]{ "Goed geprobeerd! Het lijkt altijd onmogelijk, totdat het gedaan is!",
                                            "Blijf oefenen! Het is de tegenwind die de vlieger doet stijgen",
                                            "Met oefening zal ook dit lukken, geef niet op!",
                                            "Dit onderdeel is nog wat lastig. Blijf oefenen!",
                                            "Als u blijft oefenen zal dit onderdeel lukken!",
                                            "Goed geprobeerd! Blijf zo door gaan!",
                                            "Goed geprobeerd! Al doende leert men!",
                                            "Bijna! Als u oefent zal dit onderdeel ook lukken!",
                                            "Ga zo door, met meer oefening komt u er wel!"

    };

    public string ChosenText;

    //Music
    private bool allowedMusic = true;


    //To fix overrun while loading asynchronously
    private int CurrentResultSession;
    public static bool isReset = true;



    void Start()
    {
        //Score number bottomright
        CurrentLevel = GameObject.Find("CurrentLevel");
        // Cleared here; the reset branch of Update fills it with the level number.
        CurrentLevel.GetComponent<Text>().text = "";

        //Results motivation text
        MotivatingTxt = GameObject.Find("MotivatingTxt");
        MotivatingTxt.GetComponent<Text>().text = "Uw score wordt bepaald door de hoeveelheid punten die u verdiend heeft!";

    }


    void Update()
    {
        //Results screen only
        {
            if (isReset)
            {
                ResetResultBar();
                MotivatingTxt = GameObject.Find("MotivatingTxt");
                MotivatingTxt.GetComponent<Text>().text = "Uw score wordt bepaald door de hoeveelheid punten die u verdiend heeft!";
                currentLeveltext();
            }
            // This is not an else: once a reset clears the flag, animation starts in the same
            // frame.
            if (!isReset)
            {
                //Check for which randomized motivation fits (and chosen music)
                Motivation();

                //Runs progress bar until to max desired amount
                if (CurrentResultScore < DisplayResultScore)
                {
                    // Steps 0.2 per frame toward the target and can overshoot it by up to 0.2; the
                    // fill is the score over a fixed 100.
                    CurrentResultScore += 0.2f;
                    float calc_Result = CurrentResultScore / 100;
                    setResultBar(calc_Result);
                }

                //Only if gaining the required score
                if (CurrentResultScore > 75)
                {
                    GodraysAnimation();
                    increaseLeveltext();

                }
            }
        }

    }

    //Resets Results screen data and player info
    void ResetResultBar()
    {
        Godrays.gameObject.SetActive(false);
        CurrentResultScore = 0;
        // One draw serves both lists: 6 × 9 = 54 divides evenly by 6 and by 9, so every message in
        // either list is equally likely; 40 gives Congrats[4] and Failed[4].
        randompick = Random.Range(0, Congrats.Length * Failed.Length);
        // Lets Motivation set exactly one win or loss tune per reset.
        allowedMusic = true;
        isReset = false;

    }

    //Progress bar
    public void setResultBar(float Coins)
    {
        ResultBar.fillAmount = Coins;
    }


    //Godrays flutter animation on success
    public void GodraysAnimation()
    {
        // deltaTime times 20 gives a spin of 20 degrees per second about the z axis at any frame
        // rate.
        float timer = Time.deltaTime * 20;

        Godrays.gameObject.SetActive(true);
        Godrays.transform.Rotate(0, 0, timer);
    }

    //Shifts number of next session if previous was successful
    public void increaseLeveltext()
    {
        CurrentLevel.GetComponent<Text>().text = string.Format("{0}", 1 + CurrentLevelTxt);
    }
    public void currentLeveltext()
    {
        CurrentLevel.GetComponent<Text>().text = string.Format("{0}", CurrentLevelTxt);
    }

    //Random motivation and music pick
    public void Motivation()
    {
        //On reaching desired score
        if (CurrentResultScore > 75)
        {
            ChosenText = Congrats[randompick % Congrats.Length];
            MotivatingTxt = GameObject.Find("MotivatingTxt");
            MotivatingTxt.GetComponent<Text>().text = ChosenText;

            if (allowedMusic)
            {
                AudioSystem.PlayTune = "GameWin";
                allowedMusic = false;
            }
        }

        //On failure to reach score on time
        if (CurrentResultScore >= DisplayResultScore && CurrentResultScore < 75)
        {
            ChosenText = Failed[randompick % Failed.Length];
            MotivatingTxt = GameObject.Find("MotivatingTxt");
            MotivatingTxt.GetComponent<Text>().text = ChosenText;

            if (allowedMusic)
            {
                AudioSystem.PlayTune = "GameLoss";
                allowedMusic = false;
            }
        }
    }
}
