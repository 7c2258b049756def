// Stand-in for the Haxe runtime's haxe.unit package (TestCase, TestRunner) that the Haxe-generated tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace haxe.unit
{
    public class TestCase : haxe.lang.HxObject
    {
        public TestCase()
        {
        }

        public TestCase(haxe.lang.EmptyObject empty)
        {
        }

        public virtual void setup()
        {
        }

        public virtual void tearDown()
        {
        }

        public virtual void assertTrue(bool b, object c)
        {
            if (!b) throw new AssertionFailed("expected true but was false", c);
        }

        public virtual void assertFalse(bool b, object c)
        {
            if (b) throw new AssertionFailed("expected false but was true", c);
        }

        public virtual void assertEquals<T>(T expected, T actual, object c)
        {
            if (!haxe.lang.Runtime.eq(expected, actual))
                throw new AssertionFailed("expected '" + haxe.lang.Runtime.toString(expected) + "' but was '" + haxe.lang.Runtime.toString(actual) + "'", c);
        }
    }

    public class AssertionFailed : Exception
    {
        public AssertionFailed(string message, object pos) : base(Where(pos) + message)
        {
        }

        static string Where(object pos)
        {
            if (pos == null) return "";
            string method = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(pos, "methodName", haxe.lang.FieldLookup.hash("methodName"), false));
            string file = haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(pos, "fileName", haxe.lang.FieldLookup.hash("fileName"), false));
            int line = haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(pos, "lineNumber", haxe.lang.FieldLookup.hash("lineNumber"), false));
            return file + ":" + line + " (" + method + "): ";
        }
    }

    /// Runs every public parameterless test* method of each case (setup, the test, tearDown) and prints the results.
    public class TestRunner : haxe.lang.HxObject
    {
        /// Where the report goes; replaceable, as Haxe's dynamic TestRunner.print is.
        public static Action<object> print = v => Console.Write(v);

        readonly List<TestCase> cases = new List<TestCase>();
        public int failures;
        public int successes;

        public void add(TestCase c)
        {
            cases.Add(c);
        }

        public bool run()
        {
            var report = new StringBuilder();
            failures = 0;
            successes = 0;
            foreach (var c in cases)
            {
                report.Append("Class: ").Append(c.GetType().FullName).Append(' ');
                var tests = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(m => m.Name.StartsWith("test") && m.GetParameters().Length == 0)
                    .OrderBy(m => m.MetadataToken);
                var errors = new StringBuilder();
                foreach (var m in tests)
                {
                    try
                    {
                        c.setup();
                        m.Invoke(c, null);
                        // tearDown runs only when setup and the test returned normally; Haxe's
                        // runner also calls tearDown after a failing test.
                        c.tearDown();
                        // A test that returns counts as passed even if it made no assertion, while
                        // Haxe's runner prints W and a no-assertion warning for such a test.
                        successes++;
                        report.Append('.');
                    }
                    catch (Exception e)
                    {
                        var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                        failures++;
                        // Any exception gives F here, while Haxe's runner prints E for exceptions
                        // that are not failed assertions.
                        report.Append('F');
                        errors.Append("* ").Append(c.GetType().FullName).Append("::").Append(m.Name).Append("()\n")
                              .Append(inner is AssertionFailed ? "ERR: " : "exception thrown : ").Append(inner.Message).Append('\n');
                    }
                }
                report.Append('\n').Append(errors);
            }
            report.Append('\n').Append(failures == 0 ? "OK " : "FAILED ").Append(successes + failures).Append(" tests, ")
                  .Append(failures).Append(" failed, ").Append(successes).Append(" success\n");
            print(report.ToString());
            return failures == 0;
        }
    }
}
