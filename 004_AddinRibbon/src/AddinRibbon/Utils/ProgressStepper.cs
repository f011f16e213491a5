/*
 * Runs queued actions in the order they were added. Before each one it checks for cancellation and
 * reports percent progress, and it checks for cancellation once more after the last. Play does not
 * clear the list, so calling it again reruns every step.
 */
using AddinRibbon.Exceptions;
using System;
using System.Collections.Generic;
using kt;

namespace AddinRibbon.Utils
{
    public class ProgressStepper
    {
        private Action<int> Report;
        private Func<bool> CancelationPending;

        private List<Action> Steps = new List<Action>();

        public ProgressStepper(Action<int> Report, Func<bool> CancelationPending)
        {
            this.Report = Report;
            this.CancelationPending = CancelationPending;
        }

        public void AddStep(Action StepFn)
        {
            Steps.Add(StepFn);
        }

        public void Play()
        {
            var step = 0;
            var total = Steps.Count;
            foreach (var fn in Steps)
            {
                step += 1;
                if (CancelationPending())
                {
                    throw new CancelException($"Step {step}");
                }
                // Progress is reported before the step runs: with four steps the values are 25,
                // 50, 75 and 100, so 100 arrives before the last step starts.
                Report((int)(100 * step / (double)total));
                // A failing step is logged, and the remaining steps still run.
                try
                {
                    QuickLogger.LogExecutionTime(fn, $"StepFn {step}");
                }
                catch(Exception Ex)
                {
                    QuickLogger.LogError($"Load Illustration: Progress Step {step} Had Error {Ex}");
                }        
            }
            if (CancelationPending())
            {
                throw new CancelException(qq.Dj());
            }
        }
    }

}
