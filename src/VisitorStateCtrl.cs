/*
 * Drives one guest. Init builds a state machine that Update ticks, and LateUpdate moves the guest
 * in a mode chosen by eVisitorWalkState. In ePath the guest follows the A* route that
 * MoveDestination requests and OnPathComplete stores, and in eQueue it heads straight for the
 * transform set by MoveQueueWalk. Both moving modes set reachedEndOfPath on arrival, which the
 * states poll. SetDirection and PlayAnimation keep one of six DragonBones views visible, two of
 * them seated, and replay the current clip whenever the view changes.
 */
using DragonBones;
using Pathfinding;
using System;
using UnityEngine;
public class VisitorStateCtrl : MonoBehaviour
{
    /// <summary>
    /// Null until Init runs; Update does not tick it before then.
    /// </summary>
    [NonSerialized]
    [HideInInspector]
    public FSM<VisitorStateCtrl> fsm;

    private Seeker seeker;
    private float speed = 0.8f; // 前進速度
    /// <summary>
    /// Used only in ePath mode; null until a route arrives.
    /// </summary>
    public Path path;

    public float nextWaypointDistance = 0.1f;
    public int currentWaypoint;
    /// <summary>
    /// Set by LateUpdate on arrival in ePath or eQueue mode; cleared by MoveDestination,
    /// MoveQueueWalk and StopDestination.
    /// </summary>
    public bool reachedEndOfPath;

    /// <summary>
    /// Target of straight-line queue moves; MoveDestination stores it as well, but ePath movement
    /// follows path instead.
    /// </summary>
    private Transform destination;

    /// <summary>
    /// Slot in visitorManage.VisitorCtrlList that GetVisitorCtrl reads; it is also sent with the
    /// order call.
    /// </summary>
    public int iPosIndex;

    DragonBones.UnityArmatureComponent animFront;
    DragonBones.UnityArmatureComponent animBack;
    DragonBones.UnityArmatureComponent animLeft;
    DragonBones.UnityArmatureComponent animRight;
    DragonBones.UnityArmatureComponent animSitLeft;
    DragonBones.UnityArmatureComponent animSitRight;
    Direction eDirection;
    /// <summary>
    /// Queue stand points; index 0 is where a guest may claim a stool.
    /// </summary>
    public Arrow[] QueuePosArr;
    string strAnimationName;
    /// <summary>
    /// 队列结束位置
    /// </summary>
    public int iQueueEndIndex = -1;
    /// <summary>
    /// -1 means not yet placed in the queue; VisitorQueueIdleState turns it into
    /// QueuePosArr.Length.
    /// </summary>
    public int iQueueCurIndex = -1;
    /// <summary>
    /// Defaults to ePath, but the first state that Init enters switches it to eQueue.
    /// </summary>
    public VisitorWalkState eVisitorWalkState = VisitorWalkState.ePath;

    /// <summary>
    /// Needs a Seeker and six child views named Front, Back, Left, Right, SitLeft and SitRight; if
    /// one is missing, Find returns null and GetComponent throws.
    /// </summary>
    void Awake()
    {
        seeker = GetComponent<Seeker>();
        animFront = transform.Find("Front").GetComponent<UnityArmatureComponent>();
        animBack = transform.Find("Back").GetComponent<UnityArmatureComponent>();
        animLeft = transform.Find("Left").GetComponent<UnityArmatureComponent>();
        animRight = transform.Find("Right").GetComponent<UnityArmatureComponent>();
        animSitLeft = transform.Find("SitLeft").GetComponent<UnityArmatureComponent>();
        animSitRight = transform.Find("SitRight").GetComponent<UnityArmatureComponent>();
    }

    /// <summary>
    /// Route results arrive in OnPathComplete only while the object is enabled; the deactivation in
    /// Hide unhooks the handler.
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
    public void Init(float _speed, int _posIndex,Arrow[] _QueuePosArr)
    {
        speed = _speed;
        this.iPosIndex = _posIndex;
        // Assigned before the machine starts, because the first state reads its length.
        QueuePosArr = _QueuePosArr;
        SetDirection(Direction.eRight);
        fsm = new FSM<VisitorStateCtrl>(this);
        // The first state is entered while iQueueCurIndex is still -1, so a new guest starts past
        // the last queue slot.
        fsm.ChangeState(new VisitorQueueIdleState()); // 从空闲开始
    }

    /// <summary>
    /// Requests an A* route from the current position. path is cleared and any pending request is
    /// cancelled, so the guest holds still until OnPathComplete stores the new route; the route
    /// moves the guest only in ePath mode.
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

    /// <summary>
    /// Sets a straight-line target without pathfinding; the guest moves toward it only in eQueue
    /// mode.
    /// </summary>
    public void MoveQueueWalk(Transform destination)
    {
        reachedEndOfPath = false;
        this.destination = destination;
    }

    /// <summary>
    /// Clears the route and the arrival flag; in ePath mode the guest then stands still.
    /// </summary>
    public void StopDestination()
    {
        path = null;
        this.currentWaypoint = 0;
        reachedEndOfPath = false;
    }

    /// <summary>
    /// Errored results are dropped, which leaves path null and the guest in place.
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
    /// Runs after the states have updated, so a queue target set during Update is acted on in the
    /// same frame.
    /// </summary>
    void LateUpdate()
    {
        if (eVisitorWalkState == VisitorWalkState.ePath)
        {
            if (path == null)
            {
                return;
            }
            // Example with nextWaypointDistance 0.1: a waypoint 0.07 away is passed and the next
            // one becomes the target; at the last waypoint reachedEndOfPath is set and no step is
            // taken.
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
            // The factor is sqrt(distance / 0.1), so 0.04 away gives about 0.63 of full speed; it
            // is 1 while the guest is still en route.
            float speedFactor = reachedEndOfPath ? Mathf.Sqrt(disWaypoint / nextWaypointDistance) : 1f;
            Vector3 direction = (path.vectorPath[currentWaypoint] - transform.position).normalized; // 向量归一化
            MoveToDir(direction, speedFactor);
        }
        else if (eVisitorWalkState == VisitorWalkState.eQueue)
        {
            // Straight-line mode has no waypoints, only the distance to destination.
            if (destination == null)
            {
                return;
            }
            float disWaypoint = Vector3.Distance(transform.position, destination.position);
            // Coming within nextWaypointDistance (0.1 by default) counts as arrival; the guest
            // stops there without snapping onto the slot.
            if (disWaypoint <= nextWaypointDistance)
            {
                reachedEndOfPath = true;
                return;
            }
            float speedFactor = reachedEndOfPath ? Mathf.Sqrt(disWaypoint / nextWaypointDistance) : 1f;
            Vector3 delPos = (destination.position - transform.position).normalized * speed * speedFactor; // 每帧移动的向量
            // Facing uses the same rounding as MoveToDir, so a velocity component must exceed 0.5
            // to turn the guest.
            int direction_x = Convert.ToInt32(delPos.x);
            int direction_y = Convert.ToInt32(delPos.y);
            SetDirToXY(direction_x, direction_y);
            transform.position += delPos * Time.deltaTime; // 坐标直接叠加
        }
    }

    /// <summary>
    /// Horizontal movement takes priority; zero on both axes keeps the current facing.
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
    /// Example: speed 0.8 and direction (-0.8, 0.6) give (-0.64, 0.48), which rounds to (-1, 0), so
    /// the guest faces left.
    /// </summary>
    void MoveToDir(Vector3 dir, float speedFactor)
    {
        Vector3 delPos = dir * speed * speedFactor; // 每帧移动的向量
        int direction_x = Convert.ToInt32(delPos.x);
        int direction_y = Convert.ToInt32(delPos.y);
        SetDirToXY(direction_x, direction_y);
        // Position moves by speed times speedFactor units per second.
        transform.position += delPos * Time.deltaTime; // 坐标直接叠加
    }

    /// <summary>
    /// Deactivating first runs OnDisable, so the path callback is removed before the object is
    /// destroyed.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
    void OnDestroy()
    {
    }

    public TableCtrl GetNextTable(int table_index)
    {
        return SingletonForMono<HallCtrl>.Instance.tableManage.GetTable(table_index);
    }

    /// <summary>
    /// Indexes VisitorCtrlList directly with iPosIndex, so that slot must be in range.
    /// </summary>
    public VisitorCtrl GetVisitorCtrl()
    {
        return SingletonForMono<HallCtrl>.Instance.visitorManage.VisitorCtrlList[iPosIndex];
    }

    /// <summary>
    /// 设置人的方向
    /// </summary>
    /// <param name="_eDirection"></param>
    public void SetDirection(Direction _eDirection)
    {
        // Skipped when the facing is unchanged, so per-frame calls from movement do not restart
        // clips. Otherwise it hides all six views, shows the matching one and replays
        // strAnimationName on it.
        if (_eDirection != eDirection)
        {
            eDirection = _eDirection;
            UIHelper.SetActive(false, animFront);
            UIHelper.SetActive(false, animBack);
            UIHelper.SetActive(false, animLeft);
            UIHelper.SetActive(false, animRight);
            UIHelper.SetActive(false, animSitLeft);
            UIHelper.SetActive(false, animSitRight);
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
            else if (_eDirection == Direction.eSitLeft)
            {
                UIHelper.SetActive(true, animSitLeft);
            }
            else if (_eDirection == Direction.eSitRight)
            {
                UIHelper.SetActive(true, animSitRight);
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
        // Null or empty names are ignored and do not overwrite the remembered clip.
        if (animation_name == null || animation_name == "")
        {
            return;
        }
        strAnimationName = animation_name;
        // Plays on the view that matches the current facing; -1 leaves the play count to the
        // animation data.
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
        else if (eDirection == Direction.eSitLeft)
        {
            animSitLeft.animation.Play(animation_name, -1);
        }
        else if (eDirection == Direction.eSitRight)
        {
            animSitRight.animation.Play(animation_name, -1);
        }
    }

}
