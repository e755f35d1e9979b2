// Stand-in for .NET Framework's System.Activities (Windows Workflow Foundation 4): no package serves
// it for .NET. It holds only the members that ParallelWorkflow and its XAML call. As in WF, one
// workflow instance runs on one thread: its activities are worked off one queue, so ParallelForEach
// schedules every body at once, yet they run in turn. WorkflowInvoker runs a workflow on the calling
// thread, WorkflowApplication on a thread-pool thread. "[name]" in an InArgument stands for the
// workflow's input of that name.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/netfx/2009/xaml/activities", "System.Activities")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/netfx/2009/xaml/activities", "System.Activities.Statements")]

namespace System.Activities
{
    public enum ActivityInstanceState
    {
        Executing,
        Closed,
        Canceled,
        Faulted
    }

    public abstract class Activity
    {
        protected virtual Func<Activity> Implementation { get; set; }

        internal virtual void Run(WorkflowInstance instance)
        {
            Implementation().Run(instance);
        }
    }

    public abstract class CodeActivity : Activity
    {
        protected abstract void Execute(CodeActivityContext context);

        internal override void Run(WorkflowInstance instance)
        {
            Execute(new CodeActivityContext(instance));
        }
    }

    public sealed class CodeActivityContext
    {
        private readonly WorkflowInstance instance;

        internal CodeActivityContext(WorkflowInstance instance)
        {
            this.instance = instance;
        }

        public T GetValue<T>(InArgument<T> argument)
        {
            return instance.GetValue(argument);
        }
    }

    [TypeConverter(typeof(InArgumentConverter))]
    public sealed class InArgument<T>
    {
        private readonly T value;
        private string inputName;

        public InArgument(T constValue)
        {
            value = constValue;
        }

        internal T Get(IDictionary<string, object> inputs)
        {
            return inputName == null ? value : (T)inputs[inputName];
        }

        internal static InArgument<T> Parse(string text)
        {
            if (text.StartsWith("[") && text.EndsWith("]"))
            {
                return new InArgument<T>(default(T)) { inputName = text.Substring(1, text.Length - 2) };
            }
            return new InArgument<T>((T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text));
        }
    }

    internal sealed class InArgumentConverter : TypeConverter
    {
        private readonly Type type;

        public InArgumentConverter(Type type)
        {
            this.type = type;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return type.GetMethod("Parse", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { value });
        }
    }

    [ContentProperty("Handler")]
    public sealed class ActivityAction<T>
    {
        public Activity Handler { get; set; }
    }

    internal sealed class WorkflowInstance
    {
        private readonly IDictionary<string, object> inputs;
        private readonly Queue<Action> work = new Queue<Action>();

        internal WorkflowInstance(IDictionary<string, object> inputs)
        {
            this.inputs = inputs;
        }

        internal T GetValue<T>(InArgument<T> argument)
        {
            return argument.Get(inputs);
        }

        internal void Schedule(Action step)
        {
            work.Enqueue(step);
        }

        internal void RunToEnd(Activity workflow)
        {
            Schedule(() => workflow.Run(this));
            while (work.Count > 0)
            {
                work.Dequeue()();
            }
        }
    }

    public static class WorkflowInvoker
    {
        /// <summary>
        /// Returns nothing here, whereas WF's WorkflowInvoker.Invoke returns the workflow's outputs
        /// as a dictionary.
        /// </summary>
        public static void Invoke(Activity workflow, IDictionary<string, object> inputs)
        {
            new WorkflowInstance(inputs).RunToEnd(workflow);
        }
    }

    public sealed class WorkflowApplication
    {
        private readonly Activity workflow;
        private readonly Guid id = Guid.NewGuid();

        public WorkflowApplication(Activity workflowDefinition)
        {
            workflow = workflowDefinition;
        }

        public Action<WorkflowApplicationCompletedEventArgs> Completed { get; set; }

        public void Run()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                WorkflowApplicationCompletedEventArgs e = new WorkflowApplicationCompletedEventArgs { InstanceId = id, CompletionState = ActivityInstanceState.Closed };
                try
                {
                    new WorkflowInstance(new Dictionary<string, object>()).RunToEnd(workflow);
                }
                catch (Exception exception)
                {
                    e.CompletionState = ActivityInstanceState.Faulted;
                    e.TerminationException = exception;
                }
                Completed?.Invoke(e);
            });
        }
    }

    public sealed class WorkflowApplicationCompletedEventArgs
    {
        public Guid InstanceId { get; internal set; }

        public ActivityInstanceState CompletionState { get; internal set; }

        public Exception TerminationException { get; internal set; }
    }
}

namespace System.Activities.Statements
{
    [ContentProperty("Body")]
    public sealed class ForEach<T> : Activity
    {
        public InArgument<IEnumerable<T>> Values { get; set; }

        public ActivityAction<T> Body { get; set; }

        internal override void Run(WorkflowInstance instance)
        {
            // Each value is dropped: the body runs once per item but never receives it, since this
            // stub's ActivityAction has no Argument, unlike WF, which hands each item to the body
            // through ActivityAction.Argument.
            foreach (T value in instance.GetValue(Values))
            {
                Body.Handler.Run(instance);
            }
        }
    }

    [ContentProperty("Body")]
    public sealed class ParallelForEach<T> : Activity
    {
        public InArgument<IEnumerable<T>> Values { get; set; }

        public ActivityAction<T> Body { get; set; }

        internal override void Run(WorkflowInstance instance)
        {
            // Each item is likewise never passed to the scheduled body, unlike WF's
            // ParallelForEach.
            foreach (T value in instance.GetValue(Values))
            {
                instance.Schedule(() => Body.Handler.Run(instance));
            }
        }
    }
}
