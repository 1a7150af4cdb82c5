/*
 * Declares listing tour names, starting a GuidedTour and reporting or resetting whether the
 * current user has seen it.
 */
using System.Collections.Generic;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure
{
    public interface IGuidedTourService
    {
        List<string> GetAllTours();

        bool Start(GuidedTour tour, bool alwaysShow = false);

        bool HasCurrentUserSeenTour(GuidedTour tour);

        void ResetTourStatus(GuidedTour tour);
    }
}
