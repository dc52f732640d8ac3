/*
 * Detaches this object from its parent when AboutToDie is called, keeping its world position.
 */
using UnityEngine;

public class ParticleScript : MonoBehaviour
{
    public void AboutToDie()
    {
        this.transform.parent = null;
        
    }
}
