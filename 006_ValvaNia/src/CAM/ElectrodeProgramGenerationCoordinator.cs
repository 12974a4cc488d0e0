/*
 * Keeps electrode program generation from running twice at once. A shared execution state holds
 * two busy flags that exclude each other. The coordinator runs a generation action only after it
 * claims the generating flag. While the action runs, the supplied callback disables the generation
 * buttons. The finally block then clears the flag and enables the buttons again, even if the
 * action throws. Every TryBegin call that returns true must be paired with its End call, or later
 * attempts are refused.
 */
using System;
using GalnoZo.CAM;
using ValvaNia.CAM.Data;

namespace ValvaNia.CAM
{
    internal sealed class ElectrodeProgramExecutionStateV2
    {
        public bool IsGeneratingOperations { get; private set; }

        public bool IsCompletingProject { get; private set; }

        public bool TryBeginGenerating()
        {
            // Either flag blocks a new run, so generating and completing a project never overlap.
            // A false return means nothing was claimed.
            if (IsGeneratingOperations || IsCompletingProject)
            {
                return false;
            }

            IsGeneratingOperations = true;
            return true;
        }

        public void EndGenerating()
        {
            IsGeneratingOperations = false;
        }

        public bool TryBeginCompletingProject()
        {
            if (IsCompletingProject || IsGeneratingOperations)
            {
                return false;
            }

            IsCompletingProject = true;
            return true;
        }

        public void EndCompletingProject()
        {
            IsCompletingProject = false;
        }
    }

    internal sealed class ElectrodeProgramGenerationCoordinatorV2
    {
        private readonly ElectrodeProgramExecutionStateV2 _executionState;
        private readonly Action<bool> _setGenerationButtonsEnabled;

        public ElectrodeProgramGenerationCoordinatorV2(
            ElectrodeProgramExecutionStateV2 executionState,
            Action<bool> setGenerationButtonsEnabled)
        {
            _executionState = executionState ?? throw new ArgumentNullException(nameof(executionState));
            _setGenerationButtonsEnabled = setGenerationButtonsEnabled
                ?? throw new ArgumentNullException(nameof(setGenerationButtonsEnabled));
        }

        public void Execute(Action generationAction)
        {
            // A null action or a busy state returns silently without touching the buttons. The
            // finally block therefore only releases a run that this call claimed.
            if (generationAction == null || !_executionState.TryBeginGenerating())
            {
                return;
            }

            _setGenerationButtonsEnabled(false);
            try
            {
                generationAction();
            }
            finally
            {
                _executionState.EndGenerating();
                _setGenerationButtonsEnabled(true);
            }
        }
    }
}
