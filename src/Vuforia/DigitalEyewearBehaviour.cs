/*
 * Vuforia digital eyewear behaviour with a static instance found lazily in the scene.
 */
using UnityEngine;

namespace Vuforia
{
    public class DigitalEyewearBehaviour : DigitalEyewearAbstractBehaviour
    {
        private static DigitalEyewearBehaviour mDigitalEyewearBehaviour = null;

        public static DigitalEyewearBehaviour Instance
        {
            get
            {
                // Searched on first access; if none is found it stays null and the next access
                // searches again.
                if (mDigitalEyewearBehaviour == null)
                {
                    mDigitalEyewearBehaviour = FindObjectOfType<DigitalEyewearBehaviour>();
                }
                return mDigitalEyewearBehaviour;
            }
        }
    }
}
