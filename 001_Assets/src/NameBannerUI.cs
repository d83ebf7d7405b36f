/*
 * Both Start and Update are empty, so attaching this component has no effect.
 */
using UnityEngine;
using TMPro;

public class NameBannerUI : MonoBehaviour {

    void Start(){
    }

    void Update () {
    }
}
