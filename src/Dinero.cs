using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no state or behaviour. Both Unity callbacks are empty.
/// </summary>
public class Dinero : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    void Update()
    {
    }
}
