/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;
using Assets.Code;
using Debug = UnityEngine.Debug;


namespace Assets
{
    public class GalaxyManager : MonoBehaviour
    {
    }
}
