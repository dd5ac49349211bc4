/*
 * Reads the first touch, or keys, and turns it into a swipe direction or a block. Update records
 * the start point when a touch begins, tests for a swipe while the finger moves or rests, and on
 * release either swipes or blocks. touchenabled lets each touch act only once. Block and
 * ComboSystemAdd then route the action to the dungeon camera, the combo system or a normal attack,
 * based on the scene, onboarding checks, battle state, confusion and the combo window. Input is
 * ignored for the first second, while paused, or when EnableInput is false.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIdetector : MonoBehaviour
{
    /// <summary>
    /// Separate from ComboSystem.SwipeDirection; ComboSystemAdd translates between the two by name.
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
    /// Set in Start to 3.5% of the screen size, for example 67.2 px on a 1920 px tall screen. A
    /// swipe must exceed this on its main axis.
    /// </summary>
    private float _minSwipeDistY;
    private float _minSwipeDistX;

    private Vector2 _oldPos;
    private Vector2 _newPos;

    public SphereGameController SGController;

    public SwipeDirection swipeDirection;

    public bool doubleTouch;

    float tolerance = 0.035f;
    float timeToWaitCooldownTap = 0.2f;

    public GameObject speedPS;
    public Transform speedPsSpawnPos;

    public bool Combo;
    public Text _Text;
    public bool AddCombo;

    /// <summary>
    /// Cleared once a swipe or block fires, so the rest of the same touch cannot act again until
    /// EnableTouch or SetTrueEnableTouch re-arms it.
    /// </summary>
    public bool touchenabled;
    /// <summary>
    /// True for 0.25 s after each touch starts; EnableTouch refuses to re-arm during that time.
    /// </summary>
    private bool MakingCoroutine;

    private bool TimePassed;
    public bool EnableInput = true;

    /// <summary>
    /// Set 1 s after Start; until then Update ignores all input.
    /// </summary>
    private bool TimeToPlay;
    // Use this for initialization
    void Start()
    {
        _minSwipeDistY = Screen.height * tolerance;
        _minSwipeDistX = Screen.width * tolerance;
        Invoke("ActiveTime", 1f);
    }
    void ActiveTime()
    {
        TimeToPlay = true;
    }
    // Update is called once per frame
    void Update()
    {
        if(TimeToPlay)
        {
            if (Combo)
            {
                Combo = false;
            }
            // Lets other code or the inspector request one action for the current swipeDirection
            // on the next frame.
            if (AddCombo)
            {
                AddCombo = false;
                ComboSystemAdd();
            }

            if (EnableInput == true && CombatGameController.instance.Paused == false)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.touches[0];
                    switch (touch.phase)
                    {
                        // Records the start point used by Swipe and GetAngle. BlockHardCoded
                        // follows the onboarding FC check until CooldownTap clears it 0.05 s
                        // later.
                        case TouchPhase.Began:
                            {
                                _oldPos = new Vector2(touch.position.x, touch.position.y);
                                _newPos = new Vector2(touch.position.x, touch.position.y);
                                CombatGameController.instance.PosAttack = new Vector2(_oldPos.x, _oldPos.y);
                                if (OnboardingController.instance.CheckInputByOnboarding("FC"))
                                {
                                    CombatGameController.instance.BlockHardCoded = true;
                                }
                                else
                                {
                                    CombatGameController.instance.BlockHardCoded = false;
                                }
                                StartCoroutine(CooldownTap());
                            }
                            break;
                        // Testing while the finger moves lets a swipe fire before it lifts.
                        case TouchPhase.Moved:
                            _newPos = new Vector2(touch.position.x, touch.position.y);
                            if (!CombatGameController.instance.MakedHardcodedBlock && touchenabled)
                            {
                                CheckIsSwipe(touch);
                            }
                            break;
                        // Only the end of a touch can turn a short touch into a block.
                        // MakedHardcodedBlock is cleared for the next touch regardless of the
                        // outcome.
                        case TouchPhase.Ended:
                            TimePassed = true;
                            _newPos = new Vector2(touch.position.x, touch.position.y);
                            if (!CombatGameController.instance.MakedHardcodedBlock && touchenabled && CombatGameController.instance.getCanAttack() && !CombatGameController.instance._player.GetComponent<Player>()._isDeath)
                            {
                                Swipe(touch, true);
                            }
                            CombatGameController.instance.MakedHardcodedBlock = false;
                            break;
                        case TouchPhase.Stationary:
                            {
                                _newPos = new Vector2(touch.position.x, touch.position.y);
                                if (!CombatGameController.instance.MakedHardcodedBlock && touchenabled)
                                {
                                    CheckIsSwipe(touch);
                                }
                            }
                            break;
                    }
                }
                // Keyboard fallbacks: Space blocks at the last touch start, and W, A, S and D act
                // as swipes.
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    Block(_oldPos);
                }
                if (Input.GetKeyDown(KeyCode.S) == true)
                {
                    swipeDirection = SwipeDirection.DOWN;
                    ComboSystemAdd();
                }
                if (Input.GetKeyDown(KeyCode.W) == true)
                {
                    swipeDirection = SwipeDirection.UP;
                    ComboSystemAdd();
                }
                if (Input.GetKeyDown(KeyCode.A) == true)
                {
                    swipeDirection = SwipeDirection.LEFT;
                    ComboSystemAdd();
                }
                if (Input.GetKeyDown(KeyCode.D) == true)
                {
                    swipeDirection = SwipeDirection.RIGHT;
                    ComboSystemAdd();
                }
            }
        }
    }

    void CheckIsSwipe(Touch touch)
    { 
        if(TimeToPlay && CombatGameController.instance.getCanAttack() &&
            !CombatGameController.instance._player.GetComponent<Player>()._isDeath)
            Swipe(touch,false);
    }

    IEnumerator CooldownTap()
    {
        MakingCoroutine = true;
        yield return new WaitForSeconds(0.05f);
        CombatGameController.instance.BlockHardCoded= false;
        yield return new WaitForSeconds(timeToWaitCooldownTap);
        MakingCoroutine = false;
        TimePassed = true;
    }
    /// <summary>
    /// Unlike SetTrueEnableTouch, this re-arms only after start-up, with input enabled and outside
    /// the tap cooldown.
    /// </summary>
    public void EnableTouch()
    {
        if(TimeToPlay && EnableInput == true && MakingCoroutine ==false)
        {
            TimePassed = false;
            touchenabled = true;
        }
    }
    public void SetTrueEnableTouch()
    {
        TimePassed = false;
        touchenabled = true;
    }
    public void SetFalseEnableTouch()
    {
        TimePassed = false;
        touchenabled = false;
    }
    public void EnableInputFunction(bool enable)
    {
        EnableInput = enable;
    }
    /// <summary>
    /// The larger travel from the start point wins, horizontal wins ties, and the travel must
    /// exceed its axis threshold. On a 1080 px wide screen, a start of (100, 500) and a current
    /// point of (300, 520) give 200 against 20 with a threshold of 37.8, so the result is RIGHT. If
    /// neither axis passes, only a finished touch becomes a block.
    /// </summary>
    private void Swipe(Touch touch, bool bIsTouchEnded)
    {
        float swipeDistX = (new Vector2(touch.position.x,0) -
                          new Vector2(_oldPos.x,0)).magnitude;

        float swipeDistY = (new Vector2(0, touch.position.y) -
                          new Vector2(0, _oldPos.y)).magnitude;
        float _xAsign;
        _xAsign = Mathf.Sign(touch.position.x - _oldPos.x);
        float _yAsign;
        _yAsign = Mathf.Sign(touch.position.y - _oldPos.y);


        if (swipeDistX >= swipeDistY && swipeDistX > _minSwipeDistX)
        {
            if (_xAsign > 0)
            {
                swipeDirection = SwipeDirection.RIGHT;
            }
            else if(_xAsign < 0)
            {
                swipeDirection = SwipeDirection.LEFT;
            }
            ComboSystemAdd();
            touchenabled = false;
            TimePassed = false;
        }
        else if((swipeDistX < swipeDistY && swipeDistY > _minSwipeDistY))
        {
            if (_yAsign > 0)
            {
                swipeDirection = SwipeDirection.UP;
            }
            else if (_yAsign < 0)
            {
                swipeDirection = SwipeDirection.DOWN;
            }
            ComboSystemAdd();
            touchenabled = false;
            TimePassed = false;
        }
        else if(bIsTouchEnded == true)
        {
            Block(touch.position);
            touchenabled = false;
            TimePassed = false;
        }
    }
    /// <summary>
    /// Outside the Dungeon scene, camera input is never considered. When the dungeon camera takes
    /// input, the tap goes to CheckTap. Otherwise the action ends a Transition, or in battle
    /// blocks, or, when confused, goes through ComboSystemAdd's random choice.
    /// </summary>
    void Block(Vector2 pos)
    {
        bool camera = false;
        if (SceneManager.GetActiveScene().name == "Dungeon")
        {
            camera = DungeonController.instance.camera.getCanInput();
        }

        if (OnboardingController.instance.CheckInputByOnboarding("Block"))
        {
            if (!camera)
            {
                if (CombatGameController.instance.Transition == true)
                {
                    CombatGameController.instance.EndMightyPressence();
                }
                else if (CombatGameController.instance.getIsinBattle() == true)
                {
                    if (CombatGameController.instance._player.GetComponent<Player>()._AS.getConfused() == true)
                    {
                        ComboSystemAdd();
                    }
                    else
                    {
                        CombatGameController.instance.PosAttack = new Vector2(_oldPos.x, _oldPos.y);
                        CombatGameController.instance._player.GetComponent<Character>().StartBlock();
                    }
                }
            }
            else
            {
                DungeonController.instance.CheckTap(pos);
            }
        }
    }

    /// <summary>
    /// Priority order: dungeon camera, then the active combo window, then a normal attack when
    /// neither isInPost nor Transition is set. Onboarding must allow Attack, and a passing Camera
    /// check turns camera routing off.
    /// </summary>
    void ComboSystemAdd()
    {
        bool camera = false;
        if(SceneManager.GetActiveScene().name == "Dungeon")
        {
            camera = DungeonController.instance.camera.getCanInput();
        }
        if (OnboardingController.instance.CheckInputByOnboarding("Camera"))
        {
            camera = false;
        }
        if (OnboardingController.instance.CheckInputByOnboarding("Attack"))
        {
            if (camera)
            {
                // Camera directions are inverted: DOWN selects TOP, LEFT selects RIGHT, and so on.
                switch (swipeDirection)
                {
                    case SwipeDirection.DOWN:
                        DungeonController.instance.camera.SetInput(DungeonCamDirEnum.TOP);
                        break;
                    case SwipeDirection.LEFT:
                        DungeonController.instance.camera.SetInput(DungeonCamDirEnum.RIGHT);
                        break;
                    case SwipeDirection.RIGHT:
                        DungeonController.instance.camera.SetInput(DungeonCamDirEnum.LEFT);
                        break;
                    case SwipeDirection.UP:
                        DungeonController.instance.camera.SetInput(DungeonCamDirEnum.BOTTOM);
                        break;
                    default:
                        break;
                }
            }
            else if (CombatGameController.instance.getIsinBattle() == true)
            {
                if (CombatGameController.instance._player.GetComponent<Player>()._AS.getConfused())
                {
                    // The integer Range excludes 4, so the result is 0 to 3. A 3 blocks and
                    // returns, and LEFT is never picked while confused.
                    int _random = Random.Range(0, 4);
                    _Text.text = _random.ToString();
                    switch (_random)
                    {
                        case 0:
                            swipeDirection = SwipeDirection.RIGHT;
                            break;
                        case 1:
                            swipeDirection = SwipeDirection.UP;
                            break;
                        case 2:
                            swipeDirection = SwipeDirection.DOWN;
                            break;
                        case 3:
                            CombatGameController.instance._player.GetComponent<Character>().StartBlock();
                            return;
                    }
                }
                // While the window is active, swipes become combo steps instead of attacks.
                if (CombatGameController.instance.CSystem.Active == true)
                {
                    if (swipeDirection == SwipeDirection.DOWN)
                    {
                        CombatGameController.instance.CSystem.AddCombo(ComboSystem.SwipeDirection.DOWN);
                    }
                    else
                    if (swipeDirection == SwipeDirection.LEFT)
                    {
                        CombatGameController.instance.CSystem.AddCombo(ComboSystem.SwipeDirection.LEFT);
                    }
                    else
                    if (swipeDirection == SwipeDirection.UP)
                    {
                        CombatGameController.instance.CSystem.AddCombo(ComboSystem.SwipeDirection.UP);
                    }
                    else
                    if (swipeDirection == SwipeDirection.RIGHT)
                    {
                        CombatGameController.instance.CSystem.AddCombo(ComboSystem.SwipeDirection.RIGHT);
                    }
                }
                else
                if (CombatGameController.instance.isInPost == false && CombatGameController.instance.Transition == false)
                {
                    // Attack index: UP is 0, LEFT and RIGHT are 1, DOWN is 2.
                    CombatGameController.instance.AngleAttack = GetAngle();
                    if (swipeDirection == SwipeDirection.DOWN)
                    {
                        CombatGameController.instance._player.GetComponent<Player>().setAttack(2);
                        CombatGameController.instance.Attack();
                    }
                    else
                    if (swipeDirection == SwipeDirection.UP)
                    {
                        CombatGameController.instance._player.GetComponent<Player>().setAttack(0);
                        CombatGameController.instance.Attack();
                    }
                    else
                    if (swipeDirection == SwipeDirection.RIGHT)
                    {
                        CombatGameController.instance._player.GetComponent<Player>().setAttack(1);
                        CombatGameController.instance.Attack();
                    }
                    else
                    if (swipeDirection == SwipeDirection.LEFT)
                    {
                        CombatGameController.instance._player.GetComponent<Player>().setAttack(1);
                        CombatGameController.instance.Attack();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets PosAttack to the midpoint of the swipe and returns the Atan2 angle in radians, offset
    /// by a fixed 2.3.
    /// </summary>
    float GetAngle()
    {
        Vector2 swipe =  _newPos - _oldPos;
        CombatGameController.instance.PosAttack = new Vector2((_newPos.x + _oldPos.x) / 2 , (_newPos.y + _oldPos.y) / 2);
        return Mathf.Atan2(swipe.y, swipe.x) - 2.3f;
    }
}
