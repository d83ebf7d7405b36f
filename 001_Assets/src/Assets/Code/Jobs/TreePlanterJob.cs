/*
 * Has a villager plant trees around a Forester building. It picks a random non-busy cell within
 * the forester's radius and walks to it. It grows a tree there if the cell is still valid, twice
 * when the forester's tool usage is above zero. It then shuffles about the cell for 5 seconds
 * before choosing again. Reset returns it to FindTile on assignment, quit and removal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code.Jobs
{
    class TreePlanterJob : Job
    {
        private Timer posUpdate = new Timer(1f);
        private List<Cell> validTreeBuffer = new List<Cell>();
        TreePlanterJob.Status status;
        Forester forester;
        float totalTime;
        Vector3 oldPos, workPos;
        Cell cellToPlant;

        public TreePlanterJob(IEmployer e) : base(e)
        {
            if (e is Building)
            {
                // forester stays null when the employer is not a Building, and FindTile
                // dereferences it.
                forester = (e as Building).GetComponent<Forester>();
            }
        }

        private void Reset()
        {
            status = Status.FindTile;
            cellToPlant = null;
            validTreeBuffer.Clear();
        }

        public override void OnEmployeeAssigned()
        {
            Reset();
            base.OnEmployeeAssigned();
        }

        public override void OnEmployeeQuit()
        {
            Reset();
            base.OnEmployeeQuit();
        }

        public override void OnJobRemoved()
        {
            Reset();
            base.OnJobRemoved();
        }

        public override void UpdateWithEmployee(float dt)
        {
            base.UpdateWithEmployee(dt);
            Villager villager = Employee;

            switch (status)
            {
                case Status.FindTile:
                    // The buffer is refilled every tick until a cell is chosen; a random pick that
                    // fails IsValidForTreePlanting is retried on the next tick.
                    World.inst.GetNonBusyCellInRadius(forester.GetComponent<Building>().Center(), forester.Radius, ref validTreeBuffer);
                    if (validTreeBuffer.Count > 0)
                    {
                        cellToPlant = validTreeBuffer[SRand.Range(0, validTreeBuffer.Count)];
                        if (cellToPlant != null && TreeGrowth.IsValidForTreePlanting(cellToPlant))
                        {
                            status = Status.GoingToTile;
                            villager.MoveTo(cellToPlant.Center);
                        }

                    }

                    break;
                case Status.GoingToTile:

                    // Arrival is within about 0.32 units in XZ (0.1 squared).
                    if (Mathff.DistSqrdXZ(villager.pos, cellToPlant.Center) < 0.1f)
                    {
                        // Validity is checked again on arrival; an invalid cell skips growing but
                        // still goes through the Planting wait.
                        if (TreeGrowth.IsValidForTreePlanting(cellToPlant))
                        {
                            TreeSystem.inst.GrowTree(cellToPlant);
                            // Tool usage above zero grows the same cell a second time.
                            if (forester && forester.toolUsage > 0)
                            {
                                TreeSystem.inst.GrowTree(cellToPlant);
                            }
                        }

                        status = Status.Planting;
                        // With both ends at the current position, the worker stands still until
                        // posUpdate first fires.
                        oldPos = workPos = villager.pos;
                        totalTime = 0f;
                    }

                    break;
                case Status.Planting:
                    totalTime += dt;
                    if (posUpdate.Update(dt))
                    {
                        posUpdate.Duration = SRand.Range(0.5f, 4f);
                        workPos = cellToPlant.Center;
                        workPos += new Vector3(SRand.Range(-0.2f, 0.2f), 0f, SRand.Range(-0.2f, 0.2f));
                        oldPos = villager.pos;
                    }

                    // The blend factor is posUpdate's CurrTime scaled by 0.66 and clamped to 0..1,
                    // eased with SmoothStep.
                    float t = Mathf.Clamp01(posUpdate.CurrTime * 0.66f);
                    villager.pos = Vector3.Lerp(oldPos, workPos, Mathf.SmoothStep(0f, 1f, t));
                    villager.transform.position = villager.pos;

                    // After 5 s of Planting the worker looks for a new cell; the buffer is not
                    // cleared, because FindTile refills it.
                    if (totalTime > 5f)
                    {
                        cellToPlant = null;
                        status = Status.FindTile;
                    }
                    break;
            }
        }

        enum Status
        {
            FindTile,
            GoingToTile,
            Planting
        }
    }
}
