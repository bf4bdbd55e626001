/*
 * Light calls Handheld.Vibrate unless Mute has set the static flag.
 */
using UnityEngine;

public static class Vibro
{
    private static bool muted;

    public static void Mute(bool mute)
    {
        muted = mute;
    }

    public static void Light()
    {
        if (!muted)
            Handheld.Vibrate();
    }
}
