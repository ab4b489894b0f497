using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// shows the current objective of the tutorial
/// </summary>
public class ObjectiveTextPrint : MonoBehaviour
{
    public static int objectiveNum;
    public string[] objectives;
    private Text text;

    void Start()
    {
        text = GetComponent<Text>();
    }

    void Update()
    {
        text.text = objectives[objectiveNum];
    }
}
