using UnityEngine;

/// <summary>
/// An object that a shot blows up (tags Explode and BlastEnemy).
/// </summary>
public class ExplodableObject : MonoBehaviour
{
    public void Explode()
    {
        gameObject.SetActive(false);
    }
}
