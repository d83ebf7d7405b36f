/*
 * Gives a cave a rotation on its first update, then may replace it with a populated wolf den once
 * a keep exists.
 */
using UnityEngine;

public class EmptyCave : MonoBehaviour
{
    bool firstUpdate = true;

    bool hadKeep = false;
    public bool replaceOnKeepPlacement = false;

    private void Update()
    {
        if (firstUpdate)
        {
            // For example, x=3, z=2 and GridHeight=100 give 203, and 203 % 4 = 3, so the child
            // turns 270 degrees.
            int ringIndex = (int)transform.position.z * World.inst.GridHeight + (int)transform.position.x;
            transform.GetChild(0).localRotation = Quaternion.Euler(0, (ringIndex % 4) * 90, 0);
            firstUpdate = false;
        }

        if (!hadKeep && replaceOnKeepPlacement)
        {
            if (Player.inst.keep)
            {
                // hadKeep is set only for cells whose landMassIdx is not -1, so other caves repeat
                // this check every frame.
                int landMassIdx = World.inst.GetCellData(transform.position).landMassIdx;
                if (landMassIdx != -1)
                {
                    var dist = Mathff.DistXZ(Player.inst.keep.transform.position, transform.position);
                    if (dist > 20 && Player.inst.difficulty != Player.Difficulty.Easy)
                    {
                        // Destroy takes effect later in the frame, so transform is still readable
                        // on the next line.
                        Destroy(gameObject);
                        var den = World.inst.AddWolfDen((int)this.transform.position.x, (int)this.transform.position.z);

                        // Create some wolves.
                        int wolfcount = SRand.Range(3, 5);
                        for (int i = 0; i < wolfcount; i++) den.AddWolf();
                    }
                    hadKeep = true;
                }
            }
        }
    }
}
