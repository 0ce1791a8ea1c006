/*
 * A MonoBehaviour whose Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class ByteLoader : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
