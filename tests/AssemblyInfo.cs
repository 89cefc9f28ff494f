// The tests share the engine stand-in's scene, the game's static state and loopback ports.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
