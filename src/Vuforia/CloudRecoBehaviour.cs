/*
 * Vuforia cloud recognition behaviour that adds nothing to its base.
 */
using UnityEngine;

namespace Vuforia
{
	public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
    { }
}
