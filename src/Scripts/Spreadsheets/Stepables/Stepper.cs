/*
 * Zenject injects the list of IStepable bindings before the first Update; an exception thrown by
 * one Step skips the rest for that frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Spreadsheets.Stepables
{
    /// <summary>
    /// Steps every bound IStepable each frame.
    /// </summary>
    public class Stepper : MonoBehaviour
    {
        [Inject] private List<IStepable> _stepables;

        private void Update()
        {
            foreach (var stepable in _stepables)
            {
                stepable.Step();
            }
        }
    }
}
