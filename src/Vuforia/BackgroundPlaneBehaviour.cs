/*
 * Vuforia background plane behaviour that adds nothing to its base.
 */
using UnityEngine;

namespace Vuforia
{
	public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
    { }
}
