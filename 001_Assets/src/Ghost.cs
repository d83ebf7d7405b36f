/*
 * Plays a rising, fading ghost effect. Awake merges the body part meshes into one mesh and hides
 * the parts. OnEnable records the start height and picks a random speed. Each frame, Update raises
 * the ghost using unscaled time, fades its alpha, and stops the effect after it has risen 5 units.
 */
using UnityEngine;

public class Ghost : MonoBehaviour
{
    public MeshFilter combinedGhostBody;
    public MeshRenderer combinedGhostBodyRend;

    public MeshFilter[] ghostBody;
    public ParticleSystem sparkle;
    private Color color;
    private float startY;
    private float speed;
    private float baseSpeed = 2f;

    private void Awake()
    {
        color = ghostBody[0].GetComponent<MeshRenderer>().material.color;
        CombineInstance[] combine = new CombineInstance[ghostBody.Length];
        for (int i = 0; i < ghostBody.Length; ++i)
        {
            combine[i].mesh = ghostBody[i].sharedMesh;
            // localToWorldMatrix bakes each part's world transform at Awake time into the combined
            // mesh.
            combine[i].transform = ghostBody[i].transform.localToWorldMatrix;
            ghostBody[i].gameObject.SetActive(false);
        }

        combinedGhostBody.mesh = new Mesh();
        combinedGhostBody.mesh.CombineMeshes(combine, true);

    }

    private void Update()
    {
        // Unscaled time keeps the effect moving while game time is slowed or paused; the particles
        // are stepped the same way below.
        transform.position += Vector3.up * Time.unscaledDeltaTime * speed;

        if (transform.position.y > startY + 5f)
            GetComponent<OneOffEffect>().Stop();

        // Alpha falls linearly from 0.75 at the start height to 0 at 5 units up, matching the stop
        // height.
        Color c = new Color(color.r, color.g, color.b, Extensions.Remap(transform.position.y, startY, startY + 5f, 0.75f, 0f));
        combinedGhostBodyRend.material.color = c;

        sparkle.Simulate(Time.unscaledDeltaTime, true, false);
    }

    private void OnEnable()
    {
        startY = transform.position.y;
        // The speed ranges from 1.6 to 2.4 units per second.
        speed = SRand.Range(0.8f, 1.2f) * baseSpeed;
    }

}
