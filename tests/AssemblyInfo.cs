using Xunit;

// The app keeps one IoC container, one settings file and one API host setting per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
