// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Feeds and speeds of operations.</summary>
    public partial class FeedsBuilder : ParamBuilder
    {
        internal CAMObject[] Objects { get; set; }
        public InheritableDoubleBuilder SpindleRpmBuilder { get { return P<InheritableDoubleBuilder>("SpindleRpm"); } }
        public FeedRateBuilder FeedCutBuilder { get { return P<FeedRateBuilder>("FeedCut"); } }
        public FeedRateBuilder FeedEngageBuilder { get { return P<FeedRateBuilder>("FeedEngage"); } }
        public FeedRateBuilder FeedTraversalBuilder { get { return P<FeedRateBuilder>("FeedTraversal"); } }
        public FeedRateBuilder FeedRetractBuilder { get { return P<FeedRateBuilder>("FeedRetract"); } }
        public FeedRateBuilder FeedApproachBuilder { get { return P<FeedRateBuilder>("FeedApproach"); } }
    }
}
