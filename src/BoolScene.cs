/*
 * Keeps the first BoolScene as the static instancia and clears its flag on Awake; any later copy
 * destroys both its component and its GameObject.
 */
using UnityEngine;

public class BoolScene : MonoBehaviour
{
    public bool boolScene ;

    public static BoolScene instancia;

    void Awake()
    {
        boolScene = false;

        if (instancia == null)
        {
            instancia = this;
        }
        else
        {
            Destroy(this);
            Destroy(this.gameObject);
        }
    }

}
