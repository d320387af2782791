/*
 * Moves the fortune-god figure along A* paths and shows one of four DragonBones armatures, the one
 * for the direction it faces. MoveDestination asks the Seeker for a path and OnPathComplete stores
 * it. LateUpdate then walks the path waypoint by waypoint and sets reachedEndOfPath, which the
 * walk states poll to know when to switch. Update drives the FSM created in Init, and HallCtrl
 * reads eMammonState to decide whether a tap counts.
 */
using DragonBones;
using Pathfinding;
using UnityEngine;

public class MammonStateCtrl : MonoBehaviour
{
    [System.NonSerialized]
    [HideInInspector]
    public FSM<MammonStateCtrl> fsm;


    //寻路目的
    private Seeker seeker;
   
    /// <summary>
    /// Null until the Seeker returns a path; LateUpdate skips movement while it is null.
    /// </summary>
    public Path path;

    public int currentWaypoint;

    /// <summary>
    /// Set in LateUpdate at the last waypoint and cleared by MoveDestination and StopDestination;
    /// the walk states poll it to finish.
    /// </summary>
    public bool reachedEndOfPath;

    Transform destination;

    // 速度
    private float speed = 0.8f;
    /// <summary>
    /// Distance in world units at which a waypoint counts as reached.
    /// </summary>
    public float nextWaypointDistance = 0.1f;


    public int iPosIndex;
    public Transform tsStartPos;
    public Transform tsEndPos;

    //动画
    private UnityArmatureComponent animFront;
    private UnityArmatureComponent animBack;
    private UnityArmatureComponent animLeft;
    private UnityArmatureComponent animRight;

    private Direction eDirection;
    public MammonState eMammonState;
    /// <summary>
    /// The last clip given to PlayAnimation; SetDirection replays it on the newly shown armature.
    /// </summary>
    string strAnimationName;
    void Awake () 
    {
        seeker = GetComponent<Seeker>();

        animFront = transform.Find("Front").GetComponent<UnityArmatureComponent>();
        animBack = transform.Find("Back").GetComponent<UnityArmatureComponent>();
        animLeft = transform.Find("Left").GetComponent<UnityArmatureComponent>();
        animRight = transform.Find("Right").GetComponent<UnityArmatureComponent>();
    }

    void OnEnable()
    {
        // seeker is assigned in Awake, which runs before OnEnable.
        seeker.pathCallback += OnPathComplete;

    }

    void OnDisable()
    {
        seeker.pathCallback -= OnPathComplete;
    }


    public void Init(float _speed, int _posIndex, Transform start_pos, Transform end_pos)
    {
        speed = _speed;
        iPosIndex = _posIndex;
        tsStartPos = start_pos;
        tsEndPos = end_pos;

        SetDirection(Direction.eFront);

        // Update ignores the FSM until this runs, so the figure does nothing before Init.
        fsm = new FSM<MammonStateCtrl>(this);
        fsm.ChangeState(new MammonIdleState());
    }

    // 移动
    public void MoveDestination(Transform destination)
    {
        this.destination = destination;

        // Reset before the request so a walk state polling reachedEndOfPath cannot finish on the
        // previous trip's flag.
        path = null;
        currentWaypoint = 0;
        reachedEndOfPath = false;

        seeker.CancelCurrentPathRequest(true);
        seeker.StartPath(transform.position, destination.position);
    }

    public void StopDestination()
    {
        path = null;
        currentWaypoint = 0;
        reachedEndOfPath = false;
    }

    //寻路时需要
    private void OnPathComplete(Path newPath)
    {
        // A failed path is dropped: path stays null, the figure does not move and reachedEndOfPath
        // stays false.
        if (!newPath.error)
        {
            path = newPath;

            currentWaypoint = 0;
        }
    }

    void Update () 
    {
        if (fsm != null)
        {
            fsm.Update();
        }
	}

    //寻路时需要
    void LateUpdate()
    {

        if (path == null)
        {
            return;
        }

        float dist = Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]);
        if (dist <= nextWaypointDistance)
        {
            // At the last waypoint the flag is set and the frame returns without moving.
            if (currentWaypoint + 1 < path.vectorPath.Count)
            {
                currentWaypoint++;
               
            }
            else
            {

                reachedEndOfPath = true;
                return;
            }
        }

        // Scales only when the end was already reached and the figure is farther than
        // nextWaypointDistance from the last point: dist 0.4 gives sqrt(4) = 2. Otherwise the
        // factor is 1.
        float speedFactor = reachedEndOfPath ? Mathf.Sqrt(dist / nextWaypointDistance) : 1f;

        Vector3 dir = (path.vectorPath[currentWaypoint] - this.transform.position).normalized;
        MoveToDir(dir, speedFactor);
    }

    /// <summary>
    /// 设置方向
    /// </summary>
    private void SetDirToXY(int direction_x, int direction_y)
    {
        // Horizontal movement wins; y is used only when x rounded to 0, and if both are 0 the
        // facing is kept.
        if (direction_x > 0)
        {
            SetDirection(Direction.eRight);
        }
        else if (direction_x < 0)
        {
            SetDirection(Direction.eLeft);
        }
        else if (direction_y > 0)
        {
            SetDirection(Direction.eBack);
        }
        else if (direction_y < 0)
        {
            SetDirection(Direction.eFront);
        }
    }

    // 往目的地走
    private void MoveToDir(Vector3 dir, float speedFactor)
    {
        Vector3 v = dir * speed * speedFactor;

        // Convert.ToInt32 rounds to nearest. Direction (0.6, -0.8) at speed 0.8 gives (0.48,
        // -0.64), which rounds to (0, -1), so the figure faces front.
        int direction_x = System.Convert.ToInt32(v.x);
        int direction_y = System.Convert.ToInt32(v.y);

        SetDirToXY(direction_x, direction_y);

        transform.position = transform.position + v * Time.deltaTime;
    }

   
    public void Hide()
    {
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }

    void OnDestroy()
    {
    }


    public void SetDirection(Direction _eDirection)
    {
        // The same direction returns early, so the running clip is not restarted every frame.
        if (_eDirection == eDirection) return;


        eDirection = _eDirection;

        UIHelper.SetActive(false, animFront);
        UIHelper.SetActive(false, animBack);
        UIHelper.SetActive(false, animLeft);
        UIHelper.SetActive(false, animRight);

        if (_eDirection == Direction.eFront)
        {
            UIHelper.SetActive(true, animFront);
        }
        else if (_eDirection == Direction.eBack)
        {
            UIHelper.SetActive(true, animBack);
        }
        else if (_eDirection == Direction.eLeft)
        {
            UIHelper.SetActive(true, animLeft);
        }
        else if (_eDirection == Direction.eRight)
        {
            UIHelper.SetActive(true, animRight);
        }

        PlayAnimation(strAnimationName);
    }

    // 播放座椅角色动画
    public void PlayAnimation(string animation_name )
    {
        // Null or empty names are ignored and leave the remembered clip unchanged.
        if (animation_name == null || animation_name == "") return;

        strAnimationName = animation_name;
        if (eDirection == Direction.eFront)
        {
            animFront.animation.Play(animation_name, -1);
        }
        else if (eDirection == Direction.eBack)
        {
            animBack.animation.Play(animation_name, -1);
        }
        else if (eDirection == Direction.eLeft)
        {
            animLeft.animation.Play(animation_name, -1);
        }
        else if (eDirection == Direction.eRight)
        {
            animRight.animation.Play(animation_name, -1);
        }
    }

}
