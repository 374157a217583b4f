// WinForms controls and the settings folder (HOME) are shared by the whole process, so the tests run
// one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
