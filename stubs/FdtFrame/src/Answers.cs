// Stand-in for the FDT frame application (see Program.cs): the answers of a DTM that come back by event under the
// invoke id of their request, and the wait for one of them.
using System;
using System.Collections.Generic;
using System.Threading;

namespace FdtFrame
{
    internal sealed class Answers
    {
        private readonly Dictionary<string, string> _answers = new Dictionary<string, string>();
        private readonly HashSet<string> _answered = new HashSet<string>();

        /// <summary>Files the answer; false where one came under the invoke id already.</summary>
        public bool Put(string invokeId, string answer)
        {
            lock (_answers)
            {
                bool first = _answered.Add(invokeId);
                _answers[invokeId] = answer;
                Monitor.PulseAll(_answers);
                return first;
            }
        }

        /// <summary>Takes the answer to the invoke id, waiting up to timeoutMs; null when none came.</summary>
        public string Take(string invokeId, int timeoutMs)
        {
            lock (_answers)
            {
                DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
                while (!_answers.ContainsKey(invokeId))
                {
                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(_answers, left))
                    {
                        return null;
                    }
                }
                string answer = _answers[invokeId];
                _answers.Remove(invokeId);
                return answer;
            }
        }
    }
}
