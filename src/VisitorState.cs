/*
 * What a visitor is doing about its order: eCallMenu from SetRandomMenu until its dish is served,
 * eNone otherwise. VisitorManage looks for eCallMenu visitors.
 */
public enum VisitorState
{
    eNone,
    eCallMenu,
}
