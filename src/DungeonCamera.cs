/*
 * Moves between dungeon rooms by sliding every room, not the camera. GoToNextRoom looks up the
 * neighbour in the requested direction, notifies the controller's DCC, updates the current room id
 * and stores the offset between the old and new room. MoveAllObjects then switches to MOVING, and
 * FixedUpdate calls CheckMovements, which shifts all rooms by a fifth of that offset per tick
 * until the new room sits where the old one was. Arrow keys or SetInput(direction) start a move,
 * gated by the CanInput and CanSpam flags and a one-second cooldown.
 */
using UnityEngine;

public class DungeonCamera : MonoBehaviour
{
    public DungeonCamStateEnum currentState;
    /// <summary>
    /// Step added to currentAlpha on each Move call; at 0.05 the interpolation reaches 1 after
    /// roughly 20 calls.
    /// </summary>
    float speed = 0.05f;
    Vector3 nextRoomPos;
    Vector3 oldPosition;
    float currentAlpha;
    /// <summary>
    /// Total x/y offset applied to the rooms during one transition, set by MoveAllObjects and split
    /// into five equal steps by CheckMovements.
    /// </summary>
    float Xtotal;
    float YTotal;
    /// <summary>
    /// Number of fifth-steps already applied in the current transition; reset to 0 when the
    /// transition stops.
    /// </summary>
    int contador = 0;

    /// <summary>
    /// A move starts only when both CanInput and CanSpam are true. CanSpam is restored by
    /// cooldownSpam one second later, while CanInput is restored only by SetInput() or
    /// CooldownInput.
    /// </summary>
    bool CanInput = true;

    public bool CanSpam = true;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        switch (currentState)
        {
            case DungeonCamStateEnum.STOP:
                break;
            case DungeonCamStateEnum.MOVING:
                break;
            default:
                break;
        }

    }

    private void FixedUpdate()
    {
        switch (currentState)
        {
            case DungeonCamStateEnum.STOP:

                break;
            // Room sliding runs in FixedUpdate, so the five steps of CheckMovements take five
            // fixed ticks regardless of frame rate.
            case DungeonCamStateEnum.MOVING:
                CheckMovements();
                break;
            default:
                break;
        }
    }

    void Move()
    {
        // Linear interpolation from oldPosition to nextRoomPos; for example with old (0,0,z), next
        // (10,0,z) and currentAlpha 0.5 the camera is placed at (5,0,z).
        Vector3 result = oldPosition + currentAlpha * (nextRoomPos - oldPosition);
        transform.position = new Vector3(result.x, result.y, result.z);
        currentAlpha += speed;
        // Once alpha reaches 1 the position is snapped to the exact target, so drift from repeated
        // float additions cannot leave it short, and alpha is reset for the next move.
        if (currentAlpha >= 1f)
        {
            transform.position = nextRoomPos;
            currentState = DungeonCamStateEnum.STOP;
            currentAlpha = 0;
        }
    }

    void CheckMovements()
    {
        // Five calls apply the offset and the sixth call only stops. Example: Xtotal -10 gives
        // five shifts of -2, moving the new room's x from 10 to 0.
        if (contador == 5)
        {
            currentState = DungeonCamStateEnum.STOP;
            contador = 0;
        }
        else
        {
            float dividedX = Xtotal / 5;
            float dividedY = YTotal / 5;
            MovingObjects(dividedX, dividedY);
            contador++;
        }
    }

    void MoveAllObjects(float x, float y)
    {
        // Storing the totals and setting MOVING is all that starts the transition; the actual
        // shifting happens on later FixedUpdate ticks.
        Xtotal = x;
        YTotal = y;
        currentState = DungeonCamStateEnum.MOVING;
    }

    void MovingObjects(float x, float y)
    {
        for (int i = 0; i < DungeonController.instance.currentDungeon.roomList.Length; i++)
        {
            // Only x and y of each room's localPosition change; z is kept.
            DungeonController.instance.currentDungeon.roomList[i].transform.localPosition = new Vector3(DungeonController.instance.currentDungeon.roomList[i].transform.localPosition.x + x, DungeonController.instance.currentDungeon.roomList[i].transform.localPosition.y + y, DungeonController.instance.currentDungeon.roomList[i].transform.localPosition.z);

        }
    }

    public void Init()
    {
        int currentId = DungeonController.instance.currentDungeon.currentRoomId;
        // Centres the camera on the current room's world x and y while keeping its own z, so depth
        // does not change.
        Vector3 nextposition = DungeonController.instance.currentDungeon.roomList[currentId].transform.position;
        this.transform.position = new Vector3(nextposition.x, nextposition.y, transform.position.z);

    }

    void GoToNextRoom(DungeonCamDirEnum dir)
    {
        // Adjacency entries are ordered left, top, right, bottom; a value of -1 means there is no
        // room in that direction.
        int[] roomAdjecents = DungeonController.instance.GetAdjecentsIdRooms(DungeonController.instance.currentDungeon.currentRoomId);

        switch (dir)
        {
            case DungeonCamDirEnum.LEFT:
                // NextRoom receives the still-unchanged currentRoomId as the previous room, and
                // oldPosition is read before currentRoomId is overwritten; reordering these steps
                // would pass or store the new room instead. The new room's id is then used as an
                // index into roomList.
                if (roomAdjecents[0] > -1)
                {
                    //Call To NextRoom (bueno, es el DCC :) )
                    DungeonController.instance.DCC.NextRoom(DungeonController.instance.currentDungeon.roomList[roomAdjecents[0]].Assets, DungeonController.instance.currentDungeon.currentRoomId, DungeonController.instance.currentDungeon.roomList[roomAdjecents[0]].id, DungeonController.instance.currentDungeon.roomList[roomAdjecents[0]].Clean, DungeonCamDirEnum.LEFT);
                    //Guardamos posici? anterior
                    oldPosition = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    //Cambiamos el currentId
                    DungeonController.instance.currentDungeon.currentRoomId = DungeonController.instance.currentDungeon.roomList[roomAdjecents[0]].id;
                    //Asignamos la posici? a la que irs
                    nextRoomPos = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    // The target keeps the camera's own z instead of the room's z.
                    nextRoomPos = new Vector3(nextRoomPos.x, nextRoomPos.y, transform.localPosition.z);
                    //Movemos las salas hacia la posicion de la nueva sala
                    float diffX = oldPosition.x - nextRoomPos.x;
                    // The offset is old minus new, so moving all rooms by it brings the new room
                    // to the old room's local position; for example old x 0 and new x -10 give
                    // +10.
                    float diffY = oldPosition.y - nextRoomPos.y;
                    MoveAllObjects(diffX, diffY);
                    OnboardingController.instance.CheckSwipeNavigation();
                    // NavigationsBools indices do not follow the adjacency order: LEFT sets 1, TOP
                    // 3, RIGHT 0, BOTTOM 2.
                    if(OnboardingController.instance.BGW)
                    OnboardingController.instance.NavigationsBools[1] = true;
                }


                break;
            case DungeonCamDirEnum.TOP:
                if (roomAdjecents[1] > -1)
                {
                    //Call To NextRoom (bueno, es el DCC :) )
                    DungeonController.instance.DCC.NextRoom(DungeonController.instance.currentDungeon.roomList[roomAdjecents[1]].Assets, DungeonController.instance.currentDungeon.currentRoomId, DungeonController.instance.currentDungeon.roomList[roomAdjecents[1]].id, DungeonController.instance.currentDungeon.roomList[roomAdjecents[1]].Clean, DungeonCamDirEnum.TOP);
                    //Guardamos posici? anterior
                    oldPosition = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    //Cambiamos el currentId
                    DungeonController.instance.currentDungeon.currentRoomId = DungeonController.instance.currentDungeon.roomList[roomAdjecents[1]].id;
                    //Asignamos la posici? a la que irs
                    nextRoomPos = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    nextRoomPos = new Vector3(nextRoomPos.x, nextRoomPos.y, transform.localPosition.z);
                    //Movemos las salas hacia la posicion de la nueva sala
                    float diffX = oldPosition.x - nextRoomPos.x;
                    float diffY = oldPosition.y - nextRoomPos.y;
                    MoveAllObjects(diffX, diffY);
                    OnboardingController.instance.CheckSwipeNavigation();
                    if (OnboardingController.instance.BGW)
                        OnboardingController.instance.NavigationsBools[3] = true;
                }
                break;
            case DungeonCamDirEnum.RIGHT:
                if (roomAdjecents[2] > -1)
                {
                    //Call To NextRoom (bueno, es el DCC :) )
                    DungeonController.instance.DCC.NextRoom(DungeonController.instance.currentDungeon.roomList[roomAdjecents[2]].Assets, DungeonController.instance.currentDungeon.currentRoomId, DungeonController.instance.currentDungeon.roomList[roomAdjecents[2]].id, DungeonController.instance.currentDungeon.roomList[roomAdjecents[2]].Clean, DungeonCamDirEnum.RIGHT);
                    //Guardamos posici? anterior
                    oldPosition = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    //Cambiamos el currentId
                    DungeonController.instance.currentDungeon.currentRoomId = DungeonController.instance.currentDungeon.roomList[roomAdjecents[2]].id;
                    //Asignamos la posici? a la que irs
                    nextRoomPos = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    nextRoomPos = new Vector3(nextRoomPos.x, nextRoomPos.y, transform.localPosition.z);
                    //Movemos las salas hacia la posicion de la nueva sala
                    float diffX = oldPosition.x - nextRoomPos.x;
                    float diffY = oldPosition.y - nextRoomPos.y;
                    MoveAllObjects(diffX, diffY);
                    OnboardingController.instance.CheckSwipeNavigation();
                    if (OnboardingController.instance.BGW)
                        OnboardingController.instance.NavigationsBools[0] = true;
                }
                break;
            case DungeonCamDirEnum.BOTTOM:
                if (roomAdjecents[3] > -1)
                {
                    //Call To NextRoom (bueno, es el DCC :) )
                    DungeonController.instance.DCC.NextRoom(DungeonController.instance.currentDungeon.roomList[roomAdjecents[3]].Assets, DungeonController.instance.currentDungeon.currentRoomId, DungeonController.instance.currentDungeon.roomList[roomAdjecents[3]].id, DungeonController.instance.currentDungeon.roomList[roomAdjecents[3]].Clean, DungeonCamDirEnum.BOTTOM);
                    //Guardamos posici? anterior
                    oldPosition = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    //Cambiamos el currentId
                    DungeonController.instance.currentDungeon.currentRoomId = DungeonController.instance.currentDungeon.roomList[roomAdjecents[3]].id;
                    //Asignamos la posici? a la que irs
                    nextRoomPos = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    nextRoomPos = new Vector3(nextRoomPos.x, nextRoomPos.y, transform.localPosition.z);
                    //Movemos las salas hacia la posicion de la nueva sala
                    float diffX = oldPosition.x - nextRoomPos.x;
                    float diffY = oldPosition.y - nextRoomPos.y;
                    MoveAllObjects(diffX, diffY);
                    OnboardingController.instance.CheckSwipeNavigation();
                    if (OnboardingController.instance.BGW)
                        OnboardingController.instance.NavigationsBools[2] = true;
                }
                break;
        }
        // Runs after every call, including when no neighbour exists in the requested direction.
        DungeonController.instance.ChangeNextSprites();
    }

    public void SetInput()
    {
        CanInput = true;
    }
    public void DeactiveInput()
    {
        CanInput = false;
    }

    void Inputs()
    {

        // Arrow keys are checked in the order left, up, right, down, so only one direction is
        // taken per call.
        if (CanInput && CanSpam)
        {
            //Izquierda
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                GoToNextRoom(DungeonCamDirEnum.LEFT);

            }
            //Arriba
            else if (Input.GetKey(KeyCode.UpArrow))
            {
                GoToNextRoom(DungeonCamDirEnum.TOP);

            }
            //Derecha
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                GoToNextRoom(DungeonCamDirEnum.RIGHT);

            }
            //Abajo
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                GoToNextRoom(DungeonCamDirEnum.BOTTOM);

            }
            // Both flags are cleared and the cooldown is scheduled whenever the flags allowed
            // input, even if no arrow key was held.
            CanInput = false;
            CanSpam = false;
            // Invoke looks the method up by this name string, so renaming cooldownSpam without
            // updating it would stop CanSpam from being restored.
            Invoke("cooldownSpam", 1f);
        }
    }
    void cooldownSpam()
    {
        CanSpam = true;
    }

    public void SetInput(DungeonCamDirEnum Direction)
    {
        if (CanInput && CanSpam)
        {
            // Unlike Inputs, this path clears only CanSpam, so CanInput stays true and another
            // direction can be requested once the one-second cooldown ends.
            CanSpam = false;
            Invoke("cooldownSpam", 1f);
            GoToNextRoom(Direction);
        }
    }

    public bool getCanInput()
    {
        return CanInput;
    }
    void CooldownInput()
    {
        CanInput = true;
    }
}
