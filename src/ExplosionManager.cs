/*
 * Publishes this object's ExploderObject in a static field on Start so animal deaths can use it.
 */
using UnityEngine;
using Exploder;

public class ExplosionManager : MonoBehaviour
{

    public static ExploderObject exploder;

    // Use this for initialization
    void Start()
    {
        exploder = GetComponent<ExploderObject>();
    }

}
