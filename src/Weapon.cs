/*
 * Shared firing timer for guns: subclasses set timing and projectile fields in their constructors,
 * callers drive it with SetTriggerState and a per-frame Update, and shots arrive through the
 * OnShoot event. rateOfFireCount paces automatic repeats while the trigger is held; coolDownCount
 * limits how soon a new press can fire. BurstMode swaps both intervals for the burst ones.
 */
using UnityEngine;

public abstract class Weapon {

    public float baseRateOfFire;
    public float baseCoolDown;

    public bool allowBurstMode;
    public int burstCount;
    public float burstRate;
    public float burstCoolDown;
    public float burstRateOfFire;
    bool burstMode;

    protected float rateOfFireCount;
    protected float coolDownCount;

    protected bool isTriggerDown;

    public float RateOfFire {
        get { return burstMode ? burstRateOfFire : baseRateOfFire; }
    }

    public float CoolDown {
        get { return burstMode ? burstCoolDown : baseCoolDown; }
    }

    public bool BurstMode {
        get {
            return burstMode;
        } set {
            burstMode = value;
        }
    }

    public bool IsTriggerDown {
        get {
            return isTriggerDown;
        }
    }

    public event System.Action OnShoot;
    public float speedMultiplier = 1f;
    public float sizeMultiplier = 1f;
    public float projectileDamage = 1f;
    public float projectileScale = 1f;

    protected Weapon() {}

    public void Init() {
    }
    
    public virtual void Update(float deltaTime) {
        rateOfFireCount -= deltaTime;
        coolDownCount -= deltaTime;

        if(rateOfFireCount <= 0f) {
            if( isTriggerDown && OnShoot != null) {
                OnShoot();
                coolDownCount = CoolDown;
            } 

            // Reset even when nothing fired, so a held trigger repeats once per RateOfFire; a held
            // pistol fires at the press, then every 0.375 s.
            rateOfFireCount = RateOfFire;

        }
    }

    public virtual void SetTriggerState(bool triggerDown) {
        if (triggerDown) {
            // Restarting the repeat timer on a press keeps an automatic shot from following right
            // after the press shot.
            rateOfFireCount = RateOfFire;
            // Presses faster than CoolDown get no shot, so quick pistol taps fire at most about
            // every 0.175 s.
            if(coolDownCount <= 0f) {
                coolDownCount = CoolDown;
                if (OnShoot != null) {
                    OnShoot();
                }
            }
        }

        isTriggerDown = triggerDown;
    }

    protected void OnShootDelegate() {
        if (OnShoot != null) {
            OnShoot();
        }
    }

    public Pickup.PickupType? ToPickupType() {
        if (this is Pistol) {
            return Pickup.PickupType.Pistol;
        }
        if (this is MachineGun) {
            return Pickup.PickupType.MachineGun;
        }
        if (this is Flamethrower) {
            return Pickup.PickupType.Flamethrower;
        }
        if (this is SpreadGun) {
            return Pickup.PickupType.SpreadGun;
        }
        if (this is LaserGun) {
            return Pickup.PickupType.LaserGun;
        }
        // Any other Weapon type has no pickup mapping.
        return null;
    }
}
