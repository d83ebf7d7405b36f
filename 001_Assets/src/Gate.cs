/// <summary>
/// Raises or lowers a portcullis child depending on whether an enemy unit is near. Every half
/// second it checks within 6 units for an enemy of this object's team and sets the direction, and
/// every tick it eases the portcullis height toward the matching end.
/// </summary>
public class Gate : Tickable
{
    public UnityEngine.Transform portcullis;

    private float gateTime = 0f;
    private float gateDir = 1f;
    private UnityEngine.Vector3 gatePos = UnityEngine.Vector3.zero;
    public float gateSpeed = 2f;

    private Timer updateOpenClose = new Timer(0.5f);

    public override void OnEnableInternal()
    {
        base.OnEnableInternal();
        // A random starting phase staggers the half-second checks so that gates do not all query
        // at once.
        updateOpenClose.CurrTime = SRand.Range(0, updateOpenClose.Duration);
    }
    public override void Tick(float dt)
    {
        base.Tick(dt);
        if (updateOpenClose.Update(dt))
        {
            UnityEngine.Vector3 position = transform.position;
            gateDir = 1;
            int teamId = 0;
            IMoveTarget moveTarget = GetComponent<IMoveTarget>();
            if (moveTarget != null)
            {
                teamId = moveTarget.TeamID();
            }
            IMoveableUnit unit = OrdersManager.inst.ClosestEnemyUnit(position, 6f, teamId);
            if (unit != null)
            {
                // The enemy check sets direction -1, so gateTime falls and the portcullis drops
                // toward 0.45; with no enemy it rises toward 1.1.
                gateDir = -1;

            }
        }

        gateTime += gateDir * dt * gateSpeed;

        gateTime = UnityEngine.Mathf.Clamp01(gateTime);
        gatePos.y = UnityEngine.Mathf.SmoothStep(0.45f, 1.1f, gateTime);
        portcullis.localPosition = gatePos;

    }

}
