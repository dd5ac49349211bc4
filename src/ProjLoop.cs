/*
 * Moves a projectile toward negative x every physics step. On its first contact with a
 * "PlayerCollision" trigger, it applies magic damage through its Enemy target if that target is
 * alive, then stops. After 0.1 s it either disappears or, for boss shots, shows its explosion for
 * 1.5 s before being destroyed.
 */
using UnityEngine;

public class ProjLoop : MonoBehaviour
{
    public float speed = 0.25f;
    public bool Parabolic;
    private bool _moving = true;
    public Enemy _target;
    private bool once = false;
    public bool GiantBoss;
    public bool Boss;
    public bool UltiKyubi;
    public GameObject Explosion, PS;

    void Start()
    {
        if(Parabolic)
        {
           this.GetComponent<Rigidbody>().useGravity = true;
           // The upward push is applied once at Start; gravity then bends the straight x movement
           // into an arc.
           this.GetComponent<Rigidbody>().AddForce (new Vector3 (0, 300, 0));
        }
    }

    void FixedUpdate()
    {
        if (!GiantBoss)
        {
            // At 50 physics steps per second, 0.25 per step moves 12.5 units per second; giant
            // boss shots also drop at half that rate.
            if (_moving)
                this.transform.position = new Vector3(this.transform.position.x - speed, this.transform.position.y, this.transform.position.z);
        }
        else
        {
            if (_moving)
                this.transform.position = new Vector3(this.transform.position.x - speed, this.transform.position.y - speed * 0.5f, this.transform.position.z);
        }
        
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "PlayerCollision" && !once)
        {
            // The flag keeps a second trigger contact from dealing damage again.
            once = true;
            HitActive();
        }
    }

    void HitActive()
    {
        if(_target != null && !_target.getDeath())
        {
			CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = DamageType.Magic;
            _target.ApplyDmgShoot();
        }
        
        // Setting _moving to false stops the movement so the shot stays in place while it explodes.
        _moving = false;
        // Invoke finds the parameterless Destroy below by name, not Object.Destroy.
        this.Invoke("Destroy",0.1f);
    }

    void Destroy()
    {
        if (GiantBoss || Boss)
        {
            Explosion.SetActive(true);
            PS.SetActive(false);
            this.Invoke("CooldownDestroy", 1.5f);
        }
        else
        {
            Destroy(this.gameObject);
        }
        
    }

    void CooldownDestroy()
    {
        Destroy(this.gameObject);
    }

}
