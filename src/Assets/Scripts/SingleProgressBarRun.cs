/*
 * Animates an image fill from min_Score toward display_Score in 0.3 steps and sets
 * AudioSystem.PlayTune to named tunes as the score crosses fixed points. All of this runs only
 * while the static SingleProgressBarActive flag is set; clearing the flag freezes the bar where it
 * stands until the flag is set again. Start publishes the static instance and starts cur_Score at
 * min_Score.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleProgressBarRun : MonoBehaviour
{

    public static SingleProgressBarRun instance;

    public float max_Score = 100f;

    public float min_Score;
    public float cur_Score;
    public float display_Score;
    public Image ProgressBarObject;
    public static bool SingleProgressBarActive;
    private UIPage selectedpage;




    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        cur_Score = min_Score;
    }

    // Update is called once per frame
    void Update()
    {
        if (SingleProgressBarActive)
        {
            if (cur_Score < display_Score)
            {
                cur_Score += 0.3f;
                // Fill is cur_Score over max_Score; with the default 100, a score of 30 fills
                // about 0.3 of the bar.
                float calc_Score = cur_Score / max_Score;
                setProgressBar(calc_Score);
            }
            else return; // the tunes sound as the score steps past them


            // Each window is 0.3 wide to match the step, so a steady climb falls inside each one
            // about once and sets its tune a single time.
            if (cur_Score > 7 && cur_Score < 7.3f)
            {
                AudioSystem.PlayTune = "s1";

            }

            if (cur_Score > 28 && cur_Score < 28.3f)
            {
                AudioSystem.PlayTune = "s2";

            }

            if (cur_Score > 50 && cur_Score < 50.3f)
            {
                AudioSystem.PlayTune = "s3";

            }

            if (cur_Score > 74 && cur_Score < 74.3f)
            {
                AudioSystem.PlayTune = "s4";

            }

            if (cur_Score > 99.6f && cur_Score < 99.9f)
            {
                AudioSystem.PlayTune = "s5";

            }
        }
    }
    public void setProgressBar(float Score)
    {
        ProgressBarObject.fillAmount = Score;
    }
}
