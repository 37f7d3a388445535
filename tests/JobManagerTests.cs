using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZenbeFen.JobManager;

namespace Tests
{
    public class JobManagerTests
    {
        private class NamedJob : clsAsyncJob
        {
            public readonly string Name;
            public NamedJob(string name, delAsyncJobExecute executor) : base(0, name, executor) { Name = name; }
        }

        [Fact]
        public void QueuedJobsRunInOrderOnTheUiThreadAndAWaitingJobHoldsBackTheNext()
        {
            var steps = new List<string>();
            bool allOnUiThread = true;
            // A dedicated STA thread with its own message loop stands in for the UI thread that
            // the manager dispatches jobs on.
            var ui = new Thread(() =>
            {
                var form = new Form();
                // Jobs are queued from Load, once Application.Run is pumping messages.
                form.Load += delegate
                {
                    Thread uiThread = Thread.CurrentThread;
                    var manager = new clsJobManager(false, -1, typeof(JobManagerTests), "test");
                    delAsyncJobExecute execute = (job, sync) =>
                    {
                        NamedJob named = (NamedJob)job;
                        // &= keeps false once any job runs off the UI thread.
                        allOnUiThread &= Thread.CurrentThread == uiThread;
                        steps.Add(named.Name);
                        // steps.Count is 2 only on the first run of "wait", so its second run
                        // completes normally.
                        if (named.Name == "wait" && steps.Count == 2)
                        {
                            // A pool thread wakes the job after 100 ms. Until then "last" must not
                            // run, so the expected steps show "wait" twice before "last".
                            ThreadPool.QueueUserWorkItem(delegate { Thread.Sleep(100); job.Awake(); });
                            return job.ChangeStatus(clsAsyncJob.enumStatus.WaitingForJobManager);
                        }
                        if (named.Name == "last")
                        {
                            // Closing the form ends Application.Run, which lets the thread exit
                            // and the Join return.
                            form.Close();
                        }
                        return true;
                    };
                    manager.QueueJob(new NamedJob("first", execute));
                    manager.QueueJob(new NamedJob("wait", execute));
                    manager.QueueJob(new NamedJob("last", execute));
                };
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // This bounds a hung queue to 20 s instead of blocking the test run.
            Assert.True(ui.Join(20000));
            // steps is read only after Join, so no job is still writing to it.
            Assert.Equal(new[] { "first", "wait", "wait", "last" }, steps);
            Assert.True(allOnUiThread);
        }
    }
}
