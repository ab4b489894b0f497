using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// tutotial of the game
/// </summary>
public class Tutorial : MonoBehaviour
{
    public GameObject tutorialPanel;
    public GameObject playerJoy;
    public GameObject turJoy;
    public GameObject camBtn;
    public Transform markPosition;
    public GameObject enimy;
    public GameObject directionPanel;
    public GameObject completePanal;
    private bool startTut = false;
    public static bool reach = false;
    static bool aimed = false;
    public static bool complete = false;
    private float count =0;
    private int taken;

    /// <summary>
    /// started
    /// </summary>
    void Start()
    {
        // The game stays paused until StartTutorial runs.
        Time.timeScale = 0;
        startTut = false;
        // These flags are static and persist across scene loads, so they are reset for every run.
        reach = false;
        aimed = false;
        complete = false;
        taken = PlayerPrefs.GetInt("Tutorial Taken");
        tutorialPanel.SetActive(true);
        StartCoroutine("tutorial");
        GoogleAnalyticsV4.getInstance().LogScreen("Tutorial");                                                                                              // google analytics send info "tutorial" scene count of the visit
        MoPubAds.destroyBanner();                                                                                                                           // destroy banner

    }
    
    /// <summary>
    /// each time update run
    /// </summary>
    void Update()
    {
        // Stick deflection accumulates per frame, so the aim step depends on frame rate. Full
        // deflection on one axis passes 100 after about 100 frames.
        count += Mathf.Abs(CnControls.CnInputManager.GetAxis("Horizontal1")) + Mathf.Abs(CnControls.CnInputManager.GetAxis("Vertical1"));
        if (count > 100f)
        {
            Aimd();
        }

        // A destroyed enemy compares equal to null, which completes the tutorial.
        if (enimy == null)
        {
            completed();
        }

    }
    
    /// <summary>
    /// start the tutorial
    /// </summary>
    public void StartTutorial()
    {
        tutorialPanel.SetActive(false);
        startTut = true;
        Time.timeScale = 1;
    }
    
    /// <summary>
    /// tutorial
    /// </summary>
    IEnumerator tutorial()
    {
        // Stages run strictly in order. A flag already set when its stage begins, such as aimed
        // before reach, lets that stage pass immediately.
        ObjectiveTextPrint.objectiveNum = 0;
        yield return new WaitUntil(() => startTut == true);
        directionPanel.SetActive(true);
        playerJoy.SetActive(true);

        yield return new WaitUntil(() => reach == true);
        ObjectiveTextPrint.objectiveNum++;
        directionPanel.SetActive(true);
        turJoy.SetActive(true);

        yield return new WaitUntil(() => aimed == true);
        ObjectiveTextPrint.objectiveNum++;
        directionPanel.SetActive(true);
        camBtn.SetActive(true);

        yield return new WaitUntil(() => complete == true);
        // Invoke uses scaled time, so the delay runs only while the game is unpaused.
        Invoke("comp", 2f);
    }
    
    /// <summary>
    /// sends info "complete to completly pass tutorial stage"
    /// </summary>
    private void comp()
    {
        // Both completing and skipping increment the stored count.
        taken++;
        PlayerPrefs.SetInt("Tutorial Taken", taken);
        completePanal.SetActive(true);
    }
    
    /// <summary>
    /// start mission
    /// </summary>
    public void startMission()
    {
        SceneManager.LoadScene("Level1");
    }
    
    /// <summary>
    /// reach the finish point on tutorial
    /// </summary>
    public void reached()
    {
        reach = true;
    }
    
    /// <summary>
    /// aimed - to target the army 
    /// </summary>
    static public void Aimd()
    {
        aimed = true;
    }
    
    /// <summary>
    /// tutorial completed
    /// </summary>
    static public void completed()
    {
        complete = true;
    }
    
    public void vanish()
    {
        directionPanel.SetActive(false);
    }
    
    /// <summary>
    /// skip tutorial - if some one passed tutorial skip it
    /// </summary>
    public void skip()
    {
        taken++;
        PlayerPrefs.SetInt("Tutorial Taken", taken);
        Time.timeScale = 1;
        SceneManager.LoadScene("Level1");
    }
}
