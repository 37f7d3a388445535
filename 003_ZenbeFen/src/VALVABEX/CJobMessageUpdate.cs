/*
 * Wraps a category, a message and an activated flag in a clsAsyncJob built with the given callback
 * delegate; the three values are fixed at construction and can be read only inside the assembly.
 */
using ZenbeFen.JobManager;

namespace VALVABEX
{
	public class CJobMessageUpdate : clsAsyncJob
	{
		private CCategoryData	_cat		= null;
		private CMessageData	_msg		= null;
		private bool			_bActivated	= false;

		public CJobMessageUpdate(delAsyncJobExecute cb, CCategoryData cat, CMessageData msg, bool bActivated)
			: base(0,null,cb)
		{
			_cat		= cat;
			_msg		= msg;
			_bActivated = bActivated;
		}

		internal CCategoryData Category
		{
			get{return _cat;}
		}
		internal CMessageData Message
		{
			get{return _msg;}
		}
		internal bool Activated
		{
			get{return _bActivated;}
		}
	}
}
