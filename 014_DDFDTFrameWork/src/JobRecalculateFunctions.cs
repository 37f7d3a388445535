/*
 * Declares a medium-priority job whose work is done entirely by the executor delegate handed to
 * the base job class.
 */
using ZenbeFen.JobManager;

using CWGenericBase;

namespace DDFDTFrameWork
{
    /// <summary>
    /// Job class to recalculate functions
    /// </summary>
    public class JobRecalculateFunctions : clsAsyncJob
    {
        /// <summary>
        /// The job name is the enumJob member's text, and the delegate supplies the recalculation.
        /// </summary>
        internal JobRecalculateFunctions(delAsyncJobExecute delExecutor) 
            : base(enumPriority.Medium, 100, DDFDTFrameWorkMain.enumJob.JobRecalculateFunctions.ToString(), delExecutor)
        {
        }
    }
}
