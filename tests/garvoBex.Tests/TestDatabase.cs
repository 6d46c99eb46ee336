using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace garvoBex.Tests
{
    /// <summary>The test run works on a database made anew from the shipped script, in the output's Database folder.</summary>
    public static class TestDatabase
    {
        /// <summary>
        /// Static, so the database is deleted once per test process, not before every test.
        /// </summary>
        private static bool _made;

        public static void Fresh()
        {
            if (_made) return;
            // File.Delete raises no error when the file is already absent.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "SDEDatabase.mdb"));
            _made = true;
        }
    }
}
