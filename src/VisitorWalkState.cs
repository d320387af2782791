/*
 * How VisitorStateCtrl moves a guest in LateUpdate: ePath follows the A* route, eQueue heads
 * straight for the queue point, eNone stands still.
 */
public enum VisitorWalkState
{
    eNone,
    ePath,
    eQueue,
}
