/*
 * A flying enemy that follows a Catmull-Rom spline rebuilt by MoveTo or MoveInCircleAround,
 * advancing a SplineTraveler each frame at a speed that eases toward maxFlySpeed and slows near
 * the path end. Create must run before the first Update, because it builds the spline, the
 * traveler, the animator reference, the fire particle child and the health bar that the per-frame
 * code uses. Update moves the body and then picks a look point, and LateUpdate turns the head and
 * flame toward a smoothed version of that point. Die starts a roar and the falling animation, Fall
 * lets the body drop, and reaching the ground calls HitGround.
 */
using UnityEngine;

using System.Collections.Generic;

using DG.Tweening;

public class Dragon : MonoBehaviour, IProjectileHitable
{
	#region Private Variables
	private ParticleSystem fire;
	private GameObject fireBreath;

	public GameObject head;
	public GameObject fireBreathPrefab;
	public AudioClip SFX_dragonFlap;
	public AudioClip SFX_dragonBreath;
	public AudioClip SFX_dragonRoar;

	private Animator animator;
	public float animationSpeed = 1.0f;
	private Vector3 desiredLookTargetPosition = Vector3.zero;
	private Vector3 lookTargetPosition = Vector3.zero;
	private Vector3 lookVelocity = Vector3.zero;

	/// <summary>
	/// Acceleration gain: each frame accel = (desired - current speed) * flyStrength, so larger
	/// values close the speed gap faster.
	/// </summary>
	private float flyStrength = 1.0f;
	private float flyAccel;
	private float flyDesiredVelocity;
	private float flyCurrVelocity = 1.0f;
	private float maxFlySpeed = 1.0f;
	private float fallVelocity;

	/// <summary>
	/// Within startStopping units of the path end the desired speed ramps down linearly, and it
	/// reaches zero at endStopping units.
	/// </summary>
	private float startStopping = 3f;
	private float endStopping = 1f;
	private float originalEmissionRate;

	private float hp;
	private float maxHp;

	/// <summary>
	/// May hold a Vector3, Building, Transform, GameObject or MonoBehaviour; UpdateActions tests
	/// these in that order and otherwise looks ahead.
	/// </summary>
	private object lookTarget;
	private float waggleIntensity;
	private bool fireEnabled;
	private bool stopped;

	/// <summary>
	/// Die sets dying, Fall sets falling and HitGround sets dead; the body only drops while both
	/// dying and falling are set.
	/// </summary>
	private bool dying;
	private bool falling;
	private bool dead;
	private float startDie;

	public enum GroundDestructionType
	{
		SingleCell,
		PlusSign,
		ThreeByThree,
	}
	public GroundDestructionType destructionType;
	#endregion

	public HealthBar healthBar;

	private readonly string[] buildingSquishIgnore = new string[] { "keep", "road", "stoneroad" };
	
	#region IProjectileHitable interface implementation
	bool IProjectileHitable.IsInvalid()
	{
		return hp <= 0;
	}
	
	float IProjectileHitable.GetRadius()
	{
		return 1.0f;
	}
	
	Vector3 IProjectileHitable.GetPosition()
	{
		return transform.position;
	}

	/// <summary>
	/// Straight-line extrapolation along the current facing, so curves in the spline are not
	/// accounted for.
	/// </summary>
	Vector3 IProjectileHitable.GetPredictedPosition(float time)
	{
		return PredictPosition(time);
	}

	Vector3 IProjectileHitable.GetVelocity()
	{
		return transform.forward * flyCurrVelocity;
	}

	/// <summary>
	/// Flash goes to this object and its children, and no receiver is required.
	/// </summary>
	void IProjectileHitable.TakeProjectileDamage(float dmg, Vector3 sourcePos, Vector3 incomingVel)
	{
		EffectsMan.inst.GibsEffect.CreateAndPlay(transform.position);

		TakeDamage(dmg);
		gameObject.BroadcastMessage("Flash", SendMessageOptions.DontRequireReceiver);
	}
	#endregion

	float currFlyHeight = 3f;
	/// <summary>
	/// Can be called more than once, as Unpack does: an existing spline is kept, the traveler is
	/// always replaced, and any previous breath effect is destroyed before a new one is parented to
	/// the head.
	/// </summary>
	public void Create(float hp, float strengthScaler)
	{
		this.hp = maxHp = hp;

		this.flyStrength = strengthScaler;

		dying = false;

		if (spline == null) {
			spline = new CatmullRomSpline<object>(false);
		}

		splineTravler = new SplineTraveler<object>(spline);

		animator = GetComponent<Animator>();
		animator.speed = animationSpeed;

		if (fireBreath != null) {
			Destroy(fireBreath);
		}
		fireBreath = (GameObject)Instantiate(fireBreathPrefab);
		fireBreath.transform.SetParent(head.transform, false);
		fireBreath.transform.localPosition = Vector3.zero;
		fireBreath.transform.localRotation = Quaternion.identity;
		fire = fireBreath.GetComponentInChildren<ParticleSystem>();
		originalEmissionRate = fire.emissionRate;

		// The particle system is restarted and left playing with zero emission, so Update turns
		// the flames on and off only by setting the emission rate.
		fire.Stop();
		fire.Clear();
		fire.enableEmission = true;
		fire.Play();
		fire.emissionRate = 0.0f;

		//move to a corner and face center
		transform.position = new Vector3(0, 3f, 0);
		desiredLookTargetPosition = new Vector3(World.inst.GridWidth / 2, 0, World.inst.GridHeight);

		healthBar = (HealthBar)Instantiate(Player.inst.healthBarPrefab);
	}

	public void PlayFlap()
	{
		SfxSystem.inst.PlayFromBank("DragonWingFlap", transform.position, 0.2f);
	}

	public void PlayBurn()
	{
		SfxSystem.inst.PlayFromBank("DragonFlameThrower", transform.position);
	}

	#region Actions
	/// <summary>
	/// Ignored while already roaring or with the jaw open. Animator layer 1 opens over 0.2 s, holds
	/// for 1 s and closes over 0.3 s, so roaring stays true for about 1.5 s and blocks JawOpen
	/// changes for that time.
	/// </summary>
	public void Roar()
	{
		if (roaring || JawOpen) {
			return;
		}

		roaring = true;

		Sequence mySequence = DOTween.Sequence();
		SfxSystem.inst.PlayFromBank("DragonRoar", transform.position, null);
		mySequence.Append(DOTween.To(()=> animator.GetLayerWeight(1), val =>
		{
			animator.SetLayerWeight(1, val);
			jawOpenAmount = val;
		}, 1.0f, 0.2f));
		mySequence.AppendInterval(1.0f);
		mySequence.Append(DOTween.To(()=> animator.GetLayerWeight(1), val =>
		{
			animator.SetLayerWeight(1, val);
			jawOpenAmount = val;
		}, 0.0f, 0.3f));
		mySequence.AppendCallback(() => { roaring = false; });
	}
	
	private bool jawOpen = false;
	float jawOpenAmount = 0;
	/// <summary>
	/// jawOpenAmount mirrors the animator layer 1 weight and scales both the head waggle and the
	/// dying head sway.
	/// </summary>
	public bool JawOpen {
		get{return jawOpen;}
		set {
			if (roaring) {
				return;
			}

			// Kills any running jaw tween before starting a 1 s tween of layer 1 toward 1 or 0;
			// the roar sequence is not stored in tweener, so it is not killed here.
			if (jawOpen != value) {
				if (tweener != null) {
					tweener.Kill();
				}
				
				tweener = DOTween.To(()=> animator.GetLayerWeight(1), val =>
				                     {
					animator.SetLayerWeight (1, val);
					jawOpenAmount = val;
				}, value ? 1.0f : 0.0f, 1.0f );
			}
			jawOpen = value;
			
		}
	}
	Tween tweener = null;
	bool roaring = false;

	//This returns the position the dragon will be at the end of the look time. Used to predict tower shots.
	public Vector3 PredictPosition(float timeAhead)
	{
		return transform.position + transform.forward * timeAhead * flyCurrVelocity;
	}
	
	public void SetLookTarget(object target)
	{
		lookTarget = target;
	}
	
	/// <summary>
	/// Opens the jaw together with flame emission; MouthOpen opens the jaw with flames off.
	/// </summary>
	public void FireBreath(bool on)
	{
		JawOpen = on;
		fireEnabled = on;
	}

	public void MouthOpen(bool open)
	{
		JawOpen = open;
		fireEnabled = false;
	}
	
	public void HeadWaggleIntensity(float intensity)
	{
		waggleIntensity = intensity;
	}
	#endregion

	#region Health
	//deducts amount of damage applied to hp
	public void TakeDamage(float damage)
	{
		// For example, 10 damage becomes 5 while the flag is set. Hp may go below zero, and
		// nothing here calls Die.
		if (Assets.StreamerEffects.Flag_StrongerEnemies) {
			damage *= 0.5f;
		}
		hp -= damage;
	}
	
	//return current hp
	public float HP()
	{
		return hp;
	}
	
	//return the max hp
	public float MaxHP()
	{
		return maxHp;
	}
	
	#endregion

	#region Getters / Bool
	//Used to upgrade the speed of this dragon
	public void SetFlySpeed(float newSpeed)
	{
		maxFlySpeed = newSpeed;
	}
	
	//return true if not stopped
	public bool IsMoving()
	{
		return !IsStopped();
	}

	public bool NearEnd()
	{
		// Otherwise the dragon counts as near the end within 3 units of the last useful control
		// point.
		var lastPointIndex = spline.LastUsefulControlPointIndex();
		if (lastPointIndex < 0 || lastPointIndex >= spline.controlPointsList.Count) {
			return true; //return that its near the end so we wait forever
		}

		var endPos = (Vector3)spline.controlPointsList[lastPointIndex].pos;
		return Vector3.Distance(transform.position, endPos) < 3f;
	}
	
	//return true if stopped
	private bool IsStopped()
	{
		// Below 0.1 the dragon neither travels the spline nor counts as moving.
		return flyCurrVelocity < 0.1;
	}
	#endregion

	//set bool stopped to true
	//set flycurrvelocity to 0
	public void CancelMove()
	{
		// Desired speed stays zero until MoveTo or MoveInCircleAround clears stopped.
		stopped = true;
		flyCurrVelocity = 0;
	}

	//stop movement and fire breath, roar
	//start the falling animation
	public void Die()
	{
		// Repeated calls do nothing. FireBreath(false) clears the jaw flag first, so Roar plays
		// unless a roar is already running.
		if (dead || dying) {
			return;
		}
		FireBreath(false);
		Roar();
		CancelMove();
		startDie = Time.timeSinceLevelLoad;
		dying = true;
		animator.SetTrigger("Falling");
	}
	
	/// <summary>
	/// Only raises the flag; UpdateMovement drops the body just when dying is also set.
	/// </summary>
	public void Fall()
	{
		falling = true;
	}

	//set this.dead to true
	//play hit particle
	//play sound effect
	private void HitGround()
	{
		// Once dead, UpdateMovement and LookWithHead return early, leaving the body where it
		// landed.
		dead = true;
		animator.SetTrigger("HitGround");
		Cam.inst.Shake(Vector3.down * 5.0f);
		EffectsMan.inst.GroundImpactEffect.CreateAndPlay(transform.position);
		SfxSystem.inst.PlayFromBank("DragonFallHit", transform.position, 0f);
		Cell center = World.inst.GetCellData(transform.position);
		if (center == null) {
			return;
		}
	}

	static Cell[] scratchNeighbors = new Cell[8];
	static List<Cell> scratchList = new List<Cell>();

	/// <summary>
	/// Ignored while dying or dead. goBack is min(3, distance to pos) and is halved below 3: a
	/// centre 2 units away gives 1, and one 10 units away gives 3.
	/// </summary>
	public void MoveInCircleAround(Vector3 pos, float radius)
	{
		if (dying || dead) {
			return;
		}

		stopped = false;
		spline.ClearControlPoints();

		var goBack = Mathf.Min(3, Vector3.Distance(pos, transform.position)); //if its close to us then we back off a little bit
		if (goBack < 3) {
			goBack *= 0.5f;
		}

		var distanceToGo = transform.position - transform.forward * goBack;
		var currPos = transform.position;
		var distance1 = transform.position + transform.forward * goBack;
		// Unit horizontal direction from the circle centre toward the dragon; the entry point lies
		// on the dragon's side at twice the radius, at height 3.
		var fromPosTowardsPos = (transform.position - pos);
		fromPosTowardsPos.y = 0; fromPosTowardsPos.Normalize();
		var distance3 = pos + (fromPosTowardsPos * radius * 2);
		distance3.y = 3;
		var distance3ToDistance2 = (distance3 - currPos).normalized;

		spline.AddControlPoint(distanceToGo);
		spline.AddControlPoint(currPos);
		spline.AddControlPoint(distance1);
		spline.AddControlPoint(distance3);

		if (Vector3.Dot(transform.forward, distance3ToDistance2) < 0) { //stuff is behind us. our goto point (distance2) is totally wrong like a 180 or something. we want to instead hit the dazzle point on the side
			if (Vector3.Dot(transform.right, distance3ToDistance2) > 0) {
				spline.controlPointsList[3].pos = distance1 + transform.right * goBack;
			} else {
				spline.controlPointsList[3].pos = distance1 - transform.right * goBack;
			}
		}
		// The circle points are added after this call, so they are not passed through it.
		spline.SplitSplineIntoLengthSegments(2, 2);

		// Ten points at 33, 66, up to 330 degrees around pos at the given radius and height 3,
		// measured from the dragon-side direction.
		float dist = 33;
		for (int i = 0; i < 10; i++) {
			var rotation = Quaternion.AngleAxis(dist, Vector3.up);
			var newDir = rotation * fromPosTowardsPos;
			var dirAround = pos + newDir * radius;
			dirAround.y = 3;
			spline.AddControlPoint(dirAround);
			dist += 33;
		}

		// Restarts travel at the start of the new path.
		splineTravler.Reset();
	}

	/// <summary>
	/// Control points run from goBack behind the dragon, through its position and goBack ahead, to
	/// pos, then goBack past pos along the approach direction so the curve passes through pos
	/// instead of ending at it.
	/// </summary>
	public void MoveTo(Vector3 pos)
	{
		if (dying || dead) {
			return;
		}

		stopped = false;
		spline.ClearControlPoints();

		var goBack = Mathf.Min(3, Vector3.Distance(pos, transform.position)); //if its close to us then we back off a little bit
		if (goBack < 3) {
			goBack *= 0.5f;
		}

		var distanceToGo = transform.position - transform.forward * goBack;
		var currPos = transform.position;
		var distance1 = transform.position + transform.forward * goBack;
		var distance2 = pos;
		var distance3 = distance2 + (distance2 - currPos).normalized * goBack;
		var d2_d1 = (distance2 - currPos).normalized;

		spline.AddControlPoint(distanceToGo);
		spline.AddControlPoint(currPos);
		spline.AddControlPoint(distance1);
		spline.AddControlPoint(distance2);
		spline.AddControlPoint(distance3);
		spline.SplitSplineIntoLengthSegments(2, 2);

		// The check here comes after the split, unlike in MoveInCircleAround. When index 3 still
		// holds the exact target, one more copy of it is added (3 is passed as the last argument)
		// before index 3 is overwritten with a side point, so the target stays on the path.
		if (Vector3.Dot(transform.forward, d2_d1) < 0) { //stuff is behind us. our goto point (distance2) is totally wrong like a 180 or something. we want to instead hit the dazzle point on the side
			if ((Vector3)spline.controlPointsList[3].pos == distance2) {
				spline.AddControlPoint(distance2, null, 3);
			}
			if (Vector3.Dot(transform.right, d2_d1) > 0) {
				spline.controlPointsList[3].pos = distance1 + transform.right * goBack;
			} else {
				spline.controlPointsList[3].pos = distance1 - transform.right * goBack;
			}
		}
		splineTravler.Reset();
	}

	#region MonoBehaviour
	/// <summary>
	/// Destroys the breath effect and the health bar that Create instantiated.
	/// </summary>
	private void OnDestroy()
	{
		Destroy(fireBreath.gameObject);
		Destroy(healthBar.gameObject);
	}
	
	private void Update()
	{
		UpdateMovement();
		UpdateActions();

		
		fire.emissionRate = originalEmissionRate * (fireEnabled ? 1 : 0);
		healthBar.SetPos(transform.position + new Vector3(0, 1.0f, 0));
		// For example, 30 hp out of 120 shows as 0.25.
		healthBar.life = hp / maxHp;
	}
	
	/// <summary>
	/// Runs after the animator has posed the model, so the head rotation set here takes priority
	/// over the animated pose.
	/// </summary>
	private void LateUpdate()
	{
		LookWithHead();
	}
	
	[System.Serializable]
	public class DragonSaveData : SaveClass<Dragon, DragonSaveData>
	{
		float hp;
		float maxHp;
		float waggleIntensity;
		float flySpeed;
		float strengthScaler;
		SerializableVector3 position;
		SerializableQuaternion rotation;
		
		public override DragonSaveData Pack(Dragon d)
		{
			hp = d.hp;
			maxHp = d.maxHp;
			waggleIntensity = d.waggleIntensity;
			flySpeed = d.maxFlySpeed;
			strengthScaler = d.flyStrength;
			position = d.transform.position;
			rotation = d.transform.rotation;
			return this;
		}
		
		/// <summary>
		/// Create resets hp and maxHp from the saved hp and moves the dragon to (0,3,0), so maxHp
		/// and the transform are applied again afterwards. Create builds a new traveler, so
		/// progress along a path is not restored.
		/// </summary>
		public override Dragon Unpack(Dragon d)
		{
			d.hp = hp;
			d.maxHp = maxHp;
			d.waggleIntensity = waggleIntensity;
			d.maxFlySpeed = flySpeed;
			d.flyStrength = strengthScaler;
			
			d.Create(d.hp, d.flyStrength);
			d.maxHp = maxHp;
			
			d.transform.position = position;
			d.transform.rotation = rotation;
			
			return d;
		}
	}
	#endregion

	#region Private Methods
	private void UpdateMovement()
	{
		if (dead) {
			return;
		}

		// Fall speed grows by 2 units/s each second, and each frame the body is pulled part of the
		// way toward the centre of the cell below it. Velocity is already zero from CancelMove, so
		// the spline code below does not move it.
		if (dying && falling) {
			var cell = World.inst.GetCellData(transform.position);

			fallVelocity += 2 * Time.deltaTime;

			var currHeight = transform.position.y - fallVelocity*Time.deltaTime;
			if (cell != null) {
				transform.position += ((cell.Center - transform.position) * Time.deltaTime);
			}

			transform.position = transform.position.xz() + new Vector3(0, currHeight, 0);

			if (transform.position.y <= 0) {
				HitGround();
			}
		}

		float distanceToEnd = 0;
		if (spline.controlPointsList.Count > 0) {
			distanceToEnd = spline.RoughDistanceToEnd(splineTravler, startStopping + 0.5f);
		}

		
		//calculate how much faster to go or slow down
		if (stopped) {
			flyDesiredVelocity = 0;
		} else if (distanceToEnd < startStopping) {
			//linearly interpolate between values
			var range = startStopping - endStopping;
			var diff = distanceToEnd - endStopping;
			var normalizedRange = diff / range;
			flyDesiredVelocity = Mathf.Lerp(0, maxFlySpeed, normalizedRange);
		} else {
			flyDesiredVelocity = maxFlySpeed;
		}
		
		// For example, desired 1, current 0.4 and strength 2 give accel 1.2; over a 0.02 s frame
		// the speed rises to 0.424.
		flyAccel = ((flyDesiredVelocity - flyCurrVelocity) * flyStrength);
		
		//apply some acceleration
		flyCurrVelocity += flyAccel * Time.deltaTime;
		
		//travel this
		float distance = flyCurrVelocity * Time.deltaTime;

		if (spline != null && spline.Valid() && IsMoving()) {
			Vector3 p = splineTravler.Travel(distance);
			float buildingHeight = 0;
			// Probes up to 2 units ahead of the new point and takes the tallest top structure
			// within one tile, plus 1 unit of clearance, as the minimum height.
			var rayThing = p + transform.forward * Mathff.Clamp(flyCurrVelocity, 0, 2);
			World.inst.ForEachTileInRadius((int)rayThing.x, (int)rayThing.z, 1, (x, z, c) => {
				var structure = c.TopStructure;
				World.inst.DrawLandmassCircleAt(c.Center, 0, 0.5f, 10);
				if (structure != null) {
					float height = structure.cachedPos.y + structure.size.y + 1f;
					if (height > buildingHeight) {
						buildingHeight = height;
					}
				}
			});

			float desiredHeight = Mathff.Max(buildingHeight, 3f);
			// The smoothing time follows the height gap, clamped between 0.1 and 1.5 s: a 0.5 gap
			// gives 0.5 s and a 4 gap gives 1.5 s.
			currFlyHeight = Mathf.SmoothDamp(currFlyHeight, desiredHeight, ref currFlyHeightVel, Mathff.Clamp(Mathf.Abs(desiredHeight - currFlyHeight) / 1f, 0.1f, 1.5f));
			p.y = currFlyHeight;
			transform.position = p;
			Vector3 forwardDir = splineTravler.GetForward();
			transform.rotation = Quaternion.LookRotation (forwardDir, Vector3.up);
			nextPoint = splineTravler.NextControlPoint();
		}

		animator.SetFloat("Velocity", flyCurrVelocity / maxFlySpeed);
	}

	float currFlyHeightVel = 0;
	SplineControlPoint<object> nextPoint;
	CatmullRomSpline<object> spline;
	public SplineTraveler<object> splineTravler;
	
	//if stopped, orient towards target
	//otherwise, look ahead
	private void UpdateActions()
	{
		// Target kinds are tested in a fixed order, and the null checks use Unity's comparison for
		// destroyed objects.
		if (spline != null && spline.Valid()) {
			var lookAhead = transform.position + transform.forward * 3.0f;
			Vector3 pos = lookAhead; //default to look ahead
			if (lookTarget is Vector3) {
				pos = (Vector3) lookTarget;
			} else if (lookTarget is Building && ((Building)lookTarget) != null) {
				pos = ((Building) lookTarget).Center();
				pos.y = 1;
			} else if (lookTarget is Transform && ((Transform)lookTarget) != null) {
				pos = ((Transform)lookTarget).position;
			} else if (lookTarget is GameObject && ((GameObject) lookTarget) != null) {
				pos = ((GameObject) lookTarget).transform.position;
			} else if (lookTarget is MonoBehaviour && ((MonoBehaviour) lookTarget) != null) {
				pos = ((MonoBehaviour)lookTarget).transform.position;
			}

			var distanceVec = pos - head.transform.position;
			// The dot uses the unnormalized offset, so -0.45 is a distance in world units: targets
			// ahead of the head, or only slightly behind it along forward, are looked at directly.
			if (Vector3.Dot(distanceVec, transform.forward) > -0.45f) {
				desiredLookTargetPosition = pos;

				var distPosXZ = desiredLookTargetPosition.xz();
				var distHeadXZ = head.transform.position.xz();
				if (Vector3.Distance(distPosXZ, distHeadXZ) < 1.0f) { //slowly back off if im too close
					transform.position += -transform.forward * Time.deltaTime * 0.2f;
				}
			} else if (IsStopped()) {
				// Subtracting the forward component of the offset keeps the look point level with
				// the head, while the body turns toward the target's side at 90 degrees per
				// second.
				var dotVal = Vector3.Dot(distanceVec, -transform.forward);
				var val = dotVal * -transform.forward;
				desiredLookTargetPosition = pos - val;
				int dir = Vector3.Dot((pos - transform.position), transform.right) > 0 ? 1 : -1;
				transform.rotation *= Quaternion.AngleAxis(dir * 90 * Time.deltaTime, Vector3.up);
			} else {
				desiredLookTargetPosition = lookAhead;
			}
		}
		// Sideways waggle of up to 0.5 * waggleIntensity at 2 rad/s, scaled by jawOpenAmount, so
		// it disappears when the jaw is closed.
		desiredLookTargetPosition += jawOpenAmount * (Mathf.Sin(Time.timeSinceLevelLoad * 2) * 0.5f * transform.right * waggleIntensity);
	}
	
	//look at where i want todo
	//lerp between head directions
	private void LookWithHead()
	{
		// Dying overrides tracking: while falling the head turns toward a fixed local pose by at
		// most 45 degrees per frame; before that it snaps to a speared pose that sways by up to 50
		// degrees with the jaw opening.
		if (dying) {
			if (dead) {
				return;
			}

			if (falling) {
				head.transform.localRotation = Quaternion.RotateTowards(head.transform.localRotation, Quaternion.Euler(0, -90, 0), 45f);
			} else {
				float headSway = (Mathf.Sin((Time.timeSinceLevelLoad - startDie) * 6) * 50 * jawOpenAmount);
				//dying, speared effect
				head.transform.localRotation = Quaternion.RotateTowards(head.transform.localRotation, Quaternion.Euler(-25, -90 + headSway, 0), 999f);
			}

			return;
		}

		//nicely interp over
		lookTargetPosition = Vector3.SmoothDamp(lookTargetPosition, desiredLookTargetPosition, ref lookVelocity, 0.1f, 50f);
		
		//try to orientate the up of the head accordingly
		Vector3 headUp = Vector3.Lerp(Vector3.up, transform.forward, Vector3.Dot(new Vector3(0, -1, 0), head.transform.forward));
		head.transform.LookAt(lookTargetPosition, headUp);
		fire.transform.LookAt(lookTargetPosition, headUp);
	}
	
	private void OnDrawGizmos()
	{
		// Draws only for the world camera: blue to the smoothed look point and magenta to the
		// desired one.
		if (spline != null && Camera.current == GameUI.inst.WorldCamera) {
			spline.DrawGizmo();
			
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(head.transform.position, lookTargetPosition);
			
			Gizmos.color = Color.magenta;
			Gizmos.DrawLine(head.transform.position, desiredLookTargetPosition);
		}
	}
	#endregion
}
