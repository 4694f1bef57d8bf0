/*
 * Puts this component's game object on layer 8 when it starts.
 */
using UnityEngine;

public class Ribbitlayer02 : MonoBehaviour
{
    void Start()
    {
        gameObject.layer = 8;
    }
}
