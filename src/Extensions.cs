/*
 * Adds extension helpers: an axis-aligned box overlap test between two BaseClass objects, a
 * coroutine that plays an animation clip and calls back when it ends, and a split on a
 * whole-string separator.
 */
using UnityEngine;

public static class Extensions
{
    public static bool Overlaps(this BaseClass c1, BaseClass c2)
    {
        // Each box's edges are bcc2d's offset plus or minus half its size, shifted by tc.position.
        // For example, offset 0, size 2 and position 5 give x from 4 to 6.
        float c1_x = c1.bcc2d.offset.x - c1.bcc2d.size.x / 2 + c1.tc.position.x;
        float c1_y = c1.bcc2d.offset.y - c1.bcc2d.size.y / 2 + c1.tc.position.y;

        float c1_xm = c1.bcc2d.offset.x + c1.bcc2d.size.x / 2 + c1.tc.position.x;
        float c1_ym = c1.bcc2d.offset.y + c1.bcc2d.size.y / 2 + c1.tc.position.y;

        float c2_x = c2.bcc2d.offset.x - c2.bcc2d.size.x / 2 + c2.tc.position.x;
        float c2_y = c2.bcc2d.offset.y - c2.bcc2d.size.y / 2 + c2.tc.position.y;

        float c2_xm = c2.bcc2d.offset.x + c2.bcc2d.size.x / 2 + c2.tc.position.x;
        float c2_ym = c2.bcc2d.offset.y + c2.bcc2d.size.y / 2 + c2.tc.position.y;

        // The comparisons use <= and >=, so boxes that only touch edges count as overlapping; a
        // box ending at x 2 meets one starting at 2.
        if (c1_x <= c2_xm && c1_xm >= c2_x && c1_y <= c2_ym && c1_ym >= c2_y)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    // Plays the clip, waits its length (in real time when useTimeScale is false, as at timeScale 0),
    // then calls onComplete. Run it with StartCoroutine.
    public static System.Collections.IEnumerator Play(this Animation animation, string clipName, bool useTimeScale, System.Action onComplete)
    {
        animation.Play(clipName);
        // The length is read after Play, from the clip's state in the Animation component.
        float length = animation[clipName].length;
        if (useTimeScale)
        {
            yield return new WaitForSeconds(length);
        }
        else
        {
            float end = Time.realtimeSinceStartup + length;
            while (Time.realtimeSinceStartup < end)
            {
                yield return null;
            }
        }
        onComplete();
    }

    public static string[] Split(this string s, string separator){
        // Empty entries are kept: "a,,b" split on "," gives "a", "" and "b".
        return s.Split(new string[] {separator}, System.StringSplitOptions.None);
    }

}
