/*
 * Holds the session's samples and turns one sample into a single number for analysis.
 * GetValueFromSample adds up whichever axis and frequency channels a runtime-typed input
 * descriptor selects, either signed or as magnitudes.
 */
using System;
using System.Collections.Generic;

namespace Module.WPFUI.Framework.UI.ViewModel
{
    public partial class IODataAnalyzerViewModel : ALNEVIO.JaldaVia.Framework.UI.ViewModel.ViewModelBase
    {
        /// <summary>
        /// Returns the sessionData list itself, so callers see and change the same instance.
        /// </summary>
        public List<SampleDataValue> SessionData => sessionData;

        /// <summary>
        /// Because selectedIOInput is dynamic, its six flags and Absolute are resolved at runtime
        /// and must exist on the passed object. With no flag set, the result is 0.
        /// </summary>
        private static double GetValueFromSample(SampleDataValue sample, dynamic selectedIOInput)
        {
            double returnValue = 0;

            // Magnitudes keep opposite signs from cancelling. For example, with XAxle -2 and ZAxle
            // 3 selected, this branch gives 5 and the signed branch gives 1.
            if (selectedIOInput.Absolute)
            {
                if (selectedIOInput.XAxle)
                    returnValue += Math.Abs(sample.XAxle);

                if (selectedIOInput.YAxle)
                    returnValue += Math.Abs(sample.YAxle);

                if (selectedIOInput.ZAxle)
                    returnValue += Math.Abs(sample.ZAxle);

                if (selectedIOInput.XFrequency)
                    returnValue += Math.Abs(sample.XFrequency);

                if (selectedIOInput.YFrequency)
                    returnValue += Math.Abs(sample.YFrequency);

                if (selectedIOInput.ZFrequency)
                    returnValue += Math.Abs(sample.ZFrequency);
            }
            else
            {
                if (selectedIOInput.XAxle)
                    returnValue += sample.XAxle;

                if (selectedIOInput.YAxle)
                    returnValue += sample.YAxle;

                if (selectedIOInput.ZAxle)
                    returnValue += sample.ZAxle;

                if (selectedIOInput.XFrequency)
                    returnValue += sample.XFrequency;

                if (selectedIOInput.YFrequency)
                    returnValue += sample.YFrequency;

                if (selectedIOInput.ZFrequency)
                    returnValue += sample.ZFrequency;
            }
            return returnValue;
        }

        /// <summary>
        /// Each property can be set freely, and any mix of the six channel values can be summed by
        /// GetValueFromSample.
        /// </summary>
        public class SampleDataValue
        {
            public int Position { get; set; }

            public double XAxle { get; set; }
            public double YAxle { get; set; }
            public double ZAxle { get; set; }
            public double XFrequency { get; set; }
            public double YFrequency { get; set; }
            public double ZFrequency { get; set; }

            public double ModifiedValue { get; set; }
            public int LogicalValue { get; set; }

        }
    }
}
