using Xunit;

// helpers share the device links (/Application, /Documents) and threads: one test at a time
[assembly: CollectionBehavior( DisableTestParallelization = true )]
