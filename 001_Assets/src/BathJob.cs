/*
 * Villager job at a bathhouse. The employee walks to their spot, then eases between small random
 * offsets of it while the bathhouse has water; without water, they ease to a waiting spot picked
 * by job slot. The body material is swapped for the head material while employed and restored on
 * quit. Movement is a time-based smoothstep from oldPos to workPos that restarts whenever
 * totalTime is reset.
 */
using UnityEngine;
using Assets.Code;

public class BathJob : Job
{
    enum State
    {
        GoingToBath,
        Bathing,
        Waiting
    }

    float totalTime;
    Material oldBody;

    State state;
    Bathhouse bathhouse;
    Vector3 workPos;
    Vector3 oldPos;
    Timer posUpdate = new Timer(1);

    public BathJob(IEmployer e) : base(e)
    {
        // Random start value; SetState and each new target reset it.
        totalTime = SRand.value * 1000;
        bathhouse = (e as MonoBehaviour).GetComponent<Bathhouse>();
    }
    
    public Vector3 GetWaitingPositionForPerson(Villager person)
    {
        Building b = bathhouse.GetComponent<Building>();

        // The waiting spot is chosen by the employee's slot in the building's job list. No match
        // (-1) clamps to the first spot, and the bathhouse position is used when there are no
        // spots or the spot is null.
        int index = -1;
        for (int i = 0; i < b.jobs.Count; i++)
        {
            if (b.jobs[i].Employee != null && b.jobs[i].Employee.guid == person.guid)
            {
                index = i;
                break;
            }
        }

        Vector3 workPosition = bathhouse.transform.position;

        if (bathhouse.waitingPositions.Length > 0)
        {
            var posTransform = bathhouse.waitingPositions[Mathf.Clamp(index, 0, bathhouse.waitingPositions.Length - 1)];
            if (posTransform != null)
            {
                workPosition = posTransform.position;
            }
        }

        return workPosition;
    }

    public override void OnEmployeeAssigned()
    {
        // The body material is kept so OnEmployeeQuit can restore it.
        oldBody = Employee.body.GetComponent<MeshRenderer>().material;
        Employee.body.GetComponent<MeshRenderer>().material = Employee.head.GetComponent<MeshRenderer>().material;
        Employee.MoveToDeferred(employer.GetPositionForPerson(Employee));
        state = State.GoingToBath;
        base.OnEmployeeAssigned();        
    }

    public override void OnEmployeeQuit()
    {
        Employee.body.GetComponent<MeshRenderer>().material = oldBody;
        base.OnEmployeeQuit();
    }

    void SetState(State newState)
    {
        switch (newState)
        {
            case State.Bathing:
                totalTime = 0;
                oldPos = Employee.pos;
                // Expiring the timer makes the first bathing update pick a target at once.
                posUpdate.ForceExpire();
                state = State.Bathing;
                break;
            case State.Waiting:
                totalTime = 0;
                oldPos = Employee.pos;
                state = State.Bathing;
                // Waiting eases from the current position to the slot's waiting spot.
                workPos = GetWaitingPositionForPerson(Employee);
                break;
        }

        state = newState;
    }

    public override void UpdateWithEmployee(float dt)
    {
        base.UpdateWithEmployee(dt);
        Villager p = Employee;

        totalTime += dt;

        switch (state)
        {
            case State.GoingToBath:
                // Arrival counts within 0.1 units of the employer's spot.
                if (Vector3.Distance(employer.GetPositionForPerson(p), p.pos) < 0.1f)
                {
                    SetState(State.Bathing);
                }
                break;
            case State.Bathing:

                if (bathhouse.HasWater)
                {
                    if (posUpdate.Update(dt))
                    {
                        // Each new target comes after 0.5 to 2 seconds and is offset by up to 0.1
                        // on x and z.
                        posUpdate.Duration = SRand.Range(0.5f, 2.0f);
                        workPos = employer.GetPositionForPerson(p);
                        workPos = workPos + new Vector3(SRand.Range(-0.1f, 0.1f), 0, SRand.Range(-0.1f, 0.1f));
                        totalTime = 0;
                        oldPos = p.pos;
                    }

                    //Time based bathing animation.
                    float t = Mathf.Clamp01(totalTime * 0.66f);
                    // t reaches 1 after about 1.5 seconds (1 / 0.66), and smoothstep eases both
                    // ends.
                    p.pos = Vector3.Lerp(oldPos, workPos, Mathf.SmoothStep(0.0f, 1.0f, t));
                    p.transform.position = p.pos;
                }
                else
                {
                    SetState(State.Waiting);
                }
                break;
            case State.Waiting:
                // When water returns, bathing resumes from wherever the employee stands.
                if (bathhouse.HasWater == true)
                {
                    SetState(State.Bathing);
                }
                else
                {
                    //Time based bathing animation.
                    float t = Mathf.Clamp01(totalTime * 0.66f);
                    p.pos = Vector3.Lerp(oldPos, workPos, Mathf.SmoothStep(0.0f, 1.0f, t));
                    p.transform.position = p.pos;
                }
                break;
        }
    }
}
