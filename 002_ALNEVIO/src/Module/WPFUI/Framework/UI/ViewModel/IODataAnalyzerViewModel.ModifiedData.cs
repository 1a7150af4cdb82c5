/*
 * Computes a trailing average of a sample's value over the selected input's Multiplier samples,
 * finding earlier samples by Position in the full list.
 */
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace Module.WPFUI.Framework.UI.ViewModel
{
    public partial class IODataAnalyzerViewModel : ViewModelBase
    {
        private double CalculateModifiedData(SampleDataValue sample, dynamic selectedIOInput, List<SampleDataValue> allSamples)
        {
            // Passed as object, so these calls are bound at compile time, not by the run-time binder.
            double result = GetValueFromSample(sample, (object)selectedIOInput);
            int counts = selectedIOInput.Multiplier;
            // Check whether we have enough data points
            if (counts > sample.Position)
            {
                // Clamps the window to Position, so Multiplier 3 at Position 2 averages only
                // positions 2 and 1.
                counts = sample.Position;
            }
            // A count of one or less returns the sample's own value unaveraged.
            if (counts > 1)
            {
                for (int i = 1; i < counts; i++)
                {
                    // Matches by Position rather than list index, so list order does not matter.
                    var sampleBefore = allSamples.FirstOrDefault(x => x.Position == sample.Position - i);
                    if (sampleBefore != null)
                    {
                        result += GetValueFromSample(sampleBefore, (object)selectedIOInput);
                    }
                }
                // With Multiplier 3 at Position 5, sums positions 5, 4 and 3, then divides by 3.
                result = result / counts;
            }
            return result;
        }
    }
}
