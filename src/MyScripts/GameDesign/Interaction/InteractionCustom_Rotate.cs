/*
 * Eases one transform's local rotation toward one of two serialized Euler poses when
 * ExecuteAction(bool) is called. The turn runs in a coroutine that steps once per physics tick for
 * two seconds. A true argument targets _rotateBegin and false targets _rotateFinal.
 */
using MyScripts.Utilities;
using System.Collections;
using UnityEngine;

namespace MyScripts.GameDesign.Interaction
{
    public class InteractionCustom_Rotate : InteractionCustomBase
    {
        [Header("======== ROTATE TRANSFORM")]
        [SerializeField, ReadOnly] bool _rotateTransform = false;
        [SerializeField] Transform _objToRotate;
        [SerializeField] Vector3 _rotateBegin;
        [SerializeField] Vector3 _rotateFinal;
        float _tempTimer;
        Coroutine _rotateRoutine;

        public override void ExecuteAction(bool toFinal)
        {
            // Each call stops any turn still running and starts a new coroutine, so a call made
            // in mid-turn restarts the two-second countdown.
            _rotateTransform = toFinal;
            if (_rotateRoutine != null) StopCoroutine(_rotateRoutine);
            _rotateRoutine = StartCoroutine(ProcessRotate());
        }

        IEnumerator ProcessRotate()
        {
            _tempTimer = 2;
            Quaternion rot = Quaternion.Euler(_rotateBegin);

            if(!_rotateTransform) rot = Quaternion.Euler(_rotateFinal);

            while (_tempTimer > 0)
            {
                // Each step covers a fraction of the remaining angle rather than a fixed amount.
                // With a 0.02 s step the factor is 0.2, so after the 100 steps in the two-second
                // window almost no angle is left.
                _objToRotate.localRotation = Quaternion.Lerp(_objToRotate.localRotation, rot, Time.fixedDeltaTime * 10);
                _tempTimer -= Time.fixedDeltaTime;
                
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
