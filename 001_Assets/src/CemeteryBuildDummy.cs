/*
 * Empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using DG.Tweening;
using UnityEngine.AI;

public class CemeteryBuildDummy : MonoBehaviour
{
    
}
