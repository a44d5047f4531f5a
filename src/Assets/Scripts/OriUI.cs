/*
 * Shows the instruction text for the pointing test by polling OriManager.gamestate every frame. It
 * sets a start hint in Start, prompts during InitiateMeasure and Measure2, and empties and hides
 * the bar at FinishMeasure.
 */
using UnityEngine;
using UnityEngine.UI;

public class OriUI : MonoBehaviour {

    public GameObject OriText;
    public GameObject OriTextBar;
    
    private void Start ()
    {
        OriText = GameObject.Find("OriText");
        OriTextBar = GameObject.Find("OriTextBar");
        OriText.GetComponent<Text>().text = "Onthoud de locatie van de Ingang. Behoud uw richtingsgevoel";
        OriTextBar.SetActive(true);

    }
	
	void Update ()
    {
        // OriManager leaves InitiateMeasure within one call, so whether this text appears depends
        // on which Update runs first; once set, it stays through Measure1.
        if (OriManager.gamestate == OriManager.OriState.InitiateMeasure)
        {
            OriText.GetComponent<Text>().text = "Wijs naar de ingang en druk op SPATIE";
            OriTextBar.SetActive(true);
        }  
        if (OriManager.gamestate == OriManager.OriState.Measure2)
        {
            OriText.GetComponent<Text>().text = "U kunt zich nu heroriënteren. Wijs precies naar de ingang en druk nogmaals op SPATIE";
            OriTextBar.SetActive(true);
        } 
        if (OriManager.gamestate == OriManager.OriState.FinishMeasure)
        {
            OriText.GetComponent<Text>().text = "";
            OriTextBar.SetActive(false);
        }
	}
}
