using UnityEngine;

/// <summary>
/// health of an enemy; destroyed when it runs out
/// </summary>
public class Damage : MonoBehaviour
{
    public float health = 100f;

    public void damage(float amount)
    {
        health -= amount;
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
