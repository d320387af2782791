/*
 * Drives one waiter. Init builds a state machine that Update ticks each frame, while LateUpdate
 * walks the character along the A* route that MoveDestination requests from the Seeker and
 * OnPathComplete stores. States poll reachedEndOfPath to learn when a walk has ended.
 * PlayAnimation and SetDirection keep one of four DragonBones views visible and playing the
 * current clip, and the facing follows the rounded movement vector each frame. When the front view
 * finishes a loop of the serving clip, the handler sends the waiter back toward its start point
 * and tells the guest at iVisitorIndex to eat.
 */
using DragonBones;
using Pathfinding;
using System;
using UnityEngine;
public class StaffStateCtrl : MonoBehaviour
{
    /// <summary>
    /// Created in Init; Update skips ticking while it is still null.
    /// </summary>
    [NonSerialized]
    [HideInInspector]
    public FSM<StaffStateCtrl> fsm;

    private Seeker seeker;
    /// <summary>
    /// Units per second once MoveToDir multiplies it by Time.deltaTime; Init overwrites this
    /// default.
    /// </summary>
    private float speed = 0.8f; // 前進速度
    /// <summary>
    /// Null until the Seeker delivers a route; LateUpdate does nothing while it is null.
    /// </summary>
    public Path path;

    /// <summary>
    /// Distance in world units within which a waypoint counts as reached.
    /// </summary>
    public float nextWaypointDistance = 0.1f;
    public int currentWaypoint;
    /// <summary>
    /// Set by LateUpdate when the final waypoint is within nextWaypointDistance and cleared by
    /// every new move request; states poll it to end a walk.
    /// </summary>
    public bool reachedEndOfPath;

    private Transform destination;

    /// <summary>
    /// Copied from the accepted order in StaffWalkMenuState, with -1 meaning none yet; iMenuIndex
    /// later selects the dish's table, and iVisitorIndex goes out with the eat notification.
    /// </summary>
    public int iMenuIndex = -1;
    public int iVisitorIndex = -1;
    public int iMenuId = -1;

    /// <summary>
    /// Position slot of this waiter, as StaffCtrl.iPosIndex.
    /// </summary>
    public int iPosIndex;
    /// <summary>
    /// Point the waiter walks back to after serving.
    /// </summary>
    public Transform tsStartPos;

    public int iStaffId = -1;
    DragonBones.UnityArmatureComponent animFront;
    DragonBones.UnityArmatureComponent animBack;
    DragonBones.UnityArmatureComponent animLeft;
    DragonBones.UnityArmatureComponent animRight;
    DragonBones.UnityArmatureComponent animSitLeft;
    DragonBones.UnityArmatureComponent animSitRight;
    Direction eDirection;
    string strAnimationName;

    /// <summary>
    /// Needs a Seeker and children named Front, Back, Left and Right that carry armature
    /// components; if one is missing, Find returns null and the chained GetComponent throws.
    /// </summary>
    void Awake()
    {
        seeker = GetComponent<Seeker>();

        animFront = transform.Find("Front").GetComponent<UnityArmatureComponent>();
        animBack = transform.Find("Back").GetComponent<UnityArmatureComponent>();
        animLeft = transform.Find("Left").GetComponent<UnityArmatureComponent>();
        animRight = transform.Find("Right").GetComponent<UnityArmatureComponent>();

        // Only the front view gets this listener, so the serving check in animationEventHandler
        // fires only while the waiter faces front.
        animFront.AddEventListener("loopComplete", animationEventHandler);   // 动画完成
    }

    /// <summary>
    /// Path results reach OnPathComplete only while the object is enabled; the deactivation in Hide
    /// runs OnDisable and removes the handler.
    /// </summary>
    private void OnEnable()
    {
        seeker.pathCallback += OnPathComplete;
    }

    private void OnDisable()
    {
        seeker.pathCallback -= OnPathComplete;
    }
    /// <summary>
    /// 准备
    /// </summary>
    public void Init(float _speed, int _posIndex,Transform start_pos,int staff_id)
    {
        speed = _speed;
        this.iPosIndex = _posIndex;
        this.tsStartPos = start_pos;
        this.iStaffId = staff_id;
        SetDirection(Direction.eFront); // 向下
        // The machine is built last, so Update only starts ticking states after speed, slot and
        // start point are in place.
        fsm = new FSM<StaffStateCtrl>(this);
        fsm.ChangeState(new StaffIdleState()); // 从空闲开始
    }

    /// <summary>
    /// Starts an asynchronous route request from the current position. path is cleared and the
    /// Seeker's pending request is cancelled, so the waiter holds still until OnPathComplete stores
    /// the new route.
    /// </summary>
    public void MoveDestination(Transform destination)
    {
        this.destination = destination;
        path = null;
        this.currentWaypoint = 0;
        reachedEndOfPath = false;
        seeker.CancelCurrentPathRequest(true);
        seeker.StartPath(transform.position, destination.position);
    }

    public void MoveQueueWalk(Transform destination)
    {
        reachedEndOfPath = false;
        this.destination = destination;
    }

    /// <summary>
    /// Drops the route so LateUpdate stops moving the waiter; reachedEndOfPath is cleared too, so
    /// states waiting for arrival keep waiting.
    /// </summary>
    public void StopDestination()
    {
        path = null;
        this.currentWaypoint = 0;
        reachedEndOfPath = false;
    }

    /// <summary>
    /// An errored result is ignored, which leaves path null, the waiter in place and
    /// reachedEndOfPath false.
    /// </summary>
    void OnPathComplete(Path newPath)
    {
        if (!newPath.error)
        {
            path = newPath;
            currentWaypoint = 0;
        }
    }

    void Update()
    {
        if (fsm != null)
        {
            fsm.Update();
        }
    }

    /// <summary>
    /// Runs after the states have updated. Example with nextWaypointDistance 0.1: a waypoint 0.08
    /// away counts as reached and the next one becomes the target; at the last waypoint
    /// reachedEndOfPath is set and no step is taken.
    /// </summary>
    void LateUpdate()
    {
        if (path == null)
        {
            return;
        }
        // Depth by height: y 1.25 gives order -125 and y -2 gives 200, so a character lower on
        // screen draws in front.
        transform.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = Convert.ToInt32(transform.position.y * -100);
        float disWaypoint = Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]);
        if (disWaypoint <= nextWaypointDistance)
        {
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
        // Easing factor: 0.05 units from the target gives sqrt(0.05 / 0.1), about 0.71 of full
        // speed; it is 1 whenever reachedEndOfPath is false.
        float speedFactor = reachedEndOfPath ? Mathf.Sqrt(disWaypoint / nextWaypointDistance) : 1f;
        Vector3 direction = (path.vectorPath[currentWaypoint] - transform.position).normalized; // 向量归一化
        MoveToDir(direction, speedFactor);
    }
    /// <summary>
    /// Horizontal movement wins over vertical; when both inputs are 0 the current facing is kept.
    /// </summary>
    void SetDirToXY(int direction_x, int direction_y)
    {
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
    /// <summary>
    /// Facing comes from rounding the per-second velocity to whole numbers. Example: speed 0.8 and
    /// direction (0.6, 0.8) give (0.48, 0.64), which rounds to (0, 1), so the waiter faces back; a
    /// component must exceed 0.5 to count.
    /// </summary>
    void MoveToDir(Vector3 dir, float speedFactor)
    {
        Vector3 delPos = dir * speed * speedFactor; // 每帧移动的向量
        int direction_x = Convert.ToInt32(delPos.x);
        int direction_y = Convert.ToInt32(delPos.y);
        SetDirToXY(direction_x, direction_y);
        transform.position += delPos * Time.deltaTime; // 坐标直接叠加
    }
    /// <summary>
    /// Deactivating first runs OnDisable and unhooks the path callback before Destroy removes the
    /// object at the end of the frame.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
    void OnDestroy()
    {
    }

    /// <summary>
    /// Reaches the table through the hall singleton, so HallCtrl must exist when this is called.
    /// </summary>
    public TableCtrl GetNextTable(int table_index)
    {
        Debug.Log("GetNextTable:"+table_index);
        return SingletonForMono<HallCtrl>.Instance.tableManage.GetTable(table_index);
    }

    public MenuCtrl GetNextMenu()
    {
        return SingletonForMono<HallCtrl>.Instance.staffManage.GetMenuCtrl();
    }

    public MenuCtrl GetMenuForIndex(int index)
    {
        // Indexes MenuCtrls directly, so index must be in range.
        return SingletonForMono<HallCtrl>.Instance.menuManage.MenuCtrls[index];
    }

    /// <summary>
    /// The StaffCtrl on this waiter's own object; StaffCtrlList holds only owned waiters, so its
    /// order need not follow the position slots.
    /// </summary>
    public StaffCtrl GetStaffCtrl()
    {
        return transform.GetComponent<StaffCtrl>();
    }

    /// <summary>
    /// 设置人的方向
    /// </summary>
    /// <param name="_eDirection"></param>
    public void SetDirection(Direction _eDirection)
    {
        // Does nothing when the facing is unchanged, so per-frame calls from MoveToDir do not
        // restart the clip. Otherwise it hides all four views, shows the matching one and replays
        // the last clip on it; any other Direction value leaves every view hidden.
        if(_eDirection!= eDirection)
        {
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
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="animation_name"></param>
    public void PlayAnimation(string animation_name)
    {
        // Null or empty names are ignored and leave strAnimationName, which SetDirection replays
        // on a view switch, untouched.
        if (animation_name == null || animation_name == "")
        {
            return;
        }
        strAnimationName = animation_name;
        if(eDirection== Direction.eFront)
        {
            // Reset clears the active view's current animation state before Play starts the clip;
            // -1 leaves the play count to the animation data.
            animFront.animation.Reset();
            animFront.animation.Play(animation_name, -1);
        }
        else if(eDirection == Direction.eBack)
        {
            animBack.animation.Reset();
            animBack.animation.Play(animation_name, -1);
        }
        else if (eDirection == Direction.eLeft)
        {
            animLeft.animation.Reset();
            animLeft.animation.Play(animation_name, -1);
        }
        else if (eDirection == Direction.eRight)
        {
            animRight.animation.Reset();
            animRight.animation.Play(animation_name, -1);
        }
    }
    /// <summary>
    /// Reacts only to the end of a loop of the serving clip: the waiter heads back to its start
    /// point, and the guest recorded in iVisitorIndex is told to eat.
    /// </summary>
    void animationEventHandler(string type, EventObject eventObject)
    {
        if (eventObject.animationState.name == "duanpanzi_shangcai")    // 上菜
        {
            Debug.Log("动画完成：" + eventObject.animationState.name);
            fsm.ChangeState(new StaffTableToStartState());
            Singleton<ExNotify>.Instance.SendNotification(CLIENT_NOTIFI_ID.VISITOR_EAT_FOOD, iVisitorIndex);
        }
    }

}
