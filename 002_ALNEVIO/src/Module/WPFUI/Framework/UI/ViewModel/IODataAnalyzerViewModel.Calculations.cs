/*
 * Recomputes each sample's modified value and a debounced 0/1 logical value for the selected
 * input. UpdateCalculations resets the shared fields lastValue, currentState and
 * currentStateCount, then passes samples in list order to CalculateLogicalValue, which carries
 * that state from sample to sample, so results depend on order and on the reset.
 */
using System.Collections.Generic;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace Module.WPFUI.Framework.UI.ViewModel
{
    public partial class IODataAnalyzerViewModel : ViewModelBase
    {
        #region Calculation functions
        private List<SampleDataValue> UpdateCalculations(List<SampleDataValue> oldList)
        {
            lastValue = 0;
            currentState = false;
            currentStateCount = 0;

            int i = 0;
            var newList = new List<SampleDataValue>();
            foreach (var sample in oldList)
            {
                // calculate modified data, and do calculation based on types
                sample.ModifiedValue = CalculateModifiedData(sample, SelectedIOInput, oldList); 
                // Must run after ModifiedValue is set, because the logical value is computed from
                // it.
                sample.LogicalValue = CalculateLogicalValue(sample, SelectedIOInput);
                newList.Add(sample);
                i++;
            }
            return newList;
        }

        private int CalculateLogicalValue(SampleDataValue sample, dynamic selectedIOInput)
        {
            double val = sample.ModifiedValue;
            // Both thresholds are inclusive.
            bool newState = val >= selectedIOInput.LowerThreshold && val <= selectedIOInput.UpperThreshold;
            lastValue = sample.ModifiedValue;

            if (newState != currentState)
            {
                // We got a different state.
                currentStateCount--;
                // With OnThresholdCount 3 while off, in-band samples count 3, 2, 1, 0 and the
                // third turns it on; an out-of-band sample in between restores 3. After a reset
                // the count is 0, so the first differing sample switches at once.
                if (currentStateCount <= 0)
                {
                    // this new state has persisted for the required number of samples, so we'll change now.
                    currentState = newState;

                    if (currentState == true) // we just changed to ON
                        currentStateCount = selectedIOInput.OffThresholdCount;
                    else
                        currentStateCount = selectedIOInput.OnThresholdCount;

                }
            }
            else
            {
                // We got a 'current' state.
                if (currentState == true)
                    currentStateCount = selectedIOInput.OffThresholdCount;
                else
                    currentStateCount = selectedIOInput.OnThresholdCount;
            }
            return currentState ? 1 : 0;
        }

        #endregion
    }
}
