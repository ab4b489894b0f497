using UnityEngine;

/// <summary>
/// counts the crates left in the level
/// </summary>
public class GameController : MonoBehaviour
{
    public static int boxes;

    void Start()
    {
        boxes = GameObject.FindGameObjectsWithTag("Box").Length;
    }

    /// <summary>
    /// one crate fewer left
    /// </summary>
    public static void counterDown()
    {
        boxes--;
    }
}
