/*
 * Holds the centres of four cells for a raider landing: the boat's landing cell, the crew's
 * landing cell and two side cells. They are kept in serializable vectors so the record can be
 * saved.
 */
using System;
using UnityEngine;

[Serializable]
public class RaiderBoatLanding
{
    public RaiderBoatLanding(Cell boatLanding, Cell crewLanding, Cell side1, Cell side2)
    {
        this.boatLanding = boatLanding.Center;
        this.CrewLanding = crewLanding.Center;
        this.side1 = side1.Center;
        this.side2 = side2.Center;
    }

    public Vector3 Side1
    {
        get
        {
            return this.side1;
        }
    }

    public Vector3 Side2
    {
        get
        {
            return this.side2;
        }
    }

    public Vector3 BoatLanding
    {
        get
        {
            return this.boatLanding;
        }
    }

    /// <summary>
    /// The properties return these as Vector3, while CrewLanding has no property and is read as the
    /// field.
    /// </summary>
    public SerializableVector3 boatLanding;

    public SerializableVector3 CrewLanding;

    public SerializableVector3 side1;

    public SerializableVector3 side2;
}
