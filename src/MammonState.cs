/*
 * The fortune-god figure: eEnd once it has reached the end of its walk (only then does a tap
 * count), eNone otherwise.
 */
public enum MammonState
{
    eNone,
    eEnd,
}
