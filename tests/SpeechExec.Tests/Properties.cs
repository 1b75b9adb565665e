using Xunit;

// The parts keep process-wide state (object factory, settings folders): run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
