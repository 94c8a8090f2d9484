using Xunit;

// The engine world is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
