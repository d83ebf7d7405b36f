/*
 * Keeps a separately instantiated health bar one unit above this object, fills it each frame with
 * the army's current-to-maximum health ratio, hides it while the army is invalid, and destroys it
 * along with this object.
 */
using UnityEngine;
using static UnitSystem;

public class ArmyHealthBarContainer : MonoBehaviour {
	public Army army = null;
	public HealthBar healthBar = null;

	private void OnDestroy() {
		army = null;
		if (healthBar) {
			GameObject.Destroy(healthBar.gameObject);
		}
	}

	private void Start() {
		healthBar = GameObject.Instantiate(Player.inst.healthBarPrefab);
	}

	private void Update() {
		healthBar.SetPos(transform.position + (Vector3.up * 1f));
		int currHealth = 0;
		int maxHealth = 0;
		UnitSystem.inst.CalculateMinMaxHealth(army, ref currHealth, ref maxHealth);
		healthBar.life = (float)currHealth / maxHealth;
		healthBar.gameObject.SetActive(!army.IsInvalid());
	}
}
