/*
 * Drives the gameplay HUD: an input hint, a timed message, a pause panel and a coin-gain
 * animation. Awake caches Text components and the score object's children by index. Score
 * therefore needs at least four children in this order: total text, moving coin label, target,
 * source. UpdateCoinText starts the animation; Update moves the label each frame and writes the
 * total when it arrives. Both enums serve directly as indexes into the matching string arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISystem : MonoBehaviour 
{
    public GameObject inputInfo;
    public GameObject message;
    public GameObject pauseObj;
    public GameObject score;

    /// <summary>
    /// Indexed by TextType; the third entry has no matching enum value.
    /// </summary>
    string[] inputTexts = new string[3] {"Press Enter To Start", "Press Space Bar To Lock The Angle", "Let's Move!"};
    string[] msgTexts = new string[3] {"Point The Target With The Measuring Stick!", "Adjust Orientation Towards The Target Perfectly!", "Let's Move!"};
    /// <summary>
    /// Speed of the coin label in world units per second.
    /// </summary>
    float coinMoveSpeed = 200;

    Text inputInfoText;
    Text msgText;

    bool isPauseScreenOn;

    Text totalCoinsText;
    GameObject currentCoinTrans;
    GameObject coinUpdateTarget;
    GameObject coinUpdateSource;
    bool updateScore;
    int totalCoin;

    public enum TextType
    {
        START_TEXT,
        LOCK_TEXT
    }

    public enum GAMEPLAY_MESSAGE
    {
        MEASURING_AREA,
        ADJUST_ORIENTATION,
        MOVE_TEXT
    }

    void Awake () {

        Init();
    }

    void Update()
    {
        if (updateScore)
        {
            // MoveTowards never overshoots and lands exactly on the target, so the equality check
            // ends the animation. A label 100 units away, at 200 per second and 60 fps, takes
            // about 30 frames.
            currentCoinTrans.transform.position = Vector3.MoveTowards(currentCoinTrans.transform.position, coinUpdateTarget.transform.position, Time.deltaTime * coinMoveSpeed);

            if (currentCoinTrans.transform.position == coinUpdateTarget.transform.position)
            {
                updateScore = false;
                currentCoinTrans.SetActive(false);
                totalCoinsText.text = "Total Coins: " + totalCoin;
                // Cleared after display; the next UpdateCoinText supplies a new total.
                totalCoin = 0;
            }
        }
    }

    void Init()
    {
        inputInfo.SetActive(true);
        inputInfoText = inputInfo.GetComponent<Text>();

        message.SetActive(true);
        msgText = message.GetComponent<Text>();
        message.SetActive(false);

        pauseObj.SetActive(false);

        totalCoinsText = score.transform.GetChild(0).GetComponent<Text>();
        currentCoinTrans = score.transform.GetChild(1).transform.gameObject;
        currentCoinTrans.SetActive(false);
        coinUpdateTarget = score.transform.GetChild(2).transform.gameObject;
        coinUpdateSource = score.transform.GetChild(3).transform.gameObject;


    }

    /// <summary>
    /// Shows the hint matching the enum; it stays until DisableInputInfoText is called.
    /// </summary>
    public void UpdateInputInfoText(TextType textType_)
    {
        inputInfo.SetActive(true);
        inputInfoText.text = inputTexts[(int)textType_];
    }

    public void DisplayMessage(GAMEPLAY_MESSAGE msg_)
    {
        message.SetActive(true);
        msgText.text = msgTexts[(int)msg_];

        StopAllCoroutines(); // an earlier message's timer would hide this one early
        StartCoroutine(ShowGamePlayMSG());
    }

    public void DisableInputInfoText()
    {
        inputInfo.SetActive(false);
    }

    public void DisableGamePlayMSG()
    {
        message.SetActive(false);
    }

    public void PauseScreen()
    {
        pauseObj.SetActive(true);
        isPauseScreenOn = true;
    }

    public void DisablePause()
    {
        pauseObj.SetActive(false);
        isPauseScreenOn = false;
    }

    public void ResumeButtonClicked()
    {
        DisablePause();
    }

    public bool IsPauseScreenON
    {
        get {return isPauseScreenOn;}
    }
        
    /// <summary>
    /// Restarts the label from the source position even while an animation is running, and the new
    /// total replaces the old one.
    /// </summary>
    public void UpdateCoinText(int currentCoin_, int totalCoin_)
    {
        updateScore = true;
        totalCoin = totalCoin_;
        string t = (currentCoin_ + "+");
        currentCoinTrans.SetActive(true);
        currentCoinTrans.transform.localPosition = coinUpdateSource.transform.localPosition;
        currentCoinTrans.GetComponent<Text>().text = t;
    }

    /// <summary>
    /// Hides the message 5 seconds after the most recent DisplayMessage call.
    /// </summary>
    IEnumerator ShowGamePlayMSG()
    {
        yield return new WaitForSeconds(5);

        message.SetActive(false);
    }
}
