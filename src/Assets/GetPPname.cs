/*
 * Hooks the attached InputField so that finishing an edit stores the text as the participant name
 * and raises the flag that CreateFile polls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GetPPname : MonoBehaviour {

	void Start () {
        InputField PPTnameinput1 = gameObject.GetComponent<InputField>();
        PPTnameinput1.onEndEdit.AddListener(SubmitName);
        Debug.Log("@debug GetPPname listener count: " + PPTnameinput1.onEndEdit.GetPersistentEventCount());
    }

    void SubmitName(string arg0)
    {
        Debug.Log("submitted" + arg0);
        Log.PPTname = arg0;
        Log.allowedtoLog = 1;
    }
}
