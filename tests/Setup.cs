// The engine stand-in keeps one world: tests run one at a time, each from a fresh start (Game.Start).
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
