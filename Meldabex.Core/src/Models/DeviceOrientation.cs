/*
 * Bit flags: Landscape (3) and Portrait (12) each combine two single orientations, and no member
 * equals 0.
 */
using System;

namespace Meldabex.Core.Models
{
    [Flags]
    public enum DeviceOrientation
    {
        LandscapeLeft = (1 << 0),
        LandscapeRight = (1 << 1),
        Landscape = LandscapeLeft | LandscapeRight,
        PortraitUpsideDown = (1 << 2),
        PortraitDefault = (1 << 3),
        Portrait = PortraitUpsideDown | PortraitDefault
    }
}
