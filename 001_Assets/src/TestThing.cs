/*
 * Each frame, shows the persona name from IntegrationManager in the TextMeshProUGUI that Start
 * finds on this object.
 */
using UnityEngine;
using TMPro;

public class TestThing : MonoBehaviour {
    public TextMeshProUGUI thing;

    void Start ()
    {
        thing = GetComponent<TextMeshProUGUI>();
    }

    void Update ()
    {
        if(thing)
        {
            this.thing.text = IntegrationManager.inst.GetPersonaName();
        }
    }
}
