/*
 * State of the solicitation button: eIdle when its bar is full, eBusy while it refills.
 */
public enum Solicit
{
    eIdle,
    eBusy,
}
