/*
 * Which way a figure faces; each value has its own DragonBones view, the two sit values only for
 * visitors. eNone is the start value, so the first SetDirection always shows a view.
 */
public enum Direction
{
    eNone,
    eFront,
    eBack,
    eLeft,
    eRight,
    eSitLeft,
    eSitRight,
}
