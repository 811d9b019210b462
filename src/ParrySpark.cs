/*
 * Caches the ParticleSystem on this object when it awakes.
 */
using UnityEngine;

public class ParrySpark : MonoBehaviour
{
    private ParticleSystem particleSys;

    void Awake()
    {
        particleSys = GetComponent<ParticleSystem>();
    }

    public void SetupSpark(bool isParry, Transform character)
    {
    }
}
