using Xunit;

// The serial lines, the cameras and the singletons they feed are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
