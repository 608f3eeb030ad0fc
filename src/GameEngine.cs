/*
 * A persistent component whose Awake, Start and Update are empty.
 */
using UnityEngine;

public class GameEngine : MonoBehaviour
{
    void Awake()
    {
    }
    void Start()
    {
    }

    void Update()
    {
    }
}
