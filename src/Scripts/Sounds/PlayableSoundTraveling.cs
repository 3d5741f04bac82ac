/*
 * Defines a MonoBehaviour whose Start and Update bodies are empty.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayableSoundTraveling : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
