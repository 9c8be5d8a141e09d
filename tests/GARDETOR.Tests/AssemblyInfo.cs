using Xunit;

// Tests set the working folder and the giconfig variable of the process: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
