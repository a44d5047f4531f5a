/*
 * Switches three sidebar menu buttons between a default and an active sprite and text colour, all
 * set in the Inspector. ResetAllButtons clears all three, after which SetButtonActive can
 * highlight one of them.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuSidebar : MonoBehaviour {

    [Header("Menu Buttons")]
    public GameObject TrainingMenu;
    public GameObject EducatieMenu;
    public GameObject HulpMenu;

    [Header("Button Active State")]
    public Sprite BtnDefaultImage;
    public Color BtnDefaultTextColor;
    public Sprite BtnActiveImage;
    public Color BtnActiveTextColor;

	void Start () {
		
	}


    public void ResetAllButtons()
    {
        ResetButtonState(TrainingMenu);
        ResetButtonState(EducatieMenu);
        ResetButtonState(HulpMenu);
    }

    /// <summary>
    /// The button needs an Image and a child named Text with a Text component, or this throws.
    /// </summary>
    public void SetButtonActive(GameObject button)
    {
        button.GetComponent<Image>().sprite = BtnActiveImage;
        Text btnText = button.transform.Find("Text").GetComponent<Text>();
        btnText.color = BtnActiveTextColor;
    }

    public void ResetButtonState(GameObject button)
    {
        button.GetComponent<Image>().sprite = BtnDefaultImage;
        Text btnText = button.transform.Find("Text").GetComponent<Text>();
        btnText.color = BtnDefaultTextColor;
    }

}
