/*
 * Runs the program's Main once through an xUnit class fixture and checks what it printed: four
 * lines in a fixed order, plus elapsed times parsed from them that must fall within ranges built
 * from 100 × 50 ms. The last test does not use Main's output. It builds a faulting
 * WorkflowApplication directly and routes its Completed callback into
 * Program.WorkflowAppCompleted. It then checks the Trace message and the private running counter,
 * which it reads by reflection.
 */
using System;
using System.Activities;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ParallelWorkflow.Tests
{
    // Runs the program's entry point once, as `dotnet run` does, and keeps what it printed.
    public class MainRun
    {
        public string[] Lines { get; }

        public MainRun()
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // Console.Out is process-wide, so the finally block puts it back even when Main throws
            // or the wait fails.
            Console.SetOut(output);
            try
            {
                // Main runs on a task so that the two-minute Wait can fail the fixture instead of
                // blocking the test run forever.
                Task run = Task.Run(() => typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
                Assert.True(run.Wait(TimeSpan.FromMinutes(2)), "Main did not end");
            }
            finally
            {
                Console.SetOut(console);
            }
            // RemoveEmptyEntries drops the empty piece after the last newline, so Lines holds only
            // printed lines.
            Lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        public TimeSpan Elapsed(string run)
        {
            // Single fails if the line is missing or repeated; for example, "**** Simple Foreach,
            // Elapsed Time: 00:00:05.01" splits at ": " into the label and "00:00:05.01", because
            // the colons inside the time have no space after them.
            return TimeSpan.Parse(Lines.Single(line => line.StartsWith("**** " + run + ", Elapsed Time: ")).Split(": ")[1]);
        }
    }

    public class ProgramTests : IClassFixture<MainRun>
    {
        /// <summary>
        /// 100 × 50 ms = 5 s: this is the floor for the two item-by-item runs and the ceiling for
        /// the side-by-side run.
        /// </summary>
        private static readonly TimeSpan AllItems = TimeSpan.FromMilliseconds(100 * 50);
        private readonly MainRun main;

        public ProgramTests(MainRun main)
        {
            this.main = main;
        }

        [Fact]
        public void StartPrintsThreadCountThenTheThreeTimings()
        {
            Assert.Equal(4, main.Lines.Length);
            Assert.Equal("Number Of Threads: 100", main.Lines[0]);
            Assert.StartsWith("**** Simple Foreach, Elapsed Time: ", main.Lines[1]);
            Assert.StartsWith("**** Parallel Foreach, Elapsed Time: ", main.Lines[2]);
            Assert.StartsWith("**** MultiThread Workflow, Elapsed Time: ", main.Lines[3]);
        }

        [Fact]
        public void SimpleForeachRunsTheCalculationOncePerItemInTurn()
        {
            Assert.InRange(main.Elapsed("Simple Foreach"), AllItems, AllItems * 2);
        }

        [Fact]
        public void ParallelForeachRunsItsBodiesInTurnOnTheWorkflowThread()
        {
            Assert.InRange(main.Elapsed("Parallel Foreach"), AllItems, AllItems * 2);
        }

        [Fact]
        public void MultiThreadingWaitsForAllApplicationsThatRunSideBySide()
        {
            Assert.InRange(main.Elapsed("MultiThread Workflow"), TimeSpan.FromMilliseconds(50), AllItems);
        }

        [Fact]
        public void FaultedWorkflowIsReportedWithItsExceptionAndCountedDown()
        {
            FieldInfo running = typeof(Program).GetField("numberOfThreadsRunning", BindingFlags.NonPublic | BindingFlags.Static);
            // The counter is read before the run, so the test checks a drop of one from whatever
            // Main left behind.
            int runningBefore = (int)running.GetValue(null);
            StringWriter output = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(output);
            ManualResetEvent completed = new ManualResetEvent(false);
            Guid instanceId = Guid.Empty;
            WorkflowApplication application = new WorkflowApplication(new LongRunningCalcActivity { Duration = new InArgument<TimeSpan>(TimeSpan.FromMilliseconds(-5)) });
            // The event is set only after WorkflowAppCompleted returns, so the Trace output is
            // complete once WaitOne succeeds.
            application.Completed = e =>
            {
                instanceId = e.InstanceId;
                Program.WorkflowAppCompleted(e);
                completed.Set();
            };
            Trace.Listeners.Add(listener);
            try
            {
                application.Run();
                Assert.True(completed.WaitOne(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            // Removing \r lets the expected \n line breaks match on Windows too.
            Assert.StartsWith(String.Format("Workflow {0} Terminated.\nException: System.ArgumentOutOfRangeException\n", instanceId), output.ToString().Replace("\r", ""));
            Assert.Equal(runningBefore - 1, (int)running.GetValue(null));
        }
    }
}
