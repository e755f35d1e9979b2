/*
 * Times three ways of running workflows and writes each elapsed time to the console through
 * tracing. The foreach and parallel foreach workflows each run synchronously over the same list of
 * 100 doubles. Then 100 separate MultiThreadWorkflow instances are started asynchronously. Each
 * completion callback decrements a shared counter, and the last one sets the event that
 * RunMultiThreading waits on. LongRunningCalcActivity blocks for its Duration argument.
 */
using System;
using System.Collections.Generic;
using System.Activities;
using System.Diagnostics;
using System.Threading;

namespace ParallelWorkflow
{
    class Program
    {
        static int numberOfCalcs = 100;
        /// <summary>
        /// Must equal the number of instances RunMultiThreading starts, since the event is set only
        /// when this reaches zero.
        /// </summary>
        static int numberOfThreadsRunning = numberOfCalcs;
        /// <summary>
        /// WorkflowInvoker binds input entries to workflow arguments by name, so this key must
        /// match the itemList argument.
        /// </summary>
        static string workflowInArg = "itemList";
        static ManualResetEvent eventDone = new ManualResetEvent(false);
        static void Main(string[] args)
        {
            Trace.Listeners.Add(new ConsoleTraceListener());
            Trace.WriteLine(String.Format("Number Of Threads: {0}", numberOfCalcs));
            List<double> itemList = new List<double>();
            for (int i = 0; i < numberOfCalcs; i++) itemList.Add(Convert.ToDouble(i));
            Dictionary<string, object> inputs = new Dictionary<string, object>();
            inputs.Add(workflowInArg, itemList); 
            RunSimpleForeach(inputs); RunParallelForeach(inputs); RunMultiThreading();
            Trace.Flush();
        }

        private static void RunMultiThreading()
        {
            Stopwatch sw = Stopwatch.StartNew();

            for (int i = 0; i < numberOfCalcs; i++)
            {
                WorkflowApplication wfApp = new WorkflowApplication(new MultiThreadWorkflow());
                wfApp.Completed = WorkflowAppCompleted;
                wfApp.Run();
            }
            // Run returns before the instance finishes, so without this wait the time would cover
            // only the start-up.
            eventDone.WaitOne();
            Trace.WriteLine("**** MultiThread Workflow, Elapsed Time: " + sw.Elapsed.ToString());
        }

        private static void RunParallelForeach(Dictionary<string, object> inputs)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Invoke blocks until the workflow completes, so the stopwatch covers the whole run.
            WorkflowInvoker.Invoke(new ParallelForeachWorkflow(), inputs);
            Trace.WriteLine("**** Parallel Foreach, Elapsed Time: " + sw.Elapsed.ToString());
        }

        private static void RunSimpleForeach(Dictionary<string, object> inputs)
        {
            Stopwatch sw = Stopwatch.StartNew();
            WorkflowInvoker.Invoke(new ForeachWorkflow(), inputs);
            Trace.WriteLine("**** Simple Foreach, Elapsed Time: " + sw.Elapsed.ToString());
        }

        public static void WorkflowAppCompleted(WorkflowApplicationCompletedEventArgs e)
        {
            if (e.CompletionState == ActivityInstanceState.Faulted)
            {
                Trace.WriteLine(String.Format("Workflow {0} Terminated.", e.InstanceId.ToString()));
                Trace.WriteLine(String.Format("Exception: {0}\n{1}", e.TerminationException.GetType().FullName, e.TerminationException.Message));
            }
            else if (e.CompletionState == ActivityInstanceState.Canceled)
            {
                Trace.WriteLine("Canceled!");
            }
            // Callbacks run on different threads, hence the atomic decrement; faulted and canceled
            // instances count too.
            if (Interlocked.Decrement(ref numberOfThreadsRunning) == 0)
            {
                eventDone.Set();
            }
        }
    }


    public sealed class LongRunningCalcActivity : CodeActivity
    {
        public InArgument<TimeSpan> Duration { get; set; }

        protected override void Execute(CodeActivityContext context)
        {
            System.Threading.Thread.Sleep(context.GetValue(this.Duration));
        }
    }
}
