/*
 * Vuforia excess area hiding behaviour that adds nothing to its base.
 */
using UnityEngine;

namespace Vuforia
{
	public class HideExcessAreaBehaviour : HideExcessAreaAbstractBehaviour
    { }
}
