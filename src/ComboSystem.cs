/*
 * Runs a timed combo window in which swipes are matched step by step against the first three
 * configured patterns, then turns the recorded swipes and finished patterns into damage. InitCombo
 * opens the window and Update counts it down. While the window is open, AddCombo passes each swipe
 * through CheckCombo, CheckEndCombo and CheckOneMoreCombo, which share _positionCombo and the
 * _breakcombo flags. When time runs out, EndCombo fades to black. StartCooldownCombo then runs the
 * abilities and fades back, and CooldownEndCombo and CooldownHit apply the damage and clear the
 * state for the next window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ComboSystem : MonoBehaviour
{
    public AbilityComboController AC_Controller;

    /// <summary>
    /// The order matters because AddCombo casts the value to int for the player's combo animation:
    /// NONE is 0, LEFT 1, RIGHT 2, UP 3 and DOWN 4.
    /// </summary>
    public enum SwipeDirection
    {
        NONE,
        LEFT,
        RIGHT,
        UP,
        DOWN,
    }

    /// <summary>
    /// One pattern: the swipe sequence, the ID that is recorded when the pattern completes, and the
    /// name that is passed as the ability name when damage runs.
    /// </summary>
    [System.Serializable]
    public struct _Combos
   {
       [SerializeField]
       public SwipeDirection[] _Combo;
       public int ID;
       public string name;
   } 

    [SerializeField]
    public _Combos[] _ComboList;
   /// <summary>
   /// This is the step compared in every live pattern. All patterns share it, so they are matched
   /// in lockstep from the same starting swipe.
   /// </summary>
   public int _positionCombo;
   /// <summary>
   /// One break flag for each of the _numberCombos (3) patterns checked by every loop below.
   /// </summary>
   public bool[] _breakcombo = new bool[3];
   private int _numberCombos = 3;

   /// <summary>
   /// This count and _DirectionCombos grow together and are cleared together, so the count equals
   /// the list length that CooldownCombo loops over.
   /// </summary>
   public int _ExecuteCombos;
   public List<SwipeDirection> _DirectionCombos;
   /// <summary>
   /// IDs of completed patterns in the order they completed. A shorter pattern's ID is removed
   /// again when a longer pattern that shares its prefix continues.
   /// </summary>
   public List<int> ListComboExecuted;

   public Transform _spawnEnemyFeedback;
   public SwipeDirection swipeDirection;

   /// <summary>
   /// Set when a pattern has just completed but another live pattern could still extend it; the
   /// next swipe decides which result to keep.
   /// </summary>
   public bool MakedCombo;
   public bool Active;

    public float CurrentTime;

    public Text TextCombos;
    public Text TextCombos2;
    public Text TextCombos3;
    /// <summary>
    /// Stored here because ResetBreakCombo clears the per-window lists before CooldownHit reads
    /// this value.
    /// </summary>
    private float ComboDamage;


    private float timeTotal;

    public GameObject Fade;

    public GameObject CanvasArrow;
    public GameObject PositionArrow;
    private void Start()
    {
        InitVariables();
    }

    private void Update()
    {
        if(Active)
        {
            CurrentTime -= Time.deltaTime;
          CombatGameController.instance._UICController.UpdateCooldownCombo(timeTotal, CurrentTime);
            if(CurrentTime <= 0)
            {
                Active = false;
                EndCombo();
            }
        }
    }
    void InitVariables()
    {
        ResetBreakCombo();
    }
    /// <summary>
    /// Full reset between windows. It sends setActiveCombo(true), the counterpart of the false sent
    /// by InitCombo.
    /// </summary>
    void ResetBreakCombo()
    {
        ResetNextCombo();
        Active = false;
        ListComboExecuted.Clear();
        _ExecuteCombos = 0;
        _DirectionCombos.Clear();
        CombatGameController.instance.setActiveCombo(true);
    }
    void ResetNextCombo()
    {
        for (int i = 0; i < _numberCombos; i++)
        {
            _breakcombo[i] = false;
        }
        _positionCombo = 0;
    }
    /// <summary>
    /// Example with UP,DOWN and UP,DOWN,LEFT as the only live patterns. After UP and DOWN the first
    /// pattern completes and MakedCombo is set at step 2. A LEFT then matches the longer pattern,
    /// so the first pattern's ID is removed and the longer one is recorded. Any other swipe breaks
    /// it, and matching restarts at step 0 with that swipe retried as a first step; the first
    /// pattern's ID is kept.
    /// </summary>
    public void AddCombo(SwipeDirection _SwipeDirection)
    {
        swipeDirection = _SwipeDirection;
        if (Active)
        {
            if(MakedCombo)
            {
                MakedCombo = false;
                if (CheckCombo(_SwipeDirection))
                {
                    if (ListComboExecuted.Count > 0)
                        ListComboExecuted.RemoveAt(ListComboExecuted.Count - 1);
                    CheckComboAdd(_SwipeDirection);
                }
                else
                {
                    PaintComboSucces();
                    ResetNextCombo();
                    CheckComboAdd(_SwipeDirection);
                }
            }else
            {
                CheckComboAdd(_SwipeDirection);
            }
        }
    }
    /// <summary>
    /// On a match this shows an arrow. If a live pattern ends here, it either restarts matching
    /// (when no pattern is left, removing the arrows after 0.25 s) or advances and sets MakedCombo.
    /// If no pattern ends, it just advances.
    /// </summary>
    void CheckComboAdd(SwipeDirection _SwipeDirection)
    {
        if (CheckCombo(_SwipeDirection))
        {
            PaintDirectionFeedback(_SwipeDirection);
            if(CheckEndCombo())
            {
                if(!CheckOneMoreCombo())
                {
                    ResetNextCombo();
                    PaintComboSucces();
                    Invoke("RemoveAllParticle", 0.25f);
                }
                else
                {
                    MakedCombo = true;
                    _positionCombo++;
                }
            }else
            {
                _positionCombo++;
            }
            _ExecuteCombos++;
            _DirectionCombos.Add(_SwipeDirection);
            CombatGameController.instance._player.GetComponent<Player>().StartAnimCombo((int)_SwipeDirection);
        }

        // All flags true means the swipe matched nothing. The swipe still counts toward damage,
        // but matching restarts at step 0 without retrying the swipe as a first step.
        if (!CheckResetBreakCombo())
        {
            RemoveAllParticle();
            ResetNextCombo();
            CombatGameController.instance._player.GetComponent<Player>().StartAnimCombo((int)_SwipeDirection);
            _ExecuteCombos++;
            _DirectionCombos.Add(_SwipeDirection);
        }
    }
    bool CheckResetBreakCombo()
    {
        for (int i = 0; i < _numberCombos; i++)
        {
            if (_breakcombo[i] == false)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// A mismatch breaks a pattern for the rest of the attempt. A pattern that is shorter than the
    /// current step is neither matched nor broken. Every pattern is checked before the result is
    /// returned.
    /// </summary>
    bool CheckCombo(SwipeDirection _SwipeDirection)
    {
        bool result = false;
        for (int i = 0; i < _numberCombos; i++)
        {   
          if(_breakcombo[i] == false && _ComboList[i]._Combo.Length > _positionCombo)
          {
                if (_ComboList[i]._Combo[_positionCombo] == _SwipeDirection)
                {
                    result = true;
                }else
                {
                    _breakcombo[i] = true;
                }
          }
        }
        if(result == true)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Takes the lowest-index live pattern that ends at this step, records it, and breaks it so it
    /// cannot match again. Only one pattern is recorded per swipe.
    /// </summary>
    bool CheckEndCombo()
    {
        for (int i = 0; i < _numberCombos; i++)
        {
            if (_breakcombo[i] == false && _ComboList[i]._Combo.Length-1 == _positionCombo)
            {
                ListComboExecuted.Add(_ComboList[i].ID);
                _breakcombo[i] = true;
                return true;
            }
        }
        return false;
    }

    bool CheckOneMoreCombo()
    {
        int _numberFalses = 0;

        for (int i = 0; i < _numberCombos; i++)
        {
            if(_breakcombo[i] == false)
            {
                _numberFalses++;
            }
        }
        return _numberFalses > 0 ? true : false;
    }

    public void FadeBlack(bool fadeIn)
    {
        if(fadeIn == true)
        {
            StartCoroutine(FadeFunction(0f,1f,0.35f));
        }else
        {
            StartCoroutine(FadeFunction(1f, 0f, 0.35f));
        }
    }

    void FadeCombo(bool fadeIn)
    {
        if (fadeIn == true)
        {
            StartCoroutine(FadeFunction(0.7f, 1f, 0.15f));
        }
        else
        {
            StartCoroutine(FadeFunction(1f, 0.7f, 0.1f));
        }
    }
    /// <summary>
    /// i grows by deltaTime / length, so length is the duration in seconds: 0.35 at 60 fps takes
    /// about 21 frames. The loop exits before i reaches 1, so a fade to 0 is snapped to exactly 0
    /// afterwards.
    /// </summary>
    IEnumerator FadeFunction(float start, float end, float length)
    {
        for (float i = 0; i < 1; i += Time.deltaTime * (1 / length))
        {
            Fade.GetComponent<SpriteRenderer>().color = new Color(Fade.GetComponent<SpriteRenderer>().color.r, Fade.GetComponent<SpriteRenderer>().color.g, Fade.GetComponent<SpriteRenderer>().color.b, Mathf.Lerp(start, end, i));
            yield return new WaitForSeconds(0f);
        }
        if(end == 0f)
        Fade.GetComponent<SpriteRenderer>().color = new Color(Fade.GetComponent<SpriteRenderer>().color.r, Fade.GetComponent<SpriteRenderer>().color.g, Fade.GetComponent<SpriteRenderer>().color.b, 0);
    }

    public void InitCombo(float time)
    {
        Active = true;
        CombatGameController.instance.setActiveCombo(false);
        CombatGameController.instance._UICController.InitFullCounter();
        CurrentTime = time;
        timeTotal = time;
    }
    void EndCombo()
    {
        FadeBlack(true);
        CombatGameController.instance._UICController.SetActiveLife(false);
        CombatGameController.instance._UICController.EndTimeFC();
        CombatGameController.instance._player.GetComponent<Player>().EndCombo();
        RemoveAllParticleInstant();
    }

    public void StartCooldownCombo()
    {
        StartCoroutine("CooldownCombo");
    }

    /// <summary>
    /// Each swipe runs a basic ability: one each for UP and DOWN, and one shared by LEFT and RIGHT.
    /// Each finished pattern then runs its own ability, with 0.5 s between them. The total is
    /// halved here and doubled in CooldownHit, so 40 is stored as 20 and applied as 40.
    /// </summary>
    IEnumerator CooldownCombo()
    {
        CombatGameController.instance.setDmgCombo(true);
        CombatGameController.instance.ActiveParticleCamera(true);
        DeactivatePost();
       float TotalDamage = 0;
        for (int i = 0; i < _ExecuteCombos; i++)
        {
            if(_DirectionCombos[i] == SwipeDirection.UP)
            {
                TotalDamage += AC_Controller.ExecuteAbilityCombo("NormalComboUP", 0,0); 
            }
            else
            if (_DirectionCombos[i] == SwipeDirection.DOWN)
            {
                TotalDamage += AC_Controller.ExecuteAbilityCombo("NormalComboDOWN", 0,0);
            }else
            if (_DirectionCombos[i] == SwipeDirection.LEFT || _DirectionCombos[i] == SwipeDirection.RIGHT)
            {
                TotalDamage += AC_Controller.ExecuteAbilityCombo("NormalComboCenter", 0,0);
            }
        }
        for (int i = 0; i < ListComboExecuted.Count; i++)
        {
            // The recorded ID is used as an index into _ComboList, so IDs are expected to equal
            // list positions.
            TotalDamage += AC_Controller.ExecuteAbilityCombo(_ComboList[ListComboExecuted[i]].name, ListComboExecuted[i],0);
            yield return new WaitForSeconds(0.5f);
        }
        ComboDamage = TotalDamage/2;
        CombatGameController.instance.ActiveParticleCamera(false);
        FadeBlack(false);
        Invoke("CooldownEndCombo", 1.05f);
    }
    void DeactivatePost()
    {
        OverlayParticles.FinishFC();
        StartCoroutine(CooldownDeactivatePost());
    }
    IEnumerator CooldownDeactivatePost()
    {
        yield return new WaitForSeconds(0.5f);

        CombatGameController.instance.ActivatePostProcessing(false);
        CombatGameController.instance.PC.ExecuteFinalHit();
        CombatGameController.instance._UICController.EndFC();
    }

    /// <summary>
    /// Runs 1.05 s after the fade back starts. It schedules CooldownHit 0.5 s later, resets all
    /// combo state and restores normal combat and UI.
    /// </summary>
    void CooldownEndCombo()
    {
        Invoke("CooldownHit", .5f);
        CombatGameController.instance.isInPost = false;
        CombatGameController.instance._currentEnemy.GetComponent<Enemy>().CheckDeath();
        ResetBreakCombo();
        CombatGameController.instance.setCantAttack(true);
        CombatGameController.instance.BreakCombo();
        CombatGameController.instance.setDmgCombo(false);
        CombatGameController.instance._UICController.SetActiveLife(true);
        CombatGameController.instance._player.GetComponent<Player>().ResetBoolWitch();
        TutorialController.instance.CheckFinishFullCounter();
    }
    void CooldownHit()
    {
        CombatGameController.instance._currentEnemy.GetComponent<Enemy>().EndComboEffect();
        ComboDamage *= 2;
        CombatGameController.instance._player.GetComponent<Player>().ApplyDMGCombo(true, ComboDamage);
    }
    #region Graficas

    void PaintFeedbackCombo(string direction)
    {
        GameObject arrow;
        arrow = Instantiate(Resources.Load<GameObject>("Particle/Feedback/Combo/" + direction));
        arrow.transform.SetParent(CanvasArrow.transform);
        arrow.transform.localPosition = PositionArrow.transform.localPosition;
    }

    /// <summary>
    /// Existing arrows shift 220 for horizontal swipes or 170 for vertical ones before the new
    /// arrow appears; NONE draws nothing.
    /// </summary>
    void PaintDirectionFeedback(SwipeDirection _SwipeDirection)
    {
        switch (_SwipeDirection)
        {
            case SwipeDirection.LEFT:
                MoveAllParticle(220);
                PaintFeedbackCombo("Left");
                break;
            case SwipeDirection.RIGHT:
                MoveAllParticle(220);
                PaintFeedbackCombo("Right");
                break;
            case SwipeDirection.UP:
                MoveAllParticle(170);
                PaintFeedbackCombo("Up");
                break;
            case SwipeDirection.DOWN:
                MoveAllParticle(170);
                PaintFeedbackCombo("Down");
                break;
            default:
                break;
        }
    }
    void MoveAllParticle(float distance)
    {
        GameObject[] Arrows = GameObject.FindGameObjectsWithTag("ComboParticle");
        foreach(GameObject Arrow in Arrows)
        {
            Arrow.GetComponent<ParticleDestroyer>().Move(distance);
        }
    }

    void RemoveAllParticle()
    {
        GameObject[] Arrows = GameObject.FindGameObjectsWithTag("ComboParticle");
        foreach (GameObject Arrow in Arrows)
        {
            Arrow.GetComponent<ParticleDestroyer>().DestroyParticle();
        }
    }
    void RemoveAllParticleInstant()
    {
        GameObject[] Arrows = GameObject.FindGameObjectsWithTag("ComboParticle");
        foreach (GameObject Arrow in Arrows)
        {
            Arrow.GetComponent<ParticleDestroyer>().Destroy();
        }
    }
    void PaintComboSucces()
    {
        return;
    }
    #endregion
}
