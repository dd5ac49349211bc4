/*
 * Plays the scene's particle effects: named systems held in public fields, effects placed where
 * the last attack landed, and combo particles loaded from resources. The attack's screen position
 * comes from CombatGameController's PosAttack. It is turned into a local offset on a grid about 20
 * units wide and 36 high across the screen before an effect is moved and played. Combo particles
 * are parented under SlashFCPos and frozen after a quarter second, and later each is told to
 * finish through its ComboParticle component. Several methods read CombatGameController's
 * instance, so it must exist whenever they run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

public class ParticlesPlayer : MonoBehaviour
{
    Vector2 posTapMomentum;
    public ParticleSystem particles;
    public ParticleSystem LeftBar;
    public ParticleSystem RightBar;
    public ParticleSystem StartFC;
    public ParticleSystem IdleFC;
    public ParticleSystem Ready;
    public ParticleSystem LevelUP;
    public ParticleSystem SlashRender;
    public ParticleSystem TapRender;
    public ParticleSystem TapChest;
    public ParticleSystem TapAltar;
    public ParticleSystem TapNice;
    public ParticleSystem TapPerfect;
    public ParticleSystem TapLate;
    public ParticleSystem TapMap;
    [Header("Combo Slash")]
    public GameObject SlashFCPos;
    /// <summary>
    /// When checked in the inspector, the next Update plays the centered combo effect once through
    /// OverlayParticles and then unchecks itself.
    /// </summary>
    public bool DebugSlash;
    public bool DebugFinish;
    public Transform CanvasPos;

    public ParticlesPlayer() { }

    void Start()
    {
    }

    void Update()
    {
        if (DebugSlash)
        {
            OverlayParticles.FC("ComboSlashCenter", CanvasPos.position);
            DebugSlash = false;
        }
    }

    /// <summary>
    /// Emits a burst of count particles at once, 10 if no count is given, whether or not the system
    /// is playing.
    /// </summary>
    public void ShowParticles(int count = 10)
    {
        particles.Emit(count);

        
    }

    public void StartContinuousEmission()
    {
        particles.Play();
    }

    public void StopEmission()
    {
        particles.Stop();
    }

    /// <summary>
    /// Reads the field by name through reflection, so name must match a public ParticleSystem field
    /// exactly, e.g. "TapChest". A name with no such field fails at GetValue. LevelUP always plays;
    /// any other effect is skipped once the dungeon has ended.
    /// </summary>
    public void PlayParticle(string name)
    {
        if(name == "LevelUP")
        {
            ParticleSystem particle = (ParticleSystem)this.GetType().GetField(name).GetValue(this);
            particle.Play();
        }
        else if(!CombatGameController.instance.EndDungeon)
        {
            ParticleSystem particle = (ParticleSystem)this.GetType().GetField(name).GetValue(this);
            particle.Play();
        }
        
    }

    /// <summary>
    /// Same reflection lookup as PlayParticle, without the dungeon check.
    /// </summary>
    public void StopParticle(string name)
    {
        ParticleSystem particle = (ParticleSystem)this.GetType().GetField(name).GetValue(this);
        particle.Stop();
    }

    //Render Combat
    public void ExecuteSlashRenderAttack(float angle)
    {
        // Writing through the main module struct changes the system itself; startRotation is read
        // in radians.
        var main = SlashRender.main;
        main.startRotation = angle;

        Vector2 coordsAttack = CombatGameController.instance.PosAttack;

        // Moves the origin from the bottom-left corner to the center of the screen.
        coordsAttack = new Vector2(coordsAttack.x - Screen.width/2, coordsAttack.y - Screen.height/2);

        // Integer division: on a 1080x1920 screen unitHeight is 1920/2/18 = 53 and unitWidth is
        // 1080/2/10 = 54, so the right edge maps to 10 and the top edge to about 18 local units.
        float unitHeight = Screen.height/2/18;
        float unitWidth = Screen.width/ 2 /10;

        coordsAttack = new Vector2(coordsAttack.x/ unitWidth, coordsAttack.y/ unitHeight);

        SlashRender.transform.localPosition = new Vector3(coordsAttack.x, coordsAttack.y, SlashRender.transform.localPosition.z);
        SlashRender.Play();
    }
    public void ExecuteTapRender()
    {
        Vector2 coordsAttack = CombatGameController.instance.PosAttack;

        coordsAttack = new Vector2(coordsAttack.x - Screen.width / 2, coordsAttack.y - Screen.height / 2);

        float unitHeight = Screen.height / 2 / 18;
        float unitWidth = Screen.width / 2 / 10;

        coordsAttack = new Vector2(coordsAttack.x / unitWidth, coordsAttack.y / unitHeight);

        TapRender.transform.localPosition = new Vector3(coordsAttack.x, coordsAttack.y, TapRender.transform.localPosition.z);
        TapRender.Play();
    }
    public void ExecuteTapBlock(int type)
    {
        Vector2 coordsAttack = CombatGameController.instance.PosAttack;
        float dist = 0.15f;

        // Same mapping as ExecuteTapRender, but the point is first raised by 15% of screen height,
        // so the rating shows above the touch.
        coordsAttack = new Vector2(coordsAttack.x - Screen.width / 2, coordsAttack.y+dist*Screen.height - Screen.height / 2);

        float unitHeight = Screen.height / 2 / 18;
        float unitWidth = Screen.width / 2 / 10;

        coordsAttack = new Vector2(coordsAttack.x / unitWidth, coordsAttack.y / unitHeight);
        // Types 0, 1 and 2 pick TapNice, TapLate and TapPerfect; any other value plays nothing.
        switch (type)
        {
            case 0:
                
                TapNice.transform.localPosition = new Vector3(coordsAttack.x, coordsAttack.y, TapNice.transform.localPosition.z);
                TapNice.Play();
                break;
            case 1:

                TapLate.transform.localPosition = new Vector3(coordsAttack.x, coordsAttack.y, TapLate.transform.localPosition.z);
                TapLate.Play();
                break;
            case 2:

                TapPerfect.transform.localPosition = new Vector3(coordsAttack.x, coordsAttack.y, TapPerfect.transform.localPosition.z);
                TapPerfect.Play();
                break;
        }
        
    }


    //Slash Player Combo
    public void ExecuteParticleCombo(string name)
    {
        
        // Started by method name, so name is handed to the coroutine as its single argument.
        StartCoroutine("AddPArticle", name);
    }
    IEnumerator AddPArticle(string name)
    {
        // Loads the prefab at Particle/Player/ plus name and spawns it at the origin; after
        // parenting it is shifted by this object's position.
        GameObject ps = Instantiate(Resources.Load<GameObject>("Particle/Player/"+ name), new Vector3(0, 0, 0), Quaternion.identity);
        ps.transform.SetParent(SlashFCPos.transform);
        ps.transform.position += transform.position;


        ps.layer = 9;
        yield return new WaitForSeconds(0.25f);
        // Pausing after 0.25 seconds freezes the effect partway through, so it stays on screen
        // until it is told to finish.
        ps.GetComponent<ParticleSystem>().Pause();
        yield break;
    }
    public void DestroyAllParticle()
    {
        for (int i = 0; i < SlashFCPos.transform.childCount; i++)
        {
            // Every child of SlashFCPos must carry a ComboParticle; children are not removed here,
            // only told to play their finish effect.
            SlashFCPos.transform.GetChild(i).GetComponent<ComboParticle>().ActivateFinishParticle();
        }
    }
}
