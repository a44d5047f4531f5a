/*
 * Runs a pointing test. At a measure point the player is frozen and aims a stick at a target,
 * earning coins according to how close the first aim is. The player must then re-aim within a
 * tolerance while the walls fade to see-through. The static gamestate drives a state machine in
 * Gameupdate, which runs only while the static RunManager is true, and OriUI reads the same state
 * to show instructions. First answers go into the static ListofMeasureanswers, which
 * CalculateAverageDeviations averages into Log.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.SceneManagement;



public class OriManager : MonoBehaviour {
    /// <summary>
    /// Shared Material objects whose blend settings and alpha are switched; each change applies to
    /// everything rendered with them.
    /// </summary>
    public Material[] wallMaterials;
    /// <summary>
    /// Lowest alpha the walls fade to during Measure2.
    /// </summary>
    public float transparencyLevel =0.45f;
    /// <summary>
    /// Largest deviation, in degrees, accepted for the corrected aim in Measure2.
    /// </summary>
    private float angleTolerance = 25f;
    private bool increaseTransparency=false;
    /// <summary>
    /// Snapshot that InitialMaterialProperty takes from the last material and ResetMaterialProperty
    /// restores; after initialisation the values are 0 and 1.
    /// </summary>
    private float matRenderMode, matAlphaChannelVal;
    private bool isWallTransparent;
    public float summedDeviations;
    public float deviationAngle;
    public float pointingAnswer;
    private GameObject player;
    private GameObject targetObject;
    private GameObject pointingstick;
    //Messages
    public float StartMessageDuration = 5f;
    public bool DisplayStatMessage = true;
    private float StartTimeOri;
    /// <summary>
    /// Incremented on each InitiateMeasure and never reset here, so it picks answer slots 1 to 5; a
    /// sixth measure point would index past ListofMeasureanswers.
    /// </summary>
    public int measurepointnumber;
    public static bool inmeasuringphase=false;

    /// <summary>
    /// Static so other scripts can start a measurement by setting InitiateMeasure. Static values
    /// survive scene loads, so Start sets it back to Free.
    /// </summary>
    public static OriState gamestate = OriState.Free;

    /// <summary>
    /// Holds one first-aim deviation, in degrees, per measure point, in five slots.
    /// </summary>
    public static float[] ListofMeasureanswers = new float[5];
    public static bool RunManager = false;
    public static string measurementLog = "";
    /// <summary>
    /// Any script can set this to force the walls opaque on the next Update.
    /// </summary>
    public static bool resetToOpague = false;

    public FirstPersonController fpsscript;

    public enum OriState
    {
        Free,
        InitiateMeasure,
        Measure1,
        Measure2,
        FinishMeasure
    }

     /// <summary>
     /// Records the opaque snapshot before forcing the opaque settings, and restarts the
     /// start-message timer and the state.
     /// </summary>
     void Start()
    {
        InitialMaterialProperty();
        resetToOpague = true;
        Mat_RenderModeToOpague();
        DisplayStatMessage = true;
        StartTimeOri = Time.time; //Zet starttijd van het begin experiment
        gamestate = OriState.Free;
        HideDirectionArrows();
    }

    // Update is called once per frame
    void Update()
    {
        if (OriManager.RunManager)
        {
            Gameupdate();
        }
        // Handled even while RunManager is false, so the walls can be restored while the test is
        // idle.
        if (resetToOpague) {
            Mat_RenderModeToOpague();
            resetToOpague = false;
        }
    }

    public void Gameupdate()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
           Debug.Log("Transparent");
           Mat_RenderModeToTranparent();
        }
        if (Input.GetKeyDown(KeyCode.O))
        {
            Debug.Log("Opaque");
            Mat_RenderModeToOpague();
        }
        switch (gamestate)
        {
            // Each Free frame hides the stick and hand found by name, so both objects must exist.
            case OriState.Free:
                inmeasuringphase = false;
                GameObject.Find("PointingStick").GetComponent<Renderer>().enabled = false;
                GameObject.Find("Hand").GetComponent<Renderer>().enabled = false;
                StartMessage();
                break;
            // Lasts a single call: counts the point, shows the hand, locks movement and moves
            // straight on to Measure1.
            case OriState.InitiateMeasure:
                measurepointnumber++;
                GameObject.Find("PointingStick").GetComponent<Renderer>().enabled = false;
                GameObject.Find("Hand").GetComponent<Renderer>().enabled = true;
                fpsscript = GameObject.Find("FPSController(Clone)").GetComponent<FirstPersonController>();
                fpsscript.lockmovement();
                gamestate = OriState.Measure1;
                HideDirectionArrows();
                break;
            case OriState.Measure1:
                CalculateAngle();
                pointingAnswer = deviationAngle;
                // Overwritten every frame until Space is accepted, so the stored value is the
                // angle on the frame of confirmation.
                ListofMeasureanswers[measurepointnumber - 1] = pointingAnswer;

                // Scoring bands: under 30 degrees earns two coins, 30 up to 60 earns one, and 60
                // or more earns none, so 42 degrees gives one coin. Each band appends the answer
                // to measurementLog and moves to Measure2.
                if (pointingAnswer < 30f && Input.GetKeyDown(KeyCode.Space))
                {
                    Debug.Log("confirmed");
                    Debug.Log(pointingAnswer + "=pointingAnswer");
                    Debug.Log("earn 2 coins");
                    App.model.currentSession.inventoryCoins += 2; //add 2 coins
                    App.ui.TwoPointUp_Animation(); //update UI
                    AudioSystem.PlayTune = "twoCoin";
                    gamestate = OriState.Measure2;
                    measurementLog += "Measurepoint " + measurepointnumber.ToString() + " = " + pointingAnswer.ToString() + " : ";
                    Debug.Log(measurementLog);
                }
                else if (pointingAnswer < 60f && pointingAnswer >= 30f && Input.GetKeyDown(KeyCode.Space))
                {
                    Debug.Log("confirmed");
                    Debug.Log(pointingAnswer + "=pointingAnswer");
                    Debug.Log("earn 1 coins");
                    App.model.currentSession.inventoryCoins += 1; //add 1 coins
                    App.ui.PointUp_Animation(); //update UI
                    AudioSystem.PlayTune = "oneCoin";
                    gamestate = OriState.Measure2;
                    measurementLog += "Measurepoint " + measurepointnumber.ToString() + " = " + pointingAnswer.ToString() + " : ";
                    Debug.Log(measurementLog);
                }
                else if (pointingAnswer >= 60f && Input.GetKeyDown(KeyCode.Space))
                {
                    Debug.Log("confirmed");
                    Debug.Log(pointingAnswer + "=pointingAnswer");
                    Debug.Log("earn 0 coins");
                    AudioSystem.PlayTune = "loseCoin";
                    gamestate = OriState.Measure2;
                    measurementLog += "Measurepoint " + measurepointnumber.ToString() + " = " + pointingAnswer.ToString() + " : ";
                    Debug.Log(measurementLog);
                }
                break;
            // Re-applies the transparent settings and fades the walls further each frame until the
            // player re-aims within angleTolerance.
            case OriState.Measure2:
                Mat_RenderModeToTranparent();
                IncreaseTransparency();
                CalculateAngle();

                // With the default tolerance, 20 degrees passes and 26 does not.
                if (Input.GetKeyDown(KeyCode.Space) && deviationAngle <= angleTolerance)
                {
                    Debug.Log("adjusted");
                    gamestate = OriState.FinishMeasure;
                    ShowDirectionArrows();
                }
                break;
            // Undoes InitiateMeasure: frees movement, hides the stick and hand, restores the
            // snapshot and opaque settings, then returns to Free.
            case OriState.FinishMeasure: //ONLY BACK TO FREE IS HERE!!! DANGER ZONE
                Debug.Log("FinishMeasure");
                fpsscript = GameObject.Find("FPSController(Clone)").GetComponent<FirstPersonController>();
                fpsscript.freemovement();
                GameObject.Find("PointingStick").GetComponent<Renderer>().enabled = false;
                GameObject.Find("Hand").GetComponent<Renderer>().enabled = false;
                ResetMaterialProperty();
                Mat_RenderModeToOpague();
                gamestate = OriState.Free;
                break;
        }
    }

    //TRANSPARENT WALL ETC//

    void Mat_RenderModeToTranparent()
    {
        // Premultiplied transparency: blend One and OneMinusSrcAlpha, no depth writes, transparent
        // queue 3000.
        foreach (Material material in wallMaterials)
        {
            material.SetOverrideTag("RenderType", "Transparent");
            material.SetFloat("_SrcBlend", 1);
            material.SetFloat("_DstBlend", 10);
            material.SetFloat("_ZWrite", 0);
            material.DisableKeyword("_ALPHATEST_ON");
            material.DisableKeyword("_ALPHABLEND_ON");
            material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
            material.renderQueue = 3000;
        }
        increaseTransparency = true;
    }

    //Reset Wall Material
    void Mat_RenderModeToOpague()
    {
        // Opaque settings: blend One and Zero, depth writes on, geometry queue 2000, and alpha
        // forced back to 1.
        foreach (Material material in wallMaterials)
        {
            material.SetOverrideTag("RenderType", "");
            material.SetFloat("_SrcBlend", 1);
            material.SetFloat("_DstBlend", 0);
            material.SetFloat("_ZWrite", 1);
            material.DisableKeyword("_ALPHATEST_ON");
            material.DisableKeyword("_ALPHABLEND_ON");
            material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
            material.renderQueue = 2000;
            Color color_material = material.color;
            color_material.a = 1f;
            material.color = color_material;
        }
        increaseTransparency = false;
    }

    /// <summary>
    /// Lowers each alpha by 2 per second and clamps it at transparencyLevel; going from 1 to the
    /// default 0.45 takes about 0.28 seconds. Only the last material's alpha sets the flags, and an
    /// empty array sets them at once.
    /// </summary>
    void IncreaseTransparency()
    {
        float alpha = 0f;
        for(int i=0; i<wallMaterials.Length; i++)
        {
            Color color_material = wallMaterials[i].color;
            float alpha_temp = wallMaterials[i].color.a;
            alpha_temp -= Time.deltaTime * 2f;
            if(alpha_temp < transparencyLevel)
            {
                alpha_temp = transparencyLevel;
            }
            color_material.a = alpha_temp;
            wallMaterials[i].color = color_material;
            alpha = alpha_temp;
        }
        if (alpha <= transparencyLevel) {
            increaseTransparency = false;
            isWallTransparent = true;
        }
    }

    /// <summary>
    /// Forces mode 0 and full alpha on every material, then records those values for
    /// ResetMaterialProperty.
    /// </summary>
    void InitialMaterialProperty()
    {
        for (int i = 0; i < wallMaterials.Length; i++)
        {
            wallMaterials[i].SetFloat("_Mode", 0f);
            Color color_material = wallMaterials[i].color;
            color_material.a = 1f;
            wallMaterials[i].color = color_material;
            matRenderMode = wallMaterials[i].GetFloat("_Mode");
            matAlphaChannelVal = wallMaterials[i].color.a;
        }
    }
    //Reset Mateiral Property
    void ResetMaterialProperty()
    {
        for (int i = 0; i < wallMaterials.Length; i++)
        {
            wallMaterials[i].SetFloat("_Mode", matRenderMode);
            Color color = wallMaterials[i].color;
            color.a = matAlphaChannelVal;
            wallMaterials[i].color = color;
        }
    }

    /// <summary>
    /// Looks up the player, target and stick end by name on every call; each must exist or this
    /// throws. Produces the unsigned angle, from 0 to 180 degrees, between player-to-stick-end and
    /// player-to-target.
    /// </summary>
    void CalculateAngle()
    {

        GameObject player = GameObject.Find("FPSController(Clone)");
        GameObject target = GameObject.Find("Ego_Ori_OrientationPoint");
        GameObject pointingstick = GameObject.Find("PointingStick");
        GameObject pointingstickend = GameObject.Find("StickEnd");
        Vector3 playerposition = player.transform.position;
        Vector3 targetposition = target.transform.position;
        Vector3 pointingstickendposition = pointingstickend.transform.position;
        //MAke sure the vector3 components are only on one plane
        playerposition.y = pointingstickendposition.y;
        targetposition.y = pointingstickendposition.y;
        //Vectors
        Vector3 playertopointingstick = pointingstickendposition - playerposition;
        Vector3 targetposAngle = targetposition - playerposition;
        float angle = Vector3.Angle(targetposAngle, playertopointingstick);
        deviationAngle = angle;
    }

    /// <summary>
    /// Always divides by all five slots, so unused slots count as 0: answers of 10, 20 and 30 with
    /// two points unvisited give 60 / 5 = 12.
    /// </summary>
    public static void CalculateAverageDeviations()
    {
        float total_temp = 0;
        for (int i = 0; i < ListofMeasureanswers.Length; i++)
        {
            total_temp += ListofMeasureanswers[i];
            Debug.Log(" arraynumber" + i + "=" + ListofMeasureanswers[i]);
        }
        Log.LogAVPointDev = total_temp / ListofMeasureanswers.Length;
        Debug.Log("Log.LogAVPointDev =" + Log.LogAVPointDev);
    }

    
    /// <summary>
    /// Called on every Free frame; clears DisplayStatMessage once StartMessageDuration seconds have
    /// passed since Start.
    /// </summary>
    private void StartMessage()
    {
        if (DisplayStatMessage == false) return;
        if ((Time.time - StartTimeOri) < StartMessageDuration) return;
        DisplayStatMessage = false;
    }

    void ShowDirectionArrows()
    {
        foreach (var go in GameObject.FindGameObjectsWithTag("DirectionArrow")) {
            go.GetComponent<Renderer>().enabled = true;
        }
    }
    /// <summary>
    /// Static so other scripts can hide the arrows; every object tagged DirectionArrow needs a
    /// Renderer.
    /// </summary>
    public static void HideDirectionArrows() {
        foreach (var go in GameObject.FindGameObjectsWithTag("DirectionArrow")) {
            go.GetComponent<Renderer>().enabled = false;
        }
    }
}
