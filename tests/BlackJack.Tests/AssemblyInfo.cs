using Xunit;

// Every test drives the one engine world (EngineHost), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
