/*
 * Sends the mirrored open and close triggers and plays no door sounds.
 */
using UnityEngine;

public class DoorMirror : DoorAnimator 
{
    protected override void Open()
    {
        anim.SetTrigger("open_mirror");
    }

    protected override void Close()
    {
        anim.SetTrigger("close_mirror");
    }
}
