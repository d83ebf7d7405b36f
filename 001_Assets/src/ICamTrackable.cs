/*
 * Contract returning one world position for camera tracking.
 */
using UnityEngine;

public interface ICamTrackable
{
    Vector3 GetDesiredTrackingPos();


}
