using UnityEngine;

/// <summary>
/// Loses health on each hit, shows the damage as combat text and is destroyed at no health.
/// </summary>
public class Enemy : MonoBehaviour
{
    public int health = 100;
    public CrateCombatText combatText;

    public void Hit(int damage, bool isCrit)
    {
        health -= damage;
        combatText.create(damage.ToString(), isCrit);
        if (health <= 0)
            Destroy(gameObject);
    }
}
