/*
 * Unity component whose Start, OnAddJobs and Update hooks do nothing.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;


public class BuildersGuild : MonoBehaviour
{
    void Start()
    {
    }

    void OnAddJobs(Building b)
    {
    }

    void Update()
    {
    }
}
