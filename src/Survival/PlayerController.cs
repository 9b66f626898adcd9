/*
 * Controls the player's survival stats, tools and pickups, and writes their state into the GUI
 * held by Game.Instance. While the game state is Game, Update ticks health and satiety about once
 * per second and fades the red damage overlay. FixedUpdate casts a ray forward to fill the bar for
 * the enemy, tree or stone being looked at. Attack starts an animation and a cooldown, and
 * HitTarget and BowShot then apply the hit or release the arrow. When health reaches zero the
 * state becomes Action, and after a delay Game.Lose is called. Trigger contacts with tagged
 * objects add items to the bag, unlock weapons or show buttons.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace Survival{
	public class PlayerController : MonoBehaviour, HitableObject
	{
		public static PlayerController Instance;
		public Animator anim;
		
		public float maxHealth;
		private float _health;

		/// <summary>
		/// Attack cooldown in seconds. It is counted down only in the Game state, and an attack is
		/// allowed once it drops below zero.
		/// </summary>
		private float attackTimer = - 1f;

		/// <summary>
		/// Alpha of the red overlay. It jumps up when damage is taken and fades back down, but
		/// never below the floor max(0, 0.5 - relative health).
		/// </summary>
		private float redRectAlpha;

		private float relativeHeath;

		public float _satiety;

		public SphereCollider sphereForCast;

		public Weapon pickaxe;
		public Weapon axe;
		public Weapon bow;
		private Weapon currentWeapon;

		public GameObject arrowPref;
		public float arrowVelocity;
		private Arrow currentArrow;
		public Transform arrowPos;

		public int enemiesLayer;
		public int treesLayer;
		public int stonesLayer;

		private int layerMask;

		/// <summary>
		/// Seconds since the last stats tick. A tick fires once this exceeds 1, so ticks come just
		/// over a second apart.
		/// </summary>
		private float statsIncTimer;

		private bool isDead;

		private bool isHungry;

		/// <summary>
		/// Seconds to wait in the Action state after death before Lose is triggered.
		/// </summary>
		private float endDelay = 3f;

		[HideInInspector]
		public float bowTargetLabelTimer;
		[HideInInspector]
		public Animal bowTarget;

		public Bag bag;

		/// <summary>
		/// Every assignment, whether damage, healing or a reward, goes through this setter. It
		/// refreshes the health bar and turns on the low-health highlight and tween below 30
		/// percent.
		/// </summary>
		public float Health
		{
			get {
				return _health;
			}
			set {
				// The change is taken before clamping, so the overlay reacts to the full requested
				// damage, even damage beyond the remaining health.
				float _diff = value - _health;
				if (value <= 0f) {
					Death();
				}
				_health = Mathf.Clamp (value, 0f, maxHealth);
				relativeHeath = _health / maxHealth;
				Game.Instance.healthBar.fillAmount = relativeHeath;
				Game.Instance.healthBarHighlight.SetActive (relativeHeath < 0.3f);
				Game.Instance.healthBarTweener.Enabled = relativeHeath < 0.3f;
				if (_diff < 0f) {
					// Example with maxHealth 100: a 10-point hit adds 10/100*5 = 0.5 alpha. At 20
					// health the relative value is 0.2, so the floor is 0.3 and the overlay stays
					// at least that red.
					redRectAlpha = Mathf.Clamp (redRectAlpha - _diff / maxHealth * 5f, Mathf.Max (0f, 0.5f - relativeHeath), 1f);
					Game.Instance.redRect.color = new Color (1f, 1f, 1f, redRectAlpha);
				}
			}
		}

		public float Satiety
		{
			get {
				return _satiety;
			}
			set {
				// Hunger starts when a value of zero or less is requested. Clamping then keeps the
				// stored satiety at zero.
				if (value <= 0f) {
					isHungry = true;
				} else {
					isHungry = false;
				}
				
				_satiety = Mathf.Clamp01 (value);
				Game.Instance.satietyBar.fillAmount = _satiety;
				Game.Instance.satietyBarTweener.Enabled = _satiety < 0.35f;
			}
		}
		            
        private void Awake()
        {
            Instance = this;
        }

        void Start ()
		{
            Health = maxHealth;
			Satiety = 1f;
			Game.Instance.attackButton.onClick.AddListener (delegate {Attack();});
			Game.Instance.healthButton.onClick.AddListener (delegate {OnHealthButton();});
			Game.Instance.satietyButton.onClick.AddListener (delegate {OnSatietyButton();});
			Game.Instance.mapButton.onClick.AddListener (delegate {OnMapButton();});
			Game.Instance.bagButton.onClick.AddListener (delegate {OnBagButton();});
			Game.Instance.torchButton.onClick.AddListener (delegate {OnTorchButton();});

			// One bit per layer number. For example, layers 8, 9 and 10 give 0x700, so raycasts
			// hit only enemies, trees and stones.
			layerMask = (1 << enemiesLayer) | (1 << treesLayer) | (1 << stonesLayer);

			Game.Instance.mapButton.gameObject.SetActive(false);
			Game.Instance.torchButton.gameObject.SetActive(false);
		}
		
		void Update ()
		{
			if (Game.Instance.state == Game.GameState.Game) {
				if (attackTimer >= 0f) {
					attackTimer -= Time.deltaTime;
				}
				if (statsIncTimer > 1f && !isDead) {
					if (isHungry) {
						// With maxHealth 100, a hungry player loses 5 health per tick and dies in
						// about 20 ticks. Otherwise the player regains about 0.44 per tick, so
						// going from zero to full takes 225 ticks.
						Health -= 0.05f * maxHealth;
					} else {
						Health += (1f / 225f) * maxHealth;
					}
					// Satiety falls from 1 to 0 in 300 ticks, which is about five minutes.
					Satiety -= 1f / 300f; 
					statsIncTimer = 0f;
				} else {
					statsIncTimer += Time.deltaTime;
				}
				
				UpdateRedRect(Time.deltaTime);
			}
			// Death switches the state to Action, so the block above stops. Here endDelay runs
			// down before Lose is called and this component is destroyed.
			if (Game.Instance.state == Game.GameState.Action && isDead) {
				if (endDelay < 0f) {
					Game.Instance.Lose();
					Destroy(this);
				} else {
					endDelay -= Time.deltaTime;
				}
			}
		}

		void FixedUpdate()
		{
			if (Game.Instance.state == Game.GameState.Game) {

				Ray ray = new Ray (transform.position, transform.forward);
				RaycastHit hit = new RaycastHit ();

				bool enemyBarValue = false;
				bool treeBarValue = false;
				bool stoneBarValue = false;

				// A 2-unit forward ray, checked only against the three masked layers. Each frame,
				// at most one target bar is filled.
				if (Physics.Raycast (ray, out hit, 2f, layerMask)) {
					if (hit.collider.gameObject.layer == enemiesLayer) {
						Animal animal = hit.collider.gameObject.GetComponent<Animal>();
						if (animal != null) {
							enemyBarValue = true;
							Game.Instance.enemyBarProgress.fillAmount = animal.Health / animal.maxHealth;
							Game.Instance.enemyBarLabel.text = animal.name;
						}
					} else if (hit.collider.gameObject.layer == treesLayer) {
						Tree tree = hit.collider.GetComponent<Tree>();
						if (tree != null) {
							treeBarValue = true;
							Game.Instance.treeBarProgress.fillAmount = tree.HP / tree.maxHP;
							Game.Instance.treeBarLabel.text = tree.name;
						}
					} else if (hit.collider.gameObject.layer == stonesLayer) {
						Stone stone = hit.collider.GetComponent<Stone>();
						if (stone != null) {
							stoneBarValue = true;
							Game.Instance.stoneBarProgress.fillAmount = stone.progress / stone.hardness;
						}
					}
				}
				// When nothing is in front, the bow target's bar stays on while its label timer
				// runs. If that animal is gone, the timer is set to -1 to end the display.
				if (!treeBarValue && !enemyBarValue && !stoneBarValue) {
					if (bowTargetLabelTimer > 0f) {
						bowTargetLabelTimer -= Time.fixedDeltaTime;
						if (bowTarget != null) {
							enemyBarValue = true;
							Game.Instance.enemyBarProgress.fillAmount = bowTarget.Health / bowTarget.maxHealth;
							Game.Instance.enemyBarLabel.text = bowTarget.name;
						} else {
							bowTargetLabelTimer = -1f;
						}
					}
				}

				// SetActive is called only when the wanted visibility differs from the current
				// one.
				if (Game.Instance.treeBar.activeSelf != treeBarValue) {
					Game.Instance.treeBar.SetActive(treeBarValue);
				}
				if (Game.Instance.enemyBar.activeSelf != enemyBarValue) {
					Game.Instance.enemyBar.SetActive(enemyBarValue);
				}

				if (Game.Instance.stoneBar.activeSelf != stoneBarValue) {
					Game.Instance.stoneBar.SetActive(stoneBarValue);
				}
				
				if (Game.Instance.torchButton.gameObject.activeSelf) {
					Game.Instance.torchButtonFilling.fillAmount = torchScript.TimeValue();
				}
			}
		}

		private void UpdateRedRect(float deltaTime)
		{
			if (redRectAlpha > Mathf.Max (0f, 0.5f - relativeHeath)) {
				redRectAlpha = Mathf.Clamp (redRectAlpha - deltaTime * 0.5f, Mathf.Max (0f, 0.5f - relativeHeath), 1f);
				Game.Instance.redRect.color = new Color (1f, 1f, 1f, redRectAlpha);
			}
		}

		/// <summary>
		/// Does nothing for a weapon that has not been picked up. Picking the weapon already held
		/// also does nothing, so its take-out animation does not replay.
		/// </summary>
		private void SelectWeapon(Weapon selectedWeapon)
		{
			if (selectedWeapon.isEnabled) {
				if (currentWeapon != null) {
					if (currentWeapon == selectedWeapon) {
						return;
					} else {
						currentWeapon.model.SetActive(false);
					}
				}
				currentWeapon = selectedWeapon;
				currentWeapon.model.SetActive(true);
				Game.Instance.attackButtonSprite.gameObject.SetActive(true);
				Game.Instance.attackButtonSprite.enabled = true;
				Game.Instance.attackButtonSprite.sprite = currentWeapon.sprite;
				anim.speed = currentWeapon.animationSpeed;
				anim.Play(selectedWeapon.takeOutAnimationName, -1, 0f);

				// A lit torch is switched off when the bow is taken out. OnTorchButton does the
				// reverse, so the bow and the torch are never held together.
				if (currentWeapon.type == Weapon.WeaponType.Bow) {
					if (torch.activeSelf) {
						OnTorchButton();
					}
				}
			}
		}

		private void DeselectWeapon()
		{
			if (currentWeapon != null) {
				currentWeapon.model.SetActive(false);
				currentWeapon = null;
			}
		}
		
		public void Attack()
		{
			// Needs an expired cooldown and a visible weapon model. The cooldown restarts from the
			// weapon's delay.
			if (attackTimer < 0f && currentWeapon != null && currentWeapon.model.activeSelf) {
				attackTimer = currentWeapon.delay;
				anim.speed = currentWeapon.animationSpeed;
				anim.Play(currentWeapon.attackAnimationName, -1, 0f);
				if (currentWeapon.type == Weapon.WeaponType.Bow) {
					// Only one arrow is nocked at a time. A new attack replaces any arrow that
					// BowShot has not released yet.
					if (currentArrow != null) {
						Destroy(currentArrow.gameObject);
					}
					GameObject arrow = Instantiate(arrowPref, arrowPos.position, arrowPos.rotation);
					arrow.transform.parent = arrowPos;
					currentArrow = arrow.GetComponent<Arrow>();
				}
			}
		}

		/// <summary>
		/// Casts a sphere of sphereForCast's radius out to the weapon's reach. Enemies take damage
		/// from any weapon, trees only from the axe and stones only from the pickaxe.
		/// </summary>
		public void HitTarget()
		{
			if (currentWeapon != null) {
			Ray ray = new Ray (sphereForCast.transform.position, sphereForCast.transform.forward);
			RaycastHit hit = new RaycastHit ();
				if (Physics.SphereCast (ray, sphereForCast.radius, out hit, currentWeapon.distance, layerMask)) {
					if (hit.collider.gameObject.layer == enemiesLayer) {
						HitableObject hitableObj = hit.collider.gameObject.GetComponent<HitableObject>();
						if (hitableObj != null) {
							// Damage is scaled by a random 0.8 to 1.2, so a weapon with 10 damage
							// deals between 8 and 12.
							hitableObj.GetHit(currentWeapon.damage * UnityEngine.Random.Range(0.8f, 1.2f));
							UISounds.PlaySoundWithAudioSource("bag");
						}
					} else if (hit.collider.gameObject.layer == treesLayer) {
						if (currentWeapon.type == Weapon.WeaponType.Axe) {
							hit.collider.GetComponent<Tree>().HP -= currentWeapon.damage * UnityEngine.Random.Range(0.8f, 1.2f);
							UISounds.PlaySoundWithAudioSource("tree");
						}
					} else if (hit.collider.gameObject.layer == stonesLayer) {
						if (currentWeapon.type == Weapon.WeaponType.Pickaxe) {
							Stone stone = hit.collider.GetComponent<Stone>();
							
							stone.progress += currentWeapon.damage * UnityEngine.Random.Range(0.8f, 1.2f);
							
							// Mining builds up progress until it reaches the stone's hardness.
							// Then one stone goes into the bag and progress starts over, so a
							// stone can be mined again.
							if (stone.progress >= stone.hardness) {
								stone.progress = 0f;
								// The bag button's tween is turned on only when the first item of
								// this type arrives. The same check is used for every pickup
								// below.
								if (!bag.items.ContainsKey(Items.ItemTipe.Stone)) {
									Game.Instance.bagButton.gameObject.GetComponent<UITween>().Enabled = true;
								}
								bag.SetItemCount(Items.ItemTipe.Stone, bag.GetItemCount(Items.ItemTipe.Stone) + 1);
								UISounds.PlaySound("food");
							}
							UISounds.PlaySoundWithAudioSource("mining");
						}
					}
				} else {
					UISounds.PlaySound("attack");
				}
			}
		}

		public void BowShot()
		{
			if (currentArrow != null) {
				currentArrow.transform.parent = null;
				currentArrow.StartArrow(currentArrow.transform.forward * arrowVelocity);
				// Unparents the arrow and launches it along its own forward direction. Its first
				// child is then moved to layer 0.
				currentArrow.transform.GetChild(0).gameObject.layer = 0;
				UISounds.PlaySound("attack");
			}
			currentArrow = null;
		}
		
		/// <summary>
		/// Does nothing once the player is dead, so damage after death does not reach the Health
		/// setter.
		/// </summary>
		public void GetHit(float _damage)
		{
			if (!isDead) {
				Health -= _damage;
				UISounds.PlaySoundWithAudioSource("bag");
			}
		}

		private void Death()
		{
			Game.Instance.state = Game.GameState.Action;
			isDead = true;
		}
		
		public void TakeOutPickaxe()
		{
			SelectWeapon(pickaxe);
		}

		public void TakeOutAxe()
		{
			SelectWeapon(axe);
		}
		
		public void TakeOutBow()
		{		
			SelectWeapon(bow);
		}

		/// <summary>
		/// Uses up one torch from the bag and restarts the burn timer at torchTime. The torch
		/// button is shown and its tween started the first time.
		/// </summary>
		public void TakeOutTorch()
		{
			if (!Game.Instance.torchButton.gameObject.activeSelf) {
				Game.Instance.torchButton.gameObject.SetActive(true);
				Game.Instance.torchButton.gameObject.GetComponent<UITween>().Enabled = true;
			}
			bag.SetItemCount(Items.ItemTipe.Torch, bag.GetItemCount(Items.ItemTipe.Torch) - 1);
			torchScript.ResetTorch(torchTime);
		}
		
		public void OnHealthButton()
		{
			Game.Instance.ShowAd(HealthCallbackhanler);
		}

		public void OnSatietyButton()
		{
			Game.Instance.ShowAd(SatietyCallbackhanler);
		}

		public void OnMapButton()
		{
			Game.Instance.mapButton.gameObject.GetComponent<UITween>().Enabled = false;
		}

		public void OnBagButton()
		{
			Game.Instance.bagButton.gameObject.GetComponent<UITween>().Enabled = false;
			bag.ShowItems();
		}

		public GameObject torch;
		public Torch torchScript;
		public float torchTime = 100f;
		
		/// <summary>
		/// Toggles the torch object. Lighting it puts away a held bow.
		/// </summary>
		public void OnTorchButton()
		{
			Game.Instance.torchButton.gameObject.GetComponent<UITween>().Enabled = false;
			torch.SetActive(!torch.activeSelf);
			
			if (torch.activeSelf) {
				if (currentWeapon != null) {
					if (currentWeapon.type == Weapon.WeaponType.Bow) {
						DeselectWeapon();
					}
				}
			}
		}

		/// <summary>
		/// Always restores Game state (Action once dead, so the Lose countdown goes on) and music,
		/// whatever the ad result; a full heal comes only on Finished. The state None set first is
		/// overwritten at the end.
		/// </summary>
		private void HealthCallbackhanler(ShowResult result) {
			switch (result)
			{
			case ShowResult.Finished:
				Game.Instance.state = Game.GameState.None;
				MusicPlayer.Instance.Pause();
				Health = maxHealth;
				break;
			case ShowResult.Skipped:
				break;
			case ShowResult.Failed:
				break;
			}
			Game.Instance.state = isDead ? Game.GameState.Action : Game.GameState.Game;
			MusicPlayer.Instance.Play();
		}
		
		private void SatietyCallbackhanler(ShowResult result) {
			switch (result)
			{
			case ShowResult.Finished:
				Game.Instance.state = Game.GameState.None;
				Satiety = 1f;
				break;
			case ShowResult.Skipped:
				break;
			case ShowResult.Failed:
				break;
			}
			Game.Instance.state = isDead ? Game.GameState.Action : Game.GameState.Game;
			MusicPlayer.Instance.Play();
		}
		
		/// <summary>
		/// Each tag is checked on its own, except that Pickaxe, Axe and Bow form one chain.
		/// Collected objects are destroyed.
		/// </summary>
		void OnTriggerEnter(Collider other) {
			if (other.tag == "Food") {
				Food food = other.gameObject.GetComponent<Food>();
				if (food != null) {
					if (food.Eat()) {
						UISounds.PlaySound("food");
						Destroy(other.gameObject);
						if (!bag.items.ContainsKey(Items.ItemTipe.Meat)) {
							Game.Instance.bagButton.gameObject.GetComponent<UITween>().Enabled = true;
						}
						bag.SetItemCount(Items.ItemTipe.Meat, bag.GetItemCount(Items.ItemTipe.Meat) + 1);
					}
				}
			} if (other.tag == "Wood") {
				Destroy(other.gameObject);
				UISounds.PlaySound("food");
				if (!bag.items.ContainsKey(Items.ItemTipe.Wood)) {
					Game.Instance.bagButton.gameObject.GetComponent<UITween>().Enabled = true;
				}
				bag.SetItemCount(Items.ItemTipe.Wood, bag.GetItemCount(Items.ItemTipe.Wood) + 1);
			}
				// A weapon pickup unlocks the weapon for SelectWeapon and sets its bag count to 1
				// instead of adding to it.
				if (other.tag == "Pickaxe") {
					pickaxe.isEnabled = true;
					Destroy(other.gameObject);
					UISounds.PlaySound("food");
				
				if (!bag.items.ContainsKey(Items.ItemTipe.Pickaxe)) {
					Game.Instance.bagButton.gameObject.GetComponent<UITween>().Enabled = true;
				}
				bag.SetItemCount(Items.ItemTipe.Pickaxe, 1);
				} else if (other.tag == "Axe") {
					axe.isEnabled = true;
					Destroy(other.gameObject);
					UISounds.PlaySound("food");
				
				if (!bag.items.ContainsKey(Items.ItemTipe.Axe)) {
					Game.Instance.bagButton.gameObject.GetComponent<UITween>().Enabled = true;
				}
				bag.SetItemCount(Items.ItemTipe.Axe, 1);
				} else if (other.tag == "Bow") {
					bow.isEnabled = true;
					Destroy(other.gameObject);
					UISounds.PlaySound("food");
				
				if (!bag.items.ContainsKey(Items.ItemTipe.Bow)) {
					Game.Instance.bagButton.gameObject.GetComponent<UITween>().Enabled = true;
				}
				bag.SetItemCount(Items.ItemTipe.Bow, 1);
				}
            if (other.tag == "Map") {
				Game.Instance.mapButton.gameObject.SetActive(true);
				Game.Instance.mapButton.gameObject.GetComponent<UITween>().Enabled = true;
				Destroy(other.gameObject);
				UISounds.PlaySound("food");
			}
			if (other.tag == "Torch") {
				Destroy(other.gameObject);
				UISounds.PlaySound("food");
				
				if (!bag.items.ContainsKey(Items.ItemTipe.Torch)) {
					Game.Instance.bagButton.gameObject.GetComponent<UITween>().Enabled = true;
				}
				bag.SetItemCount(Items.ItemTipe.Torch, bag.GetItemCount(Items.ItemTipe.Torch) + 1);
			}

			// Goes through the Quests counter, whose setter also updates the crystal label.
			if (other.tag == "Crystal") {
				Debug.Log("Crystal");
				Quests.Instance.CristalCount++;
				Destroy(other.gameObject);
				UISounds.PlaySound("food");
			}
        }
	}

	/// <summary>
	/// Tuning data for one tool, edited in the inspector. The delay sets the attack cooldown and
	/// the distance sets the reach of HitTarget's sphere cast.
	/// </summary>
	[System.Serializable]
	public class Weapon
	{
		public enum WeaponType
		{
			Pickaxe,
			Axe,
			Bow
		}
		public WeaponType type;
		public bool isEnabled;
		public GameObject model;
		public float damage;
		public float distance;
		public float delay;
		public float animationSpeed;
		public Sprite sprite;
		public string attackAnimationName;
		public string takeOutAnimationName;

		public Weapon()
		{
			
		}
	}
}
