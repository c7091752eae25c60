// The engine stand-in's scene and frame loop are process-wide, so test classes run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
