/*
 * Defines a job with no logic of its own: it only registers the given executor at medium priority,
 * under its enum entry's name.
 */
using ZenbeFen.JobManager;

namespace DDFDTFrameWork
{
    public class JobRecalculateFunctions : clsAsyncJob
    {
        #region c´tors
        internal JobRecalculateFunctions(delAsyncJobExecute delExecutor)
            : base(enumPriority.Medium,
            DDFDTFrameWorkMain.iDefaultJobPriority,
            DDFDTFrameWorkMain.enumJob.JobRecalculateFunctions.ToString(),
            delExecutor)
        {
        }
        #endregion
    }
}
