/*
 * Drives a corpse left in the world. A timer runs only while no one holds the corpse, and the
 * thought bubble first shows a dead-body icon once a third of the timer has passed. The first
 * firing reports the corpse to Player and switches the bubble to a warning icon, and a later
 * firing reports plague and releases the free resource. While the corpse is carried, a safe icon
 * shows for three seconds after each pickup. DeadVillagerSaveData stores and restores the name,
 * age, timer and notice flag, and GetDangerFactor combines timer progress and notice state into
 * one score.
 */
using Assets.Code;
using UnityEngine;

public class DeadVillager : MonoBehaviour
{
  public MeshRenderer head, body, legs;

  public string name;
  public float timeAlive;

  /// <summary>
  /// Replaced by Timer(160) when CopyDataFromPerson sets the corpse up from a villager.
  /// </summary>
  Timer timeToExplode = new Timer(100);
  public bool hasNotified;
  float happyTime = 3;

  [System.Serializable]
  public class DeadVillagerSaveData : SaveClass<DeadVillager, DeadVillagerSaveData>
  {
    public string name;
    public float timeAlive;
    public Timer plagueTimer;
    public bool hasNotified;

    public override DeadVillagerSaveData Pack(DeadVillager obj)
    {
      name = obj.name;
      timeAlive = obj.timeAlive;
      plagueTimer = obj.timeToExplode;
      hasNotified = obj.hasNotified;
      return this;
    }

    public override DeadVillager Unpack(DeadVillager obj)
    {
      obj.name = name;
      obj.timeAlive = timeAlive;
      obj.timeToExplode = plagueTimer;
      obj.hasNotified = hasNotified;
      return obj;
    }
  }

  ThoughtBubble warningBubble;
  Assets.FreeResource freeResource;

  private void Awake()
  {
    // The bubble is a separate object that follows this transform, which is why OnDestroy destroys
    // it together with the corpse.
    warningBubble = Instantiate(Player.inst.thoughtPrefab);
    warningBubble.anchorObj = transform;
    warningBubble.scaleMod = 0.8f;
    warningBubble.SetVisible(false, true);
    warningBubble.SetImage(ThoughtBubble.ThoughtImage.DeadBody);

    freeResource = GetComponent<Assets.FreeResource>();
  }

  private void OnDestroy()
  {
    if (warningBubble)
    {
      Destroy(warningBubble.gameObject);
    }
  }

  void Start()
  {
    body.GetComponent<MeshRenderer>().material = World.inst.villagerColors[SRand.Range(0, World.inst.villagerColors.Length)];
    head.GetComponent<MeshRenderer>().material = World.inst.villagerSkin[SRand.Range(0, World.inst.villagerSkin.Length)];
    legs.GetComponent<MeshRenderer>().material = World.inst.villagerLegs;
  }

  private void OnDisable()
  {
    if (warningBubble)
    {
      warningBubble.SetVisible(false, true);
    }
  }

  void OnEnable()
  {
  }

  bool wasHeld = false;
  void Update()
  {
    bool holding = freeResource.Holder != null;

    if (holding && !wasHeld)
    {
      // Each new pickup restarts the three-second safe display.
      happyTime = 3;
    }
    wasHeld = holding;

    if (!holding)
    {
      if (hasNotified)
      {
        warningBubble.SetImage(ThoughtBubble.ThoughtImage.DeadBodyWarning);
        warningBubble.SetVisible(true);
      }
      else
      {
        // With Timer(160), the dead-body icon appears once more than about 52.8 of the 160 has
        // elapsed.
        if (timeToExplode.CurrTime > timeToExplode.Duration * 0.33f)
        {
          warningBubble.SetImage(ThoughtBubble.ThoughtImage.DeadBody);
          warningBubble.SetVisible(true);
        }
        else
        {
          warningBubble.SetVisible(false);
        }
      }

      // The first firing gives the one-time report and sets hasNotified; a firing after that
      // reports plague and releases the resource.
      if (timeToExplode.Update(Time.deltaTime))
      {
        if (hasNotified)
        {
          Player.inst.ReportOldPlagueVillager(this);
          freeResource.Release();
        }
        else
        {
          Player.inst.ReportOldDeadVillager(this);
          hasNotified = true;
        }
      }
    }
    else
    {
      happyTime -= Time.deltaTime;
      if (happyTime > 0)
      {
        warningBubble.SetVisible(true);
        warningBubble.SetImage(ThoughtBubble.ThoughtImage.DeadBodySafe);
      }
      else
      {
        warningBubble.SetVisible(false);
      }
    }
  }

  public float GetDangerFactor()
  {
    // Half the score comes from timer progress and half from the notice flag: at CurrTime 80 of
    // 160 this gives 0.25 before the notice and 0.75 after it.
    return (timeToExplode.CurrTime / timeToExplode.Duration) * 0.5f + (hasNotified ? 0.5f : 0.0f);
  }

  public void CopyDataFromPerson(Villager villager)
  {
    head.material = villager.head.GetComponent<MeshRenderer>().material;
    body.material = villager.body.GetComponent<MeshRenderer>().material;
    legs.material = villager.legs.GetComponent<MeshRenderer>().material;

    name = villager.name;
    timeAlive = villager.timeAlive;

    // Timer and notice state are reset, so a new corpse starts its countdown from the beginning.
    timeToExplode = new Timer(160);
    hasNotified = false;
  }
}
