/*
 * Vuforia image target behaviour that adds nothing to its base.
 */
using UnityEngine;

namespace Vuforia
{
	public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
    { }
}
