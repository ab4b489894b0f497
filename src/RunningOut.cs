using UnityEngine;

/// <summary>
/// double power bonus: while have is set every hit deals twice the damage
/// </summary>
public class RunningOut : MonoBehaviour
{
    public bool have;
}
