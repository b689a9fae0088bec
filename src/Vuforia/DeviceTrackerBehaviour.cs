/*
 * Vuforia device tracker behaviour that adds nothing to its base.
 */
using UnityEngine;

namespace Vuforia
{
    public class DeviceTrackerBehaviour : DeviceTrackerAbstractBehaviour
    { }
}
