/*
 * Singleton that spawns a UI entry for each active streamer effect. StartEffect instantiates the
 * prefab under the container, attaches the given StreamerEffect type and sets its term from that
 * type's static GetTermSegment. Update hides the container unless it has more than two children,
 * and scales the panel to full size only in streamer mode.
 */
using UnityEngine;

public class StatusEffectsManager : MonoBehaviour {

    public Transform activeEffectContainer;
    public GameObject activeEffectPrefab;

    public static StatusEffectsManager inst;

	// Use this for initialization
	void Awake () {
        inst = this;
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        activeEffectContainer.gameObject.SetActive(activeEffectContainer.childCount > 2);

        transform.localScale = Assets.Settings.inst.StreamerMode ? Vector3.one : ( Vector3.one * 0.6f );
	}

    public Assets.StreamerEffect StartEffect(System.Type implementation)
    {
        var go = Instantiate(activeEffectPrefab);
        go.transform.SetParent(activeEffectContainer, false);
        go.gameObject.SetActive(true);
        go.AddComponent(implementation);
        
        // FlattenHierarchy lets the search find a public static GetTermSegment declared on a base
        // class. If no such method exists, GetMethod returns null and the Invoke call throws.
        string segment = (string)implementation.GetMethod("GetTermSegment", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.FlattenHierarchy ).Invoke(null,null);

        var streamerEffect = go.GetComponent<Assets.StreamerEffect>();
        streamerEffect.SetTerm("Votable" + segment + "Title");

        return streamerEffect;
    }

    public void ClearEffects()
    {
        var streamerEffects = activeEffectContainer.GetComponentsInChildren<Assets.StreamerEffect>();
        for (int i = 0; i < streamerEffects.Length; ++i)
        {
            Destroy(streamerEffects[i].gameObject);
        }
    }
}
