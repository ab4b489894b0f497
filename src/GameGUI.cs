/*
 * Builds an immediate-mode menu that lists the prefabs in Tanks, spawns the selected one at
 * PivotPoint and points the MouseOrbit camera on the same object at its Center. Start copies
 * prefab names into button labels. OnGUI then draws the list, toggles spot rotation, cycles the
 * spawned tank's military value and swaps the tank whenever the selection differs from the one
 * last spawned.
 */
using UnityEngine;

/// <summary>
/// GUI for choose tank
/// </summary>
public class GameGUI : MonoBehaviour
{
    private string controlsHelp;
    public Transform PivotPoint;
    public TankController[] Tanks;
    private TankController tank;
    private int number = 0;
    private string[] tanksName;
    private int count;
    private bool canRotateOnTheSpot;
    /// <summary>
    /// Starts at -1 so it never equals the initial selection of 0, which makes the first OnGUI pass
    /// spawn the first tank.
    /// </summary>
    private int curentNumber = -1;


    /// <summary>
    /// generate tanks array
    /// </summary>
    private void Start()
    {
        count = Tanks.Length;                                   // count of the tanks
        tanksName = new string[count];                          // GUI button
        for (int i = 0; i < tanksName.Length; i++)
        {
            tanksName[i] = Tanks[i].name;
        }
        QualitySettings.SetQualityLevel(1, true);
        controlsHelp = "\n\n  W,S,A,D - control, \n  B - Break, \n  Space Down - stop camera control ,\n  MouseOrbit - run camera control,\n  Mouse ScrollWheel - camera zoom. \n ";
    }
    
    /// <summary>
    /// draw tank selection, options and info
    /// </summary>
    private void OnGUI()
    {
        number = GUI.SelectionGrid(new Rect(25, 30, 130, 40 * count), number, tanksName, 1);
        if (GUI.Button(new Rect(190, 30, 170, 37), canRotateOnTheSpot ? "Can Rotate On The Spot" : "Can't Rotate On The Spot"))
        {
            canRotateOnTheSpot = !canRotateOnTheSpot;
            
        }
        if (tank && GUI.Button(new Rect(190, 70, 170, 37), tank.military.ToString()))                // military change
        {
            tank.military = tank.military + 1;
            int v;
            // Incrementing past the last named Military value gives an enum whose ToString prints
            // digits, so a successful parse means the cycle ran off the end and wraps back to
            // driver.
            if(int.TryParse(tank.military.ToString(),out v))
            {
                tank.military =  Military.driver;
            }
        }
        if (curentNumber != number)
        {
            if (tank)
            {
                Destroy(tank.gameObject);
            }
            curentNumber = number;
            tank = Instantiate(Tanks[number], PivotPoint.position, PivotPoint.rotation);
            GetComponent<MouseOrbit>().target = tank.Center;
            

        }

        GUI.Box(new Rect(Screen.width - 310, 20, 320f, 180f), "Tank Track Simulator");                                                                                                                  //info about tank
        GUI.Label(new Rect(Screen.width - 310, 40, 300f, 140f), "  G-mail: developer@example.com \n " + controlsHelp);
        if (tank)
        {
            // Copied on every OnGUI call, so the setting also reaches a freshly spawned tank.
            tank.canRotateOnTheSpot = canRotateOnTheSpot;
            
        }
    }
}
